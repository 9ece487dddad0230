/*
 * Fills the character info panel for whichever character button is selected: name, stat sliders,
 * skin buttons and a buy prompt. LoadCharacterInfo shows the skin picker for an owned character
 * and the confirm panel for a locked one. SelectSkin tracks the active and previous skin, stores
 * an owned pick as last used, and restyles the panel. Continue spends soft currency on either the
 * selected skin or the character itself, saves the unlock, and raises OnCharacterBuyClicked after
 * a character purchase. A failed payment opens a dialog that leads to the shop.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_CharacterInfo : MonoBehaviour
{
    [Header("References")] 
    public GameObject mainPanel;
    public TextMeshProUGUI characterName;
    public Image LockIcon;
    [TextArea]
    public string BuyMoreMessage = "Not enough!";
    public string BuyMoreHeader = "Oh no!";
    public Slider speed;
    public Slider agility;
    public Slider weight;
    public Image SliderBg1;
    public Image SliderBg2;
    public Image SliderBg3;
    public Image MainBG;
    public Image Spacer;
    public Image SpeedIcon;
    public TextMeshProUGUI SpeedText;
    
    public Image AgilityIcon;
    public TextMeshProUGUI AgilityText;
    
    public Image WeightIcon;
    public TextMeshProUGUI WeightText;

    [Header("Panels")]
    public GameObject StatPanel;
    public GameObject SkinButtonsPanel;
    public GameObject ConfirmPanel;
    public Button ConfirmButton;
    public TextMeshProUGUI BuyCostText;
    
    public Button CancelButton;
    public TextMeshProUGUI confirmTextField;
    public string confirmBuyMessage;
    
    /// <summary>
    /// True when the shown character is owned and, once a skin is picked, when that skin is owned
    /// as well. SetMenuStyle and the buy flow both read it.
    /// </summary>
    public bool IsUnlocked = true;

    [Header("Style Unlocked")]
    public Sprite Sprite_BGUnlocked;
    public Color C_HeaderText_Unlocked;
    public Color C_StatsText_Unlocked;
    public Color C_UnlockedBG;
    
    [Header("Style Locked")]
    public Sprite Sprite_BGLocked;
    public Color Color_LockedMain;
    public Color C_HeaderText_Locked;
    public Color C_StatsText_Locked;
    public Color C_LockedBG;

    [Header("Settings")]
    public List<UI_CharacterSkinButton> ui_pipSkinSelectButtons;

    public CharacterInfo activeCharacter;
    public int activeSkinID;
    public int activeCharacterID;

    /// <summary>
    /// The last style SetMenuStyle applied, kept so the punch animation plays only when the style
    /// changes.
    /// </summary>
    private bool unlockedStyle = true;

    public delegate void ClickAction();
    public event ClickAction OnSkinButtonClicked;

    public delegate void ClickBuyAction();
    public event ClickBuyAction OnCharacterBuyClicked;

    private GameObject _tempObject;
    /// <summary>
    /// The skin that Cancel returns to. UI_CharacterButton.SetSkin also reads this value.
    /// </summary>
    public int previousSkin;
    /// <summary>
    /// True when Continue should buy a skin, false when it should buy the character itself.
    /// </summary>
    private bool isSkinSelected;
    
    
    private void Start()
    {
        // Keeps every skin button hidden until a character is loaded.
        DisableSkinButtons();
    }

    public void LoadCharacterInfo(CharacterInfo _info, int _id, bool _isUnlocked, int _skinID)
    {
        IsUnlocked = _isUnlocked;
        activeSkinID = _skinID;
        activeCharacterID = _id;
        activeCharacter = _info;
        characterName.text = _info.CharacterName;
        SetStats(_info);
        DisableSkinButtons();

        if (IsUnlocked)
        {
            // An owned character goes straight to its skins, so the next Continue pays for a skin.
            isSkinSelected = true;
            SetupSkinButtons();
            CancelButton.gameObject.SetActive(true);
        }
        else
        {
            isSkinSelected = false;
            SetMenuStyle();
            CancelButton.gameObject.SetActive(false);
            SetConfirmButton(_info.CharacterName, _info.Cost);
        }
    }

    private void SetStats(CharacterInfo _info)
    {
        // Each stat is divided by 5 for its slider, so a Speed of 3 gives 0.6.
        speed.value = _info.Speed / 5f;
        agility.value = _info.Agility / 5f;
        weight.value = _info.Weight / 5f;
    }
    

    public void SetupSkinButtons()
    {
        DisableSkinButtons();
        
        // Skins beyond the number of prepared buttons get no button.
        for (int i = 0; i < activeCharacter.skins.Length; i++)
        {
            if (i < ui_pipSkinSelectButtons.Count)
            {
                ui_pipSkinSelectButtons[i].gameObject.SetActive(true);
                ui_pipSkinSelectButtons[i].LoadButton(activeCharacter, activeCharacterID, i);
                var button = ui_pipSkinSelectButtons[i].gameObject.GetComponent<Button>();

                // A copy made in each pass lets each listener select its own index. Capturing i
                // directly would give every listener the loop's final value.
                int _tempID = i;
                // Clearing the listeners first stops repeated setups from stacking several
                // SelectSkin calls on one click.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(delegate { SelectSkin(_tempID); });
            }
        }
        
        if (IsUnlocked)
        {
            // activeSkinID must index an existing button, because SelectSkin reads the list at
            // that index.
            SelectSkin(activeSkinID);    
        }
        else
        {
            print("not unlocked yet");
        }
        
        
    }

    void DisableSkinButtons()
    {
        for (int i = 0; i < ui_pipSkinSelectButtons.Count; i++)
        {
            ui_pipSkinSelectButtons[i].isSelected = false;
            ui_pipSkinSelectButtons[i].gameObject.SetActive(false);
        }
    }
    

    public void SelectSkin(int _i)
    {
        CancelButton.gameObject.SetActive(true);
        
        if (_i != activeSkinID)
        {
            // Moving from an owned skin to a locked one keeps the owned skin as the Cancel target.
            // For example, with skin 0 owned and active, clicking locked skin 2 leaves
            // previousSkin at 0, so Cancel calls SelectSkin(0). Otherwise the clicked skin becomes
            // the target.
            if (ui_pipSkinSelectButtons[activeSkinID].skinState ==
                SkinState.Unlocked && ui_pipSkinSelectButtons[_i].skinState == SkinState.Locked)
            {
                //The new skin is not yet unlocked...
                previousSkin = activeSkinID;
            }
            else
            {
                previousSkin = _i;
            }
            
            ui_pipSkinSelectButtons[activeSkinID].SelectButton(false);
            ui_pipSkinSelectButtons[_i].SelectButton(true);
        }
        else if (!ui_pipSkinSelectButtons[activeSkinID].isSelected)
        {
            ui_pipSkinSelectButtons[activeSkinID].SelectButton(true);
        }

        activeSkinID = _i;

        // A locked skin turns the panel into a buy prompt with that skin's name and cost. An owned
        // skin is stored as the last used skin, both in memory and through ES2.
        if (ui_pipSkinSelectButtons[_i].skinState == SkinState.Locked)
        {
            IsUnlocked = false;
            SetConfirmButton(ui_pipSkinSelectButtons[_i]._skin.skin, ui_pipSkinSelectButtons[_i]._skin.cost);
        }
        else
        {
            IsUnlocked = true;
            PersistantData.selectedPipSkinID = activeSkinID;
            string lastUsedPath = SaveLoad.GetPath() + "?tag=CharacterSkinLastUsed";
            ES2.Save(activeSkinID, lastUsedPath);
        }
        
        SetMenuStyle();

        // Lets the subscribed character button copy the new activeSkinID and redraw its model.
        if (OnSkinButtonClicked != null)
        {
            OnSkinButtonClicked();
        }
    }
    
    void SetMenuStyle()
    {
        Vector3 punchBy = new Vector3(-1, 0.1f, 0.1f);
        
        if (IsUnlocked)
        {
            if (!unlockedStyle)
            {
                // DOKill(true) completes any running punch first, so overlapping punches cannot
                // leave the panel at an odd scale.
                mainPanel.transform.DOKill(true);
                mainPanel.transform.DOPunchScale(punchBy, 0.25f, 1, 0.25f).SetEase(Ease.InOutBack);

                unlockedStyle = true;
            }

            LockIcon.gameObject.SetActive(false);
            
            MainBG.color = C_UnlockedBG;
            Spacer.color = C_HeaderText_Unlocked;
            
            characterName.color = C_HeaderText_Unlocked;
            
            SpeedIcon.color = C_StatsText_Unlocked;
            AgilityIcon.color = C_StatsText_Unlocked;
            WeightIcon.color = C_StatsText_Unlocked;
            
            SpeedText.color = C_StatsText_Unlocked;
            AgilityText.color = C_StatsText_Unlocked;
            WeightText.color = C_StatsText_Unlocked;

            // The owned state shows the skin picker and hides the buy panel. The locked branch
            // does the reverse.
            SkinButtonsPanel.SetActive(true);
            ConfirmPanel.SetActive(false);
            
            SliderBg1.color = C_HeaderText_Unlocked;
            SliderBg2.color = C_HeaderText_Unlocked;
            SliderBg3.color = C_HeaderText_Unlocked;
            
        }
        else
        {
            if (unlockedStyle)
            {
                mainPanel.transform.DOKill(true);
                mainPanel.transform.DOPunchScale(punchBy, 0.25f, 1, 0.25f).SetEase(Ease.InOutBack);
                unlockedStyle = false;
            }

            LockIcon.gameObject.SetActive(true);
            MainBG.color = C_LockedBG;
            Spacer.color = C_HeaderText_Locked;

            characterName.color = C_HeaderText_Locked;
            
            SpeedIcon.color = C_StatsText_Locked;
            AgilityIcon.color = C_StatsText_Locked;
            WeightIcon.color = C_StatsText_Locked;
            
            SpeedText.color = C_StatsText_Locked;
            AgilityText.color = C_StatsText_Locked;
            WeightText.color = C_StatsText_Locked;
            

            SkinButtonsPanel.SetActive(false);
            ConfirmPanel.SetActive(true);
            SliderBg1.color = C_HeaderText_Locked;
            SliderBg2.color = C_HeaderText_Locked;
            SliderBg3.color = C_HeaderText_Locked;
            
        }
    }

    private void SetConfirmButton(string name, int costs)
    {
        // confirmBuyMessage is a format string, and its {0} receives the character or skin name.
        string message = string.Format(confirmBuyMessage, name);
        confirmTextField.text = message;
        confirmTextField.gameObject.SetActive(false);
        BuyCostText.text = costs.ToString();
        
        // Replacing the listeners keeps Continue to one call per click, however often the prompt
        // is rebuilt.
        ConfirmButton.onClick.RemoveAllListeners();
        ConfirmButton.onClick.AddListener(() => Continue());
    }

    public void Cancel()
    {
        // Returns to the skin stored in previousSkin, which restores its style and, if it is
        // owned, its saved choice.
        SelectSkin(previousSkin);
    }
    
    
    public void Continue()
    {
        // isSkinSelected decides what is being bought: the active skin of an owned character, or
        // the character itself.
        if (isSkinSelected)
        {
            // The boolean result of PaySoftCurrency decides between unlocking the item and opening
            // the shop dialog.
            if (Singleton<Currency>.Instance.PaySoftCurrency(ui_pipSkinSelectButtons[activeSkinID]._skin.cost))
            {
                //Accepted
                IsUnlocked = true;
                ui_pipSkinSelectButtons[activeSkinID].SaveSkinUnlock();
                SetMenuStyle();
                DisableSkinButtons();
                // Rebuilding reloads each skin button and selects activeSkinID again through
                // SelectSkin, which restyles the panel from the reloaded skin state.
                SetupSkinButtons();
            }
            else
            {
                OpenGoToShop();
                //Denied.
            }
        }
        else
        {
            if (Singleton<Currency>.Instance.PaySoftCurrency(activeCharacter.Cost))
            {
                //Accepted
                IsUnlocked = true;
                // Any later Continue call now buys skins for this character.
                isSkinSelected = true;
                SaveCharacterUnlock();
                SetMenuStyle();
                SetupSkinButtons();
                // The selected character button handles this event in Purchase, which marks itself
                // unlocked and reloads this panel.
                if (OnCharacterBuyClicked != null)
                {
                    OnCharacterBuyClicked();    
                }
            }
            else
            {
                OpenGoToShop();
                //Denied.
            }
        }


    }

    void OpenGoToShop()
    {
        var confirm = Singleton<UI_Confirm>.Instance;
        
        print("not enough cash money!");
        // Builds a two-button dialog. One button switches the menu to the shop, and the other only
        // closes the dialog.
        EventButton confirmButtonGoToShop = new EventButton()
        {
            buttonTitle = "Get More!",
            action = () =>
            {
                confirm.ui_manager.SetUIState(UI_MenuStates.Shop);
                confirm.ClosePanel();
            }
        };
        
        EventButton confirmButtonCancel = new EventButton()
        {
            buttonTitle = "Cancel!",
            action = () =>
            {
                confirm.ClosePanel();
            }
        };
        
        confirm.Confirm(BuyMoreMessage, confirmButtonGoToShop, confirmButtonCancel, BuyMoreHeader);
        
    }

    public void SaveCharacterUnlock()
    {
        IsUnlocked = true;
        
        // UI_CharacterButton.LoadState treats any value under this tag as unlocked, because it
        // checks only that the tag exists.
        string unlockedPath = SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + activeCharacterID;
        ES2.Save(IsUnlocked, unlockedPath);
    }
}
