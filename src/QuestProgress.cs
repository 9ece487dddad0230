/*
 * Where a quest stands: NotActive until given, Active while running, ReadyToFinish once its
 * target is met, Finish when handed in.
 */
public enum QuestProgress
{
    NotActive,
    Active,
    ReadyToFinish,
    Finish
}
