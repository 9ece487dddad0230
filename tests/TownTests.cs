// T1-T5: the town scene "StartScene" (Globals, TownGameManager, the pilots, the level map).
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test drives the town scene through the inherited Start, Do and Look helpers, then checks
/// the text on screen, the saved progress and that EngineLoop.Exceptions stayed empty.
/// </summary>
public class TownTests : Play
{
	/// <summary>
	/// GameObject.Find only returns active objects, so a part counts as shown only while it is
	/// active in the scene.
	/// </summary>
	static bool Shown(string part) => GameObject.Find(part) != null;
	/// <summary>
	/// Single throws if no pilot or more than one pilot has the id, so every lookup also checks
	/// that pilot ids are unique.
	/// </summary>
	static CharacterTown Pilot(int id) => Object.FindObjectsOfType<CharacterTown>().Single(t => t.id == id);
	/// <summary>
	/// The 2.5 s wait lets the town settle before the first pilot is tapped, and T2 shows the Play
	/// button only appears after a pilot is tapped, so the taps must come in this order.
	/// </summary>
	static void OpenMap() { Start("StartScene"); Do("wait 2.5"); Do("tap Pilot"); Do("tap Play"); Do("wait 1"); }

	[Fact]
	public void T1_TownShowsPartsByProgressAndGivesTheFirstPlayBonusOnce()
	{
		Start("StartScene");
		Do("wait 1.5");
		// A fresh save shows 150 soft currency after the first start; this is the first-play bonus
		// that the second start must not repeat.
		Assert.Contains("text softCurrency_display: 150", Look());
		Assert.Equal(UM_ConnectionState.CONNECTED, UM_GameServiceManager.Instance.ConnectionSate);
		Assert.Equal("Music_Town", Ferr.Singleton<AudioObject>.Instance.Music.musicSource.clip.name);
		Assert.False(Shown("Part 1"));
		// Progress is saved before the restart, so the next Start builds the town from this saved
		// state.
		SaveLoad.SaveLevelProgress(1); SaveLoad.SaveFinishedLevel(2);

		Start("StartScene");
		// At 0.5 s only Part 1 and pilot 1 are unlocked, and a second later Part 2 and pilot 2
		// follow, so the parts are revealed one after another over time rather than all at once.
		Do("wait 0.5");
		Assert.True(Shown("Part 1"));
		Assert.False(Shown("Part 2"));
		Assert.True(Pilot(1).isUnlocked);
		Assert.False(Pilot(2).isUnlocked);
		Do("wait 1");
		Assert.True(Shown("Part 2"));
		Assert.False(Shown("Part 3"));
		Assert.True(Pilot(2).isUnlocked);
		// The balance is still 150 and not 300, so the bonus is paid only on the first play.
		Assert.Contains("text softCurrency_display: 150", Look());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void T1_ProgressPastTheLastPartShowsEveryPartAndIsSaved()
	{
		Start("StartScene");
		// Finished level 5 lies past the last part, so every part up to Part 3 must show, and the
		// unlocked count of 5 must be written back to the save.
		SaveLoad.SaveLevelProgress(2); SaveLoad.SaveFinishedLevel(5);
		Start("StartScene");
		Do("wait 1.5");
		Assert.True(Shown("Part 3"));
		Assert.Equal(5, SaveLoad.LoadUnlockedLevels());
	}

	[Fact]
	public void AnExceptionInAMapButtonIsPrintedAndTheGameGoesOn()
	{
		OpenMap();
		// The tap is still reported even though its handler throws; the one NullReferenceException
		// is recorded, and clearing it shows the scene keeps running afterwards.
		Assert.Equal("tapped MapHome", Do("tap MapHome"));
		Assert.IsType<System.NullReferenceException>(Assert.Single(EngineLoop.Exceptions));
		EngineLoop.Exceptions.Clear();
		Assert.StartsWith("scene: StartScene", Do("look"));
	}

	[Fact]
	public void T2_TappedPilotIsSelectedFollowedAndShown()
	{
		Start("StartScene");
		Do("wait 2.5");
		// The size is read before the tap so that the zoom-in on the selected pilot can be
		// compared against it.
		float size = Camera.main.orthographicSize;
		Assert.Equal("tapped Pilot", Do("tap Pilot"));
		Do("wait 1");
		// Tapping "Pilot" selects id 0, whose name is Red.
		Assert.Equal(0, PersistantData.selectedPipID);
		Assert.Equal("Red", PersistantData.selectedPip.name);
		Assert.Equal(Pilot(0), Object.FindObjectOfType<CharacterManagerTown>().activeCharacter);
		Assert.True(Camera.main.orthographicSize < size);
		// The camera target follows the selected pilot, and the x positions are compared to 2
		// decimal places.
		Assert.Equal(Pilot(0).transform.position.x, CameraTargetReceiver.CameraTarget.transform.position.x, 2);
		string look = Look();
		Assert.Contains("CharacterInfoBar", look);
		Assert.Contains("text PipName: Red", look);
		Assert.Contains("text CostText: 300", look);
		Assert.Matches("buttons: .*Play", look);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void T3_LevelStartsFromTheMapWithTheTownsPilot()
	{
		Start("StartScene");
		Do("wait 2.5");
		// The second pilot is picked here, and the runner later reports Green as its character, so
		// the pilot chosen in town carries into the level.
		Do("tap Pilot 2");
		Do("wait 1");
		Assert.Equal("tapped Play", Do("tap Play"));
		Do("wait 1");
		Assert.Contains("LevelMap", Look());
		// On a fresh save only Level 1 is unlocked, so Level 2 has nothing to tap.
		Assert.Equal("nothing to tap named Level 2", Do("tap Level 2"));
		Assert.Equal("tapped Level 1", Do("tap Level 1"));
		string look = Look();
		Assert.Contains("text Level_Nr: Level 1", look);
		Assert.Contains("text Level_Time: 00:00.000", look);
		Assert.Contains("text YellowCountdownText: Need Help!", look);
		Assert.Equal("tapped PlayButton", Do("tap PlayButton"));
		Assert.Empty(EngineLoop.Exceptions);
		Do("wait 1");
		// Level 1 is stored as index 0, and the loader then opens Runner_levels with LVL_Meadow
		// added on top.
		Assert.Equal(0, PersistantData.LevelToPlay);
		Assert.Equal("Runner_levels", SceneLoader.SceneNameToLoad);
		Do("wait 1");
		Assert.StartsWith("scene: Runner_levels + LVL_Meadow", Look());
		Do("wait 3");
		Assert.Equal(GameManager.GameStates.Ready, GameManager.gameManager.getGameState);
		Assert.Equal("Green", GameManager.gameManager.localCharacter.characterInfo.CharacterName);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void T3_InfoPageButtonsFollowThePageShown()
	{
		Start("StartScene");
		// Level 1 is recorded as finished before the map opens, so the map builds with it in
		// place.
		SaveLoad.SaveFinishedLevel(1);
		OpenMap();
		// Disabling level data 1 after the map is open means moving to the next info page turns
		// off both Play and Next, and going back to the previous page turns both on again.
		Example.Data.Levels.GetLevelData(1).IsDisabled = true;
		var info = Object.FindObjectOfType<LevelMapController>().levelInfo;
		Do("tap Level 1");
		Do("tap NextPageButton");
		Assert.False(info.PlayButton.interactable || info.NextButton.interactable);
		Do("tap PreviousPageButton");
		Assert.True(info.PlayButton.interactable && info.NextButton.interactable);
	}

	[Fact]
	public void T3_MapEndlessAndTutorialButtonsAndInfoPageHome()
	{
		// Each OpenMap call restarts StartScene, so the Home, Tutorial and Endless checks each
		// begin from a fresh map.
		OpenMap();
		Do("tap Level 1");
		Assert.Equal("tapped HomeButton", Do("tap HomeButton"));
		Do("wait 2");
		Assert.StartsWith("scene: CharacterSelect", Look());

		OpenMap();
		Do("tap Tutorial");
		Do("wait 2");
		// The tutorial is started as a first play and loads LVL_Introduction on top of
		// Runner_levels.
		Assert.True(PersistantData.isFirstPlay);
		Assert.StartsWith("scene: Runner_levels + LVL_Introduction", Look());

		OpenMap();
		Do("tap Endless");
		Assert.Contains("text question: Fly in the Endless lands?", Look());
		// The Endless button first asks a yes/no question; button1 accepts it, and the Runner
		// scene then becomes active.
		Do("tap button1");
		Do("wait 2");
		Assert.Equal("Runner", SceneManager.GetActiveScene().name);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void T4_PilotPlacedInABuildingSitsThereAndLeaves()
	{
		Start("StartScene");
		Do("wait 2.5");
		Do("tap Pilot");
		var building = Object.FindObjectOfType<Occupants>();
		// With Red selected, the Workshop asks before placing him: button2 declines and leaves the
		// building empty, while button1 accepts and makes him its occupant.
		Do("tap Workshop");
		Assert.Contains("text question: Red to start gathering?", Look());
		Do("tap button2");
		Assert.DoesNotContain("ModalPanel", Look());
		Assert.Null(building.GetOccupant());
		Do("tap Workshop");
		Do("tap button1");
		Assert.DoesNotContain("ModalPanel", Look());
		var pilot = Pilot(0).GetComponent<Character>();
		Assert.Equal(pilot, building.GetOccupant());
		// While the Workshop is occupied, the second pilot only gets the busy sign, which has no
		// button2.
		Do("tap Pilot 2");
		Do("tap Workshop");
		string look = Look();
		Assert.Contains("text question: The sign reads: \n's busy, check back later!", look);
		Assert.DoesNotContain("button2", look);
		Do("tap button1");
		// About 3 s after accepting, the occupant sits exactly on the Seat; 3 s later he has left,
		// the occupant list is empty, and the Workshop can ask Green.
		Do("wait 3");
		Assert.True(pilot.isSitting);
		Assert.Equal(GameObject.Find("Seat").transform.position, pilot.transform.position);
		Do("wait 3");
		Assert.False(pilot.isSitting);
		Assert.Empty(building.CurrentOccupants);
		Do("tap Workshop");
		Assert.Contains("text question: Green to start gathering?", Look());
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void T5_CheatsAndResetRemovesTheSaveAndLoadsTheTutorial()
	{
		Start("StartScene");
		Do("wait 1.5");
		Do("tap SoftCurrency");
		Do("tap HardCurrency");
		// Starting from 150, the cheat buttons bring soft currency to 1150 and hard currency to
		// 100.
		Assert.Contains("text softCurrency_display: 1150", Look());
		Assert.Contains("text hardCurrency_display: 100", Look());
		Do("tap UnlockNextLevel");
		Assert.True(Shown("Part 1"));
		Do("tap UnlockAllLevels");
		Assert.True(PersistantData.AllLevelUnlocked);
		// The sound buttons set AudioListener.volume directly, to 0 and back to 1.
		Do("tap SoundOff");
		Assert.Equal(0f, AudioListener.volume);
		Do("tap SoundOn");
		Assert.Equal(1f, AudioListener.volume);
		Do("tap ResetGame");
		// ResetGame deletes the save's tags, here the unlocked levels and the hard currency; after
		// 2 s it starts the tutorial as a first play through Runner_levels and leaves StartScene.
		Assert.False(ES2.Exists(SaveLoad.GetPath() + "?tag=GameProgress_unlockedLevels"));
		Assert.False(ES2.Exists(SaveLoad.GetPath() + "?tag=HardCurrency"));
		Assert.Empty(EngineLoop.Exceptions);
		Do("wait 2");
		Assert.True(PersistantData.isFirstPlay);
		Assert.Equal("Runner_levels", SceneLoader.SceneNameToLoad);
		Assert.NotEqual("StartScene", SceneManager.GetActiveScene().name);
	}
}
