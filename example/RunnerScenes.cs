// The runner: "Runner_levels" (game manager and level loader, the in-game UI, the pilot that
// CharacterConstructor dresses from the catalogue, camera, dialogs) and the short level scenes it
// loads on top ("LVL_Introduction" and those named in data/levels.json). A level runs along the
// ground from its SpawnPoint at (0, 0): coins and a collection chain straight above it, the landing
// pad and the finish to the left, a breakable wall and the "Obstacle" to the right.
using System.Linq;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using B = Example.Build;

namespace Example
{
	public static partial class Prefabs
	{
		/// <summary>Sets a serialized field that has no public setter (animation names and the like).</summary>
		public static void Set(object target, string field, object value) =>
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

		static partial void RegisterRunner()
		{
			// A pilot model: its Spine skeleton with the flight animations, its effects, its body
			// (the collider the level's triggers see) and its special: a speed boost, or for the
			// magnet pilot a magnet that pulls coins.
			Pilot(ByName["PilotModel"]).AddComponent<Special_SpeedBoost>();
			GameObject magnet = Pilot(Add("PilotModelMagnet"));
			magnet.AddComponent<Special_Magnet>();
			B.Obj("Magnet", magnet.transform).AddComponent<PowerupMagnet>();
		}

		static GameObject Pilot(GameObject model)
		{
			model.tag = "Player";
			model.AddComponent<CircleCollider2D>().radius = 0.5f;
			SkeletonAnimation skeleton = model.AddComponent<SkeletonAnimation>();
			SpineGauge gauge = model.AddComponent<SpineGauge>();
			gauge.circleAnimationName = "circle"; gauge.boostAnimationName = "boost"; gauge.landAnimation = "land";
			FlightAnimations animations = model.AddComponent<FlightAnimations>();
			animations.skeletonAnimation = skeleton;
			foreach (string name in new[] { "enterScreen", "wait", "takeoff", "fly", "flyAnimationNoPower", "special", "crash", "boost", "wallHit" })
				Set(animations, "_" + name + (name.EndsWith("Power") ? "Name" : "AnimationName"), name);
			Set(animations, "_lockedAnimation", "locked");
			B.Fill(model.AddComponent<characterFX>());
			DynamicAnimation bones = model.AddComponent<DynamicAnimation>();
			bones.HeadBone = "head"; bones.UpperArm_Back = "arm_back"; bones.UpperArm_Front = "arm_front"; bones.UpperLeg_Back = "leg_back"; bones.UpperLeg_Front = "leg_front";
			return model;
		}
	}

	public static partial class Scenes
	{
		static Button Tap(string name, Transform parent, UnityAction action)
		{
			Button b = B.Obj(name, parent, true).AddComponent<Button>();
			b.onClick.AddListener(action);
			return b;
		}

		static void Group(GameObject panel, params Component[] items)
		{
			foreach (Component c in items) c.transform.SetParent(panel.transform, false);
		}

		/// <summary>The quest banner's headlines, inspector values in the hub's and the runner's scenes.</summary>
		static void BannerTexts(UI_QuestInformation q)
		{
			q.Msg_QuestStarted = "Quest started!"; q.Msg_QuestComplete = "Quest complete!"; q.Msg_QuestCancelled = "Quest cancelled";
			q.Msg_QuestReward = "Your reward"; q.Msg_TutorialStarted = "Wake the robot";
			q.Msg_QuestNotYetAvailable = "No quest yet"; q.Msg_SubText_QuestNotYetAvailable = "Come back later";
			q.Msg_QuestInProgress = "Quest in progress"; q.Msg_SubText_QuestInProgress = "Finish your active quest first";
			q.Msg_StartInformation = "Help the robots"; q.Msg_SubText_StartInformation = "Fly to a robot to get its quest";
		}

		static partial void BuildRunnerLevels()
		{
			GameObject camera = B.Obj("Main Camera");
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 0, -10);
			camera.AddComponent<Camera>();
			camera.AddComponent<ProCamera2D>();
			var cameraFX = camera.AddComponent<ProCamera2DTransitionsFX>();
			camera.AddComponent<ProCamera2DShake>();
			camera.AddComponent<ProCamera2DPanAndZoom>().enabled = false;
			camera.AddComponent<ProCamera2DNumericBoundaries>();
			B.Fill(camera.AddComponent<BlurSwitcher>());
			B.Fill(camera.AddComponent<StartCamera>()).cameraFX = cameraFX;
			B.Obj("EventSystem").AddComponent<EventSystem>();

			// The game manager and the level loader on one object, first, as the others read it in Awake.
			GameObject game = B.Obj("GameManager");
			GameManager gm = B.Fill(game.AddComponent<GameManager>());
			game.AddComponent<LoadScene>();
			gm.uiAnimation = game.AddComponent<UIAnimation>();
			gm.gameplayData = Data.Gameplay; gm.dialog = Data.Dialog; gm.leveldata_cat = Data.Levels;
			gm.spawnPoint = null;
			gm.pip_questController = B.Obj("Pip_QuestController").AddComponent<Pip_QuestController>();
			gm.respawnPoint = B.Obj("RespawnPoint").AddComponent<RespawnPoint>();

			// The pilot: flight, its force, backpack and magnet range; CharacterConstructor adds the model.
			GameObject pilot = B.Obj("Pilot");
			pilot.tag = "Player";
			Rigidbody2D body = pilot.AddComponent<Rigidbody2D>();
			body.isKinematic = true;
			FlightControlled flight = B.Fill(pilot.AddComponent<FlightControlled>());
			pilot.AddComponent<FlightForce>();
			// Its rays to the level's ground: the anticipation measures the distances, the dust plays where they hit.
			LayerMask.Define(8, "Ground");
			pilot.AddComponent<AnimationAnticipation>().mask = LayerMask.GetMask("Ground");
			DustEffect dust = B.Add<DustEffect>("DustEffect", pilot.transform);
			dust.parentObject = flight; dust.UpDown = -1; dust.mask = LayerMask.GetMask("Ground");
			foreach (GameObject fx in new[] { dust.ParticleObject, dust.ParticleObject_Grass, dust.ParticleObject_Rock, dust.ParticleObject_Treetops }) fx.AddComponent<ParticleSystem>();
			B.Fill(pilot.AddComponent<CollectableTrail>()).Backpack_ContentList = new[] { B.Add<Image>("Slot1", pilot.transform), B.Add<Image>("Slot2", pilot.transform) };
			flight.RangeEffector.AddComponent<PowerupMagnet>();
			flight.CollectableBag.isKinematic = true;
			gm.flightControl = flight;
			gm.thunderStorm = B.Fill(B.Obj("Thunderstorm").AddComponent<Thunderstorm>());
			CharacterConstructor constructor = B.Obj("CharacterConstructor").AddComponent<CharacterConstructor>();
			constructor.characterCatalog = Data.Pilots;
			constructor.characterBase = pilot;

			Transform canvas = Canvas();
			GameUI ui = gm.gameUI = B.Fill(canvas.gameObject.AddComponent<GameUI>());
			UI_AudioVolume volume = B.Fill(canvas.gameObject.AddComponent<UI_AudioVolume>());
			Group(ui.StartPanel, ui.StartButton, ui.ChargeTimer);
			Group(ui.GamePanel, ui.CollectionCounter, ui.CollectionImage, ui.DistanceCounter, ui.GameText);
			Group(ui.FinishScreenPanel, ui.NextLevelButton);
			Group(ui.EndscreenPanel, ui.EndScreenText, ui.WatchMovie, ui.BuyRetryButton, ui.RetryCosts, ui.EndscreenRestartButton, ui.EndScreenNoMoreCharge);
			Group(ui.PausePanel, ui.ReverseControlToggle, volume.MusicSlider, volume.SFXSlider);
			ui.WatchMovie.onClick.AddListener(gm.ContinueAds);
			ui.BuyRetryButton.onClick.AddListener(gm.BuyContinue);
			ui.EndscreenRestartButton.onClick.AddListener(gm.Restart);
			ui.NextLevelButton.onClick.AddListener(gm.BackToTown_NextLevel);
			ui.ReverseControlToggle.onValueChanged.AddListener(on => ui.ReverseControl());
			ui.PauseButton.AddComponent<Button>().onClick.AddListener(gm.PauseGame);
			Tap("Continue", ui.PausePanel.transform, gm.UnpauseGame);
			Tap("Restart", ui.PausePanel.transform, gm.ConfirmRestart_InGame);
			Tap("Home", ui.PausePanel.transform, gm.BackToTown);
			B.Fill(ui.CurrencyPanel.AddComponent<Currency>());

			// The in-game quest overview: its toggle opens the active quest's bar, whose Abort cancels it;
			// a locked quest's Unlock asks through the confirmation.
			var quests = HubKit.QuestOverview(canvas, gm.uiAnimation);
			HubKit.Confirm(canvas, canvas, gm.uiAnimation).MainPanel.SetActive(false);
			quests.PanelButton = HubKit.Button("QuestToggle", canvas).gameObject;
			quests.PanelButton.GetComponent<Button>().onClick.AddListener(quests.ActivatePanelButton);
			B.Fill(quests);
			ui.ui_questInformation = B.Add<UI_QuestInformation>("QuestInformation", canvas);
			ui.ui_questInformation.ui_questInformationsbar = B.Add<UI_QuestInformationBar>("QuestBar", ui.ui_questInformation.transform);
			BannerTexts(ui.ui_questInformation);
			UI_StageClear clear = ui.ui_StageClear = B.Add<UI_StageClear>("StageClear", canvas);
			foreach (string e in new[] { "e_1", "e_2", "e_3", "e_4", "e_5", "e_6" })
				Prefabs.Set(clear, e, B.Add<UI_EndContentElement>(e, clear.mainPanel.transform));
			Group(clear.mainPanel.gameObject, clear.StageName, clear.subHeader, clear.Nextbutton, clear.Home, clear.LevelSelect, clear.NextStage);
			B.Add<TextMeshProUGUI>("Label", clear.Nextbutton.transform);
			clear.Home.onClick.AddListener(gm.BackToTown);
			clear.NextStage.onClick.AddListener(gm.BackToTown_NextLevel);
			B.Fill(ui.FinishScreenPanel.AddComponent<FinishLevelScreen>());

			// Photo mode: the camera button opens it; its buttons sit on the game UI's photo panel.
			PhotoModeManager photo = gm.photomanager = B.Add<PhotoModeManager>("PhotoModeManager", canvas);
			photo.MainCamera = camera.GetComponent<Camera>();
			photo.photoPanel = ui.PhotoPanel;
			Group(ui.PhotoPanel, photo.TakePhotoButton.transform, photo.SharingPanel.transform, photo.Flash, photo.PhotoResult, photo.WaterMark, photo.photoButtom.transform);
			photo.TakePhotoButton.AddComponent<Button>().onClick.AddListener(photo.TakePhoto);
			Tap("Twitter", photo.SharingPanel.transform, photo.ShareToTwitter);
			Tap("Facebook", photo.SharingPanel.transform, photo.ShareToFacebook);
			Tap("Instagram", photo.SharingPanel.transform, photo.ShareToInstagram);
			Tap("Whatsapp", photo.SharingPanel.transform, photo.ShareToWhatsapp);
			Tap("ContinueGame", ui.PhotoPanel.transform, photo.ContinueGame);
			ui.CameraButton.onClick.AddListener(photo.PhotoMenuOnOff);

			UI_Dialog dialog = B.Add<UI_Dialog>("UI_Dialog", canvas);
			dialog.TextField.gameObject.AddComponent<TextReveal>();
			Group(dialog.mainPanel, dialog.TextField, dialog.Icon);
			ModalConfirmPanel modal = B.Add<ModalConfirmPanel>("ModalConfirmPanel", canvas);
			Group(modal.modalPanelObject, modal.question, modal.button1, modal.button2);
			modal.button1Text.transform.SetParent(modal.button1.transform, false);
			modal.button2Text.transform.SetParent(modal.button2.transform, false);
			modal.modalPanelObject.SetActive(false);
		}

		/// <summary>The scene's LevelData: the tutorial level for the introduction, else the catalogue's entry.</summary>
		static LevelData LevelFor(string name) =>
			name == Data.Levels._tutorialLevel.SceneName ? Data.Levels._tutorialLevel : Data.Levels.GetLevelDataList().FirstOrDefault(l => l.SceneName == name);

		static GameObject Block(string name, Transform parent, float x, float y, float w, float h, bool trigger, string tag = null)
		{
			GameObject go = B.Obj(name, parent);
			go.transform.localPosition = new Vector3(x, y, 0);
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			box.size = new Vector2(w, h);
			box.isTrigger = trigger;
			if (tag != null) go.tag = tag;
			return go;
		}

		static Collectable Pickup(string name, Transform parent, float x, float y)
		{
			GameObject go = B.Obj(name, parent);
			go.transform.localPosition = new Vector3(x, y, 0);
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<Rigidbody2D>().isKinematic = true;
			go.AddComponent<CircleCollider2D>().isTrigger = true;
			Collectable coin = go.AddComponent<Collectable>();
			coin.type = Collectable.CollectableType.Currency;
			coin.PlacedInStage = true;
			return coin;
		}

		static partial void BuildLevel(string name)
		{
			LevelData level = LevelFor(name);
			if (level == null) return;
			Transform root = B.Obj(name).transform;
			B.Obj("SpawnPoint", root).AddComponent<SpawnPoint>().CurrentLevelData = level;
			Block("Ground", root, 0, -2, 400, 2, false).layer = LayerMask.NameToLayer("Ground");

			// Coins above the spawn point, then a chain of three that shows itself once its start is reached.
			GameObject coins = B.Obj("Coins", root);
			coins.AddComponent<PickupManager>();
			Pickup("Coin1", coins.transform, 0, 8);
			Pickup("Coin2", coins.transform, 0, 16);
			Block("CoinRange", coins.transform, 0, 20, 8, 10, true).AddComponent<CollectableRange>().CollectablesInRange = new[] { Pickup("Coin3", coins.transform, -8, 20).gameObject };
			Collectable[] links = { Pickup("Link1", null, 0, 34), Pickup("Link2", null, 0, 42), Pickup("Link3", null, 0, 50) };
			GameObject chain = B.Obj("Chain", coins.transform);
			chain.transform.localPosition = new Vector3(0, 26, 0);
			foreach (Collectable link in links) link.transform.SetParent(chain.transform, true);
			SpriteRenderer chainArt = chain.AddComponent<SpriteRenderer>();
			chain.AddComponent<Rigidbody2D>().isKinematic = true;
			chain.AddComponent<CircleCollider2D>().isTrigger = true;
			Collectable start = chain.AddComponent<Collectable>();
			start.IsCollectionTrigger = true;
			start.sp_child = chainArt;
			// A chain of one plain (not currency) link without a graphic child, left of the finish.
			Collectable plain = Pickup("PlainLink", null, -50, 48);
			plain.type = Collectable.CollectableType.Purple;
			Collectable plainStart = Pickup("PlainChain", coins.transform, -50, 40);
			plain.transform.SetParent(plainStart.transform, true);
			plainStart.IsCollectionTrigger = true;
			plainStart.sp_child = plainStart.GetComponent<SpriteRenderer>();

			Tutorial tutorial = B.Fill(B.Obj("Tutorial", root).AddComponent<Tutorial>());
			// The prompts are on screen: a canvas of the level's own, where `look` lists them when shown.
			Transform prompts = Canvas();
			foreach (GameObject prompt in new[] { tutorial.TouchGraphic, tutorial.SaltoGraphic, tutorial.DashGraphic, tutorial.SwitchDirectionGraphic })
				prompt.transform.SetParent(prompts, false);
			EnableOnLanding pad = B.Fill(Block("LandingPad", root, -8, -0.5f, 6, 1, true).AddComponent<EnableOnLanding>());
			pad.tutorial = tutorial;
			GameObject finish = Block("Finish", root, -26, 20, 10, 42, true);
			finish.AddComponent<FirstLevelEnd>().TimeBeforeTriggered = 0.25f;
			B.Fill(Block("FinishPillar", finish.transform, 0, 0, 10, 42, true).AddComponent<FinishPillar>());

			GameObject wall = Block("BreakableWall", root, 10, 24, 1, 12, false, "Obstacle_Breakable");
			wall.AddComponent<BoxCollider2D>().size = new Vector2(4, 12);
			wall.GetComponents<BoxCollider2D>()[1].isTrigger = true;
			B.Fill(wall.AddComponent<Obstacle_Breakable>());
			Block("Obstacle", root, 24, 13, 2, 28, false, "Obstacle");

			if (level == Data.Levels._tutorialLevel)
			{
				B.Obj("FirstLevel", root).AddComponent<FirstLevel>();
				Block("SwitchDirection", tutorial.transform, 6, 3, 2, 6, true).AddComponent<TutorialTrigger>().type = Tutorial.TutorialColl.SwitchDirection;
			}
			BuildProps(name, root);
			Pip_QuestGiver robot = root.GetComponentInChildren<Pip_QuestGiver>(true);
			if (robot != null && robot.PickupOwner == null) robot.PickupOwner = coins.GetComponent<PickupManager>();
		}
	}
}
