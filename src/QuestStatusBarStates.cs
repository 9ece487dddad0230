/*
 * What the quest information bar shows.
 */
public enum QuestStatusBarStates
{
    QuestStarted,
    QuestCompleted,
    QuestCancelled,
    QuestReward,
    QuestInformation,
    QuestInProgress,
    QuestNotAvailable,
    StartInformation,
    TutorialStart
}
