// S1 to S7: saves across runs, sign-in and leaderboards, rewarded ads, the return reminder,
// analytics, audio and the back key, each through example/'s scenes.
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using Xunit;

public class ServicesTests : Play
{
	/// <summary>
	/// The first level's first quest catalog, looked up again on each call.
	/// </summary>
	static QuestCatalog Yellow() => Data.Levels.GetLevelDataList()[0].LevelQuestCatalogs[0];
	static UM_GameServiceManager Services => SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance;

	[Fact]
	public void SavesOutliveARestartAndResetGameRemovesThem()
	{
		Start();
		// Each kind of save is written here, and the reboot reads them back from the save folder.
		SaveLoad.SaveLevelProgress(2);
		SaveLoad.SaveFinishedLevel(3);
		SaveLoad.reversedControls = true; SaveLoad.SaveReversedControls();
		SaveLoad.HardCurrency = 4; SaveLoad.SaveCurrency();
		// Finishing the first quest starts the catalog's cooldown, so after the reboot no quest
		// can be had.
		Yellow().FinishPipQuest(Yellow().pipQuests[0]);
		Start();
		Assert.Equal(2, SaveLoad.LoadUnlockedLevels());
		Assert.Equal(3, SaveLoad.LoadNewUnlockedLevels());
		SaveLoad.LoadReverseControls();
		Assert.True(SaveLoad.reversedControls);
		SaveLoad.LoadCurrency();
		Assert.Equal(4, SaveLoad.HardCurrency);
		Assert.False(Yellow().CanGetQuest());

		Start("StartScene");
		// ResetGame deletes every save file, so the next boot finds 0 levels, 0 currency and a
		// quest to get.
		Globals.GameGlobals.ResetGame();
		Assert.Empty(Directory.GetFiles(SaveFolder));
		Start();
		Assert.Equal(0, SaveLoad.LoadUnlockedLevels());
		SaveLoad.LoadCurrency();
		Assert.Equal(0, SaveLoad.HardCurrency);
		Assert.True(Yellow().CanGetQuest());
	}

	[Fact]
	public void SignInSubmitsLevelTimesAndShowsTheBoards()
	{
		Start();
		SocialManager.Instance.SocialConnect();
		Assert.Equal(UM_ConnectionState.CONNECTED, Services.ConnectionSate);
		SocialManager.Instance.SubmitScore(1, 42.5f);
		// The time is sent in milliseconds, 42.5 becoming 42500, and level index 1 goes to the
		// board "Time: Level 2".
		Assert.Equal(new long[] { 42500 }, Services.Scores["Time: Level 2"]);
		SocialManager.Instance.ShowLeaderboardLevel();
		SocialManager.Instance.ShowLeaderboards();
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void AScoreSubmittedBeforeSignInConnectsAndIsSent()
	{
		Start();
		// Without a SocialConnect call first, the score still reaches the board for level index 0.
		SocialManager.Instance.SubmitScore(0, 30f);
		Assert.Equal(new long[] { 30000 }, Services.Scores["Time: Level 1"]);
	}

	[Fact]
	public void RewardedAdRewardsOnlyWhenFinished()
	{
		Start();
		int rewards = 0;
		SocialManager.Instance.OnAdvertisementFinished += () => rewards++;
		SocialManager.Instance.ShowRewardedAd();
		Do("wait 0.5");
		// A finished ad calls the handler once and adds one to the ad count.
		Assert.Equal(1, rewards);
		Assert.True(SocialManager.Instance.IsFinishedShowingAd);
		Assert.Equal(1, SaveLoad.AD_Count);

		// The next ad fails, so neither handler runs and rewards stays at 1.
		Advertisement.FailNext = true;
		SocialManager.Instance.OnAdvertisementFinished += () => rewards++;
		SocialManager.Instance.ShowRewardedAd();
		Do("wait 0.5");
		Assert.Equal(1, rewards);
		Assert.False(SocialManager.Instance.IsShowingAd);
		Assert.StartsWith("Could not load Ad", SocialManager.Instance.WhatWentWrong);
	}

	[Fact]
	public void ReminderIsScheduledOnLeavingAndCancelledOnReturn()
	{
		Start();
		// A finished quest leaves a robot waiting, and the reminder is about that robot.
		Yellow().FinishPipQuest(Yellow().pipQuests[0]);
		var reminders = SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.Scheduled;
		EngineLoop.SendToAll("OnApplicationPause", true);
		EngineLoop.SendToAll("OnApplicationFocus", false);
		// Pausing and losing focus schedule exactly one reminder, 3600 s out.
		var reminder = Assert.Single(reminders);
		Assert.Equal("A robot need your help!", reminder.message);
		Assert.Equal(3600, reminder.seconds);
		// Getting focus back cancels the reminder, and quitting schedules it again.
		EngineLoop.SendToAll("OnApplicationFocus", true);
		Assert.Empty(reminders);
		Do("quit");
		Assert.Single(reminders);
	}

	[Fact]
	public void ReminderComesWhenTheFirstRobotNeedsHelpAgain()
	{
		Start();
		var catalogs = Data.Levels.GetLevelDataList().Select(l => l.LevelQuestCatalogs[0]).ToArray();
		// Cooldowns are 120, 240, 360 and so on minutes; only the first is scheduled, at 7200 s
		// less the few seconds already passed.
		for (int i = 0; i < catalogs.Length; i++) { catalogs[i].TimeBetweenQuests_Minutes = 120 * (i + 1); catalogs[i].FinishPipQuest(catalogs[i].pipQuests[0]); }
		EngineLoop.SendToAll("OnApplicationFocus", false);
		Assert.InRange(Assert.Single(SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.Scheduled).seconds, 7190, 7200);
	}

	[Fact]
	public void SessionAndLevelEventsReachAnalytics()
	{
		Start();
		Do("wait 2.5");
		EngineLoop.SendToAll("OnApplicationPause", true);
		// The pause sends one GameSession event, marked paused with no ad watched.
		var session = Assert.Single(Analytics.Sent, e => e.name == "GameSession");
		Assert.Equal(true, session.data["Session Is Paused"]);
		Assert.Equal(0, session.data["Session Ad Watched"]);

		PersistantData.isFirstPlay = false; PersistantData.LevelToPlay = 0;
		UnityEngine.SceneManagement.SceneManager.LoadScene("Runner_levels");
		Do("wait 3.5");
		// Going back to town sends the level's event with one start and a quit time that is not
		// zero.
		GameManager.gameManager.BackToTown();
		var level = Assert.Single(Analytics.Sent, e => e.name == "DATA_LevelLVL_Meadow");
		Assert.Equal(1, level.data["Level StartCount"]);
		Assert.NotEqual(0f, level.data["Level QuitTime"]);
	}

	[Fact]
	public void AudioPlaysMusicEffectsAndJetpackThroughTheMixer()
	{
		Start();
		Assert.NotNull(Resources.Load("AudioObjectPrefab"));
		MusicManager music = AudioObject.Instance.Music;
		PippiAudioManager sfx = AudioObject.Instance.Audio;
		music.SetAmbientType(MusicManager.AmbientType.Forest, true);
		music.SetMusicType(MusicManager.MusicType.Town, true);
		// Town music and forest ambience play together under the normal mix.
		Assert.Equal("Music_Town", music.musicSource.clip.name);
		Assert.True(music.musicSource.isPlaying && music.ambientSource.isPlaying);
		Assert.Equal("normalVolumeMix", Prefabs.Mixer.currentSnapshot.name);
		music.SetMusicType(MusicManager.MusicType.Forest, true, 3f);
		music.PlayAmbient(2f);
		// The delays passed in are the ones the two sources were played with.
		Assert.Equal((3f, 2f), (music.musicSource.PlayedDelay, music.ambientSource.PlayedDelay));
		music.StopMusic();
		// Stopping the music switches to the quiet music snapshot.
		Assert.Equal("quietMusicMix", Prefabs.Mixer.currentSnapshot.name);

		sfx.Play_SFX(PippiAudioManager.SFX.JetpackOn);
		Assert.True(sfx.jetpackSource.isPlaying);
		// The jetpack plays on its own source, with its own snapshot.
		Assert.Equal("jetpack_onMix", Prefabs.Mixer.currentSnapshot.name);
		sfx.Play_SFX(PippiAudioManager.SFX.collectablePickup);
		sfx.Pause_SFX();
		Assert.False(sfx.sfxSource.isPlaying);
		sfx.Continue_SFX();
		Assert.True(sfx.sfxSource.isPlaying);
		sfx.StopSFX();
		Do("wait 0.6");
		// After the stop and 0.6 s, both sources are silent and the normal mix is back.
		Assert.False(sfx.sfxSource.isPlaying || sfx.jetpackSource.isPlaying);
		Assert.Equal("normalAllMix", Prefabs.Mixer.currentSnapshot.name);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void BackKeySendsTheAppToTheBackgroundAndTheNextCommandBringsItBack()
	{
		Start();
		var reminders = SA.Common.Pattern.Singleton<UM_NotificationController>.Instance.Scheduled;
		Do("wait 2.5");
		Assert.Equal("", Do("key Escape"));
		// Escape prints nothing and moves the Android task to the back instead of quitting.
		Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.moveTaskToBack(True)", AndroidJavaObject.Calls);
		Assert.False(Application.QuitRequested);
		// Going to the back acts like leaving the app: one reminder is scheduled and the session
		// is sent as paused.
		Assert.Equal("A robot need your help!", Assert.Single(reminders).message);
		Assert.Equal(true, Assert.Single(Analytics.Sent, e => e.name == "GameSession").data["Session Is Paused"]);
		Assert.StartsWith("scene: CharacterSelect", Do("look"));
		// The next command brings the app back, which cancels the reminder.
		Assert.Empty(reminders);
	}
}
