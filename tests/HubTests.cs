// The hub's jobs (H1, H2, H4 to H10) played through example/, and the refusals they rest on.
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class HubTests : Play
{
	/// <summary>A run that starts with this wallet saved, at the main menu (or in the scene named).</summary>
	static void Home(int soft = 0, int hard = 0, string scene = "CharacterSelect")
	{
		Start(scene);
		SaveLoad.SoftCurrency = soft; SaveLoad.HardCurrency = hard; SaveLoad.SaveCurrency();
		Start(scene);
		Do("wait 0.5");
	}

	/// <summary>
	/// The test assumes that the second line of Look's output is the "panels:" line and that it
	/// lists the panels now open, so Contains and DoesNotContain on it test whether a panel is
	/// shown.
	/// </summary>
	static string Panels() => Look().Split('\n')[1];
	/// <summary>
	/// Both helpers read the same ES2 save file the game writes through SaveLoad.GetPath,
	/// addressing one tag with the "?tag=" suffix.
	/// </summary>
	static bool Saved(string tag) => ES2.Exists(SaveLoad.GetPath() + "?tag=" + tag);
	static T Load<T>(string tag) => ES2.Load<T>(SaveLoad.GetPath() + "?tag=" + tag);
	/// <summary>
	/// Yellow is the first quest catalog of level 0, which the tests treat as Meadow's quests.
	/// </summary>
	static QuestCatalog Yellow => Data.Levels.GetLevelData(0).LevelQuestCatalogs[0];

	/// <summary>A previous run finished a Yellow quest just now: Meadow waits on the quest timer.</summary>
	static void YellowOnTimer() { Start(); Yellow.FinishPipQuest(Yellow.pipQuests[1]); }

	[Fact]
	public void StartShowsTheMainMenuAfterHalfASecond()
	{
		Home(120, 3);
		string screen = Look();
		Assert.Contains("panels: Wallet, Header, Tabs, Buttons", screen);
		Assert.Contains("text softCurrency_display: 120", screen);
		Assert.Contains("text hardCurrency_display: 3", screen);
		Assert.Contains("text BackText: Characters", screen);
		Assert.Contains("Play, Back, Settings", screen);
		Assert.Equal(UI_MenuStates.MainMenu, Object.FindObjectOfType<UI_ManagerMenu>().state);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ButtonsAndTabsMoveBetweenTheMenus()
	{
		Home();
		var menu = Object.FindObjectOfType<UI_ManagerMenu>();
		Do("tap Back");
		Do("wait 1");
		Assert.Equal(UI_MenuStates.CharacterSelect, menu.state);
		Assert.Equal(2, menu.cameraRooms.CurrentRoomIndex);
		Assert.Contains("text Title: Characters", Look());
		Assert.Contains("text characterName: Red", Look()); // FinishRoomSwitch selected the first pilot
		Do("tap Next");
		Do("tap Settings");
		Do("wait 0.5");
		Assert.Contains("panels: Header, Settings, Tabs, Buttons", Look());
		Do("tap Back");
		Assert.Equal(UI_MenuStates.MainMenu, menu.state);
		Do("tap TabLevels");
		Do("wait 1");
		Assert.Equal(UI_MenuStates.LevelSelect, menu.state);
		Assert.Contains("text Title: Select Stage", Look());
		Assert.Contains("text SwampLabel: New!", Look()); // FinishRoomSwitch showed the next level
		Do("tap TabBank");
		Assert.Contains("Shop", Panels());
		Do("tap Next");
		Assert.Equal(UI_MenuStates.LevelSelect, menu.state);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ALockedSkinIsBoughtAndTheChoiceIsKept()
	{
		Home(200);
		Do("tap Back");
		Do("wait 1");
		Assert.Equal(0.8f, Runner.Find<Slider>("speed").value);
		Do("tap Skin2");
		Assert.Contains("text Cost: 150", Look());
		Do("tap BuyButton");
		Assert.Contains("text softCurrency_display: 50", Look());
		Assert.True(Saved("CharacterSkinUnlocked_01"));
		Assert.Equal(1, Load<int>("CharacterSkinLastUsed"));
		Assert.Equal(1, PersistantData.selectedPipSkinID);

		// A fresh start must show the home pilot in the bought skin and keep skin 1 after the
		// pilot room opens again.
		Start();
		Do("wait 0.5");
		Assert.Equal("red_gold", Runner.Find<Spine.Unity.SkeletonAnimation>("HomePilot").Skeleton.Skin.Name);
		Do("tap Back"); // the pilot room restores the saved skin, not skin 0
		Do("wait 1");
		Assert.Equal(1, Load<int>("CharacterSkinLastUsed"));
		Assert.Equal(1, PersistantData.selectedPipSkinID);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ABoughtPilotIsChosenOnASkinOfItsOwnAndKeptAcrossStarts()
	{
		Home(500);
		Do("tap Back");
		Do("wait 1");
		Do("tap Skin2");
		Do("tap BuyButton");
		Do("tap Green");
		Do("tap BuyButton");
		Assert.Contains("text softCurrency_display: 50", Look());
		Assert.DoesNotContain("text Cost:", Look()); // Green's own skin, not Red's index
		Assert.Equal(1, Load<int>("CharacterLastUsed"));
		Assert.Equal(0, Load<int>("CharacterSkinLastUsed"));

		Start();
		Do("wait 0.5");
		Do("tap Back");
		Do("wait 1");
		Assert.Contains("text characterName: Green", Look());
		Assert.Equal(1, Load<int>("CharacterLastUsed"));
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ALevelIsSelectedBoughtPlayedAndLeftBackToTheHub()
	{
		// With 3 hard, buying Swamp leaves 1, so Swamp costs 2. The first tap on a level selects
		// it and the second buys it, and the unlock is saved as level 1.
		Home(0, 3);
		Do("tap Play");
		Do("wait 1");
		Do("tap Meadow");
		Assert.Equal(0, PersistantData.LevelToPlay);
		Assert.Contains("text textField: Switch me on", Look()); // the quest overview shows its robots
		Do("tap Swamp");
		Do("tap Swamp");
		Assert.Contains("text hardCurrency_display: 1", Look());
		Assert.Equal(1, SaveLoad.LoadNewUnlockedLevels());

		// After a restart, Swamp is already bought, so the two taps load it through the Loader
		// scene into Runner_levels. Peaks is then flagged New! as the next level.
		Start();
		Do("wait 0.5");
		Do("tap Play");
		Do("wait 1");
		Assert.Contains("text PeaksLabel: New!", Look());
		Do("tap Swamp");
		Do("tap Swamp");
		Do("wait 1");
		Assert.Contains("scene: Loader", Look());
		Assert.Contains("text LevelHeader: Swamp", Look());
		Do("wait 1.5");
		Assert.StartsWith("scene: Runner_levels", Look());

		// Leaving the level is called directly on the game manager, and after 3 seconds the hub
		// must come back in its level room.
		GameManager.gameManager.BackToTown_LevelSelect();
		Do("wait 3");
		Assert.StartsWith("scene: CharacterSelect", Look());
		Assert.Contains("text Title: Select Stage", Look());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ALevelOnTheQuestTimerUnlocksAfterAnAd()
	{
		// Meadow is behind the quest timer here, so its Unlock panel opens and Pay is disabled
		// with no hard currency.
		YellowOnTimer();
		Home();
		Do("tap Play");
		Do("wait 1");
		Do("tap Meadow");
		Assert.Contains("Unlock", Panels());
		Assert.False(Runner.Find<Button>("Btn_Pay").interactable);
		// The ADS_FAIL variable makes the ad fail, so the quest stays locked. The variable is
		// cleared before the second ad.
		System.Environment.SetEnvironmentVariable("ADS_FAIL", "1"); // a failed ad unlocks nothing
		Do("tap Btn_WatchAd");
		Do("wait 1.5");
		Assert.False(Yellow.CanGetQuest());
		Assert.Contains("Unlock", Panels());
		System.Environment.SetEnvironmentVariable("ADS_FAIL", null);
		Do("tap Btn_WatchAd");
		Do("wait 1.5");
		Assert.True(Yellow.CanGetQuest());
		// Both ads count as shown, the failed one and the finished one, and only the finished one
		// unlocks Meadow while keeping it as the level to play.
		Assert.Equal(2, Advertisement.ShownCount);
		Assert.Contains("text MeadowLabel: Meadow", Look());
		Assert.Equal(0, PersistantData.LevelToPlay);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ALockedQuestCountsDownAndIsUnlockedForOneHardCurrency()
	{
		// Because Yellow's quest has just finished, the timer text starts "09m:5", meaning 9 min
		// 50 s to 9 min 59 s are left. Unlocking with 2 hard leaves 2 - 1 = 1, and the unlock must
		// still hold after a restart.
		YellowOnTimer();
		Home(0, 2);
		Do("tap Play");
		Do("wait 1");
		Do("tap Meadow");
		Assert.Contains("text textField: Unlock in :", Look());
		Assert.Contains("text timeboxTextField: 09m:5", Look());
		Do("tap UnlockButton");
		Assert.Contains("text MessageText: Unlock level now for 1?", Look());
		Do("tap ConfirmBtn");
		Assert.Contains("text textField: Take a photo", Look());
		Assert.Contains("text hardCurrency_display: 1", Look());
		Start();
		Assert.True(Yellow.CanGetQuest());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void TheActiveQuestIsUnlockedAndAbortedFromTheRunnersQuestOverview()
	{
		// One hard currency is saved before flying level 0. Unlocking from the runner's quest
		// overview spends it, 1 - 1 = 0, and makes the quest active. Aborting then clears the
		// active quest and sets it back to NotActive.
		YellowOnTimer();
		SaveLoad.HardCurrency = 1; SaveLoad.SaveCurrency();
		PropsTests.Fly("Runner_levels", 0);
		Do("tap QuestToggle");
		Do("wait 0.6");
		Do("tap Quest1/UnlockButton");
		Do("tap ConfirmBtn");
		PipQuest quest = GameManager.gameManager.pip_questController.ActiveQuest;
		Assert.Equal(QuestProgress.Active, quest.progress);
		Assert.Contains("text hardCurrency_display: 0", Look());
		Do("tap Quest1/AbortButton");
		Assert.Null(GameManager.gameManager.pip_questController.ActiveQuest);
		Assert.Equal(QuestProgress.NotActive, quest.progress);
		Assert.Contains("text TextField: Quest cancelled", Look());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void TheShopsPurchasesAreRefusedByBillingAndGrantNothing()
	{
		// The rewarded ad finishes, but every purchase is refused by billing. Purchase4 is
		// answered with Button2, and Purchase1 fails on the status bar, so the wallet stays at 10
		// soft, also after a restart.
		Home(10);
		Do("tap BuyMore");
		Assert.Contains("Shop", Panels());
		Do("tap WatchAd");
		Do("wait 1.5");
		Assert.Equal(ShowResult.Finished, SocialManager.Instance.lastShowResult);
		Do("tap Purchase4");
		Assert.Contains("text question: Do you want to purchase: 10.000 parts?", Look());
		Do("tap Button2");
		Do("tap Purchase1");
		Assert.Equal("Product currencySmall purchase Failed", UM_ExampleStatusBar.text);
		Assert.Equal(10, SaveLoad.SoftCurrency);
		Start();
		Do("wait 1.5");
		Assert.Contains("text softCurrency_display: 10", Look());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void SettingsSetTheMixerAndAreKept()
	{
		Home();
		Do("tap Settings");
		Do("slide MusicSlider -20");
		Do("slide SFXSlider -10");
		Do("wait 1.5");
		var mixer = Ferr.Singleton<AudioObject>.Instance.Music.normalVolumeMix.audioMixer; // the one the game plays through
		Assert.True(mixer.GetFloat("musicVol", out float music) && music == -20);
		Assert.True(mixer.GetFloat("jetpackVol", out float jetpack) && jetpack == -10);
		Assert.Equal(960, Screen.width);
		Do("tap HQ");
		Assert.Equal(1920, Screen.width);
		Assert.Contains("toggle HQ: on", Look());
		Do("tap Back");
		Assert.Equal(-20f, Load<float>("musicVolume"));
		Assert.Equal(-10f, Load<float>("sfxVolume"));

		Start();
		Do("wait 1");
		Do("tap Settings");
		Do("wait 1");
		Assert.Contains("slider MusicSlider: -20", Look());
		Assert.Contains("slider SFXSlider: -10", Look());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void ACreatorMessageHidesTheMenuUntilItCloses()
	{
		// Opening the message hides the menu, including the shop button. After 4.5 s the dialog
		// has played in full and closed after its 4 s, and the menu is back. The new-message flag
		// then stays off after a restart.
		Home();
		Assert.Contains("text NewMessage: New message!", Look());
		Do("tap Messages");
		Do("wait 1.5");
		string screen = Look();
		Assert.Contains("text DialogText: Welcome, pilot!", screen);
		Assert.Equal(UI_MenuStates.Hidden, Object.FindObjectOfType<UI_ManagerMenu>().state);
		Assert.DoesNotContain("BuyMore", screen);
		Do("wait 4.5"); // shown in full, then its close time (4 s)
		Assert.Equal(UI_MenuStates.MainMenu, Object.FindObjectOfType<UI_ManagerMenu>().state);
		Assert.DoesNotContain("Dialog", Panels());
		Start();
		Do("wait 0.5");
		Assert.DoesNotContain("NewMessage", Look());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void TheTownsPilotPanelUnlocksAPilotAfterConfirming()
	{
		// Starting in the town scene with 400 soft, Meadow's pilot list offers Green for 300.
		// Cancel changes nothing, and confirming leaves 400 - 300 = 100 and selects pilot 1. The
		// next pilot cannot then be afforded, which shows "Not Enough".
		Home(400, 0, "StartScene");
		Do("tap Pilots");
		Assert.Contains("text WorkshopTitle: Workshop", Look());
		Do("tap Stage1");
		Assert.Contains("text WorkshopTitle: 1. Meadow", Look());
		Assert.Contains("text textField: Switch me on", Look());
		Assert.DoesNotContain("Stage2", Look());
		Do("tap PipSelectButton(Clone) 2");
		Do("tap UnlockNow");
		Assert.Contains("text MessageText: Unlock for 300 parts?", Look());
		Assert.Contains("text TopicText: Unlock Green", Look());
		Do("tap CancelBtn");
		Do("tap UnlockNow");
		Do("tap ConfirmBtn");
		Assert.Contains("text softCurrency_display: 100", Look());
		Assert.True(Saved("CharacterUnlocked_1"));
		Assert.Equal(1, PersistantData.selectedPipID);
		Do("tap PipSelectButton(Clone) 1");
		Assert.DoesNotContain("UnlockNow", Look());
		Do("tap PipSelectButton(Clone) 3");
		Do("tap UnlockNow");
		Assert.Contains("text TopicText: Not Enough", Look());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void TooLittleCurrencyIsRefusedAndOffersTheShop()
	{
		// With 100 soft, Green at 300 is refused and the confirm opens the shop without saving an
		// unlock. Swamp costs 2 hard against the 1 held, so "missing :1" is shown, and confirming
		// opens the shop while the hard currency and unlocked levels stay unchanged.
		Home(100, 1);
		Do("tap Back");
		Do("wait 1");
		Do("tap Green");
		Assert.Contains("text Cost: 300", Look());
		Do("tap BuyButton");
		Assert.Contains("text TopicText: Oh no!", Look());
		Do("tap ConfirmBtn");
		Assert.Contains("Shop", Panels());
		Assert.False(Saved("CharacterUnlocked_1"));
		Assert.Equal(100, SaveLoad.SoftCurrency);

		Do("tap TabLevels");
		Do("wait 1");
		Do("tap Swamp");
		Do("tap Swamp");
		Assert.Contains("text MessageText: You are missing :1", Look());
		Do("tap ConfirmBtn");
		Assert.Contains("Shop", Panels());
		Assert.Equal(0, SaveLoad.LoadNewUnlockedLevels());
		Assert.Equal(1, SaveLoad.HardCurrency);
		Assert.Empty(EngineLoop.Exceptions);
	}
}
