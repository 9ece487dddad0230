// R1-R7, R10-R12: the runner, "Runner_levels" with a level scene on top. A level's SpawnPoint is at
// (0, 0): coins and a chain straight above it, the landing pad and the finish to the left, a
// breakable wall high and the "Obstacle" low to the right (example/RunnerScenes.cs).
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RunnerTests : Play
{
	/// <summary>
	/// These are read on each use, so after a reload they refer to the new scene's manager and
	/// pilot.
	/// </summary>
	static GameManager Game => GameManager.gameManager;
	static FlightControlled Pilot => Game.localCharacter;
	static GameManager.GameStates State => Game.getGameState;
	/// <summary>An object of the level scene, shown or hidden.</summary>
	static GameObject Find(string name) => Object.FindObjectOfType<SpawnPoint>().transform.parent.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;

	/// <summary>Starts a level as the hub does (level, pilot and skin chosen, then the runner scene)
	/// and waits until the game is ready to fly.</summary>
	static void Level(int level, int pilot = 0, bool firstPlay = false)
	{
		Start();
		PersistantData.isFirstPlay = firstPlay;
		// These are chosen before the load, as the hub chooses them; pilot 0 flies the speed boost
		// and pilot 1 the magnet.
		PersistantData.AreaToPlay = 1; PersistantData.LevelToPlay = level;
		PersistantData.selectedPipID = pilot; PersistantData.selectedPipSkinID = 0;
		SceneLoader.LoadNewScene("Runner_levels");
		// Five seconds cover the load and the three seconds from PreGame to Ready.
		Do("wait 5");
	}

	/// <summary>
	/// Fails at the test's own line if the engine printed an exception; Dispose checks again
	/// afterwards.
	/// </summary>
	static void Clean() => Assert.Empty(EngineLoop.Exceptions);

	[Fact]
	public void HubPlayLoadsTheLevelWithTheChosenPilotReadyAfterThreeSeconds()
	{
		Start();
		// Saves FirstTimeRun as false, then boots again so the hub starts with that flag already
		// saved.
		ES2.Save(false, SaveLoad.GetPath() + "?tag=FirstTimeRun");
		Start();
		Do("wait 1");
		Do("tap Play");
		Do("tap Meadow");
		Do("tap Meadow");
		Do("wait 2");
		// Look begins with the loaded scenes: the runner, with the chosen level's scene on top.
		Assert.StartsWith("scene: Runner_levels + LVL_Meadow", Look());
		Assert.Equal(GameManager.GameStates.PreGame, State);
		Do("wait 3");
		Assert.Equal(GameManager.GameStates.Ready, State);
		Assert.Equal("Red", Pilot.characterInfo.CharacterName);
		Assert.Equal("red", Pilot.Model.GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.Skin.Name);
		Assert.IsType<Special_SpeedBoost>(Pilot.characterSpecial);
		// The pilot stands on the level's SpawnPoint, at the origin.
		Assert.Equal(Vector3.zero, Pilot.transform.position);
		Assert.Equal("Meadow", Game.activeLevelData.Name);
		Clean();
	}

	[Fact]
	public void PilotTakesOffTurnsLandsOnThePadThenClimbsAndLoops()
	{
		Level(0);
		// A half-second hold on the left takes off facing left; half a second later the pilot has
		// come down on the landing pad to the left of the spawn.
		Do("hold 0.5 left");
		Assert.Equal(GameManager.GameStates.Flight, State);
		Assert.Equal(Vector2.left, Pilot.CharacterDirection);
		Do("wait 0.5");
		Assert.Equal(GameManager.GameStates.Ready, State);
		Assert.Equal(FlightControlled.Flight_States.wait, Pilot.flightState);
		Assert.True(Find("LandingPad").GetComponent<EnableOnLanding>().ChildToEnable.activeSelf);
		float padX = Pilot.transform.position.x;
		Assert.InRange(padX, -11f, -5f);
		Do("wait 1.5");
		Assert.Contains("TouchGraphic", Look());
		// After 1.5 s on the pad, the touch prompt stops time completely until there is a touch.
		Assert.Equal(0f, Time.timeScale);
		Do("touch");
		Do("hold 1 both");
		Assert.True(Pilot.transform.position.y > 5);
		Do("hold 2.5 right");
		Assert.Equal(Vector2.right, Pilot.CharacterDirection);
		Assert.True(Pilot.SaltoCounter >= 1);
		Assert.Equal(Pilot.SaltoCounter, Game.activeFlightData.SaltosMade);
		// Flying right from the pad loops at least once and gets more than ten units past it; the
		// flight's duration covers both holds, from 4 to 6 s.
		Assert.True(Game.DistanceReached > padX + 10);
		Assert.InRange(Game.activeFlightData.Duration, 4f, 6f);
		Assert.Equal(GameManager.GameStates.Flight, State);
		Clean();
	}

	[Fact]
	public void SwipeBoostBreaksTheWallAndTheMagnetPullsACoin()
	{
		Level(0);
		// 2.1 s of climbing bring the pilot up to the wall's height, and the swipe then fires the
		// pilot's special.
		Do("hold 2.1 both");
		Do("swipe right");
		Assert.True(Pilot.characterSpecial.IsOn);
		Assert.True(Pilot.RB2d.velocity.x > 20);
		Do("wait 0.5");
		Assert.False(Find("BreakableWall").GetComponent<Collider2D>().enabled);
		Assert.True(Pilot.transform.position.x > 11);
		// The speed boost breaks the wall but passes Coin3 without taking it.
		Assert.True(Find("Coin3").activeSelf);

		Level(0, pilot: 1);
		Assert.IsType<Special_Magnet>(Pilot.characterSpecial);
		Do("hold 2.1 both");
		Do("swipe right");
		Assert.True(Pilot.characterSpecial.IsOn);
		Do("wait 0.5");
		// On the same path, the magnet pulls Coin3 in, for three pickups.
		Assert.False(Find("Coin3").activeSelf);
		Assert.Equal(3, Game.activeFlightData.LevelPickups);
		Clean();
	}

	[Fact]
	public void CoinsAndChainAreCountedAndRestartPutsThemBack()
	{
		Level(0);
		Assert.False(Find("Coin3").activeSelf);
		Do("hold 4 both");
		Assert.True(Find("Coin3").activeSelf);
		// Four seconds of climbing collect five pickups and complete the chain once.
		Assert.Equal(5, Game.activeFlightData.LevelPickups);
		Assert.Equal(1, Game.activeFlightData.ChainCompleted);
		Assert.Contains("text softCurrency_display: 5", Look());
		Assert.False(Find("Coin1").activeSelf);

		Do("tap PauseButton");
		Do("tap Restart");
		Assert.Contains("text question: Restart Flight?!", Look());
		// button1 confirms the restart question.
		Do("tap button1");
		Do("wait 0.5");
		Assert.Equal(GameManager.GameStates.PreGame, State);
		// Restart clears the flight's pickups, puts the collected coins back and returns the pilot
		// to the spawn.
		Assert.Equal(0, Game.activeFlightData.LevelPickups);
		Assert.True(Find("Coin1").activeSelf);
		Assert.Equal(Vector3.zero, Pilot.transform.position);
		Do("wait 3");
		Do("hold 4 both");
		Assert.Equal(5, Game.activeFlightData.LevelPickups);
		// The second run's five coins add to the first five, which the soft currency kept: 10 in
		// all.
		Assert.Contains("text softCurrency_display: 10", Look());
		Clean();
	}

	[Fact]
	public void ChainLinksShowWithTheirArtAndAPlainLinkShowsAndIsPutBackOnRestart()
	{
		PropsTests.Fly("Runner_levels", 0);
		// The PropsTests shortcut puts the pilot on each chain instead of flying there.
		PropsTests.Put(Find("Chain").transform.position, 0.2f);
		Assert.True(Find("Link3").GetComponent<Collectable>().sp_child.gameObject.activeInHierarchy);
		PropsTests.Put(Find("PlainChain").transform.position, 0.2f);
		Assert.True(Find("PlainLink").activeSelf);
		Do("tap PauseButton");
		Do("tap Restart");
		Do("tap button1");
		Do("wait 0.5");
		Assert.False(Find("PlainLink").activeSelf);
		Clean();
	}

	[Fact]
	public void CrashThenContinueByPayingThenByWatchingAnAdWhenTooPoor()
	{
		Start();
		// 150 coins pay for one retry at 100 and leave 50, which is too few for a second one.
		SaveLoad.SoftCurrency = 150; SaveLoad.SaveCurrency();
		Level(0);
		// Flying right for 2.5 s runs into the low obstacle to the right of the spawn.
		Do("hold 2.5 right");
		Assert.Equal(GameManager.GameStates.Crashed, State);
		Assert.True(Pilot.IsCrashed);
		Do("wait 1.5");
		Assert.Contains("text RetryCosts: 100", Look());
		Assert.Equal("tapped BuyRetryButton", Do("tap BuyRetryButton"));
		Assert.Equal(50, SaveLoad.SoftCurrency);
		Assert.Equal(GameManager.GameStates.Ready, State);
		Assert.False(Pilot.IsCrashed);
		Assert.Equal(Game.respawnPoint.lastSafePostion, Pilot.transform.position);
		Do("hold 2.5 right");
		Assert.Equal(GameManager.GameStates.Crashed, State);
		Do("wait 1.5");
		// With only 50 coins, the buy button is not offered.
		Assert.Equal("nothing to tap named BuyRetryButton", Do("tap BuyRetryButton"));
		Assert.Equal(50, SaveLoad.SoftCurrency);
		Do("tap WatchMovie");
		Do("wait 0.2");
		Assert.Equal(GameManager.GameStates.Ready, State);
		Assert.False(Pilot.IsCrashed);
		// Two continues are counted for this level: one paid and one by ad.
		Assert.Equal(2, Game.activeLevelDataSave.LevelContinue);
		Clean();
	}

	[Fact]
	public void TheNextLevelStartsItsOwnCountOfAds()
	{
		Level(0);
		SocialManager.Instance.AdsShown = 11; // as after eleven continues by ad in this level
		// Loads the runner again, as the next level would start; the ad is still offered even
		// though eleven were shown before.
		SceneLoader.LoadNewScene("Runner_levels");
		Do("wait 5");
		Do("hold 2.5 right");
		Do("wait 1.5");
		Assert.Equal("tapped WatchMovie", Do("tap WatchMovie"));
		Clean();
	}

	[Fact]
	public void FailedAdOffersBackToTheEndScreenOrRestart()
	{
		// Makes the ad fail; Dispose clears the variable afterwards.
		System.Environment.SetEnvironmentVariable("ADS_FAIL", "1");
		Level(0);
		Do("hold 2.5 right");
		Do("wait 1.5");
		Do("tap WatchMovie");
		Do("wait 0.2");
		string screen = Look();
		Assert.Contains("text question: Could not load Ad", screen);
		Assert.Contains("text button1Text: Restart", screen);
		Assert.Contains("text button2Text: Back", screen);
		Assert.True(Pilot.IsCrashed);
		// button2 goes back to the crash screen, where flying does not leave the crashed state.
		Do("tap button2");
		Do("wait 0.5");
		Do("hold 1 both");
		Assert.Contains("WatchMovie", Look());
		Assert.Equal(GameManager.GameStates.Crashed, State);
		Do("tap WatchMovie");
		Do("wait 0.2");
		Do("tap button1");
		Do("wait 0.5");
		Assert.Equal(GameManager.GameStates.PreGame, State);
		Assert.False(Pilot.IsCrashed);
		Assert.Equal(Vector3.zero, Pilot.transform.position);
		Clean();
	}

	[Fact]
	public void PauseStopsTheFlightAndContinueResumesIt()
	{
		Level(0);
		Do("hold 0.5 left");
		Do("wait 0.5");
		Do("tap PauseButton");
		Do("tap Continue");
		Do("wait 0.6");
		Assert.Equal(FlightControlled.Flight_States.wait, Pilot.flightState);
		Do("hold 1 both");
		Do("tap PauseButton");
		Assert.Contains("PausePanel", Look());
		// Pausing in flight slows time to 0.01 rather than 0 and disables flight; Continue gives
		// both back.
		Assert.Equal(0.01f, Time.timeScale);
		Assert.Equal(FlightControlled.Flight_States.disabled, Pilot.flightState);
		Do("tap Continue");
		Do("wait 0.6");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(FlightControlled.Flight_States.flight, Pilot.flightState);
		Assert.DoesNotContain("PausePanel", Look());
		Clean();
	}

	[Fact]
	public void FinishSavesProgressAndPickupsSubmitsTheTimeAndReturnsToTheHub()
	{
		Start();
		SaveLoad.SoftCurrency = 10; SaveLoad.SaveCurrency();
		Level(1);
		// Connected, so the finish submits the level's time.
		SocialManager.Instance.SocialConnect();
		Do("hold 1 both");
		Do("hold 2.5 left");
		Do("wait 1");
		Assert.Equal(GameManager.GameStates.GameEnd, State);
		Assert.Same(Find("FinishPillar").GetComponent<FinishPillar>().s_on, Find("FinishPillar").GetComponent<FinishPillar>().spriteR.sprite);
		Assert.Equal(1, SaveLoad.LoadNewUnlockedLevels());
		Assert.Equal(10 + Game.activeFlightData.LevelPickups, SaveLoad.SoftCurrency);
		Assert.True(Game.activeFlightData.LevelPickups > 0);
		// Level index 1 is submitted once, under the board "Time: Level 2".
		Assert.Single(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Scores["Time: Level 2"]);
		Do("wait 3");
		Assert.StartsWith("scene: CharacterSelect", Look());
		Clean();
	}

	[Fact]
	public void PhotoModeTakesAPhotoSharesItAndContinues()
	{
		Level(0);
		Do("hold 0.5 right");
		Do("wait 1");
		Assert.Equal(FlightControlled.Flight_States.Landed, Pilot.flightState);
		Do("tap CameraButton");
		Assert.Equal(GameManager.GameStates.PhotoMode, State);
		Assert.Contains("PhotoPanel", Look());
		Do("tap TakePhotoButton");
		Do("wait 1.5");
		// Photos are numbered in the save folder: this first one is 0, and the next run's is 1.
		Assert.True(File.Exists(Path.Combine(SaveFolder, "PippiPilots-0.png")));
		Do("tap Twitter");
		Assert.Contains(UM_ShareUtility.Shared, s => s.Contains("Twitter"));
		Do("wait 0.5");
		Assert.Equal(GameManager.GameStates.Flight, State);
		Assert.DoesNotContain("PhotoPanel", Look());
		Level(0);
		Do("hold 0.5 right");
		Do("wait 1");
		Do("tap CameraButton");
		Do("tap TakePhotoButton");
		Do("wait 1.5");
		Assert.True(File.Exists(Path.Combine(SaveFolder, "PippiPilots-1.png")));
		Clean();
	}

	[Fact]
	public void IntroductionPromptsStopTimeUntilDoneAndFinishingItEndsTheFirstPlay()
	{
		Start();
		// Level -1 with firstPlay set loads the introduction.
		Level(-1, firstPlay: true);
		Assert.StartsWith("scene: Runner_levels + LVL_Introduction", Look());
		Assert.True(Game.FirstRun);
		Do("hold 1 right");
		// Flying right stops time and shows the switch-direction prompt until the pilot turns
		// left.
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("SwitchDirectionGraphic", Look());
		Do("hold 0.3 left");
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("SwitchDirectionGraphic", Look());
		Do("hold 2.5 left");
		Do("wait 1");
		Assert.Equal(GameManager.GameStates.GameEnd, State);
		// Finishing the introduction clears isFirstPlay, and a new boot still reads it as cleared.
		Assert.False(PersistantData.isFirstPlay);
		Clean();
		Start();
		Assert.False(PersistantData.isFirstPlay);
	}

	[Fact]
	public void ReverseControlsAreSavedAndTurnTheSidesAround()
	{
		Level(0);
		Do("hold 0.5 both");
		Do("tap PauseButton");
		Do("tap ReverseControlToggle");
		Do("tap Continue");
		Do("wait 0.6");
		Assert.True(Game.Reverse_Controls);
		Do("hold 0.3 right");
		// With reversed controls, a hold on the right turns the pilot left.
		Assert.Equal(Vector2.left, Pilot.CharacterDirection);
		Level(0);
		// A new level start keeps the setting and shows it on the toggle.
		Assert.True(Game.Reverse_Controls);
		Assert.True(Game.gameUI.ReverseControlToggle.isOn);
		Clean();
	}
}
