/*
 * Plain save record for one level: an unlock flag, time, pickup and secret counts, start, quit,
 * finish and continue counters, area and level numbers, and three colored object unlock flags.
 */
using UnityEngine;

public class LevelData_Save
{
    public bool IsUnlocked;

    public float LevelTime;
    public int LevelPickups;
    public int SecretsFound;

    public int LevelStart;
    public int LevelQuit;
    public int LevelFinished;
    public int LevelContinue;

    public int Area;
    public int Level;

    public bool Object_Purple_Unlocked;
    public bool Object_Yellow_Unlocked;
    public bool Object_Blue_Unlocked;

    /// <summary>
    /// Every field starts at false or zero, so a level with no stored record reads as locked, with
    /// empty counters.
    /// </summary>
    public LevelData_Save()
    {
        IsUnlocked = false;
        LevelTime = 0;
        LevelPickups = 0;
        SecretsFound = 0;

        LevelStart = 0;
        LevelQuit = 0;
        LevelFinished = 0;
        LevelContinue = 0;

        Area = 0;
        Level = 0;

        Object_Purple_Unlocked = false;
        Object_Yellow_Unlocked = false;
        Object_Blue_Unlocked = false;
    }
}
