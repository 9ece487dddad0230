/*
 * Shows one character skin as a button. LoadButton takes a catalog entry and skin index and
 * decides locked or unlocked from the skin's default flag or a saved ES2 key. SkinButton then
 * repaints the button. Locked skins show the cost panel and lock icon; unlocked ones show the skin
 * image and, when selected, a dimmed icon on a non-interactable button. SaveSkinUnlock writes the
 * same key that LoadCharacterSkinLock checks.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_CharacterSkinButton : MonoBehaviour {

    //Graphics
    [Header("Main")]
    public TextMeshProUGUI mainTextField;
    public Image MainButtonGraphic, MainButtonLine, icon;
    public Sprite Sprite_Unlocked, Sprite_Locked, Sprite_Selected, Sprite_LockIcon;
    Button thisButton;

    // COST
    [Header("Cost Panel")]
    public GameObject CostPanel;
    public TextMeshProUGUI CostTextField;

    // COLORS
    [Header("Colors")]
    public Color C_blueDark;
    public Color C_blueLight;
    public Color C_Yellow;
    public Color C_purpleDark;
    public Color C_purpleLight;

    // Stats
    public int id, SkinID;
    public CharacterInfo _info;
    public CharacterSkin _skin;
    public SkinState skinState;

    public bool isSelected;

    void Awake()
    {
        // SkinButton uses this cached Button, so repaints must wait until Awake has run.
        thisButton = GetComponent<Button>();
    }

    public void LoadButton(CharacterInfo _charInfo, int _id, int _skinID)
    {
        id = _id;
        SkinID = _skinID;
        _info = _charInfo;
        // SkinID must be a valid index into the character's skins array.
        _skin = _charInfo.skins[SkinID];
        mainTextField.text = _skin.skin;

        LoadCharacterSkinLock();
    }



    void LoadCharacterSkinLock()
    {
        if (_skin.defaultUnlocked)
        {
            SetSkinButton(SkinState.Unlocked);
        }
        else
        {
            // The key appends the two numbers with no separator, so id 1 and skin 2 give
            // CharacterSkinUnlocked_12. Only the key's existence is checked, not its stored value.
            string path = SaveLoad.GetPath() + "?tag=" + "CharacterSkinUnlocked_" + id + SkinID;
            if (ES2.Exists(path))
            {
                SetSkinButton(SkinState.Unlocked);
            }
            else
            {
                SetSkinButton(SkinState.Locked);
            }
        }

    }

    /// <summary>
    /// Stores the state and repaints; the cost text is refreshed only for a locked skin.
    /// </summary>
    public void SetSkinButton(SkinState _state)
    {
        skinState = _state;

        switch (skinState)
        {
            case SkinState.Locked:
                CostPanel.SetActive(true);
                CostTextField.text = _skin.cost.ToString();
                break;
            case SkinState.Unlocked:
                CostPanel.SetActive(false);
                break;
            default:
                break;
        }

        SkinButton();
    }

    public void SelectButton(bool _select)
    {
        if (_select)
        {
            isSelected = true;
        }
        else
        {
            isSelected = false;
        }

        SkinButton();
    }

    void SkinButton()
    {
        // Locked skins get the purple look whatever isSelected is, and the button's interactable
        // flag is left unchanged.
        if (skinState == SkinState.Locked)
        {
            // Active Cost Panel
            CostPanel.SetActive(true);

            // Set Graphic Settings for locked Skins
            MainButtonGraphic.color = C_purpleLight;
            MainButtonLine.color = C_purpleDark;
            mainTextField.color = C_Yellow;

            icon.sprite = Sprite_LockIcon;
            icon.color = C_Yellow;

        }
        else
        {
            //Disable Cost panel
            CostPanel.SetActive(false);

            // Graphic assign settings for Skins
            MainButtonGraphic.color = C_blueLight;
            MainButtonLine.color = C_Yellow;
            mainTextField.color = C_Yellow;

            // Icon
            icon.sprite = _skin.image;
            icon.color = Color.white;

            if (isSelected)
            {
                // Graphic assign settings for Active Skin
                MainButtonGraphic.color = C_blueDark;
                MainButtonLine.color = C_blueLight;
                mainTextField.color = C_blueDark;
                // The selected skin cannot be clicked again, and its icon, first set to white,
                // drops to a quarter opacity.
                thisButton.interactable = false;
                Color _tempColor;

                _tempColor = icon.color;
                _tempColor.a = 0.25f;
                icon.color = _tempColor;
            }
            else
            {
                // Reactivate
                thisButton.interactable = true;
                Color _tempColor;

                _tempColor = icon.color;
                _tempColor.a = 1;
                icon.color = _tempColor;
            }
        }
    }


    public void SaveSkinUnlock()
    {
        skinState = SkinState.Unlocked;     
        // This key must match the one built in LoadCharacterSkinLock for the unlock to survive a
        // reload.
        string path = SaveLoad.GetPath() + "?tag=" + "CharacterSkinUnlocked_" + id + SkinID;
        ES2.Save<bool>(true, path);
       
        SetSkinButton(skinState);
    }
   
   
}
