/*
 * Drives a character and skin picker. Awake creates one button per catalog character and a pool of
 * ten skin buttons. Start wires their clicks and hides the panels. Clicking a character or skin
 * updates activeButton and activeSkinButton, reloads the skin row and calls SetUnlockButton, which
 * either offers an unlock or writes the chosen IDs to PersistantData and marks the selection
 * valid. Unlocking has three steps: Unlock checks affordability, a UI_Confirm dialog asks the
 * player, and UnlockItem pays and saves. OnButtonPressed fires after every refresh so listeners
 * can re-read ValidCharacterSelected.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_CharacterSelect : MonoBehaviour {
    //Ref
    [Header("Ref")]
    public LevelData_Catalogus levelCat;
    public UIAnimation UI_Animation;
    public UI_CharacterInfo UI_CharacterInfo;
    public GameObject UI_CharacterSelectPanel;
    public GameObject UI_PipSelectbutton;
    public GameObject UI_PipSelectSkinbutton;
    public CharacterInfoCatalog CharacterCatalog;
    public TMPro.TextMeshProUGUI UI_Header;

    public GameObject PipSelectButtonsPanel;
    public GameObject PipSelectSkinsButtonsPanel;
    public Button Btn_UnlockNow;
    public List<UI_PipSelectButton> ui_pipSelectButtons;
    public List<UI_PipSelectButton> ui_pipSkinSelectButtons;
    GameObject _tempObject;
    Button _tempButton;

    /// <summary>
    /// These index into ui_pipSelectButtons and ui_pipSkinSelectButtons; both start at 0, so the
    /// first refresh treats character 0 and skin 0 as current.
    /// </summary>
    public int activeButton = 0;
    public int activeSkinButton = 0;
    /// <summary>
    /// True whenever SetUnlockButton hides the unlock button, including the forced hide at start;
    /// false while the unlock button is shown.
    /// </summary>
    public bool ValidCharacterSelected;

    //MESSAGES
    [Header("Messages")]
    public string UnlockSkinTitle = "Unlock {0}";
    public string UnlockCharacterTitle = "Unlock {0}";
    public string UnlockSkin = "Unlock skin for {0} moneys?";
    public string UnlockCharacter = "Unlock character for {0} moneys?";
    /// <summary>
    /// Used as the format string for both unlock confirmations; its {0} receives the cost of the
    /// character or skin being unlocked.
    /// </summary>
    public string UnlockMsg;
    public string NotEnoughCurrency = "You don't have enough to buy \n Get more?";


    /// <summary>
    /// Buttons are created here and wired in Start, so both lists are already filled when
    /// SetPipButtonActions and SetPipSkinButtonActions index them.
    /// </summary>
    private void Awake()
    {
        // SETUP BUTTONS
        ui_pipSelectButtons = new List<UI_PipSelectButton>();
        SetupPipButtons(); //Create prefab
        ui_pipSkinSelectButtons = new List<UI_PipSelectButton>();
        SetupSkinButtons(); //Create prefab
    }

    /// <summary>
    /// Creates one button per CharacterInfos entry in catalog order, so button i later receives
    /// character i in SetPipButtonActions.
    /// </summary>
    void SetupPipButtons()
    {
        for (int i = 0; i < CharacterCatalog.CharacterInfos.Count; i++)
        {
            _tempObject = Instantiate(UI_PipSelectbutton, PipSelectButtonsPanel.transform, false);
            UI_PipSelectButton _pipButton = _tempObject.GetComponent<UI_PipSelectButton>();
            ui_pipSelectButtons.Add(_pipButton);
        }
    }

    void SetupSkinButtons()
    {
        // Ten skin buttons form a fixed pool; LoadSkinButtons shows the first N of them for a
        // character with N skins and leaves the rest inactive.
        for (int i = 0; i < 10; i++)
        {
            _tempObject = Instantiate(UI_PipSelectSkinbutton, PipSelectSkinsButtonsPanel.transform, false);
            UI_PipSelectButton _pipButton = _tempObject.GetComponent<UI_PipSelectButton>();
            ui_pipSkinSelectButtons.Add(_pipButton);
        }
        // The pool stays hidden until a character is picked.
        DisableSkinButtons();
    }

    private void Start()
    {
        // SETUP BUTTON EVENTS
        SetPipButtonActions();
        SetPipSkinButtonActions();
        ui_SetStartState();
    }

    void SetPipButtonActions()
    {
        for (int i = 0; i < ui_pipSelectButtons.Count; i++)
        {
            ui_pipSelectButtons[i].LoadButton(CharacterCatalog.CharacterInfos[i], i);
            // The closure captures a variable, so it needs this per-iteration copy. Capturing the
            // shared loop variable would make every button call SelectCharacter with its final
            // value, the button count.
            int _tempID = i;
            _tempButton = ui_pipSelectButtons[i].GetComponent<Button>();
            _tempButton.onClick.AddListener(() =>
           {
               SelectCharacter(_tempID);
           });
        }
    }
    void SetPipSkinButtonActions()
    {
        for (int i = 0; i < ui_pipSkinSelectButtons.Count; i++)
        {
            // Same per-iteration copy as in SetPipButtonActions, so skin button i selects skin i.
            int _tempID = i;
            _tempButton = ui_pipSkinSelectButtons[i].GetComponent<Button>();
            _tempButton.onClick.AddListener(() =>
            {
                SelectSkin(_tempID);
            });
        }
    }

    void ui_SetStartState()
    {
        // This is a forced hide, but SetUnlockButton's else branch still runs. Character 0 and
        // skin 0 are therefore written to PersistantData, and ValidCharacterSelected becomes true
        // before the panel ever opens.
        SetUnlockButton(true);
        UI_Animation.CloseUIPanel(UI_CharacterSelectPanel, 2000);
        UI_Animation.CloseUIPanel(UI_CharacterInfo.gameObject, 2000);
    }

    public void ui_LoadCharacterSelect()
    {
        // A level index above -1 gives a one-based header: LevelToPlay 2 shows "3. " plus that
        // level's name. Otherwise the header reads Workshop.
        if (PersistantData.LevelToPlay > -1)
        {
            UI_Header.text = (PersistantData.LevelToPlay + 1) + ". " + levelCat.GetLevelData(PersistantData.LevelToPlay).Name;
        }
        else
        {
            UI_Header.text = "Workshop";
        }

        UI_Animation.OpenUIPanel(UI_CharacterSelectPanel, 2000);
        UI_Animation.OpenUIPanel(UI_CharacterInfo.gameObject, 2000);

        // activeButton starts at 0, so the first open takes SelectCharacter's same-index branch.
        // That branch selects button 0 and loads its skins only if the button is not already
        // Selected.
        SelectCharacter(0);        
    }

    #region REWEWRITE


    //Select and save new character
    public void SelectCharacter(int _i)
    {
        // Character is different from current

        if (_i != activeButton)
        {
            // Dont save skin chooice
            activeSkinButton = 0;

            //Deactivate button
            ui_pipSelectButtons[activeButton].DeSelect();

            //Activate new button
            ui_pipSelectButtons[_i].Select();

            //Save new active character
            activeButton = _i;

            // Example: with character 0 active, clicking character 2 deselects button 0, selects
            // button 2 and resets activeSkinButton to 0. The skin row is refilled from character
            // 2's skins, and SelectSkin(0) takes its same-index branch to select skin 0.
            LoadSkinButtons();
            SelectSkin(activeSkinButton); //Activate and Save Current Skin
        }
        else
        {
            // Clicking the active character again does nothing once its button is Selected; the
            // reload runs only when it is not, as on the first open.
            if (ui_pipSelectButtons[activeButton].state != UI_ButtonState.Selected)
            {
                // Dont save skin chooice
                activeSkinButton = 0;

                //Activate new button
                ui_pipSelectButtons[activeButton].Select();

                LoadSkinButtons();
                SelectSkin(0); //Activate and Save Current Skin
            }                        
        }
        // Runs on every call, even when nothing changed, so the unlock button and OnButtonPressed
        // track the current pair.
        SetUnlockButton();
    }




    //Select and save new skin
    public void SelectSkin(int _i)
    {
        // Skin is different from current
        if (_i != activeSkinButton)
        {
            //Deactivate button
            ui_pipSkinSelectButtons[activeSkinButton].DeSelect();

            //Activate new button
            ui_pipSkinSelectButtons[_i].Select();

            //Save new active skin
            activeSkinButton = _i;
        }
        else
        {
            // For the same index the button is selected only when it is not already Selected.
            if (ui_pipSkinSelectButtons[activeSkinButton].state != UI_ButtonState.Selected)
            {
                //Activate new button
                ui_pipSkinSelectButtons[activeSkinButton].Select();
            }
        }
        SetUnlockButton();
    }

    //Show skins for current character
    void LoadSkinButtons()
    {
        DisableSkinButtons();
        // DisableSkinButtons has just hidden the whole pool, so the previous character's extra
        // skins do not stay visible. Only as many pooled buttons as the active character has skins
        // are shown and loaded.
        for (int i = 0; i < ui_pipSelectButtons[activeButton].characterInfo.skins.Length; i++)
        {
            ui_pipSkinSelectButtons[i].gameObject.SetActive(true);
            ui_pipSkinSelectButtons[i].LoadSkin(ui_pipSelectButtons[activeButton].characterInfo, activeButton, i);
        }
    } 

    // Disable Skins
    void DisableSkinButtons()
    {
        for (int i = 0; i < ui_pipSkinSelectButtons.Count; i++)
        {
            ui_pipSkinSelectButtons[i].gameObject.SetActive(false);
        }        
    }

    /// <summary>
    /// _disable forces the hidden state. Otherwise the button shows unless both the active
    /// character button and the active skin button report IsUnlocked.
    /// </summary>
    void SetUnlockButton(bool _disable = false)
    {
        bool showUnlockButton = true;

        if (ui_pipSelectButtons[activeButton].IsUnlocked && ui_pipSkinSelectButtons[activeSkinButton].IsUnlocked)
        {
            showUnlockButton = false;
        }
        if (_disable)
        {
            showUnlockButton = false;
        }

        // Completing any running punch first lets the new punch start from the button's resting
        // scale instead of stacking on a half-finished one.
        Btn_UnlockNow.transform.DOKill(true);

        if (showUnlockButton)
        {
            //Set Unlock Button Active
            Btn_UnlockNow.gameObject.SetActive(true);
            Btn_UnlockNow.transform.DOPunchScale(Vector3.one * 1.2f, 0.25f, 2, 0.5f);
            // Disable start button
            ValidCharacterSelected = false;
            // Assign unlock function
            Btn_UnlockNow.onClick.RemoveAllListeners();
            // Listeners were cleared just before, so repeated refreshes leave a single Unlock
            // handler.
            Btn_UnlockNow.onClick.AddListener(() => Unlock());
        }
        else
        {
            //Set Unlock Button Inactive
            Btn_UnlockNow.gameObject.SetActive(false);
            // Enable start button
            ValidCharacterSelected = true;
            // Set global values
            PersistantData.selectedPipID = activeButton;
            // Only a pair judged unlocked, or forced at start, reaches the global selection that
            // UI_CharacterSelectManager reads.
            PersistantData.selectedPipSkinID = activeSkinButton;
        }

        if (OnButtonPressed != null)
        {
            OnButtonPressed();
        }
    }

    /// <summary>
    /// Checks the character first and looks at the skin only once the character is unlocked; if
    /// both are unlocked it does nothing. Only affordability is tested here, and the payment
    /// happens later in UnlockItem after the player confirms.
    /// </summary>
    public void Unlock()
    {
        if (!ui_pipSelectButtons[activeButton].IsUnlocked)
        {
            if (Currency.Instance.CanPaySoftcurrency(CharacterCatalog.CharacterInfos[activeButton].Cost))
            {
                UnlockStep_Character(UnlockMsg);
            }
            else
            {
                UnlockNotEnough(NotEnoughCurrency);
            }

        }
        else if (!ui_pipSkinSelectButtons[activeSkinButton].IsUnlocked)
        {
            if (Currency.Instance.CanPaySoftcurrency(CharacterCatalog.CharacterInfos[activeButton].skins[activeSkinButton].cost))
            {
                UnlockStep_Skin(UnlockMsg);
            }
            else
            {
                UnlockNotEnough(NotEnoughCurrency);
            }
        }
    }
   

    public void UnlockStep_Character(string msg)
    {
        EventButton eventButton = new EventButton();
        eventButton.buttonTitle = "Unlock!";
        eventButton.action = () =>
       {
           UnlockItem();
       };

        // With a msg of "Unlock for {0}?" and a Cost of 250 the dialog reads "Unlock for 250?".
        // The title fills UnlockCharacterTitle with the character's name.
        string _message = string.Format(msg, CharacterCatalog.CharacterInfos[activeButton].Cost);
        string _title = string.Format(UnlockCharacterTitle, CharacterCatalog.CharacterInfos[activeButton].CharacterName);
        UI_Confirm.Instance.Confirm(_message, eventButton, null, _title);
    }

    public void UnlockStep_Skin(string msg)
    {
        EventButton eventButton = new EventButton();
        eventButton.buttonTitle = "Unlock!";
        eventButton.action = () =>
        {
            UnlockItem();
        };

        string _message = string.Format(msg, CharacterCatalog.CharacterInfos[activeButton].skins[activeSkinButton].cost);
        // The title fills UnlockSkinTitle with the skin entry's skin text, and the message gets
        // the skin's own cost.
        string _title = string.Format(UnlockSkinTitle, CharacterCatalog.CharacterInfos[activeButton].skins[activeSkinButton].skin);

        UI_Confirm.Instance.Confirm(_message, eventButton, null, _title);
    }


    public void UnlockNotEnough(string msg)
    {
        EventButton eventButton = new EventButton();
        eventButton.buttonTitle = "Get More!";
        // The Get More button only raises OnBuyMoreCurrency when it has subscribers; it does not
        // retry the purchase.
        eventButton.action = () =>
        {
            if(OnBuyMoreCurrency != null)
            {
                OnBuyMoreCurrency();
            }
        };

        // No cancel EventButton is passed, so the cancel button just closes the panel.
        UI_Confirm.Instance.Confirm(msg, eventButton, null, "Not Enough");
    }

    /// <summary>
    /// Runs when the player confirms and re-checks which item is locked at that moment.
    /// PaySoftCurrency's result decides whether the unlock is saved.
    /// </summary>
    void UnlockItem()
    {
        if (!ui_pipSelectButtons[activeButton].IsUnlocked)
        {
            if (Currency.Instance.PaySoftCurrency(CharacterCatalog.CharacterInfos[activeButton].Cost))
            {
                // After saving, SetUnlockButton re-evaluates and keeps offering an unlock if the
                // active skin is still locked.
                ui_pipSelectButtons[activeButton].SaveCharacterUnlock();
                SetUnlockButton();
            }
            else
            {
                print("wooops, that went wrong.");
            }
        }
        else if (Currency.Instance.PaySoftCurrency(CharacterCatalog.CharacterInfos[activeButton].skins[activeSkinButton].cost))
        {
            ui_pipSkinSelectButtons[activeSkinButton].SaveSkinUnlock();
            SetUnlockButton();
        }
        else
        {
            print("wooops, that went wrong.");
        }
    }
    #endregion

    /// <summary>
    /// OnButtonPressed is raised at the end of every SetUnlockButton; OnBuyMoreCurrency is raised
    /// only from the Get More dialog button.
    /// </summary>
    public delegate void OnClick();
    public event OnClick OnButtonPressed;
    public delegate void BuyMoreCurrency();
    public event BuyMoreCurrency OnBuyMoreCurrency;
}
