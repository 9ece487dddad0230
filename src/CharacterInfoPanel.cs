/*
 * Shows the side panel for a chosen town character. OpenInfoBar slides CharacterInfoBar in from
 * the left, fills the name and bio icon, and lights one backpack slot per unit of the character's
 * maximum pickup carry amount. The ten slot objects are built once in Start and then only switched
 * on and off, so OpenInfoBar depends on Start having run. CloseMenu slides the bar out and clears
 * MenuActive.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// This panel is the view to be presented when you click on a character in the switch menu. In the switch menu there 
/// is a scrollable view of all the characters, each marked with an unlock status. This status grays out the bottom part
/// to entice the player to explore and find all the characters. This panel will only have the movility to be opened, view all the contents, 
/// and close the panel. No other text buttons or bars.
/// The bio tab shows the characters persona.
/// </summary>
public class CharacterInfoPanel : MonoBehaviour
{
    private CharacterTown _selectedCharacter;
    private bool MenuActive;
    
    [Header("Character Quick Panel")]
    public SkeletonGraphic skeletonGraphicInfoPanel;
    public GameObject CharacterInfoBar;

    public TextMeshProUGUI PipName;
    public Button StartFlight;

    [Header("BioTab")] 
    public GameObject BioTab;
    public CharacterBio characterBio;

    public GameObject backpackParent;
    
    public GameObject backpackSlot;
    public GameObject[] backpackIcons;
    
    public Button Btn_ActiveCharacter;
    private void Start()
    {
        CreateBackpackSlots();
    }

    private void CreateBackpackSlots()
    {
        // Replaces anything assigned to backpackIcons with ten new, hidden slots under
        // backpackParent.
        backpackIcons = new GameObject[10];
        
        for (int i = 0; i < backpackIcons.Length; i++)
        {
            var _backpackSlot = Instantiate(backpackSlot);
            // Passing false keeps the slot's local layout values instead of its world position.
            _backpackSlot.transform.SetParent(backpackParent.transform, false);
            _backpackSlot.transform.localScale = Vector3.one;
            _backpackSlot.transform.localPosition = Vector3.zero;
            _backpackSlot.SetActive(false);
            
            backpackIcons[i] = _backpackSlot;
        }
    }

    private void SetBackpack(int amount)
    {
        // Hides all slots first, then shows the first amount of them. For example, amount 3 shows
        // slots 0 to 2 and leaves 3 to 9 hidden.
        for (int i = 0; i < backpackIcons.Length; i++)
        {
            backpackIcons[i].SetActive(false);
        }
        
        for (int i = 0; i < amount; i++)
        {
            backpackIcons[i].SetActive(true);
        }
    }
    
    /// <summary>
    /// open character quick view
    /// </summary>
    /// <param name="_character"></param>
    public void OpenInfoBar(CharacterTown _character)
    {
        Globals.GameGlobals.uiAnimation.OpenUIPanel(CharacterInfoBar, false, Vector2.left);
        _selectedCharacter = _character;
        MenuActive = true;
        PipName.text = _character.characterInfo.CharacterName;
        characterBio.LoadCharacterBio(_selectedCharacter.characterInfo);
        SetBackpack(_selectedCharacter.characterInfo.FlightSettings.O_MaxPickupCarryAmount);
        
        // The button is shown only for a locked character.
        if (_character.isUnlocked)
        {
             Btn_ActiveCharacter.gameObject.SetActive(false);
        }
        else
        {
            Btn_ActiveCharacter.gameObject.SetActive(true);
        }
    }

    public void CloseMenu()
    {
        // Skips the slide-out when CharacterInfoBar is not set, but still clears MenuActive.
        if (CharacterInfoBar)
        {
            Globals.GameGlobals.uiAnimation.CloseUIPanel(CharacterInfoBar, Vector2.left, 2000f);
        }

        MenuActive = false;
    }

    public void OpenCharacterInfoSheet()
    {
        
    }
}
