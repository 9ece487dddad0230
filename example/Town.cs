// The town scene "StartScene" (Scenes.LoadGameplay loads it): Globals with TownGameManager and
// PipSpawner, the town parts, the pilots (CharacterManagerTown, from data/), the tap wiring to
// HexGridInteraction and the buildings (Occupants), the camera target, the pilot's info bar, the
// level map with its info page, the confirm panel and the cheat buttons, as the scene file holds them.
using System.Collections.Generic;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		static partial void BuildTown()
		{
			var cam = Example.Build.Obj("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			Transform canvas = Canvas();
			Transform ui = Example.Build.Obj("Town UI").transform;
			Currency wallet = Example.Build.Add<Currency>("Wallet", canvas);
			Transform town = Example.Build.Obj("Town").transform;

			// Globals and its managers on one object.
			GameObject globalsObj = Example.Build.Obj("Globals");
			var parts = new List<GameObject>();
			for (int i = 0; i < 4; i++) parts.Add(Example.Build.Obj("Part " + i, town));
			parts[1].AddComponent<CharacterUnlocker>().characterID = 1;
			parts[2].AddComponent<CharacterUnlocker>().characterID = 2;
			globalsObj.AddComponent<TownGameManager>().LevelParts = parts;
			var globals = globalsObj.AddComponent<Globals>();
			globalsObj.AddComponent<PipSpawner>();
			globals.uiManager = globalsObj.AddComponent<UIManager>();
			globals.uiAnimation = globalsObj.AddComponent<UIAnimation>();
			globals.softCurrency = wallet;
			globals.StartLevel = Data.Levels._tutorialLevel;
			globals.levelData_Cat = Data.Levels;
			globals.gameplayData = Data.Gameplay;

			// The camera target and the tap wiring (EasyTouch's tap hooked to HexGridInteraction).
			var target = Example.Build.Obj("CameraTarget").AddComponent<CameraTargetReceiver>();
			var grid = Example.Build.Obj("HexGrid").AddComponent<HexGridInteraction>();
			grid._cameraTarget = target.gameObject;
			grid.gameObject.AddComponent<TownTap>().grid = grid;

			// A building with a seat, where a tapped building takes the selected pilot.
			var building = Example.Build.Obj("Workshop", town).AddComponent<Occupants>();
			building.transform.position = new Vector3(4, 0, 0);
			var seat = Example.Build.Obj("Seat", building.transform);
			seat.transform.localPosition = new Vector3(0, 1, 0);
			typeof(Occupants).GetField("places", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(building, new List<GameObject> { seat });
			building.gameObject.AddComponent<BuildingTap>();
			building.gameObject.AddComponent<Gathering>();

			// The pilot's info bar.
			var info = ui.gameObject.AddComponent<CharacterInfoPanel>();
			info.CharacterInfoBar = Example.Build.Obj("CharacterInfoBar", canvas, true);
			info.characterBio = Example.Build.Add<CharacterBio>("characterBio", info.CharacterInfoBar.transform);
			FillUnder(info, info.CharacterInfoBar.transform);
			info.backpackSlot.SetActive(false);
			info.CharacterInfoBar.SetActive(false);

			// The pilots, placed from the catalogue.
			var pilots = Example.Build.Obj("Pilots", town).AddComponent<CharacterManagerTown>();
			pilots.characterCatalog = Data.Pilots;
			pilots.characterTown = Prefabs.ByName["CharacterTown"].GetComponent<CharacterTown>();
			pilots.UImanager = globals.uiManager;
			pilots.UI_InfoPanel = info.CharacterInfoBar;
			Example.Build.Fill(pilots);
			pilots.characterHighlighter.SetActive(false);
			globals.characterManager = pilots;
			OlderPilotPanel(canvas, ui, globals);

			// The confirm panel.
			var modal = ui.gameObject.AddComponent<ModalConfirmPanel>();
			modal.modalPanelObject = Example.Build.Obj("ModalPanel", canvas, true);
			FillUnder(modal, modal.modalPanelObject.transform);
			modal.modalPanelObject.SetActive(false);

			// The level map: level buttons on the map, the info page, the town's Play button.
			GameObject map = Example.Build.Obj("LevelMap", canvas, true);
			map.AddComponent<Image>();
			var score = Example.Build.Add<LevelScore>("Levels", canvas);
			score.leveldata_cat = Data.Levels;
			var levelInfo = Example.Build.Obj("LevelInfo", canvas, true).AddComponent<LevelInfoScreen>();
			levelInfo.levelCat = Data.Levels;
			var lmc = ui.gameObject.AddComponent<LevelMapController>();
			for (int i = 0; i < Data.Levels.GetLevelDataList().Count; i++)
			{
				Button level = Btn("Level " + (i + 1), score.transform, null);
				Example.Build.Fill(level.gameObject.AddComponent<LevelButton>());
				level.onClick.AddListener(() => lmc.StartRunner(level));
				score.LevelButtons.Add(level);
			}
			lmc.LevelMapContainer = map;
			lmc.levelScore = score;
			lmc.levelInfo = levelInfo;
			lmc.uiAnimation = globals.uiAnimation;
			lmc.PlayButton = Btn("Play", canvas, () => lmc.OpenLevelMap(false)).gameObject;
			lmc.LevelMapPlayButton = Btn("MapPlay", map.transform, lmc.StartRunner).gameObject;
			lmc.Map_BackButton = Btn("MapBack", map.transform, lmc.DisableLevelMap).gameObject;
			lmc.Map_HomeButton = Btn("MapHome", map.transform, lmc.BackHome).gameObject;
			Btn("Endless", map.transform, lmc.StartEndlessRunner);
			Btn("Tutorial", map.transform, lmc.StartTutorial);
			lmc.PregameScreen = Example.Build.Add<PreGameScreen>("PregameScreen", ui).gameObject;
			lmc.PregameScreen.SetActive(false);
			Example.Build.Fill(lmc);
			levelInfo.AgainButton = Btn("AgainButton", levelInfo.transform, levelInfo.LoadAgain);
			Btn("HomeButton", levelInfo.transform, levelInfo.LoadHome);
			Example.Build.Fill(levelInfo);
			levelInfo.PlayButton.onClick.AddListener(levelInfo.StartLevel);
			levelInfo.NextButton.onClick.AddListener(lmc.ContinueToNextLevel);
			levelInfo.NextPageButton.onClick.AddListener(levelInfo.LoadNextPage);
			levelInfo.PreviousPageButton.onClick.AddListener(levelInfo.LoadPreviousPage);
			levelInfo.MapButton.onClick.AddListener(levelInfo.LoadMap);
			levelInfo.LeaderBoardButton.onClick.AddListener(levelInfo.ShowLeaderboard);
			globals.lmc = lmc;

			Example.Build.Add<CharacterMenu>("CharacterMenu", ui);

			// The cheat buttons.
			Transform cheats = Example.Build.Obj("Cheats", canvas, true).transform;
			TownGameManager tgm = globalsObj.GetComponent<TownGameManager>();
			Btn("UnlockAllLevels", cheats, globals.UnlockAllLevels);
			Btn("SoftCurrency", cheats, globals.CHEAT_SoftCurreny);
			Btn("HardCurrency", cheats, globals.CHEAT_HardCurreny);
			Btn("UnlockNextLevel", cheats, tgm.CHEAT_UnlockNextLevel);
			Btn("MainMenu", cheats, globals.LoadMainMenu);
			Btn("ResetGame", cheats, globals.ResetGame);
			Btn("SoundOn", cheats, globals.EnableSound);
			Btn("SoundOff", cheats, globals.DisableSound);
		}

		/// <summary>A button with a label, wired as the scene's inspector wires it.</summary>
		static Button Btn(string name, Transform parent, UnityAction onClick)
		{
			var b = Example.Build.Obj(name, parent, true).AddComponent<Button>();
			Example.Build.Add<TextMeshProUGUI>("Label", b.transform);
			if (onClick != null) b.onClick.AddListener(onClick);
			return b;
		}

		/// <summary>Like Build.Fill, but the objects of the public engine fields go under a panel of their own.</summary>
		static void FillUnder(Component c, Transform under)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.GetValue(c) as Object != null || f.FieldType.Assembly != typeof(GameObject).Assembly) continue;
				if (f.FieldType == typeof(GameObject)) f.SetValue(c, Example.Build.Obj(f.Name, under, true));
				else if (typeof(Component).IsAssignableFrom(f.FieldType) && !typeof(Transform).IsAssignableFrom(f.FieldType))
					f.SetValue(c, Example.Build.Fill(Example.Build.Obj(f.Name, under, true).AddComponent(f.FieldType)));
			}
			Example.Build.Fill(c);
		}
	}

	/// <summary>The scene's tap hook (as EasyTouch's tap component, hooked in the inspector): every tap
	/// goes to HexGridInteraction.SelectPosition.</summary>
	public class TownTap : MonoBehaviour
	{
		public HexGridInteraction grid;
		void OnEnable() => EasyTouch.On_SimpleTap += Tap;
		void OnDisable() => EasyTouch.On_SimpleTap -= Tap;
		void Tap(Gesture g) => grid.SelectPosition(g);
	}

	public static partial class Prefabs
	{
		static partial void RegisterTown()
		{
			// A town pilot: the pilot's record and routine, its cost text and the tappable figure.
			GameObject pilot = Add("CharacterTown");
			Example.Build.Fill(pilot.AddComponent<CharacterTown>());
			pilot.AddComponent<Character>();
			Example.Build.Obj("Pilot", pilot.transform).tag = "Player";
			// The pilot models' gauges (SpineGauge) run on time until a flight drives them; town pilots never fly.
			foreach (GameObject model in ByName.Values)
				foreach (SpineGauge gauge in model.GetComponentsInChildren<SpineGauge>(true)) gauge.useTimeForAnimation = true;
		}
	}
}
