/*
 * Drives one tile in the character or skin picker. LoadButton and LoadSkin store the ids, decide
 * whether the tile is unlocked from its default flag or a saved ES2 key, and then call
 * SwitchState. SwitchState is the single route for visual changes: it sets the frame sprites for
 * the state and then rebuilds the text and the model preview. Select and DeSelect toggle the
 * highlight, and the Save methods write the unlock key and switch to Unlocked. isSkinButton is set
 * only by LoadSkin and never cleared.
 */
using DG.Tweening;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_PipSelectButton : MonoBehaviour
{
    [Header("Frames")]
    public Sprite blueFrame;
    public Sprite yellowFrame;
    public Sprite whiteFrame;
    public Sprite lightBlueFrame;
    public Sprite lightYellowFrame;
    [Header("Colors")]
    public Color lightBlueColor;
    public Color yellowColor;
    public Color blueColor;
    public Material graphicHidden;
    public Material graphicShown;
    [Header("Button references")]
    public SkeletonGraphic skeletonGraphic;
    public Image InnerFrame;
    public Image OuterFrame;
    public TextMeshProUGUI textfield_Name_locked;
    public TextMeshProUGUI textfield_Name_Unlocked;
    public TextMeshProUGUI textfield_Costs;
    public Image Cost_Graphic;
    public Image pipGraphic;
    public UI_ButtonState state;
    public CharacterInfo characterInfo;
    /// <summary>
    /// Kept apart from state so that Selected and DeSelect still know whether to show the name or
    /// the cost.
    /// </summary>
    bool unlocked;
    int id;
    int skinID;

    bool isSkinButton;

    public bool IsUnlocked {get { return unlocked; }}

    public void LoadSkin(CharacterInfo _info, int _id, int _skinID)
    {
        id = _id;
        skinID = _skinID;
        characterInfo = _info;
        isSkinButton = true;
        LoadCharacterSkinLock();
    }

    public void LoadButton(CharacterInfo _info, int _id)
    {
        id = _id;
        characterInfo = _info;
        LoadCharacterLock();
    }

    private void LoadCharacterSkinLock()
    {
        // A skin unlocked by default skips the save lookup entirely.
        if (characterInfo.skins[skinID].defaultUnlocked)
        {
            unlocked = true;
            SwitchState(UI_ButtonState.Unlocked);
            return;
        }

        // The ids are appended without a separator; for example, id 3 and skin 2 give
        // "CharacterSkinUnlocked_32".
        string path = SaveLoad.GetPath() + "?tag=CharacterSkinUnlocked_"+id+""+skinID;
        // Only the key's existence is checked; the stored bool is never read.
        if (ES2.Exists(path))
        {
            unlocked = true;
            SwitchState(UI_ButtonState.Unlocked);
        } else
        {
            unlocked = false;
            SwitchState(UI_ButtonState.Locked);
        }
    }

    private void LoadCharacterLock()
    {
        if (characterInfo.DefaultUnlocked)
        {
            unlocked = true;
            SwitchState(UI_ButtonState.Unlocked);
            return;
        }

        string path = SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + id;
        if (ES2.Exists(path))
        {
            unlocked = true;
            SwitchState(UI_ButtonState.Unlocked);
        }
        else
        {
            unlocked = false;
            SwitchState(UI_ButtonState.Locked);
        }
    }

    public void SaveSkinUnlock()
    {
        unlocked = true;
        string path = SaveLoad.GetPath() + "?tag=CharacterSkinUnlocked_" + id + "" + skinID;
        // Writes the same key that LoadCharacterSkinLock tests, so the unlock persists to the next
        // load.
        ES2.Save<bool>(unlocked, path);
        SwitchState(UI_ButtonState.Unlocked);
    }

    public void SaveCharacterUnlock()
    {
        unlocked = true;
        string path = SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + id;
        ES2.Save<bool>(unlocked, path);
        SwitchState(UI_ButtonState.Unlocked);
    }

    private void SwitchState(UI_ButtonState _state)
    {
        state = _state;
        switch (_state)
        {
            // Records the state but changes no frames; text and model are still refreshed below.
            case UI_ButtonState.PressableDisabled:

                break;

            // Locked shows the inner frame, which Unlocked hides.
            case UI_ButtonState.Locked:
                InnerFrame.gameObject.SetActive(true);
                InnerFrame.sprite = blueFrame;
                OuterFrame.sprite = yellowFrame;
                
                break;

            case UI_ButtonState.Unlocked:
                if (isSkinButton)
                {
                    InnerFrame.gameObject.SetActive(false);
                    OuterFrame.sprite = yellowFrame;
                } else
                {
                    InnerFrame.gameObject.SetActive(false);
                    OuterFrame.sprite = blueFrame;
                }
                break;

            // An unlocked tile highlights its outer frame and a locked one its inner frame. The
            // inner frame's visibility is left as the previous state set it.
            case UI_ButtonState.Selected:
                if (isSkinButton)
                {
                    if (unlocked)
                    {
                        OuterFrame.sprite = lightYellowFrame;
                        textfield_Name_Unlocked.color = blueColor;
                    } else
                    {
                        InnerFrame.sprite = lightBlueFrame;
                    }
                } else
                {
                    if (unlocked)
                    {
                        OuterFrame.sprite = lightBlueFrame;
                        textfield_Name_Unlocked.color = blueColor;
                    }
                    else
                    {
                        InnerFrame.sprite = lightBlueFrame;
                    }
                }
                break;

            default:
                break;
        }
        // Every state change rebuilds the text and the model preview, so they always follow
        // unlocked and state.
        SetText();
        SetModel();
    }

    private void SetModel()
    {
        if (isSkinButton)
        {
            // Skin tiles show the skin's static sprite; skeletonGraphic is left untouched on this
            // path.
            pipGraphic.gameObject.SetActive(true);
            pipGraphic.sprite = characterInfo.skins[skinID].image;
        } else
        {
            pipGraphic.gameObject.SetActive(false);
            // Character tiles copy the Spine data from the model and freeze it on "Wait" with
            // timeScale 0, using the first skin. Locked characters get the hidden material.
            // Initialize(true) rebuilds the graphic with the new asset.
            SkeletonAnimation skeletonAnimation = characterInfo._model.GetComponentInChildren<SkeletonAnimation>();
            if (skeletonAnimation == null)
            {
                skeletonGraphic.gameObject.SetActive(false);
                return;
            }
            else
            {
                skeletonGraphic.gameObject.SetActive(true);
                skeletonGraphic.skeletonDataAsset = skeletonAnimation.SkeletonDataAsset;
                skeletonGraphic.initialSkinName = characterInfo.skins[0].skin;
                skeletonGraphic.startingAnimation = "Wait";
                skeletonGraphic.timeScale = 0f;
                skeletonGraphic.startingLoop = true;
                if (unlocked)
                {
                    skeletonGraphic.material = graphicShown;
                } else
                {
                    skeletonGraphic.material = graphicHidden;
                }
                skeletonGraphic.Initialize(true);
            }
        }
    }

    private void SetText()
    {
        if (unlocked)
        {
            // Unlocked uses blue for skins and yellow for characters, and Selected always uses
            // blue. Other states leave the colour as it was.
            if (state == UI_ButtonState.Unlocked)
            {
                if (isSkinButton)
                {
                    textfield_Name_Unlocked.color = blueColor;
                } else
                {
                    textfield_Name_Unlocked.color = yellowColor;
                }
                
            } else if (state == UI_ButtonState.Selected)
            {
                textfield_Name_Unlocked.color = blueColor;
            }
            textfield_Name_Unlocked.gameObject.SetActive(true);
            Cost_Graphic.gameObject.SetActive(false);
            textfield_Name_locked.gameObject.SetActive(false);
            textfield_Costs.gameObject.SetActive(false);
            Cost_Graphic.gameObject.SetActive(false);

            if (isSkinButton)
            {
                textfield_Name_Unlocked.text = characterInfo.skins[skinID].skin;
            } else {
                textfield_Name_Unlocked.text = characterInfo.CharacterName;
            }
            
        }
        else
        {
            // Locked tiles swap the name for the locked-name field plus the price, taken from the
            // skin or the character.
            textfield_Name_Unlocked.gameObject.SetActive(false);
            Cost_Graphic.gameObject.SetActive(true);
            textfield_Name_locked.gameObject.SetActive(true);
            textfield_Costs.gameObject.SetActive(true);
            Cost_Graphic.gameObject.SetActive(true);
            if (isSkinButton)
            {
                textfield_Name_locked.text = characterInfo.skins[skinID].skin;
                textfield_Costs.text = characterInfo.skins[skinID].cost.ToString();
            } else
            {
                textfield_Name_locked.text = characterInfo.CharacterName;
                textfield_Costs.text = characterInfo.Cost.ToString();
            }
        }
    }

    public void Select()
    {
        SwitchState(UI_ButtonState.Selected);
    }

    public void DeSelect()
    {
        // Returns to whichever resting state matches the saved unlock flag.
        if (unlocked)
        {
            SwitchState(UI_ButtonState.Unlocked);
        } else
        {
            SwitchState(UI_ButtonState.Locked);
        }
        
    }
}
