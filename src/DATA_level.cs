/*
 * Statistics record for one level: its name, counters for starts, retries and finishes, quest
 * completions by kind, and three float time values, all starting at zero.
 */
using UnityEngine;

public class DATA_level
{
    public string LevelName;
    public int LevelStart;
    public int LevelRetry;
    public int LevelFinished;

    public int QuestFinished;
    public int QuestPhotoFinished;
    public int QuestPickupFinished;

    public float LevelStartTime;
    public float LevelTimeFinished;
    public float LevelTimeQuit;

    public DATA_level()
    {
        // The default name is a single space, not an empty string.
        LevelName = " ";
        LevelStart = 0;
        LevelRetry = 0;
        LevelFinished = 0;

        QuestFinished = 0;
        QuestPhotoFinished = 0;
        QuestPickupFinished = 0;

        LevelStartTime = 0;
        LevelTimeFinished = 0f;
        LevelTimeQuit = 0f;
    }
}
