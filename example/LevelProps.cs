// The props and hazards each level scene holds (R8) in a row above its flight path (Scenes.PropsRow),
// with a SplineWalker drone on a BezierSpline, and the level's quest robot with its objectives on
// the ground (R9); and the endless scene "Runner": the pooled track with its Enabler, the looping
// hills (WorldLooper) and a close-call sensor. Art is blank; tests fly the pilot onto props by name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>Where a level's props start, from the level's root: a row over the flight path.</summary>
		public static readonly Vector3 PropsRow = new Vector3(50, 60, 0);

		static GameObject At(string name, Transform parent, float x, float y = 0)
		{
			GameObject go = Example.Build.Obj(name, parent);
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}

		/// <summary>A prop: an object at (x, y) with a box collider (a trigger unless solid) and the component, filled.</summary>
		static T Zone<T>(string name, Transform parent, float x, float y = 0, float w = 4, float h = 4, bool trigger = true) where T : Component
		{
			GameObject go = At(name, parent, x, y);
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			box.size = new Vector2(w, h);
			box.isTrigger = trigger;
			return Example.Build.Fill(go.AddComponent<T>());
		}

		static SpriteRenderer Art(string name, Transform parent, float x = 0, float y = 0) => At(name, parent, x, y).AddComponent<SpriteRenderer>();

		/// <summary>The rock a hazard spawner drops: an obstacle that falls and switches itself off.</summary>
		static GameObject HazardPrefab() => Prefab("FallingHazard", go =>
		{
			go.tag = "Obstacle";
			go.AddComponent<CircleCollider2D>();
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<DeactivateSelf>();
		});

		static partial void BuildProps(string name, Transform levelRoot)
		{
			Transform row = At("Props", levelRoot, PropsRow.x, PropsRow.y).transform;

			Trigger_Bounce pad = Zone<Trigger_Bounce>("BouncePad", row, 0, 0, 4, 1, false);
			pad.tag = "Gameplay_Bounceable";
			pad.BounceDirection = 0;
			Art("Graphic", pad.transform);

			GP_GroundBubble ground = Zone<GP_GroundBubble>("GroundBubble", row, 12);
			ground.gameObject.AddComponent<SpriteRenderer>();
			ground._target.transform.localPosition = new Vector3(0, 8, 0);
			ground.ObjectToEnableOnTrigger.SetActive(false);

			GP_ToxicBubble toxic = Zone<GP_ToxicBubble>("ToxicBubble", row, 24);
			toxic._currentState = GP_ToxicBubble.States.Waiting;
			toxic.DeathCenter.tag = "Obstacle";
			toxic.DeathCenter.AddComponent<CircleCollider2D>().isTrigger = true;

			Trigger_FallingPillar pillar = Zone<Trigger_FallingPillar>("FallingPillar", row, 36);
			pillar.PillarToFall.transform.localPosition = new Vector3(6, 0, 0);

			foreach (bool open in new[] { true, false })
			{
				Cave_OpenClose cave = Zone<Cave_OpenClose>(open ? "CaveOpen" : "CaveClose", row, open ? 48 : 60);
				cave.IsOpenTrigger = open;
				cave.Pillar_Top_ClosedY = 2; cave.Pillar_Top_OpenY = 8;
				cave.Pillar_Bottom_ClosedY = -2; cave.Pillar_Bottom_OpenY = -8;
				cave.Pillar_Top.transform.localPosition = new Vector3(0, open ? 2 : 8, 0);
				cave.Pillar_Bottom.transform.localPosition = new Vector3(0, open ? -2 : -8, 0);
			}

			Zone<TimeWarp>("TimeWarp", row, 72).duration = 2;

			MovingQuad quad = Zone<MovingQuad>("MovingQuad", row, 84, 0, 6, 4);
			for (int i = 0; i < 2; i++)
				At("Quad" + i, quad.transform, i * 2 - 1).AddComponent<MeshFilter>().mesh.vertices =
					new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0) };

			Chaser chaser = Zone<Chaser>("Chaser", row, 96, 0, 6, 6);
			chaser.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
			chaser.moveSpeed = 2;

			// A switch (UniversalTrigger) opens the door (TriggerSystemChild) and starts the hazard spawner.
			TriggerSystem system = Example.Build.Fill(At("SwitchSystem", row, 108).AddComponent<TriggerSystem>());
			Zone<UniversalTrigger>("Switch", system.transform, 0);
			TriggerSystemChild door = At("Door", system.transform, 6).AddComponent<TriggerSystemChild>();
			door.StartActive = false;
			Art("DoorGraphic", door.transform);
			At("DoorCollider", door.transform, 0).AddComponent<BoxCollider2D>().size = new Vector2(1, 6);
			Spawn_Hazard spawner = At("HazardSpawner", system.transform, 12, 6).AddComponent<Spawn_Hazard>();
			spawner.TargetObject = HazardPrefab();
			spawner._StartActive = false;
			spawner.MaxSpawnObjects = 3; spawner.IntervalTime = 1; spawner.ResetTime = 2.5f;
			Example.Build.Fill(spawner);

			GateTrigger gate = Zone<GateTrigger>("Gate", row, 132);
			gate.GateObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 6);

			Zone<StormTrigger>("StormTrigger", row, 144);
			Zone<SecretTrigger>("Secret", row, 156);
			ParticleTrigger sparkle = Zone<ParticleTrigger>("ParticleTrigger", row, 168);
			sparkle.gameObject.AddComponent<ParticleSystem>();

			SwitchGameObject_Trigger cover = Zone<SwitchGameObject_Trigger>("CoverTrigger", row, 180);
			cover.CoverObjects = new[] { Art("Cover", cover.transform, 0, 3).gameObject };
			cover.Active = new Color(1, 1, 1, 0.8f); cover.Inactive = new Color(1, 1, 1, 0); cover.SwitchTime = 0.5f;

			BezierSpline spline = At("Spline", row, 192).AddComponent<BezierSpline>();
			SplineWalker walker = Example.Build.Obj("SplineWalker").AddComponent<SplineWalker>();
			walker.spline = spline; walker.duration = 4; walker.mode = SplineWalkerMode.PingPong;

			// A bubble without trigger or explode particles, and a bounce block at the scene's root with no art.
			GP_ToxicBubble bare = Zone<GP_ToxicBubble>("BareBubble", row, 204);
			bare._currentState = GP_ToxicBubble.States.Waiting;
			bare.ParticlesToTrigger = bare.ParticlesToExplode = null;
			Zone<Trigger_Bounce>("BounceBlock", null, PropsRow.x + 216, PropsRow.y, 4, 1, false);

			BuildRobot(name, levelRoot);
		}

		/// <summary>The level's quest robot on the ground past the obstacle, its finish trigger and
		/// objectives (the pilot lands beside them), and the toxic goo it rules.</summary>
		static void BuildRobot(string name, Transform levelRoot, LevelData level = null)
		{
			level = level ?? Data.Levels.GetLevelDataList().Append(Data.Levels._tutorialLevel).FirstOrDefault(l => l.SceneName == name);
			if (level == null || level.LevelQuestCatalogs.Length == 0) return;
			EnvironmentToxicManager toxic = Example.Build.Fill(Example.Build.Obj("ToxicManager", levelRoot).AddComponent<EnvironmentToxicManager>());
			toxic.toxicEffects = new[] { Example.Build.Obj("ToxicFog", toxic.transform) };

			Pip_QuestGiver robot = Zone<Pip_QuestGiver>("Robot", levelRoot, 90, 1, 6, 6);
			robot.questCatalog = level.LevelQuestCatalogs[0];
			robot.IsTutorialRobot = level == Data.Levels._tutorialLevel;
			if (robot.IsTutorialRobot) robot.GateTrigger = levelRoot.GetComponentInChildren<GateTrigger>();
			robot._toxicManager = toxic;
			robot.Quest_FinishTrigger = Zone<Pip_QuestTrigger>("FinishTrigger", robot.transform, 0, 0, 6, 6);
			robot.Quest_FinishTrigger.type = TriggerType.Stay;

			Pip_QuestItem button = Zone<Pip_QuestItem>("ActivationButton", robot.pip_ActivationQuestHolder.transform, 12);
			button.type = TriggerType.Stay;
			button.gameObject.AddComponent<SpriteRenderer>();
			button.ui_activationButton = Example.Build.Add<UI_ActivationButton>("ButtonLight", button.transform);
			for (int i = 0; i < 3; i++)
				Zone<Pip_QuestItem>("QuestBit" + i, robot.pip_PickupQuestHolder.transform, 24 + 12 * i).gameObject.AddComponent<SpriteRenderer>();
			At("PhotoSpot", robot.pip_PhotoQuestHolder.transform, 3, 2).AddComponent<Pip_PhotoQuestItem>();
		}

		/// <summary>The endless run: the runner's own objects without a level to load, a track of pooled
		/// pieces (ground, and a rock each piece's Enabler drops when the camera's EnableTrigger reaches
		/// it), hills that WorldLooper moves ahead as the pilot goes, and a close-call sensor on the pilot.</summary>
		static partial void BuildEndless()
		{
			BuildRunnerLevels();
			AfterBuild("Runner_levels");
			Object.DestroyImmediate(Object.FindObjectOfType<LoadScene>());
			LevelData endless = ScriptableObject.CreateInstance<LevelData>();
			endless.Area = 2; endless.Name = "Endless"; endless.SceneName = "Runner";
			Example.Build.Obj("SpawnPoint").AddComponent<SpawnPoint>().CurrentLevelData = endless;
			BuildRobot("Runner", Example.Build.Obj("Level").transform, Data.Levels.GetLevelData(0));

			GameObject sensor = At("EnableTrigger", Camera.main.transform, 20);
			sensor.tag = "EnableTrigger";
			sensor.AddComponent<Rigidbody2D>().isKinematic = true;
			sensor.AddComponent<BoxCollider2D>().size = new Vector2(1, 100);
			sensor.GetComponent<BoxCollider2D>().isTrigger = true;
			GameObject closeCall = At("CloseCall", Object.FindObjectOfType<FlightControlled>().transform, 0);
			closeCall.AddComponent<Rigidbody2D>().isKinematic = true;
			closeCall.AddComponent<CircleCollider2D>().radius = 4;
			closeCall.GetComponent<CircleCollider2D>().isTrigger = true;
			closeCall.AddComponent<CloseCallTimeWarp>();

			ObjectPool pool = Example.Build.Obj("ObjectPool").AddComponent<ObjectPool>();
			pool.Levels = new List<LevelAssets> { new LevelAssets { Name = "Calm", levelEnd_Distance = 1000, InitialAmount = 4, AmountOnScreen = 3, LevelObjects = new List<PoolObject> { TrackPiece() } } };

			WorldLooper looper = Example.Build.Obj("WorldLooper").AddComponent<WorldLooper>();
			looper.objListPoolSize = 4; looper.startHeight = 10;
			looper.objListStep1 = new List<Transform> { Prefab("Hill", p => { p.transform.localScale = new Vector3(30, 1, 1); p.AddComponent<Collider>(); }).transform };
		}

		static GameObject Prefab(string name, System.Action<GameObject> make)
		{
			if (Prefabs.ByName.TryGetValue(name, out GameObject go)) return go;
			go = Prefabs.Add(name);
			make(go);
			return go;
		}

		static PoolObject TrackPiece() => Prefab("TrackPiece", p =>
		{
			PoolObject piece = p.AddComponent<PoolObject>();
			piece.enabler = At("Start", p.transform, -10);
			piece.disabler = At("End", p.transform, 10);
			At("Ground", p.transform, 0, -2).AddComponent<BoxCollider2D>().size = new Vector2(20, 2);
			GameObject rock = At("Rock", p.transform, 0);
			rock.tag = "Obstacle";
			rock.AddComponent<CircleCollider2D>();
			rock.AddComponent<Rigidbody2D>();
			rock.AddComponent<FallingRock>().startPos_offset = new Vector3(5, 12, 0);
			Enabler enabler = At("Enabler", p.transform, -10).AddComponent<Enabler>();
			BoxCollider2D zone = enabler.gameObject.AddComponent<BoxCollider2D>();
			zone.size = new Vector2(4, 40);
			zone.isTrigger = true;
			enabler.ToEnable = new[] { rock };
		}).GetComponent<PoolObject>();
	}
}
