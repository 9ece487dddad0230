/*
 * Drives one character-select button. On Awake it reads whether the character is unlocked. It
 * shows a locked, unlocked or selected look with a scale tween and a looping Spine animation, and
 * draws the chosen skin through CharacterSkinLoader. Selecting it fills the shared
 * UI_CharacterInfo panel, opens that panel and subscribes to its skin and purchase events, which
 * redraw this button's skin or unlock it. An unlocked character that is selected is stored as the
 * last used character.
 */
using DG.Tweening;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_CharacterButton : MonoBehaviour
{
    [Header("Info Panel")]
    public UI_CharacterInfo ui_characterInfo;
    public UIAnimation ui_animation;
    
    [Header("Button Elements")]
    public UI_ButtonState state;
    public TextMeshPro levelHeader;
    public SpriteRenderer lock_Icon;
    public GameObject ActiveCharacter_Graphics;
    public Color ActiveCharacterTextColor;
    public Color LockedCharacterTextColor;
    
    [Header("Button references")]
    public CharacterSkinLoader characterSkinLoader;
    public SkeletonAnimation skeletonGraphic;
    public CharacterInfo characterInfo;
    public Transform characterHolder;

    public int skinID;
    private bool unlocked;

    public int id;
    private int oldSkin;

    [Spine.Unity.SpineAnimation]
    [SerializeField]
    private string waitAnimation;
    [Spine.Unity.SpineAnimation]
    [SerializeField]
    private string disableAnimation;
    
    
    public bool IsUnlocked
    {
        get { return unlocked; }
    }
    
    

    private void Awake()
    {
        LoadState();
    }

    public void LoadButton()
    {
        if(unlocked)
        {
            SwitchState(UI_ButtonState.Unlocked);
        }
        else
        {
            SwitchState(UI_ButtonState.Locked);
        }
    }

    private void SwitchState(UI_ButtonState _state)
    {
        state = _state;
        // Stops any running scale tween so an older tween cannot compete with the new DOScale
        // target.
        characterHolder.DOKill();
        
        // Removing the handlers first means only a button in the Selected state listens to the
        // shared panel, and selecting the same button again never adds a handler twice.
        ui_characterInfo.OnSkinButtonClicked -= SetSkin;
        ui_characterInfo.OnCharacterBuyClicked -= Purchase;

        switch (_state)
        {
            case UI_ButtonState.Locked:
                characterHolder.DOScale(1, 0.25f);
                SetAnimation(false);
                lock_Icon.gameObject.SetActive(true);
                ActiveCharacter_Graphics.SetActive(false);
                break;
            case UI_ButtonState.Unlocked:
                characterHolder.DOScale(1, 0.25f);
                SetAnimation(true);
                lock_Icon.gameObject.SetActive(false);
                ActiveCharacter_Graphics.SetActive(false);
                break;
            case UI_ButtonState.Selected:
                characterHolder.DOScale(1.5f, 0.25f);
                SetAnimation(true);
                lock_Icon.gameObject.SetActive(false);
                ActiveCharacter_Graphics.SetActive(true);
                // The panel is loaded before this button subscribes, so the skin event fired
                // during loading does not reach this button.
                ui_characterInfo.LoadCharacterInfo(characterInfo, id, IsUnlocked, skinID);
                ui_characterInfo.OnSkinButtonClicked += SetSkin;
                ui_characterInfo.OnCharacterBuyClicked += Purchase;
                ui_animation.OpenUIPanel(ui_characterInfo.gameObject, 1000f);
                // Runs after the panel is loaded, so a character that was just bought is recorded
                // as last used.
                CheckUnlockState();
                break;
        }
        
        SetText();
        SetModel();
    }   
    
    public void Select()
    {
        SwitchState(UI_ButtonState.Selected);
    }
    
    public void DeSelect()
    {
        if(unlocked)
        {
            SwitchState(UI_ButtonState.Unlocked);
        }
        else
        {
            SwitchState(UI_ButtonState.Locked);
        }
    }

    private void SetText()
    {
        levelHeader.text = characterInfo.CharacterName;
        
        if (IsUnlocked)
        {
            levelHeader.color = ActiveCharacterTextColor;
        }
        else
        {
            levelHeader.color = LockedCharacterTextColor;
        }
    }

    public void SetAnimation(bool unlocked)
    {
        if (unlocked)
        {
            skeletonGraphic.state.SetAnimation(0, waitAnimation, true);
        }
        else
        {
            skeletonGraphic.state.SetAnimation(0, disableAnimation, true);
        }
    }


    private void SetModel()
    {
        characterSkinLoader.SetModel(characterInfo, skinID);
    }

    public void SetSkin()
    {
        // Copies the panel's current skin choice. The panel's SelectSkin raises the event that
        // calls this method after it updates activeSkinID.
        oldSkin = ui_characterInfo.previousSkin;
        skinID = ui_characterInfo.activeSkinID;
        SetModel();
    }

    public void Purchase()
    {
        // Calling Select again reloads the panel with IsUnlocked true, so the panel switches from
        // the buy prompt to the skin buttons.
        unlocked = true;
        Select();
    }


    private void LoadState()
    {
        // id must already be set before Awake, because the key is built from it.
        string CharacterUnlockPath = SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + id;

        // Only the existence of the tag counts, not the value stored under it.
        // UI_CharacterInfo.SaveCharacterUnlock writes this tag.
        if (ES2.Exists(CharacterUnlockPath))
        {
            unlocked = true;
        }
        else
        {
            unlocked = false;
        }

        // A default-unlocked character counts as unlocked even when no tag has been saved.
        if (characterInfo.DefaultUnlocked)
        {
            unlocked = true;
        }
    }

    void CheckUnlockState()
    {
        if (unlocked)
        {
            // Only an unlocked character becomes the current pick, both in memory and in the saved
            // last-used tag.
            PersistantData.selectedPipID = id;
            string lastUsedPath = SaveLoad.GetPath() + "?tag=CharacterLastUsed";
            ES2.Save(id, lastUsedPath);
        }
    }
}
