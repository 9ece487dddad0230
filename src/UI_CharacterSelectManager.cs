/*
 * Tracks which in-scene character button is active, moves a highlight to it and pans the
 * ProCamera2D target toward it. SelectFirstCharacter restores the choice from PersistantData or
 * falls back to last-used IDs stored with ES2. SelectCharacter switches buttons and raises
 * OnClicked. Start fetches the pan component that the camera code uses, so it must run before any
 * selection.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;

public class UI_CharacterSelectManager : MonoBehaviour
{
    public CharacterInfoCatalog characterCatalog;
    public UI_CharacterButton[] LevelCharacter_buttons; //To save button player clicked. Both for main menu and level menu
    public GameObject HighlightSprite;
    public float CharacterSelectOffset;
    ProCamera2DPanAndZoom pan;
    /// <summary>
    /// -1 means no button is active yet, and SelectCharacter then skips the deselect.
    /// </summary>
    int activeCharacter = -1;
    bool haveValidCharacterSelected;
    int activeSkin;

    public delegate void ClickAction();
    public event ClickAction OnClicked;

    private void Start()
    {
        pan = ProCamera2D.Instance.GetComponent<ProCamera2DPanAndZoom>();
        SetupCharacters();
    }

    void SetupCharacters()
    {
        for (int i = 0; i < LevelCharacter_buttons.Length; i++)
        {
            if (LevelCharacter_buttons[i] != null)
            {
                LevelCharacter_buttons[i].LoadButton();
                LevelCharacter_buttons[i].DeSelect();
            }
        }
    }

    public void SelectFirstCharacter()
    {
            // Load previous chooice from global or CharacterCatalog
        if(PersistantData.selectedPipID > -1)
        {
            // DeSelect first
            if (activeCharacter > -1 && activeCharacter < LevelCharacter_buttons.Length)
            {
                LevelCharacter_buttons[activeCharacter].DeSelect();
            }

            activeCharacter = PersistantData.selectedPipID;
            // Unlike SelectCharacter, this path keeps the stored skin instead of resetting skinID
            // to 0.
            LevelCharacter_buttons[PersistantData.selectedPipID].skinID = PersistantData.selectedPipSkinID;
            LevelCharacter_buttons[PersistantData.selectedPipID].Select();
            SetCameraToActiveCharacter();
        }
        else
        {
            
            //DEFAULT
            int _lastUsedId = -1;
            // An ES2 path of the form file?tag=name addresses one tagged value in the save file; a
            // missing tag leaves _lastUsedId at -1.
            string path = SaveLoad.GetPath() + "?tag=CharacterLastUsed";
            if (ES2.Exists(path))
            {
                _lastUsedId = ES2.Load<int>(path);
            }
            //SKIN
            path = SaveLoad.GetPath() + "?tag=CharacterSkinLastUsed";
            if (ES2.Exists(path))
            {
                activeSkin = ES2.Load<int>(path);
            }


            // The saved skin survives only if no character is active yet or the last-used one is
            // already active; otherwise it drops to 0.
            if (activeCharacter > -1 && _lastUsedId != activeCharacter)
            {
                activeSkin = 0;
            }

            PersistantData.selectedPipSkinID = activeSkin;
            // With no saved character _lastUsedId stays -1; while activeCharacter is also -1, the
            // call only raises OnClicked.
            SelectCharacter(_lastUsedId);
        }
    }

    public void SelectCharacter(int _id)
    {
        //different character
        if (_id != activeCharacter)
        {
            // Deactivate current button
            if (activeCharacter > -1)
            {
                LevelCharacter_buttons[activeCharacter].DeSelect();
            }

            // Activate button and save character
            activeCharacter = _id;
            LevelCharacter_buttons[_id].skinID = 0;
            LevelCharacter_buttons[_id].Select();

            SetCameraToActiveCharacter();
        }

        // OnClicked fires even when the same character is chosen again.
        if (OnClicked != null)
        {
            OnClicked();
        }

    }

    public void SetCameraToActiveCharacter()
    {
        SetHighlight();
        Vector3 panTargetPosition = pan.PanTarget.transform.position;
        // Only x follows the button; y and z of the pan target are kept. A button at x 4 with an
        // offset of 1.5 puts the target at 5.5.
        panTargetPosition.x = LevelCharacter_buttons[activeCharacter].gameObject.transform.position.x + CharacterSelectOffset;
        pan.PanTarget.transform.position = panTargetPosition;
    }

    public bool HaveValidCharacterSelected()
    {
        // Reads only the global IDs, where -1 marks no selection.
        if (PersistantData.selectedPipID == -1 || PersistantData.selectedPipSkinID == -1)
        {
            return false;
        }
        else
        {
            return true;
        }
    }



    void SetHighlight()
    {
        //Highlight
        HighlightSprite.transform.DOMoveX(LevelCharacter_buttons[activeCharacter].transform.position.x, 0.25f);
    }
}
