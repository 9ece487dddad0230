// What the scenes hold beside their own objects: the audio prefab that AudioObject loads, the
// services (save, the phone's back key, sign-in and ads, the return reminder) and the visual
// helpers that no area of the game places itself.
using System;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
	public static partial class Prefabs
	{
		/// <summary>The mixer that the audio prefab's snapshots belong to.</summary>
		public static AudioMixer Mixer;

		/// <summary>
		/// Builds the shared audio prefab, which Add also registers with Resources, plus its sound
		/// catalogue and the four particle-effect prefabs that Fx later looks up by name.
		/// </summary>
		static partial void RegisterServices()
		{
			Mixer = new AudioMixer { name = "Mixer" };
			GameObject audio = Add("AudioObjectPrefab", true);
			Component music = audio.AddComponent<MusicManager>(), sfx = audio.AddComponent<PippiAudioManager>();
			foreach (Component c in new[] { music, sfx })
			{
				// Type.GetFields() with no flags returns public fields only, and each field's own
				// name picks its content. A field named "MenuMusic" gets a 120-second silent clip,
				// a clip array gets a one-element array, and a snapshot field gets
				// Mixer.FindSnapshot of its name.
				foreach (FieldInfo f in c.GetType().GetFields())
					if (f.FieldType == typeof(AudioClip)) f.SetValue(c, Clip(f.Name));
					else if (f.FieldType == typeof(AudioClip[])) f.SetValue(c, new[] { Clip(f.Name) });
					else if (f.FieldType == typeof(AudioMixerSnapshot)) f.SetValue(c, Mixer.FindSnapshot(f.Name));
				Build.Fill(c);
			}
			var catalog = ScriptableObject.CreateInstance<SoundsCatalog>();
			// Gives one PIPAudioSource per SFX enum value, named and tagged with that value and
			// holding a single silent clip named the same.
			catalog.Sources = Array.ConvertAll((SoundsCatalog.SFX[])Enum.GetValues(typeof(SoundsCatalog.SFX)), t => new PIPAudioSource { name = t.ToString(), Tag = t, Sources = new[] { Clip(t.ToString()) } });
			((PippiAudioManager)sfx).catalog = catalog;
			// Each effect prefab is tagged with its own name; these names are the keys that
			// HubHelpers and RunnerHelpers pass to Fx.
			foreach (string fx in new[] { "FX_Pickup", "FX_ToPaper_Blue", "FX_HitWall", "FX_UI_Star" })
			{
				GameObject go = Add(fx);
				go.tag = fx;
				var main = go.AddComponent<ParticleSystem>().main;
				// Makes each effect a one-second burst that does not loop.
				main.loop = false; main.duration = 1f;
			}
		}

		/// <summary>A silent clip: two minutes of music, one second of anything else.</summary>
		static AudioClip Clip(string name) => AudioClip.Create(name, 44100 * (name.Contains("Music") ? 120 : 1), 2, 44100, false);
	}

	public static partial class Scenes
	{
		/// <summary>
		/// Runs after every scene that Build makes. The services and the SocialManager are created
		/// only when no such component is found among the loaded objects, so loading another scene
		/// does not add a second set. A new "Scenery" holder is made on each call, and the scene
		/// name picks which helpers go under it.
		/// </summary>
		static partial void AfterBuild(string name)
		{
			if (Object.FindObjectOfType<PersistantData>() == null)
			{
				GameObject services = Example.Build.Obj("Services");
				services.AddComponent<PersistantData>();
				services.AddComponent<SaveLoad>();
				services.AddComponent<Notification_Control>().levelCat = Data.Levels;
			}
			if (Object.FindObjectOfType<SocialManager>() == null) Example.Build.Obj("SocialManager").AddComponent<SocialManager>();
			Transform scenery = Example.Build.Obj("Scenery").transform;
			switch (name)
			{
				case "CharacterSelect": HubHelpers(scenery); break;
				case "StartScene": TownHelpers(scenery); break;
				case "Runner_levels": RunnerHelpers(scenery); break;
				default:
					// Any other name starting with "LVL_" gets two sky levels, blue ending at
					// distance 100 and orange ending at 200. A name matching none of these gets
					// only the empty Scenery.
					if (name.StartsWith("LVL_")) Example.Build.Add<SetSkyColors>("SkyColors", scenery).skyColorSettings = Sky(new Color(0.2f, 0.5f, 0.9f), new Color(0.9f, 0.4f, 0.2f));
					break;
			}
		}

		/// <summary>
		/// Makes one SkyColorLevel per colour, using that colour for ambient, top and bottom. Level
		/// i ends at 100*(i+1), so three colours end at 100, 200 and 300, and each level has a
		/// 50-unit transition.
		/// </summary>
		static SkyColorSettings Sky(params Color[] ambient)
		{
			var sky = new SkyColorSettings { SkyLevels = new System.Collections.Generic.List<SkyColorLevel>() };
			for (int i = 0; i < ambient.Length; i++) sky.SkyLevels.Add(new SkyColorLevel { levelAmbient_Color = ambient[i], levelColor_top = ambient[i], levelColor_bottom = ambient[i], levelEnd_Distance = 100 * (i + 1), levelTransition_Distance = 50 });
			return sky;
		}

		/// <summary>
		/// The Dictionary indexer throws KeyNotFoundException for a name that was never registered.
		/// Each of the four names used here got a ParticleSystem in RegisterServices.
		/// </summary>
		static System.Collections.Generic.List<ParticleSystem> Fx(params string[] names) =>
			new System.Collections.Generic.List<ParticleSystem>(Array.ConvertAll(names, n => Prefabs.ByName[n].GetComponent<ParticleSystem>()));

		/// <summary>
		/// A unit square from (0,0) to (1,1) in the XY plane, split into triangles 0-1-2 and 0-2-3.
		/// Its normals point along -z and its UVs match the corners.
		/// </summary>
		static Mesh Quad() => new Mesh
		{
			vertices = new[] { Vector3.zero, Vector3.right, new Vector3(1, 1, 0), Vector3.up },
			normals = new[] { Vector3.back, Vector3.back, Vector3.back, Vector3.back },
			uv = new[] { Vector2.zero, Vector2.right, Vector2.one, Vector2.up },
			triangles = new[] { 0, 1, 2, 0, 2, 3 },
		};

		/// <summary>
		/// Each call creates its own Mesh and its own Material, so no two parts share either.
		/// </summary>
		static GameObject MeshPart(string name, Transform parent, Vector3 position)
		{
			GameObject go = Example.Build.Obj(name, parent);
			go.transform.localPosition = position;
			go.AddComponent<MeshFilter>().sharedMesh = Quad();
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
			return go;
		}

		static void HubHelpers(Transform root)
		{
			Example.Build.Add<FPS_Custom>("FPS", root);
			root.gameObject.AddComponent<GCManager>();
			var bench = Example.Build.Add<Benchmark03>("Benchmark", root);
			bench.SpawnType = 1;
			Example.Build.Add<OpenSubMenu>("SubMenu", root);
			Example.Build.Add<FX_UI_Manager>("UI_FX", root).Prefab_List_FX = Fx("FX_UI_Star");
			// Obj returns the inner "Fill" object, so the Countdown parent is not kept here. It is
			// found again by name on the next line to receive its CountdownTimer.
			Example.Build.Obj("Fill", Example.Build.Obj("Countdown", root, true).transform, true).AddComponent<Image>();
			root.Find("Countdown").gameObject.AddComponent<CountdownTimer>();

			Slider slider = Example.Build.Add<Slider>("ColorSlider", root);
			// The fill child is created under the slider itself and wired as fillRect before
			// SliderColor is hooked to value changes.
			slider.fillRect = Example.Build.Obj("Fill", slider.transform, true).GetComponent<RectTransform>();
			slider.fillRect.gameObject.AddComponent<Image>();
			var colour = slider.gameObject.AddComponent<SliderColor>();
			colour.EmptyColor = Color.red; colour.FullColor = Color.green;
			slider.onValueChanged.AddListener(colour.ChangeColor);

			// A rooms component already present in the scene is reused; otherwise a new one is
			// added under Scenery.
			var rooms = Object.FindObjectOfType<ProCamera2DRooms>() ?? Example.Build.Add<ProCamera2DRooms>("Rooms", root);
			Example.Build.Add<UI_CameraMover>("CameraMover", root).cameraRooms = rooms;

			var menu = Object.FindObjectOfType<UI_ManagerMenu>();
			// The style switch is added only when the menu and its ui_Next exist and no switch is
			// there yet, so a second call does not add a duplicate.
			if (menu != null && menu.ui_Next != null && menu.ui_Next.GetComponent<UI_ButtonStyleSwitch>() == null)
			{
				var style = Example.Build.Fill(menu.ui_Next.gameObject.AddComponent<UI_ButtonStyleSwitch>());
				style.Purple = new Color(0.5f, 0.2f, 0.8f); style.Blue = new Color(0.2f, 0.4f, 0.9f);
			}
		}

		static void TownHelpers(Transform root)
		{
			// The sky gradient is added only when a main camera exists.
			if (Camera.main != null)
			{
				var sky = Example.Build.Add<SkyColor>("Sky", root);
				sky.Color_start = new Color(0.5f, 0.8f, 1f); sky.Color_mid = new Color(1f, 0.6f, 0.3f);
				sky.Color_end = new Color(0.1f, 0.1f, 0.3f); sky.Color_end2 = new Color(0.8f, 0.6f, 0.8f);
				sky.Color_Switch_Distance = 60;
			}
			Example.Build.Add<TimeOfDay>("TimeOfDay", root);
			Example.Build.Add<LightController>("StreetLight", root);
			Example.Build.Add<RotateFan>("WindmillFan", root);
			Character pilot = Object.FindObjectOfType<Character>();
			// The icon holder sits on the town's Character when one is found, otherwise on
			// Scenery.
			Example.Build.Fill(Example.Build.Obj("Icons", pilot != null ? pilot.transform : root).AddComponent<IconManager>()).iconHolder.AddComponent<SpriteRenderer>();

			Example.Build.Obj("Rocks", root).AddComponent<MeshCombiner>();
			// root.Find looks only at direct children, and "Rocks" was just made under root, so
			// both quads land under the MeshCombiner.
			MeshPart("RockA", root.Find("Rocks"), new Vector3(2, 0, 0));
			MeshPart("RockB", root.Find("Rocks"), new Vector3(0, 3, 0));
			GameObject house = Example.Build.Obj("House", root);
			MeshPart("Wall", house.transform, Vector3.zero);
			MeshPart("Roof", house.transform, Vector3.up);
			// MeshMerger is added after both of the house's parts exist.
			house.AddComponent<MeshMerger>();
			GameObject tree = Example.Build.Obj("Tree", root);
			tree.AddComponent<SpriteRenderer>().sprite = Sprite.Blank("Tree");
			tree.AddComponent<SpriteSeperator>().Size = 2;
		}

		static void RunnerHelpers(Transform root)
		{
			// SkyBoxColor is added at most once per main camera.
			if (Camera.main != null && Camera.main.GetComponent<SkyBoxColor>() == null)
				Camera.main.gameObject.AddComponent<SkyBoxColor>().DefaultSky = Sky(new Color(0.3f, 0.6f, 1f));
			GameManager game = Object.FindObjectOfType<GameManager>();
			// Everything below needs a GameManager and is skipped without one.
			if (game == null) return;
			if (game.fx_Manager == null) game.fx_Manager = Example.Build.Add<FX_Manager>("FX", root);
			// The effect list is filled only when it is empty, so a list that is already set is
			// kept.
			if (game.fx_Manager.Prefab_List_FX.Count == 0) game.fx_Manager.Prefab_List_FX = Fx("FX_Pickup", "FX_ToPaper_Blue", "FX_HitWall");
			Example.Build.Add<SpeedZoom>("SpeedZoom", root);
			Example.Build.Add<SpecialChargePanel>("SpecialCharge", root);
			GameObject background = Example.Build.Obj("Background", root);
			background.AddComponent<RotateBackground>();
			// The three background layers sit at z = 10, 20 and 30.
			for (int i = 1; i <= 3; i++) Example.Build.Obj("Layer" + i, background.transform).AddComponent<SpriteRenderer>().transform.localPosition = new Vector3(0, 0, i * 10);
		}
	}
}
