// The scenes that the scripts load by name, built as the scene files hold them.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		public static void Build(string name)
		{
			switch (name)
			{
				case "CharacterSelect": Hub(); break;
				case "Loader": Loader(); break;
				case "StartScene": Town(); break;
				case "Runner_levels": RunnerLevels(); break;
				case "Runner": Endless(); break;
				default: Level(name); break;
			}
			AfterBuild(name);
		}

		/// <summary>The root of a scene's screen-space UI; `look` lists its open children as panels.</summary>
		public const string CanvasName = "Canvas";
		public static Transform Canvas() => Example.Build.Obj(CanvasName, null, true).transform;

		// Built in the files of their areas (Hub.cs, Runner scenes, Town.cs).
		static partial void BuildLoader();
		static partial void BuildTown();
		static partial void BuildRunnerLevels();
		static partial void BuildEndless();
		static partial void BuildLevel(string name);
		/// <summary>Adds a level's props and hazards (called by BuildLevel).</summary>
		static partial void BuildProps(string name, Transform levelRoot);
		/// <summary>Adds what every scene holds beside its own objects (audio, services, visual helpers).</summary>
		static partial void AfterBuild(string name);
		static void Loader() => BuildLoader();
		static void Town() => BuildTown();
		static void RunnerLevels() => BuildRunnerLevels();
		static void Endless() => BuildEndless();
		static void Level(string name) => BuildLevel(name);
	}

	/// <summary>The prefabs the scripts instantiate or load: kept under an inactive holder, so they
	/// never run themselves, and registered by name (and with Resources where the scripts load them).</summary>
	public static partial class Prefabs
	{
		public static readonly System.Collections.Generic.Dictionary<string, GameObject> ByName = new System.Collections.Generic.Dictionary<string, GameObject>();
		static Transform holder;

		public static void Register()
		{
			ByName.Clear();
			holder = new GameObject("[Prefabs]").transform;
			holder.gameObject.SetActive(false);
			holder.gameObject.MarkAsPrefabHolder();
			Object.DontDestroyOnLoad(holder.gameObject);
			Add("PilotModel");
			RegisterHub();
			RegisterRunner();
			RegisterTown();
			RegisterServices();
		}

		// In the files of their areas.
		static partial void RegisterHub();
		static partial void RegisterRunner();
		static partial void RegisterTown();
		static partial void RegisterServices();

		/// <summary>A new prefab: an object under the inactive holder, registered by name.</summary>
		public static GameObject Add(string name, bool resource = false)
		{
			GameObject go = Example.Build.Obj(name, holder);
			ByName[name] = go;
			if (resource) Resources.Register(name, go);
			return go;
		}
	}
}
