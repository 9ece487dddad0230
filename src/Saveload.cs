/*
 * Persists currency, settings, level progress and per-level records through ES2, and sends Unity
 * Analytics custom events for sessions and levels. All state is static; the scene instance only
 * resets ad counters and the session start time in Awake and triggers Save on pause and quit.
 * Every key is the version-prefixed file name plus a tag, for example 33 and PipWorld.txt give
 * 33PipWorld.txt.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SaveLoad : MonoBehaviour
{

	/// <summary>
	/// Changing this points every key to a different file, so data saved under another number is no
	/// longer read.
	/// </summary>
	public static int saveVersionNr = 33;

	static string savePath = "PipWorld.txt";
	int oldVersionNr;

	public static bool ignoreSave = false;
	/// <summary>
	/// Shared scratch key, overwritten by most load and save calls before use.
	/// </summary>
	static string combinedString;

	// USER SETTINGS
	public static int SoftCurrency = 0;
	public static int HardCurrency = 0;
	public static bool FirstTimeRun = true;
	public static bool reversedControls = false;

	SaveLoad saveload;

	/// <summary>
	/// Reset in Awake; AD_Count is reported in the session event.
	/// </summary>
	public static List<float> AD_watchMoment = new List<float>();
	public static int AD_Count = 0;

	public static DATA_level data_level;

	//ANALYTICS
	static DateTime startTime;

	static bool IsPause = false;

	void Awake() 
    {	
		saveload = this;
		AD_Count = 0;
		AD_watchMoment = new List<float>();

		// ANALYTICS
		startTime = System.DateTime.Now;
	}



	public static string GetPath ()
    {
		return saveVersionNr.ToString() + savePath;
	}

	/// <summary>
	/// Does nothing when ignoreSave is set or within the first 2 seconds of real time; otherwise
	/// sends the session event, then writes both currencies.
	/// </summary>
	public static void Save()
	{
		if (!ignoreSave)
        {
			if (Time.realtimeSinceStartup > 2f)
			{
				DATA_GameSession();
				SaveCurrency();
			}
		}
	}

	/// <summary>
	/// Deletes the currency entries, the version file and the ES2 default folder, then resets
	/// currencies and FirstTimeRun in memory; reversedControls keeps its value.
	/// </summary>
	public static void RemoveSave()
	{
		RemoveCurrency();

		if (ES2.Exists(GetPath()))
		{
			ES2.Delete(GetPath());
		}
		// and start all over
		ES2.DeleteDefaultFolder();

		SoftCurrency = 0;
		HardCurrency = 0;
		FirstTimeRun = true;

	}

// LEVEL DATA
	public static LevelData_Save LoadLevelData(int area, int level)
    {
	    // Area 2, level 5 gives the tag LevelDataSave_Area_2Level_5; a missing entry yields a
	    // fresh object with Area and Level filled, never null.
	    combinedString = GetPath() + "?tag=LevelDataSave_Area_" + area + "Level_" + level;
    
        LevelData_Save returnData = null;
        if (ES2.Exists(combinedString))
        {
                returnData = ES2.Load<LevelData_Save>(combinedString);
        }
        else 
        {
            returnData = new LevelData_Save ();
            returnData.Area = area;
            returnData.Level = level;
        }
        return returnData;
	}

	/// <summary>
	/// Builds the key from the record's own Area and Level, so it matches LoadLevelData.
	/// </summary>
	public static void SaveLevelData(LevelData_Save ld)
    {
        combinedString = GetPath() + "?tag=LevelDataSave_Area_" + ld.Area + "Level_" + ld.Level;

        ES2.Save<LevelData_Save>(ld, combinedString);	
    }
	public static void RemoveLevelData(int area, int level)
	{
		combinedString = GetPath() + "?tag=LevelDataSave_Area_" + area + "Level_" + level;
		
		if (ES2.Exists(combinedString))
            ES2.Delete(combinedString);
	}

// USER SETTINGS
	public static void IsFirstRun()
	{
		// Loads into the static FirstTimeRun, defaulting to true when no entry exists.
		combinedString = GetPath() + "?tag=FirstTimeRun";
		if (ES2.Exists(combinedString))
		{
			FirstTimeRun = ES2.Load<bool>(combinedString);
		}
		else
			FirstTimeRun = true;
	}

    // tag = Settings_Reversedcontrols
    public static void LoadReverseControls()
    {
        // With no stored entry, reversedControls keeps its current value.
        string path = GetPath() + "?tag=Settings_Reversedcontrols";
        if (ES2.Exists(path))
        {
            reversedControls = ES2.Load<bool>(path);
        }
    }
    public static void SaveReversedControls()
    {
        string path = GetPath() + "?tag=Settings_Reversedcontrols";
        ES2.Save<bool>(reversedControls, path);   
    }

    /// <summary>
    /// Overwrites the stored value unconditionally, even with a lower level.
    /// </summary>
    public static void SaveLevelProgress(int level)
	{
		combinedString = GetPath() + "?tag=GameProgress_unlockedLevels";
        ES2.Save<int>(level, combinedString);
	}

	public static int LoadUnlockedLevels()
	{
		int _level = 0;
		combinedString = GetPath() + "?tag=GameProgress_unlockedLevels";
		if (ES2.Exists(combinedString))
		{
			_level = ES2.Load<int>(combinedString);
		}
		return _level;
	}

	/// <summary>
	/// Writes to the separate newUnlockedLevels tag, only when higher than the unlocked value:
	/// unlocked 3, finishing 4 stores 4, finishing 2 stores nothing.
	/// </summary>
	public static void SaveFinishedLevel(int currentLevel)
	{
		int _levels = LoadUnlockedLevels();

		if (currentLevel > _levels)
		{
			combinedString = GetPath() + "?tag=GameProgress_newUnlockedLevels";
			ES2.Save<int>(currentLevel, combinedString);
		}
	}

	public static int LoadNewUnlockedLevels()
	{
		int _level = 0;
		combinedString = GetPath() + "?tag=GameProgress_newUnlockedLevels";
		if (ES2.Exists(combinedString))
		{
			_level = ES2.Load<int>(combinedString);
		}
		return _level;
	}

	/// <summary>
	/// A missing tag leaves the corresponding static unchanged.
	/// </summary>
	public static void LoadCurrency()
	{
			combinedString = GetPath() + "?tag=SoftCurrency";
    		if (ES2.Exists(combinedString))
			{
				SoftCurrency = ES2.Load<int>(combinedString);
			}
			
			combinedString = GetPath() + "?tag=HardCurrency";
    		if (ES2.Exists(combinedString))
			{
				HardCurrency = ES2.Load<int>(combinedString);
			}
	}

	public static void SaveCurrency()
    {
			combinedString = GetPath() + "?tag=SoftCurrency";
    		ES2.Save<int>(SoftCurrency, combinedString);
            combinedString = GetPath() + "?tag=HardCurrency";
    		ES2.Save<int>(HardCurrency, combinedString);

	}

    /// <summary>
    /// Re-reads the stored value before adding, so stored 100 plus 25 saves and holds 125 whatever
    /// the static held before.
    /// </summary>
    public static void SaveAddedSoftCurrency(int amount)
    {
        combinedString = GetPath() + "?tag=SoftCurrency";
    		if (ES2.Exists(combinedString))
			{
				SoftCurrency = ES2.Load<int>(combinedString);
			}
            SoftCurrency += amount;
    		ES2.Save<int>(SoftCurrency, combinedString);

	}
    public static void SaveAddedHardCurrency(int amount)
    {
        combinedString = GetPath() + "?tag=HardCurrency";
    		if (ES2.Exists(combinedString))
			{
				HardCurrency = ES2.Load<int>(combinedString);
			}
            HardCurrency += amount;
    		ES2.Save<int>(HardCurrency, combinedString);
	}

	static void RemoveCurrency()
    {
			string path = GetPath() + "?tag=SoftCurrency";
    		if (ES2.Exists(path))
                ES2.Delete(path);

            path = GetPath() + "?tag=HardCurrency";
    		if (ES2.Exists(path))
                ES2.Delete(path);
	}

    /// <summary>
    /// Sets IsPause before saving so the session event records whether the save came from a pause
    /// or a quit.
    /// </summary>
    void OnApplicationPause(){
        IsPause = true;
        Save();
    }
    void OnApplicationQuit(){
        IsPause = false;
        Save();
    }


    /// <summary>
    /// Play time is Time.time in seconds; the start time comes from Awake.
    /// </summary>
    public static void DATA_GameSession()
    {
        
        string _event = "GameSession";

        var _parameters = new Dictionary<string, object>();
        _parameters.Add("Session PlayTime", Time.time);
        _parameters.Add("Session Start Time", startTime);
        _parameters.Add("Session Ad Watched", AD_Count);
         _parameters.Add("Session Is Paused", IsPause);
         UnityEngine.Analytics.Analytics.CustomEvent(_event, _parameters);
    }
    /// <summary>
    /// Replaces any previous record, so only one level is tracked at a time.
    /// </summary>
    public static void DATA_StartLevelData(string levelName)
    {
        if (data_level != null)
            data_level = null; // only able to instantiate 1 level
         data_level = new DATA_level();  
         data_level.LevelName = levelName;
         data_level.LevelStartTime = Time.time;
    }

    /// <summary>
    /// The event name appends the level name, giving one event type per level.
    /// </summary>
    public static void SAVE_DATA_Level() {
        if (data_level != null) {
            string _event = "DATA_Level" + data_level.LevelName;

            var _parameters = new Dictionary<string, object>();
            _parameters.Add("Level StartTime", data_level.LevelStartTime);
            _parameters.Add("Level FinishedTime", data_level.LevelTimeFinished);
            _parameters.Add("Level QuitTime", data_level.LevelTimeQuit);

            _parameters.Add("Level QuestFinished", data_level.QuestFinished);
            _parameters.Add("Level QuestPhotoFinished", data_level.QuestPhotoFinished);
            _parameters.Add("Level QuestPickupFinished", data_level.QuestPickupFinished);

            _parameters.Add("Level StartCount", data_level.LevelStart);
            _parameters.Add("Level RetryCount", data_level.LevelRetry);
            _parameters.Add("Level Finished", data_level.LevelFinished);
            UnityEngine.Analytics.Analytics.CustomEvent(_event, _parameters);
        }
        // Cleared afterwards, so calling again without DATA_StartLevelData sends nothing.
        data_level = null;

    }
    
}
