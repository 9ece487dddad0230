/*
 * Keeps static, process-wide state that outlives scene loads: first-play and runner flags, the
 * selected pip, skin and save slot, settings, the area, level and scene to play, and the menu
 * screen to show. The MonoBehaviour instance creates default Settings and records the screen
 * resolution in Awake, then halves the render resolution in Start. Every frame it watches for the
 * Escape key, which is the Android back button: on Android it sends the app to the background, and
 * elsewhere it quits. ResetPersistantData returns most statics to their starting values.
 */
using System.Collections.Generic;
using UnityEngine;

public class PersistantData : MonoBehaviour
{
    public static bool isFirstPlay = true;
    public static bool isInRunner = false;
    public static int selectedPipID = -1;
    public static PipData selectedPip;
    public static int selectedPipSkinID = -1;
    public static string selectedSave;
    public static Settings settings;
    public static bool AllLevelUnlocked = false;

    /// <summary>
    /// -1 and "none" mean no area, level or scene has been chosen to play.
    /// </summary>
    static public int AreaToPlay = -1;
    static public int LevelToPlay = -1;
    static public string SceneToPlay = "none";
    static public bool IsEndless = false;

    public static UI_MenuStates ui_targetScreen;

    /// <summary>
    /// Captured once in Awake, before any change, so ChangeResolution always scales from the full
    /// size and never from an already halved one.
    /// </summary>
    public static Resolution OriginalResolution;

    List<string> saveGames =new List<string>();

    /// <summary>
    /// OriginalResolution and ui_targetScreen keep their values, selectedSave becomes an empty
    /// string rather than null, and settings becomes null until the next Awake creates it.
    /// </summary>
    public static void ResetPersistantData()
    {
        isFirstPlay = true;
        isInRunner = false;
        selectedPipID = -1;
        selectedPip = null;
        selectedSave = string.Empty;
        settings = null;
        AllLevelUnlocked = false;

        AreaToPlay = -1;
        LevelToPlay = -1;
        SceneToPlay = "none";
        IsEndless = false;

        selectedPipID = -1;
        selectedPipSkinID = -1;
    }

    void Awake()
    {
        // The first Awake of a run (settings still null) reads the saved first-play flag.
        if (settings == null) { SaveLoad.IsFirstRun(); isFirstPlay = SaveLoad.FirstTimeRun; }
        // Any Settings assigned before this Awake are replaced by the defaults.
        settings = new Settings();
        OriginalResolution = Screen.currentResolution;
    }
    void Start()
    {
        ChangeResolution(true);
    }

    // change the resolution for better performance..
    void ChangeResolution(bool half)
    {
        if (half)
        {
            // With half true, a 1920x1080 display renders at 960x540, while full-screen mode and
            // refresh rate stay as they are.
            Screen.SetResolution(OriginalResolution.width / 2, OriginalResolution.height / 2, Screen.fullScreen, Screen.currentResolution.refreshRate);
        }
        else
        {
            Screen.SetResolution(OriginalResolution.width , OriginalResolution.height , Screen.fullScreen, Screen.currentResolution.refreshRate);
        }
    }
    
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (Application.platform == RuntimePlatform.Android)
            {

                // Through the Android Java bridge, fetches the running Unity activity and calls
                // moveTaskToBack, which puts the app in the background instead of closing it.
                AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");

                activity.Call<bool>("moveTaskToBack", true);
            }
            else
            {
                Application.Quit();
            }

        }
    }
}

[System.Serializable]
public class Settings
{
    public float AudioVolume;
    public float MusicVolume;
    public int VisualQuality;

    /// <summary>
    /// Both volumes start at half (0.5) and visual quality starts at 5.
    /// </summary>
    public Settings()
    {
        AudioVolume = 0.5f;
        MusicVolume = 0.5f; 
        VisualQuality = 5;
    }
}

[System.Serializable]
public class FlightData
{
    public int FlightID;
    public int PipID;
    public float DistanceTravelled;
    public float Duration;
    public float HeightReached;
    public int ObjectsHit;
    public int LevelPickups;
    public int PotteryBroken;
    public int SaltosMade;
    public int Finished;
    public int SecretsFound;
    public int ChainCompleted;

    /// <summary>
    /// A new flight record has every counter and measurement at zero.
    /// </summary>
    public FlightData()
    {
        FlightID = 0;
        PipID = 0;
        DistanceTravelled = 0.0f;
        Duration = 0.0f;
        HeightReached = 0.0f;
        ObjectsHit = 0;
        LevelPickups = 0;
        PotteryBroken = 0;
        SaltosMade = 0;
        Finished = 0;
        SecretsFound = 0;
        ChainCompleted = 0;
    }
}
