/*
 * Sits on a town part (TownGameManager.LevelParts). When the part is shown, LoadCharacter unlocks
 * the pilot with characterID: it saves the unlock tag that CharacterTown reads when it loads, and
 * unlocks that pilot's CharacterTown at once if it is already placed.
 */
using UnityEngine;

public class CharacterUnlocker : MonoBehaviour {
    public int characterID;

    public void LoadCharacter() {
        ES2.Save(1, SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + characterID);
        foreach (CharacterTown town in FindObjectsOfType<CharacterTown>()) {
            if (town.characterInfo && town.id == characterID && !town.isUnlocked) {
                town.UnlockCharacter();
            }
        }
    }
}
