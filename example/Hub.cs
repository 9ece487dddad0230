// The hub, scene "CharacterSelect": UI_ManagerMenu and the panels it drives (wallet, header, quest
// overview, pilot sheet, settings, confirm, unlock, shop, creator dialog), the two rooms the camera
// moves to (level buttons, pilot buttons), and the loading scene "Loader". Managers that must stay
// active sit on root objects ("Menu", "Popups"), their panels are the canvas children that open and close.
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using B = Example.Build;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>
		/// Data must already be loaded, since the rooms read Data.Levels and Data.Pilots. Fields
		/// are wired by hand before B.Fill, because Fill only makes objects for fields that are
		/// still empty, and so keeps what was set earlier.
		/// </summary>
		static void Hub()
		{
			Transform canvas = Canvas(), world = B.Obj("World").transform;
			GameObject root = B.Obj("Menu"), popups = B.Obj("Popups");
			// The three managers share the "Menu" root, so they stay active while their panels are
			// switched on and off.
			var anim = root.AddComponent<UIAnimation>();
			var menu = root.AddComponent<UI_ManagerMenu>();
			var messages = root.AddComponent<UI_Messages>();

			// The camera, with the rooms it moves between (main menu, levels, pilots, shop, play).
			GameObject cam = B.Obj("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 0, -10);
			cam.AddComponent<Camera>().orthographic = true;
			cam.AddComponent<ProCamera2D>();
			cam.AddComponent<ProCamera2DPanAndZoom>();
			// Fill leaves fields of non-engine types empty, so the transitions component is
			// assigned by hand.
			B.Fill(cam.AddComponent<StartCamera>()).cameraFX = cam.AddComponent<ProCamera2DTransitionsFX>();
			var rooms = cam.AddComponent<ProCamera2DRooms>();
			foreach (string room in new[] { "Home", "Levels", "Pilots", "Shop", "Play" })
				rooms.Rooms.Add(new Room { ID = room, Dimensions = new Rect(rooms.Rooms.Count * 30 - 10, -10, 20, 20), TransitionDuration = 0.5f });
			// The menu completes a room switch only when the camera's transition ends.
			rooms.OnFinishedTransition.AddListener(menu.FinishRoomSwitch);
			menu.cameraRooms = rooms;

			// Popups: confirm, unlock, yes/no, creator dialog, shop.
			UI_Confirm confirm = HubKit.Confirm(popups.transform, canvas, anim);
			confirm.ui_manager = menu;

			var unlock = HubKit.New<UI_UnlockPanel>("UnlockPanel", null);
			unlock.gameObject.AddComponent<CanvasGroup>();
			unlock.uiAnimation = anim;
			// The out argument stores the panel object in the component, and the returned
			// transform is where its buttons go.
			Transform panel = HubKit.Panel("Unlock", canvas, out unlock.MainPanel);
			unlock.Btn_Pay = HubKit.Button("Btn_Pay", panel); unlock.Btn_WatchAd = HubKit.Button("Btn_WatchAd", panel); unlock.Btn_Return = HubKit.Button("Btn_Return", panel);
			// Fill makes objects under the component's own transform; Into then moves them onto
			// the panel, so they open and close with it.
			HubKit.Into(unlock, panel);

			var modal = HubKit.New<ModalConfirmPanel>("Modal", popups.transform);
			panel = HubKit.Panel("Modal", canvas, out modal.modalPanelObject);
			(modal.button1, modal.button1Text) = HubKit.Labelled("Button1", panel);
			(modal.button2, modal.button2Text) = HubKit.Labelled("Button2", panel);
			// Into returns the modal, so its panel can be hidden at the start.
			HubKit.Into(modal, panel).modalPanelObject.SetActive(false);

			var dialog = HubKit.New<UI_Dialog>("Dialog", popups.transform);
			panel = HubKit.Panel("Dialog", canvas, out dialog.mainPanel);
			dialog.group = dialog.mainPanel.AddComponent<CanvasGroup>();
			dialog.TextField = HubKit.Text("DialogText", panel);
			dialog.TextField.gameObject.AddComponent<TextReveal>();
			HubKit.Into(dialog, panel);

			var shop = HubKit.New<Shop>("Shop", popups.transform);
			shop.ui_animation = anim;
			panel = HubKit.Panel("Shop", canvas, out shop.ShopPanel);
			// The shop's purchase buttons are not kept in fields; only their listeners tie them to
			// the shop.
			HubKit.Button("Purchase1", panel).onClick.AddListener(shop.Purchase_option1);
			HubKit.Button("Purchase2", panel).onClick.AddListener(shop.Purchase_option2);
			HubKit.Button("Purchase3", panel).onClick.AddListener(shop.Purchase_option3);
			HubKit.Button("Purchase4", panel).onClick.AddListener(shop.Purchase_option4);
			HubKit.Button("WatchAd", panel).onClick.AddListener(shop.WatchAd);
			HubKit.Into(shop, panel);

			// The panels the menu opens and closes.
			var wallet = B.Add<Currency>("Wallet", canvas);

			var header = HubKit.New<UI_QuestInformation>("Header", canvas);
			header.TextField = HubKit.Text("Title", header.transform);
			header.SubTextField = HubKit.Text("Subtitle", header.transform);
			header.group = header.gameObject.AddComponent<CanvasGroup>();
			header.ui_questInformationsbar = B.Add<UI_QuestInformationBar>("InfoBar", header.transform);
			BannerTexts(header);
			// This Fill runs last, so the texts, group and bar set above are kept and only the
			// remaining empty engine fields get objects.
			B.Fill(header);

			UI_QuestOverview quests = HubKit.QuestOverview(canvas, anim);
			// The toggle sits inside the quest panel, and PanelButton keeps its object. The panel
			// starts inactive.
			Button toggle = HubKit.Button("QuestToggle", quests.transform);
			toggle.onClick.AddListener(quests.ActivatePanelButton);
			quests.PanelButton = toggle.gameObject;
			B.Fill(quests).gameObject.SetActive(false);

			var sheet = HubKit.New<UI_CharacterInfo>("CharacterInfo", canvas);
			sheet.SkinButtonsPanel = B.Obj("Skins", sheet.transform, true);
			sheet.ui_pipSkinSelectButtons = new List<UI_CharacterSkinButton>();
			for (int i = 1; i <= 2; i++)
			{
				var skin = B.Add<UI_CharacterSkinButton>("Skin" + i, sheet.SkinButtonsPanel.transform);
				skin.gameObject.AddComponent<Button>();
				sheet.ui_pipSkinSelectButtons.Add(skin);
			}
			sheet.ConfirmPanel = B.Obj("Buy", sheet.transform, true);
			sheet.ConfirmButton = HubKit.Button("BuyButton", sheet.ConfirmPanel.transform);
			sheet.BuyCostText = HubKit.Text("Cost", sheet.ConfirmPanel.transform);
			sheet.confirmTextField = HubKit.Text("BuyText", sheet.ConfirmPanel.transform);
			sheet.CancelButton = HubKit.Button("CancelButton", sheet.transform);
			sheet.CancelButton.onClick.AddListener(sheet.Cancel);
			// {0} is a format slot.
			sheet.confirmBuyMessage = "Unlock {0}?";
			B.Fill(sheet);

			var volume = HubKit.New<UI_AudioVolume>("Settings", canvas);
			// Music and effects share one mixer asset.
			volume.MusicMixer = volume.JetpackMixer = Prefabs.Mixer;
			volume.MusicSlider = HubKit.Volume("MusicSlider", volume.transform, volume.SetMusicLevel);
			volume.SFXSlider = HubKit.Volume("SFXSlider", volume.transform, volume.SetSfxLevel);
			B.Fill(volume);
			menu.HQ_Toggle = B.Add<Toggle>("HQ", volume.transform);
			menu.HQ_Toggle.onValueChanged.AddListener(menu.ToggleQuality);
			volume.gameObject.SetActive(false); // it loads the saved volumes when first opened

			// The tabs: UI_MenuProgress sits on an object of its own (the menu closes that one); its
			// buttons are on the tab bar.
			var progress = HubKit.New<UI_MenuProgress>("MenuProgress", root.transform);
			// The progress component is on its own object under the root rather than on the tab
			// bar.
			progress.ui_managerMenu = menu;
			// The tab bar object itself is not stored.
			Transform tabs = HubKit.Panel("Tabs", canvas, out _);
			(progress.Btn_Home, progress.HomeText) = HubKit.Labelled("TabHome", tabs);
			(progress.Btn_LevelSelect, progress.LevelSelectText) = HubKit.Labelled("TabLevels", tabs);
			(progress.Btn_PipSelect, progress.PipSelectText) = HubKit.Labelled("TabPilots", tabs);
			(progress.Btn_Bank, progress.BankText) = HubKit.Labelled("TabBank", tabs);
			(progress.Btn_Play, progress.PlayText) = HubKit.Labelled("TabPlay", tabs);

			// The level room: one button a level; a tap selects it (Selected) and shows its quests.
			var levels = HubKit.New<UI_LevelSelectManager>("LevelRoom", world);
			// x = 30 is the centre of the "Levels" camera room.
			levels.transform.position = new Vector3(30, 0, 0);
			levels.levelCat = Data.Levels; levels.ui_managerMenu = menu; levels.ui_unlockPanel = unlock;
			List<LevelData> list = Data.Levels.GetLevelDataList();
			levels.LevelButtons = new UI_LevelButton[list.Count];
			for (int i = 0; i < list.Count; i++)
			{
				LevelData data = list[i];
				// Buttons are 6 apart starting at -6: the first three levels sit at x = -6, 0 and
				// 6.
				UI_LevelButton level = levels.LevelButtons[i] = HubKit.LevelButton(data.Name, levels.transform, i * 6 - 6);
				level.mainText = HubKit.New<TextMeshPro>(data.Name + "Label", level.transform);
				level.levelEffects = B.Add<UI_LevelEffects>("Effects", level.transform);
				B.Fill(level);
				Button tap = level.GetComponent<Button>();
				tap.onClick.AddListener(level.Selected);
				// data is declared inside the loop body, so each listener captures its own level.
				tap.onClick.AddListener(() => quests.LoadQuestOverview(data));
			}
			B.Fill(levels);

			// The pilot room: one button a pilot, each with its model.
			var pilots = HubKit.New<UI_CharacterSelectManager>("PilotRoom", world);
			// x = 60 is the centre of the "Pilots" camera room.
			pilots.transform.position = new Vector3(60, 0, 0);
			pilots.characterCatalog = Data.Pilots;
			pilots.LevelCharacter_buttons = new UI_CharacterButton[Data.Pilots.CharacterInfos.Count];
			for (int i = 0; i < pilots.LevelCharacter_buttons.Length; i++)
			{
				CharacterInfo info = Data.Pilots.CharacterInfos[i];
				var pilot = pilots.LevelCharacter_buttons[i] = HubKit.New<UI_CharacterButton>(info.CharacterName, pilots.transform);
				// Buttons are 5 apart: -5, 0, 5 for three pilots.
				pilot.transform.localPosition = new Vector3(i * 5 - 5, 0, 0);
				pilot.characterInfo = info; pilot.id = i; pilot.ui_characterInfo = sheet; pilot.ui_animation = anim;
				pilot.characterSkinLoader = HubKit.Model("Model", pilot.transform, false);
				pilot.skeletonGraphic = pilot.characterSkinLoader.GetComponent<SkeletonAnimation>();
				pilot.levelHeader = HubKit.New<TextMeshPro>(info.CharacterName + "Label", pilot.transform);
				B.Fill(pilot);
				// The for variable is one variable shared by every pass, so a lambda capturing i
				// would see its final value; the copy gives each button its own index.
				int id = i;
				pilot.gameObject.AddComponent<Button>().onClick.AddListener(() => pilots.SelectCharacter(id));
			}
			B.Fill(pilots);

			// The menu itself: its buttons on the button bar.
			Transform bar = HubKit.Panel("Buttons", canvas, out menu.ui_Buttons);
			menu.ui_Play = HubKit.Button("Play", bar);
			(menu.ui_Back, menu.ui_backText) = HubKit.Labelled("Back", bar);
			(menu.ui_Next, menu.ui_nextText) = HubKit.Labelled("Next", bar);
			B.Fill(menu.ui_Next.gameObject.AddComponent<UI_ButtonStyleSwitch>());
			menu.ui_Settings = HubKit.Button("Settings", bar);
			menu.ui_Workshop = HubKit.Button("Workshop", bar);
			HubKit.Button("Messages", bar).onClick.AddListener(messages.OpenDialog);
			// The home pilot shows the saved choice. The level-room pilot also makes that choice
			// the one to play.
			menu.characterSkinLoader_MainMenu = HubKit.Model("HomePilot", world, true);
			menu.characterSkinLoader_Levels = HubKit.Model("LevelPilot", levels.transform, true, true);
			menu.ui_Animation = anim; menu.ui_levelSelectManager = levels; menu.ui_characterSelectManager = pilots;
			menu.ui_questOverview = quests; menu.ui_QueststatusBar = quests.ui_questbar1; menu.ui_QuestPanelHolder = quests.gameObject;
			menu.ui_questInfo = header; menu.ui_audioVolume = volume; menu.ui_confirm = confirm; menu.ui_characterInfo = sheet;
			menu.ui_menuProgress = progress; menu.ui_shop = shop; menu.ui_Currency = wallet; menu.ui_CameraTarget = B.Obj("CameraTarget", world);
			// Into runs after every field above is set, so only what is still empty is made, and
			// it lands on the button bar.
			HubKit.Into(menu, bar);

			// The creator's messages, one a level reached; the world sign shows while one is unread.
			messages.Messages = new[] { "Welcome, pilot! Pick a pilot, pick a stage and fly.", "The swamp is next. Mind the goo!", "The peaks: fly above the storm." };
			messages.NewMessage_text = HubKit.New<TextMeshPro>("NewMessage", world);
			messages.NewMessage_text.text = "New message!";
			// The world is the target here, so the objects Fill makes for the messages are moved
			// into the world rather than onto a canvas panel.
			HubKit.Into(messages, world);

			// Buttons added with AddComponent<Button> or made by Fill have no target graphic; this
			// pass gives each one its own Image, adding one if needed. FindObjectsOfType only
			// returns active objects, so buttons under panels switched off above are not reached.
			foreach (Button b in Object.FindObjectsOfType<Button>())
				if (b.targetGraphic == null) b.targetGraphic = b.GetComponent<Image>() ?? b.gameObject.AddComponent<Image>();
		}

		/// <summary>The loading scene: LoadingScreen shows the level's header and loads the scene asked for.</summary>
		static partial void BuildLoader()
		{
			// The loading scene has only a canvas with the screen and its two header texts.
			var screen = HubKit.New<LoadingScreen>("Loading", Canvas());
			screen.header = HubKit.Text("LevelHeader", screen.transform);
			screen.subHeader = HubKit.Text("LevelSubText", screen.transform);
		}
	}

	public static partial class Prefabs
	{
		static partial void RegisterHub()
		{
			// Both prefabs get the same setup. The Button is added after Fill.
			foreach (string name in new[] { "PipSelectButton", "PipSkinButton" })
			{
				GameObject button = Add(name);
				var pip = button.AddComponent<UI_PipSelectButton>();
				pip.graphicHidden = new Material((Shader)null); pip.graphicShown = new Material((Shader)null);
				B.Fill(pip);
				button.AddComponent<Button>();
			}
		}
	}

	/// <summary>Small scene-building pieces for the hub.</summary>
	static class HubKit
	{
		/// <summary>
		/// Unlike B.Add, the component is not filled; callers wire it and fill it later. A
		/// RectTransform is made only when the parent is one.
		/// </summary>
		public static T New<T>(string name, Transform parent) where T : Component => B.Obj(name, parent, parent is RectTransform).AddComponent<T>();

		/// <summary>A quest overview with its three status bars.</summary>
		public static UI_QuestOverview QuestOverview(Transform canvas, UIAnimation anim)
		{
			var quests = New<UI_QuestOverview>("QuestPanel", canvas);
			// The cast holds only if canvas is a RectTransform, because New makes a RectTransform
			// only under one.
			quests.QuestPanel = (RectTransform)quests.transform;
			quests.ui_animation = anim;
			// Each bar is filled as it is made, as a UI child of the panel.
			quests.ui_questbar1 = B.Add<UI_QuestStatusBar>("Quest1", quests.transform);
			quests.ui_questbar2 = B.Add<UI_QuestStatusBar>("Quest2", quests.transform);
			quests.ui_questbar3 = B.Add<UI_QuestStatusBar>("Quest3", quests.transform);
			return quests;
		}

		/// <summary>The confirmation (UI_Confirm) with its panel and two labelled buttons.</summary>
		public static UI_Confirm Confirm(Transform parent, Transform canvas, UIAnimation anim)
		{
			var confirm = New<UI_Confirm>("Confirm", parent);
			confirm.ui_Animation = anim;
			Transform panel = Panel("Confirm", canvas, out confirm.MainPanel);
			(confirm.ConfirmBtn, confirm.ConfirmText) = Labelled("ConfirmBtn", panel);
			(confirm.CancelBtn, confirm.CancelText) = Labelled("CancelBtn", panel);
			return Into(confirm, panel);
		}

		/// <summary>A canvas child that opens and closes.</summary>
		public static Transform Panel(string name, Transform canvas, out GameObject panel) => (panel = B.Obj(name, canvas, true)).transform;

		/// <summary>
		/// The Image serves as the button's target graphic.
		/// </summary>
		public static Button Button(string name, Transform parent)
		{
			Button b = New<Button>(name, parent);
			b.targetGraphic = b.gameObject.AddComponent<Image>();
			return b;
		}

		public static TextMeshProUGUI Text(string name, Transform parent) => New<TextMeshProUGUI>(name, parent);

		/// <summary>A button with its label.</summary>
		public static (Button, TextMeshProUGUI) Labelled(string name, Transform parent)
		{
			Button b = Button(name, parent);
			// The label is a child of the button, named after it, such as "ConfirmBtnText".
			return (b, Text(name + "Text", b.transform));
		}

		/// <summary>Fills the component's empty fields and moves what that made onto the panel.</summary>
		public static T Into<T>(T c, Transform panel) where T : Component
		{
			// Fill adds new children after the existing ones. The loop moves the child at index n
			// until the count is back to n. For example, with one child before and two made, index
			// 1 is moved twice. Objects that nested fills made inside those new children move
			// along with their parents.
			int n = c.transform.childCount;
			B.Fill(c);
			while (c.transform.childCount > n) c.transform.GetChild(n).SetParent(panel, false);
			return c;
		}

		/// <summary>A volume slider in decibels that calls the setter as it moves.</summary>
		public static Slider Volume(string name, Transform parent, UnityEngine.Events.UnityAction<float> set)
		{
			Slider s = New<Slider>(name, parent);
			// The range is in decibels: -80 is silent and 0 is full level.
			s.minValue = -80; s.maxValue = 0;
			// The setter runs on every change of value, including changes made from code.
			s.onValueChanged.AddListener(set);
			return s;
		}

		/// <summary>A pilot model; lastUsed shows the saved choice, setActive makes it the one to play.</summary>
		public static CharacterSkinLoader Model(string name, Transform parent, bool lastUsed, bool setActive = false)
		{
			var loader = New<CharacterSkinLoader>(name, parent);
			// The model reads the pilots catalogue, so Data must be loaded before this is called.
			loader.characterCatalog = Data.Pilots;
			loader.loadLastUsedSetup = lastUsed;
			loader.SetLastUsedSetupAsActive = setActive;
			return loader;
		}

		public static UI_LevelButton LevelButton(string name, Transform parent, float x)
		{
			var level = New<UI_LevelButton>(name, parent);
			level.transform.localPosition = new Vector3(x, 0, 0);
			// The Button gets no Image here; the final pass in Hub supplies its target graphic.
			level.gameObject.AddComponent<Button>();
			return level;
		}
	}
}
