/*
 * Keeps the character passed in and shows its icon; the name field is not filled here.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterBio : MonoBehaviour
{
    public Text CharacterName_Field;
    public Image Character_Icon;
    
    private CharacterInfo _selectedCharacter;

    public void LoadCharacterBio(CharacterInfo _character)
    {
        _selectedCharacter = _character;
        Character_Icon.sprite = _character.Icon;
    }
}
