// R9: the level's robot greets the pilot, gives its quest, counts its objectives and pays for it,
// through example/'s runner and level scenes (the pilot lands on the robot and its objectives).
using System;
using Example;
using UnityEngine;
using Xunit;
using static PropsTests;

public class QuestTests : Play
{
	static FlightControlled Pilot => GameManager.gameManager.localCharacter;
	static QuestCatalog Yellow => Data.Levels.GetLevelData(0).LevelQuestCatalogs[0];

	/// <summary>The Meadow's robot, as a run before this one left it (the index of its last finished quest).</summary>
	static void Finished(int quest)
	{
		Start();
		Yellow.save = new QuestCatalogSave { LastFinishedQuest = quest, TimeFinished = DateTime.Now };
		Yellow.SaveData();
	}

	[Fact]
	public void RobotGreetsGivesItsQuestsAndPaysForThemOnHandIn()
	{
		Fly("Runner_levels", 0);
		Assert.Contains("text textField: Switch me on", Look());
		OnTo("Robot", 2);
		Assert.Contains("Hold my button to switch me on!", Look());
		OnTo("ActivationButton", 1.5f);
		Assert.Equal(1, Pilot.collectableTrail.questItems_Stored);
		OnTo("Robot", 3);
		Assert.Contains("text progressText: 1/1", Look());
		Assert.DoesNotContain("Quest in progress", Look()); // the hand-in's banner stays
		Assert.Contains("text hardCurrency_display: 1", Look());
		Assert.False(Yellow.CanGetQuest());

		// The next run: the activated robot's storm and goo are up while its pickup quest runs.
		Fly("Runner_levels", 0);
		EnvironmentToxicManager goo = UnityEngine.Object.FindObjectOfType<EnvironmentToxicManager>();
		Assert.True(GameManager.gameManager.thunderStorm.IsStormy && goo.IsToxic);
		Assert.Contains("text textField: Bring 3 bits", Look());
		OnTo("QuestBit0");
		OnTo("QuestBit1");
		OnTo("Robot", 2);
		Assert.Contains("text progressText: 2/3", Look());
		OnTo("QuestBit2");
		OnTo("Robot", 4);
		Assert.Contains("text hardCurrency_display: 3", Look());
		Assert.False(GameManager.gameManager.thunderStorm.IsStormy || goo.IsToxic);
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void PhotoTakenInPhotoModeCountsAndTheRobotThenWaitsOutItsCooldown()
	{
		Finished(1);
		Fly("Runner_levels", 0);
		Yellow.UnlockNew(); // the overview's Unlock, before the first visit
		OnTo("Robot", 2);
		Assert.Contains("Take a photo of my spot!", Look());
		Do("tap CameraButton");
		Do("tap TakePhotoButton");
		Do("wait 1");
		Assert.Contains("text progressText: 1/1", Look());
		Assert.Equal("tapped ContinueGame", Do("tap ContinueGame"));
		OnTo("Robot", 3);
		Assert.Equal(2, SaveLoad.HardCurrency);

		// Back at the robot while it cools down: no new quest and nothing to say.
		OnTo("BouncePad", 4);
		OnTo("Robot", 1);
		Assert.False(GameManager.gameManager.pip_questController.HasActiveQuest);
		Assert.False(UI_Dialog.Instance.DialogIsActive());
		// The hub's quest overview counts the cooldown down.
		Start();
		Do("wait 1.5");
		Do("tap TabLevels");
		Do("tap Meadow");
		Assert.Contains("text timeboxTextField: 09m:5", Look());
	}

	[Fact]
	public void TheRobotsLineStaysTillItsCloseTimeAndANewLineShowsDuringTheFadeOut()
	{
		Fly("Runner_levels", 0);
		OnTo("Robot", 3.5f);
		Assert.True(UI_Dialog.Instance.DialogIsActive());
		CanvasGroup group = UI_Dialog.Instance.group;
		for (int i = 0; i < 100 && group.alpha == 1; i++) Do("wait 0.05");
		UI_Dialog.Instance.OpenDialog(null, "Hello again");
		Do("wait 1");
		Assert.Equal(1f, group.alpha);
	}

	[Fact]
	public void TutorialRobotTakesItsQuestBackPaysAndRaisesTheGate()
	{
		Start();
		PersistantData.isFirstPlay = true;
		UnityEngine.SceneManagement.SceneManager.LoadScene("Runner_levels");
		Do("wait 4");
		Do("hold 0.3");
		Transform gate = GameObject.Find("Gate").GetComponent<GateTrigger>().GateObject.transform;
		float closed = gate.position.y;
		OnTo("Robot", 2);
		OnTo("ActivationButton", 1.5f);
		OnTo("Robot", 3);
		Assert.Contains("text hardCurrency_display: 1", Look());
		Assert.True(gate.position.y > closed + 5);
		Assert.Empty(EngineLoop.Exceptions);
		Start();
		Assert.Equal(1, SaveLoad.HardCurrency);
	}

	[Fact]
	public void FullBackpackLeavesTheBitWhereItLies()
	{
		Finished(0);
		Fly("Runner_levels", 0);
		OnTo("QuestBit0");
		OnTo("QuestBit1");
		OnTo("QuestBit2");
		Assert.Equal(2, Pilot.collectableTrail.questItems_Stored);
		Assert.True(Pilot.collectableTrail._isfull);
		Assert.True(GameObject.Find("QuestBit2").activeSelf);
	}
}
