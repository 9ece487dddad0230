/*
 * Builds the town's character lineup: Start spawns one CharacterTown for each catalog entry, in
 * catalog order. After two seconds it selects a random unlocked character. SelectCharacter moves
 * the highlighter onto the chosen character and records its id in PersistantData for later scenes.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterManagerTown : MonoBehaviour {

    public CharacterInfoCatalog characterCatalog;
    public CharacterTown characterTown;
    public CharacterTown[] characterList;

    public GameObject characterHighlighter;
    public UIManager UImanager;

    public GameObject CharacterLocation;

    public CharacterTown activeCharacter;

    GameObject tempObject;
    CharacterTown tempChar;

    //UI elements
    
    public GameObject UI_InfoPanel;
    public UI_CharacterInfo UI_CharacterInfo;

    public Vector2 offSet = Vector2.one;

	void Start () {
        characterList = new CharacterTown[characterCatalog.CharacterInfos.Count];

        for (int i = 0; i < characterList.Length; i++)
        {
            SpawnCharacter(i);
        }

        // Invoke finds the method by its string name, so renaming SelectRandomUnlockedCharacter
        // breaks this call without a compile error.
        Invoke("SelectRandomUnlockedCharacter", 2f);
	}

    void SpawnCharacter(int _id)
    {
        tempObject = Instantiate(characterTown.gameObject);
        tempChar = tempObject.GetComponent<CharacterTown>();
        tempChar.transform.parent = transform;

        tempChar.LoadCharacter(characterCatalog.CharacterInfos[_id], _id);
        // Characters are spaced along x by their index and all share one y offset; for example,
        // with offSet (1,1), id 3 sits at CharacterLocation plus (3,1).
        tempObject.transform.position = (Vector3)((Vector2)CharacterLocation.transform.position + new Vector2(offSet.x*_id,offSet.y));
        characterList[_id] = tempChar;
    }

    public void SelectCharacter(CharacterTown _character)
    {
        activeCharacter = _character;
        characterHighlighter.SetActive(true);
        characterHighlighter.transform.position = activeCharacter.transform.position;
        // Only the character id is stored here; the skin id in PersistantData is left unchanged.
        PersistantData.selectedPipID = activeCharacter.id;
    }

    public void SelectRandomUnlockedCharacter()
    {
        List<int> UnlockCharacters = new List<int>();

        for (int i = 0; i < characterList.Length; i++)
        {
            if (characterList[i].isUnlocked)
            {
                UnlockCharacters.Add(i);
            }
        }

        // The int overload of Random.Range excludes its upper bound. If no character is unlocked,
        // Count is 0, Range returns 0, and the next line's index into the empty list throws.
        int randomIndex = Random.Range(0, UnlockCharacters.Count);

        SelectCharacter(characterList[UnlockCharacters[randomIndex]]);
    }
}
