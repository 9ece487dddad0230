/*
 * Shows one level's info page: its 1-based number, best time, three robot-head countdowns and
 * navigation buttons. The page opens either from the map, reading level data from the catalogue
 * and save slot 0, or after a level ends, where it first records the run's result and unlocking
 * and then reads GameManager's active data. Both paths go through LoadLevelInfo, which sets the
 * next and previous buttons and starts the UpdateTime coroutine. Every navigation action stops
 * that coroutine by name before moving to another page, the map, home or the runner scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SA.Common.Pattern;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelInfoScreen : MonoBehaviour {

    [Header("Level Information")]
    public TextMeshProUGUI Level_Nr;
    public TextMeshProUGUI Level_Time;

    [Header("Level Images")]
    public Image Image_Purple;
    public Image Image_Yellow;
    public Image Image_Blue;
    public Sprite Image_Empty;

    [Header("Level Heads")]
    public Button YellowButton;
    public SkeletonGraphic YellowHead;
    public Image Yellow_NotUnlockedGraphic;
    public TextMeshProUGUI YellowCountdownText;
    private float yellowTimeLeft;
    public Button BlueButton;
    public SkeletonGraphic BlueHead;
    public Image Blue_NotUnlockedGraphic;
    public TextMeshProUGUI BlueCountdownText;
    private float blueTimeLeft;
    public Button PurpleButton;
    public SkeletonGraphic PurpleHead;
    public Image Purple_NotUnlockedGraphic;
    public TextMeshProUGUI PurpleCountdownText;
    private float purpleTimeLeft; 
    public string NeedsHelp = "Need Help!";

    [Header("Level Buttons")]
    public Button NextButton;
    public Button PreviousPageButton;
    public Button NextPageButton;
    public Button MapButton;
    public Button AgainButton;
    public Button PlayButton;
    public Button LeaderBoardButton;

    private LevelData active_LevelData;
    private LevelData_Save active_LevelDataSave;
    private int LevelToShow;
    private bool HasNewTimeScore;
    private bool OpenendFromMap;
    private GameManager gm;

    /// <summary>
    /// One cached WaitForSeconds is reused by the countdown loop rather than allocating a new one
    /// each tick.
    /// </summary>
    private WaitForSeconds wait1Sec = new WaitForSeconds(1);


    public LevelData_Catalogus levelCat;

    private LevelMapController lmc;
    /// <summary>
    /// The time each head's countdown ends: its saved timestamp plus 3, 6 or 9 hours, or
    /// DateTime.MinValue when nothing is saved.
    /// </summary>
    private DateTime yellowResetTime;
    private DateTime blueResetTime;
    private DateTime purpleResetTime;

    /// <summary>
    /// Caches the GameManager singleton; OpenLevelInfo_FromEndLevel fetches it again if it was not
    /// set at Awake.
    /// </summary>
    private void Awake() {
        gm = GameManager.gameManager;
    }
    public void SetLMC(LevelMapController _lmc) {
        lmc = _lmc;
    }

    /// <summary>
    /// Loads the page for _level from the catalogue and save slot 0, labels the replay button Play,
    /// and disables PlayButton for levels marked disabled.
    /// </summary>
    public void OpenLevelInfo_FromMap(int _level) {
        OpenendFromMap = true;
        active_LevelData = levelCat.GetLevelData(_level);
        active_LevelDataSave = SaveLoad.LoadLevelData(0, _level);
        AgainButton.GetComponentInChildren<TextMeshProUGUI>().text = "Play";

        NextButton.gameObject.SetActive(false);
        NextPageButton.gameObject.SetActive(true);
        if(active_LevelData.IsDisabled) {
            PlayButton.interactable = false;
        }
        else {
            PlayButton.interactable = true;
        }
        LoadLevelInfo();
    }

    /// <summary>
    /// Saving and unlocking happen before the page reads level data, so the shown best time and
    /// next-button state include the run just finished.
    /// </summary>
    public void OpenLevelInfo_FromEndLevel() {
        if(!gm) {
            gm = GameManager.gameManager;
        }
        OpenendFromMap = false;


        SaveLevelData();
        lmc.levelScore.LoadLatestLevels();
        lmc.levelScore.UnlockNewLevel();

        AgainButton.GetComponentInChildren<TextMeshProUGUI>().text = "Again";
        NextButton.gameObject.SetActive(true);
        NextPageButton.gameObject.SetActive(false);

        active_LevelData = gm.activeLevelData;
        active_LevelDataSave = gm.activeLevelDataSave;

        LoadLevelInfo();
    }

    private void LoadLevelInfo() {
        LoadLevelDetails();
        LoadHeadsTimeLeft();

        // Next is blocked when the catalogue has no next level, or, above level 0, when
        // newLevelUnlocked is below this level plus one. Example: on level 3 with newLevelUnlocked
        // 3, 3 < 4 so Next is off; level 0 depends only on the catalogue.
        if(!levelCat.HaveNextLevel(active_LevelDataSave.Level) || (active_LevelDataSave.Level > 0 && lmc.levelScore.newLevelUnlocked < active_LevelDataSave.Level + 1)) {
            NextButton.interactable = false;
            NextPageButton.gameObject.SetActive(false);
        }
        else {
            NextButton.interactable = true;
            NextPageButton.gameObject.SetActive(true);
        }

        // Level 0 is the first page, so it has no previous-page button.
        if(active_LevelDataSave.Level - 1 < 0) {
            PreviousPageButton.gameObject.SetActive(false);
        }
        else {
            PreviousPageButton.gameObject.SetActive(true);
        }

        LoadGraphics();
    }

    /// <summary>
    /// Each head's reset time is its ES2 timestamp for this level plus 3 hours for yellow, 6 for
    /// blue and 9 for purple. Resetting to MinValue first means a head with no save shows as
    /// already elapsed. Example: blue saved at 10:00 counts down to 16:00.
    /// </summary>
    private void LoadHeadsTimeLeft() {
        var yellowPath = SaveLoad.GetPath() + "?tag=" + "RobotHead_" + active_LevelData.Level.ToString() + "_" + "Yellow";
        var bluePath = SaveLoad.GetPath() + "?tag=" + "RobotHead_" + active_LevelData.Level.ToString() + "_" + "Blue";
        var purplePath = SaveLoad.GetPath() + "?tag=" + "RobotHead_" + active_LevelData.Level.ToString() + "_" + "Purple";

        yellowResetTime = DateTime.MinValue;
        blueResetTime = DateTime.MinValue;
        purpleResetTime = DateTime.MinValue;
        yellowTimeLeft = 0;
        blueTimeLeft = 0;
        purpleTimeLeft = 0;
        if(ES2.Exists(yellowPath)) {
            yellowResetTime = ES2.Load<DateTime>(yellowPath);
            yellowResetTime = yellowResetTime.AddHours(3);
        }
        if(ES2.Exists(bluePath)) {
            blueResetTime = ES2.Load<DateTime>(bluePath);
            blueResetTime = blueResetTime.AddHours(6);
        }
        if(ES2.Exists(purplePath)) {
            purpleResetTime = ES2.Load<DateTime>(purplePath);
            purpleResetTime = purpleResetTime.AddHours(9);
        }

        StartCoroutine("UpdateTime");
    }


    /// <summary>
    /// Loops once a second until stopped by name. A head whose reset time has passed shows
    /// NeedsHelp with the NoUnlock animation; otherwise it shows the time left with a looping Talk
    /// animation. Example: with blue resetting at 16:00, at 14:30:15 it shows 01h 29m 45s.
    /// </summary>
    IEnumerator UpdateTime() {
        while(true) {
            var timeLeft = yellowResetTime.Subtract(DateTime.Now);
            if(timeLeft.TotalSeconds < 0) {
                YellowCountdownText.text = NeedsHelp;
                // The skeleton is reinitialised only when the animation name changes, so the
                // animation does not restart every second.
                if(YellowHead.startingAnimation != "NoUnlock") {
                    YellowHead.startingAnimation = "NoUnlock";
                    YellowHead.Initialize(true);
                }
            }
            else {
                yellowTimeLeft = Mathf.Abs((float) timeLeft.TotalSeconds);
                // Hours, Minutes and Seconds are the TimeSpan's components, each padded to two
                // digits.
                YellowCountdownText.text = string.Format("{0:D2}h {1:D2}m {2:D2}s",
                                          timeLeft.Hours,
                                           timeLeft.Minutes,
                                           timeLeft.Seconds);
                if(YellowHead.startingAnimation != "Talk") {
                    YellowHead.startingAnimation = "Talk";
                    YellowHead.startingLoop = true;
                    YellowHead.Initialize(true);
                }
            }

            timeLeft = blueResetTime.Subtract(DateTime.Now);
            if(timeLeft.TotalSeconds < 0) {
                
                BlueCountdownText.text = NeedsHelp;
                if(BlueHead.startingAnimation != "NoUnlock") {
                    BlueHead.startingAnimation = "NoUnlock";
                    BlueHead.Initialize(true);
                }
            }
            else {
                blueTimeLeft = (float) timeLeft.TotalSeconds;
                BlueCountdownText.text = string.Format("{0:D2}h {1:D2}m {2:D2}s",
                                          timeLeft.Hours,
                                           timeLeft.Minutes,
                                           timeLeft.Seconds);
                if(BlueHead.startingAnimation != "Talk") {
                    BlueHead.startingAnimation = "Talk";
                    BlueHead.startingLoop = true;
                    BlueHead.Initialize(true);
                }
            }

            timeLeft = purpleResetTime.Subtract(DateTime.Now);
            if(timeLeft.TotalSeconds < 0) {
                PurpleCountdownText.text = NeedsHelp;
                if(PurpleHead.startingAnimation != "NoUnlock") {
                    PurpleHead.startingAnimation = "NoUnlock";
                    PurpleHead.Initialize(true);
                }
            }
            else {
                purpleTimeLeft = (float) timeLeft.TotalSeconds;
                PurpleCountdownText.text = string.Format("{0:D2}h {1:D2}m {2:D2}s",
                                          timeLeft.Hours,
                                           timeLeft.Minutes,
                                           timeLeft.Seconds);
                if(PurpleHead.startingAnimation != "Talk") {
                    PurpleHead.startingAnimation = "Talk";
                    PurpleHead.startingLoop = true;
                    PurpleHead.Initialize(true);
                }
            }

            yield return wait1Sec;
        }
    }

    /// <summary>
    /// Makes all three heads visible and hides every not-unlocked overlay, whatever the countdown
    /// state.
    /// </summary>
    private void LoadGraphics() {
        PurpleHead.gameObject.SetActive(true);
        YellowHead.gameObject.SetActive(true);
        BlueHead.gameObject.SetActive(true);

        Yellow_NotUnlockedGraphic.gameObject.SetActive(false);
        Blue_NotUnlockedGraphic.gameObject.SetActive(false);
        Purple_NotUnlockedGraphic.gameObject.SetActive(false);
    }

    private void LoadLevelDetails() {
        // Save levels start at 0, so Level 0 is shown as Level 1.
        Level_Nr.text = "Level " + (active_LevelDataSave.Level + 1);
        // Formats the best time as minutes, seconds and milliseconds. Example: 75.4321 s gives 1,
        // 15 and floor(432.1) = 432, shown as 01:15.432.
        Level_Time.text = string.Format("{0:#00}:{1:00}.{2:000}", Mathf.Floor(active_LevelDataSave.LevelTime / 60), Mathf.Floor(active_LevelDataSave.LevelTime) % 60, Mathf.Floor(active_LevelDataSave.LevelTime * 1000 % 1000));
    }

    /// <summary>
    /// Stops the current countdown before the reopened page starts its own.
    /// </summary>
    public void LoadNextPage() {
        StopCoroutine("UpdateTime");
        OpenLevelInfo_FromMap(active_LevelData.Level+1);
    }

    public void LoadPreviousPage() {
        StopCoroutine("UpdateTime");
        OpenLevelInfo_FromMap(active_LevelData.Level-1);
    }

    public void LoadAgain() {
        StopCoroutine("UpdateTime");
        StartLevel();
    }

    public void LoadMap() {
        StopCoroutine("UpdateTime");
        lmc.DisablePregameScreen();
        lmc.OpenLevelMap(true);
    }

    public void LoadHome() {
        StopCoroutine("UpdateTime");
        lmc.DisableAllPanels();
        SceneLoader.Instance.Load_NewScene("CharacterSelect");
    }

    /// <summary>
    /// Stores the chosen level in PersistantData and saves it before the runner scene is loaded.
    /// </summary>
    public void StartLevel() {
        StopCoroutine("UpdateTime");
        lmc.DisablePregameScreen();

        //Load and save level to play
        PersistantData.LevelToPlay = active_LevelData.Level;
        SaveLoad.Save();

        lmc.DisableAllPanels();
        SceneLoader.Instance.Load_NewScene("Runner_levels");
    }

    public void ShowLeaderboard() {
        // The leaderboard is looked up by a name built from the 1-based level number; for example,
        // level 0 opens "Time: Level 1".
        SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowLeaderBoardUI("Time: Level " + (active_LevelData.Level + 1));
    }

    /// <summary>
    /// Counts one more finish and keeps the flight duration as the best time when none is stored
    /// yet (0 or less) or the new time is shorter. Example: with 42.5 stored, a 40.1 flight
    /// replaces it and a 45 flight leaves 42.5. Returns without saving if no save data is active.
    /// </summary>
    private void SaveLevelData() {
        if(gm.activeLevelDataSave == null) return;

        gm.activeLevelDataSave.LevelFinished++;

        if(gm.activeLevelDataSave.LevelTime <= 0 || gm.activeFlightData.Duration < gm.activeLevelDataSave.LevelTime) {
            gm.activeLevelDataSave.LevelTime = gm.activeFlightData.Duration;
            HasNewTimeScore = true;
        }
        SaveLoad.SaveLevelData(gm.activeLevelDataSave);
    }

    //GamePanel
    public void EnableHead(int _id) {
        // Only logs the head id.
        print("Head " + _id);
    }
}
