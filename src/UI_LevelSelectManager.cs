/*
 * Coordinates the level-select map: it loads every UI_LevelButton with catalog data, tracks the
 * active index and turns taps into actions. A first tap selects a level. A second tap on the same
 * level starts the game for Unlocked or buys the level for Locked_Available. Unlocked_Timer opens
 * the unlock panel on either tap. Paying hard currency or finishing a rewarded ad runs the unlock
 * steps, which advance or refresh progress, restyle the buttons and reselect the level.
 * activeLevel is -1 while nothing is selected.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class UI_LevelSelectManager : MonoBehaviour
{
    public LevelData_Catalogus levelCat;
    public UI_LevelButton[] LevelButtons;
    public GameObject HighlightSprite; 
    public UI_ManagerMenu ui_managerMenu;
    public UI_UnlockPanel ui_unlockPanel;

    int lastFinishedLevel;
    public int activeLevel;
    /// <summary>
    /// Holds the index across the deselect that resets activeLevel to -1 in the unlock paths.
    /// </summary>
    int previousActiveLevel;

    public Color ActiveLevelTextColor, LockedLevelTextColor;

    /// <summary>
    /// Set only by LoadLevelData, when the selected level's first catalog can give a quest.
    /// </summary>
    public bool HasLevelSelected;

    public ParticleSystem _unlockEffect;
    ProCamera2DPanAndZoom pan;

	// Use this for initialization
	void Awake () {
        // The clamp keeps progress non-negative before it is compared with button indices.
        lastFinishedLevel = Mathf.Clamp(SaveLoad.LoadNewUnlockedLevels(), 0, 100000);
        PersistantData.LevelToPlay = 0;
        HasLevelSelected = false;
    }
	
    void Start()
    {
        SetLevelText();
        pan = ProCamera2D.Instance.GetComponent<ProCamera2DPanAndZoom>();
    }
    void SetLevelText()
    {
        
        for (int i = 0; i < LevelButtons.Length; i++)
        {
            // Button index and catalog index match, so button i shows level i.
            LevelButtons[i].LoadLevelButton(i, levelCat.GetLevelData(i), this);

         

        }
    }

    /// <summary>
    /// Taps are ignored outside the LevelSelect menu state and beyond the next level. With
    /// lastFinishedLevel 2, only ids 0 to 3 act.
    /// </summary>
    public void SelectLevel(int _id)
    {
        if (ui_managerMenu.state != UI_MenuStates.LevelSelect)
            return;

        if (_id <= lastFinishedLevel + 1)
        {
            if (activeLevel == _id)
            {
                switch (LevelButtons[activeLevel]._state)
                {
                    case UI_LevelButton.LevelButtonState.Unlocked:
                        StartGame();
                        break;
                    case UI_LevelButton.LevelButtonState.Locked_Available:
                        this.UnlockNewLevel();
                        print("Selected for a second time! :: UNLOCK");
                        break;
                    case UI_LevelButton.LevelButtonState.Locked_Unavailable:
                        print("Selected for a second time! :: NOTHING");
                        break;
                    case UI_LevelButton.LevelButtonState.Unlocked_Timer:

                        // The panel offers three actions: pay one hard-currency unit then unlock,
                        // watch an ad, or cancel, which deselects every button.
                        EventButton buyButton = new EventButton();
                        buyButton.action = () =>
                        {
                            Currency.Instance.PayHardCurrency(1);
                            this.UnlockTimer();
                        };

                        EventButton watchAdButton = new EventButton();
                        watchAdButton.action = () =>
                        {
                            this.UnlockTimerWithAd();
                        };
                        EventButton cancelButton = new EventButton();
                        cancelButton.action = () =>
                        {
                            this.DeselectAll();
                        };

                        ui_unlockPanel.OpenPanel(1, buyButton, watchAdButton, cancelButton);
                        print("Selected for a second time! :: UNLOCK TIMER");
                        break;
                    default:
                        break;
                }

            }
            else
            {
                // A first tap only selects. Only a cooling-down level opens the unlock panel at
                // once.
                SetActiveLevel(_id);
              
                switch (LevelButtons[activeLevel]._state)
                {
                    case UI_LevelButton.LevelButtonState.Unlocked:
          

                        break;
                    case UI_LevelButton.LevelButtonState.Locked_Available:

                        break;
                    case UI_LevelButton.LevelButtonState.Locked_Unavailable:
                        print("Selected for a second time! :: NOTHING");
                        break;
                    case UI_LevelButton.LevelButtonState.Unlocked_Timer:

                        EventButton buyButton = new EventButton();
                        buyButton.action = () =>
                        {
                            Currency.Instance.PayHardCurrency(1);
                            this.UnlockTimer();
                        };

                        EventButton watchAdButton = new EventButton();
                        watchAdButton.action = () =>
                        {
                            this.UnlockTimerWithAd();
                        };
                        EventButton cancelButton = new EventButton();
                        cancelButton.action = () =>
                        {
                            this.DeselectAll();
                        };

                        ui_unlockPanel.OpenPanel(1, buyButton, watchAdButton, cancelButton);
                        print("Selected for a second time! :: UNLOCK TIMER");
                        break;
                    default:
                        break;
                }

            }
        }
    }

    /// <summary>
    /// Deselects the current button unless none is active. The index is clamped into the array, so
    /// 12 with 10 buttons becomes 9, and that button is then selected and its data loaded.
    /// </summary>
    public void SetActiveLevel(int _level)
    {

        if (activeLevel != -1)
            LevelButtons[activeLevel].DeSelect();

        previousActiveLevel = activeLevel;
        activeLevel = _level;

        if (activeLevel < 0)
            activeLevel = 0;
        else if (activeLevel >= LevelButtons.Length)
            activeLevel = LevelButtons.Length - 1;

        LevelButtons[activeLevel].SetSelected();
        LoadLevelData(activeLevel);
    }

    /// <summary>
    /// First resets the quests of every catalog of every level. Then the selection is marked valid
    /// and LevelToPlay is set only for a reachable level whose first catalog can give a quest.
    /// </summary>
    void LoadLevelData(int _id)
    {

        for (int i = 0; i < levelCat.GetLevelDataList().Count; i++)
        {
            for (int x = 0; x < levelCat.GetLevelData(i).LevelQuestCatalogs.Length; x++)
            {
                levelCat.GetLevelData(i).LevelQuestCatalogs[x].ResetQuests();
            }
        }
        HasLevelSelected = false;

        if (_id <= lastFinishedLevel + 1)
        {

            if (levelCat.GetLevelData(_id).LevelQuestCatalogs[0].CanGetQuest())
            {
                HasLevelSelected = true;

                PersistantData.LevelToPlay = _id;
                Singleton<UI_Confirm>.Instance.ClosePanel();
         
            }
        }
    }


    /// <summary>
    /// Subscribes before showing the ad so UnlockTimer runs when it finishes. UnlockTimer
    /// unsubscribes itself so later ads do not repeat the unlock.
    /// </summary>
    public void UnlockTimerWithAd()
    {
        Singleton<SocialManager>.Instance.OnAdvertisementFinished += UnlockTimer;

        Singleton<SocialManager>.Instance.ShowRewardedAd(false);
     
      
    }
    /// <summary>
    /// Deselects and clears activeLevel, unlocks the first catalog's next quest, and refreshes the
    /// button. Because activeLevel is -1, SelectLevel then treats the level as a first tap and
    /// reselects it.
    /// </summary>
    public void UnlockTimer()
    {
        Singleton<SocialManager>.Instance.OnAdvertisementFinished -= UnlockTimer;

        ui_unlockPanel.ClosePanel();

        if (activeLevel == -1)
            return;

        if (activeLevel != -1)
            LevelButtons[activeLevel].DeSelect();

        previousActiveLevel = activeLevel;
        activeLevel = -1;
       
        levelCat.GetLevelData(previousActiveLevel).LevelQuestCatalogs[0].UnlockNew();
        LevelButtons[previousActiveLevel].SetState();

        SelectLevel(previousActiveLevel);
    }

    /// <summary>
    /// Same unlock as UnlockTimer but paid with one hard-currency unit. When the balance is short,
    /// a dialog offers the shop or a return to the last unlocked level.
    /// </summary>
    public void UnlockTimer_Currency()
    {
        if(Currency.Instance.CanPayHardcurrency(1))
        {
            Currency.Instance.PayHardCurrency(1);

            if (activeLevel != -1)
                LevelButtons[activeLevel].DeSelect();

            previousActiveLevel = activeLevel;
            activeLevel = -1;
       
            levelCat.GetLevelData(previousActiveLevel).LevelQuestCatalogs[0].UnlockNew();
            ui_managerMenu.ui_Animation.CloseButton(ui_managerMenu.ui_Unlock.gameObject);
            LevelButtons[previousActiveLevel].SetState();
            SelectLevel(previousActiveLevel);
        }
   
        else
        {
            EventButton shopButton = new EventButton();
            shopButton.buttonTitle = "Go to shop";
            shopButton.action = () =>
            {
                 ui_managerMenu.SetUIState(UI_MenuStates.Shop);
                 Singleton<UI_Confirm>.Instance.ClosePanel();
            };

            EventButton closeButton = new EventButton();
            closeButton.buttonTitle = "Close";
            closeButton.action = () =>
            {
                SetLastActiveLevel();
                Singleton<UI_Confirm>.Instance.ClosePanel();
            };

            string text = "You are missing : 1 \n \n Visit the shop to get more!";
            Singleton<UI_Confirm>.Instance.Confirm(text, shopButton, closeButton, "Not enough!");

            ui_managerMenu.ui_Animation.CloseButton(ui_managerMenu.ui_Unlock.gameObject);
            ui_managerMenu.ui_Animation.CloseButton(ui_managerMenu.ui_Play.gameObject);

        }
    }

    /// <summary>
    /// Runs the second unlock step when the rewarded ad finishes, with no currency charged.
    /// </summary>
    public void UnlockNewLevelWithAd()
    {
        Singleton<SocialManager>.Instance.OnAdvertisementFinished += UnlockNewLevel_Step2;

        Singleton<SocialManager>.Instance.ShowRewardedAd(false);

        
    }

    /// <summary>
    /// The cost comes from the active level's data. For example, Costs 5 against a balance of 2
    /// shows "You are missing :3".
    /// </summary>
    public void UnlockNewLevel()
    {
        if(Currency.Instance.CanPayHardcurrency(GetLevelData().Costs))
        {
            Singleton<UI_Confirm>.Instance.ClosePanel();
            Currency.Instance.PayHardCurrency(GetLevelData().Costs);
            this.UnlockNewLevel_Step2();
        }
        else
        {
            EventButton shopButton = new EventButton();
            shopButton.buttonTitle = "Go to shop";
            shopButton.action = () =>
            {
                ui_managerMenu.SetUIState(UI_MenuStates.Shop);
                Singleton<UI_Confirm>.Instance.ClosePanel();
            };

            EventButton closeButton = new EventButton();
            closeButton.buttonTitle = "Close";
            closeButton.action = () =>
            {
                SetLastActiveLevel();
                Singleton<UI_Confirm>.Instance.ClosePanel();
            };

            string text = "You are missing :" + (GetLevelData().Costs - Currency.Instance.Hardcurreny_Amount) + " \n \n Visit the shop to get more!";

            Singleton<UI_Confirm>.Instance.Confirm(text, shopButton, closeButton, "Not enough!");

        }
    }

    /// <summary>
    /// Unsubscribes from the ad event, advances progress by one and saves it, then reloads every
    /// button so each sees the new index.
    /// </summary>
    void UnlockNewLevel_Step2()
    {
        Singleton<SocialManager>.Instance.OnAdvertisementFinished -= UnlockNewLevel_Step2;
        ui_unlockPanel.ClosePanel();

        lastFinishedLevel++;
        SaveLoad.SaveFinishedLevel(lastFinishedLevel);
        SetLevelText();

        if (activeLevel != -1)
            LevelButtons[activeLevel].DeSelect();

        previousActiveLevel = activeLevel;
        activeLevel = -1;
        // The unlock animation plays before SetState and SelectLevel restyle and reselect the
        // level.
        LevelButtons[previousActiveLevel].UnlockButton();
        LevelButtons[previousActiveLevel].SetState();

        SelectLevel(previousActiveLevel);

        // SelectLevel has set activeLevel back to the unlocked level, so the following button is
        // refreshed when it exists.
        if (activeLevel + 1 < LevelButtons.Length) {
            LevelButtons[activeLevel + 1].SetState();
        }

    }
    public void StartGame()
    {
        ui_managerMenu.SetUIState(UI_MenuStates.Play);

    }

    /// <summary>
    /// Clears the selection, then selects the highest unlocked level as a first tap.
    /// </summary>
    public void SetLastActiveLevel()
    {
        DeselectAll();
        SelectLevel(lastFinishedLevel);

    }

    /// <summary>
    /// Marks the next level buyable and plays the particle at it; SetState preserves that state
    /// afterwards.
    /// </summary>
    public void SetLockedLevel()
    {
        if (lastFinishedLevel + 1 < LevelButtons.Length)
        {

            UnlockEffect(LevelButtons[lastFinishedLevel + 1].transform.position);

            LevelButtons[lastFinishedLevel + 1].SwitchState(UI_LevelButton.LevelButtonState.Locked_Available);
        }
    }

    /// <summary>
    /// Quest availability is rechecked because it can change after the level was selected.
    /// </summary>
    public bool HasValidLevelSelected()
    {
        if (HasLevelSelected && activeLevel > -1 && levelCat.GetLevelData(activeLevel).LevelQuestCatalogs[0].CanGetQuest())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Each DeSelect also reapplies that button's state-based look.
    /// </summary>
    public void DeselectAll() {

        for (int i = 0; i < LevelButtons.Length; i++)
        {
            LevelButtons[i].DeSelect();
        }
        activeLevel = -1;
    }

    /// <summary>
    /// One shared particle system is moved to the position and emits a single particle.
    /// </summary>
    public void UnlockEffect(Vector3 pos) { 
        _unlockEffect.transform.position = pos;
        _unlockEffect.Emit(1);
    }
    /// <summary>
    /// Returns the active level's data, so callers need a level selected.
    /// </summary>
    public LevelData GetLevelData()
    {
        return levelCat.GetLevelData(activeLevel);
    }
}
