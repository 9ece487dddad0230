/*
 * Acts as the town scene's central hub, publishing itself through the static GameGlobals and
 * holding shared static state such as the persisted ID counter and the soft-lock flag. Awake
 * initialises DOTween, loads the ID counter from the ES2 save and starts a coroutine that
 * refreshes the currency text every half second. It also enables the level map's play button when
 * a character is selected and the map is hidden. Start brings up audio, connects to the social
 * service once, and grants a starting currency bonus on a first play. The remaining public methods
 * are button handlers for cheats, scene loading, resets and sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;


public class Globals : MonoBehaviour
{
    public static float ticker = 0.5f;
    public static float hexagonRadius = 3.88f;
    static int IDcounter = 0;
    public static bool DoneCharacterSpawning = false;
    public static bool LoadingDone;
    static bool softLock;

    public static Globals GameGlobals;
    

    [Header("References")]
    public CharacterManagerTown characterManager;
    public Currency softCurrency;
    public LevelData StartLevel;
    public LevelData_Catalogus levelData_Cat;

    [Header("Gameplay Managers")]
    public PipSpawner pipSpawner;



    public GameplayData gameplayData;

    public TownGameManager townGameManager;
    public UIManager uiManager;
    public LevelMapController lmc;

    public UI_CharacterSelect ui_characterSelect;
    public UIAnimation uiAnimation;




    void Awake() {

        DOTween.Init();
        Init();
    }

    void Init() {

        LoadingDone = false;
        // The instance is published here so that other scripts can reach it through the static
        // field during their own Start.
        GameGlobals = this;
        pipSpawner = GetComponent<PipSpawner>();
        
        townGameManager = GetComponent<TownGameManager>();
        SaveLoad.ignoreSave = false;
        if (ES2.Exists(SaveLoad.GetPath() + "?tag=_IDCounter"))
        {
            // The counter resumes from the saved value, so IDs handed out in earlier sessions are
            // not reused.
            IDcounter = ES2.Load<int>(SaveLoad.GetPath() + "?tag=_IDCounter");
        }
        StartCoroutine("UpdateGameplay");
    }

    // Use this for initialization
    void Start() {
        Singleton<AudioObject>.Instance.GetObject();
        // Invoke looks the method up by its name string, so renaming StartMusic silently stops the
        // music from starting.
        Invoke("StartMusic", 1.0f);

        // The flag makes sure only the first town load attempts to connect.
        if (!Singleton<SocialManager>.Instance.TriedtoConnect) {
            Singleton<SocialManager>.Instance.SocialConnect();
        }

        if (PersistantData.isFirstPlay) {
            // The 150 is recorded in the save and also added to the live currency, so the two stay
            // in step.
            SaveLoad.SaveAddedSoftCurrency(150);
            Singleton<Currency>.Instance.AddSoftCurrency(150);
            SaveFirstRun();
        }

       
    }

    void LoadCharacterSelect() {
        ui_characterSelect.ui_LoadCharacterSelect();
    }


    void StartMusic() {
        Singleton<AudioObject>.Instance.Music.SetAmbientType(MusicManager.AmbientType.Forest);
        Singleton<AudioObject>.Instance.Music.SetMusicType(MusicManager.MusicType.Town);
}

void LoadLevelMapDetails() {
        // lmc stays null if no LevelMapController exists, and the null check below skips the level
        // map calls in that case.
        lmc = GameObject.FindObjectOfType<LevelMapController>();
        if(lmc) {
            lmc.DisableLevelMap();
            lmc.DisablePlayButton();
        }
    }

    public static int GetNewID() {
        // The counter is saved on every call, so with no prior save the first ID is 1 and IDs keep
        // climbing across sessions.
        IDcounter++;

        ES2.Save<int>(IDcounter, SaveLoad.GetPath() + "?tag=_IDCounter");
        return IDcounter;
    }

    //Getters and Setters
    //___________________________________________________

    public static bool SoftLock {
        get { return softLock; }
        set { softLock = value; }

    }

    //Check the amount time left for a timer
    public static float CheckTimeLeft(DateTime startTime, float duration)
    {
        // For example, a start 10 seconds ago with a duration of 30 gives 20 seconds left. Once
        // the end time has passed, the result is 0 rather than a negative value.
        DateTime endTime = startTime.AddSeconds(duration);
        TimeSpan time_left = endTime.Subtract(DateTime.Now);
        int compare = DateTime.Compare(endTime, DateTime.Now);

        if (compare < 0)
        {
            return 0.0f;
        }
        else
        {
            return (float)time_left.TotalSeconds;
        }
    }




    //CHEAT BUTTON FUNCTIONS
    //_______________________________________________

    public void UnlockAllLevels() {
        PersistantData.AllLevelUnlocked = true;
    }
    

    public void LoadMainMenu() {
        SceneManager.LoadScene("CharacterSelect");
       }
    

    public void LoadTutorial() {
        PersistantData.isFirstPlay = true;
        PersistantData.LevelToPlay = 0;
        GenericSingletonClass<SceneLoader>.Instance.LoadNewScene("Runner_levels", StartLevel.Name, StartLevel.SubText);
    }

    public void ResetGame()
    {
        PersistantData.ResetPersistantData();
        SaveLoad.RemoveSave();
        // This flag is set after the save is removed, so that saving is suppressed while the
        // tutorial loads a second later.
        SaveLoad.ignoreSave = true;
        Invoke("LoadTutorial", 1.0f);
    }

    void ReloadLevel() {
        string level = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(level);
    }

    public void _UnlockAllLevels() {
        PersistantData.AllLevelUnlocked = true;
    }

    public void StartRunner(int area, int level)
    {
        Singleton<AudioObject>.Instance.Music.StopMusic();
        PersistantData.AreaToPlay = area;
        // The area and level are stored and saved before the scene change, so the runner scene can
        // read which level to play.
        PersistantData.LevelToPlay = level;
        SaveLoad.Save(); 
        SceneLoader.LoadNewScene("Runner_levels");
    }

    public void StartEndlessRunner()
    {
        SaveLoad.Save();
        SceneLoader.LoadNewScene("Runner");
    }

    public void CHEAT_SoftCurreny()
    {
        softCurrency.AddSoftCurrency(1000);
    }

    public void CHEAT_HardCurreny()
    {
        softCurrency.AddHardCurrency(100);
    }

    



  

    //Gameplay Updater
    //____________________________________________
    IEnumerator UpdateGameplay() {
        // WaitForSeconds uses scaled time, so changes to Time.timeScale also change the pace of
        // this loop.
        while(true) {
            softCurrency.UpdateText();

            // The play button is enabled only when a character is selected, a level map controller
            // is set and the map is not currently shown.
            if (HexGridInteraction.currentCharacter && lmc && !lmc.LevelMapActive) {
                lmc.EnablePlayButton();
            }
            yield return new WaitForSeconds(0.5f);
        }
       
    }

    public void EnableSound() {
        // AudioListener.volume is global, so these two handlers mute or unmute every sound in the
        // game.
        AudioListener.volume = 1.0f;
    }

    public void DisableSound() {
        AudioListener.volume = 0.0f;
    }


    public void PlayUiClick()
    {
        Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.UI_Click);
    }


    void SaveFirstRun() {
        // The flag is cleared in memory and false is written under the FirstTimeRun tag, so the
        // starting bonus is not granted again.
        PersistantData.isFirstPlay = false;
        string location = SaveLoad.GetPath() + "?tag=FirstTimeRun";
        ES2.Save<bool>(false, location);
    }
}
