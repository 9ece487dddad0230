/*
 * Turns town areas on as levels are finished. Awake hides every part, then at once shows the parts
 * up to the saved unlocked level and loads any CharacterUnlocker on them. One second after Start,
 * parts for newly unlocked levels are shown (their CharacterUnlocker loaded too) and the new level
 * is saved as the unlocked one, so each part appears this way only once per unlock.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/* TownGameManager belongs to the 'PipTown' level, which takes care of unlocking the level colliders.
 * 
 */
public class TownGameManager : MonoBehaviour {

    public List<GameObject> LevelParts;
    int unlockedLevel = -1;
    int newUnlockedLevel = -1;


    void Awake()
    {
        LockAll();
        LoadLevels();
    }
    /* Save/Load unlock persistance
     */
    public void LoadLevels()
    {
        unlockedLevel = SaveLoad.LoadUnlockedLevels();
        newUnlockedLevel = SaveLoad.LoadNewUnlockedLevels();

        // A negative stored value means nothing is stored yet, so the first part is still shown.
        if(unlockedLevel < 0)
        {
            unlockedLevel = 0;
        }

        // immediately unlock previous level colliders..
        UnlockParts(unlockedLevel);
    }

    void Start()
    {
        this.Invoke("UnlockNew",1);
    }
    /* End Save/Load unlock persistance
     */

    
    /* Level comunication
     */
    void LockAll()
    {
        for(int i = 0; i < LevelParts.Count; i++)
        {
            LevelParts[i].SetActive(false);
        }
    }

    void UnlockParts(int toLevel)
    {
        // Clamps to the last part: with 4 parts, a level of 7 shows all four.
        if(toLevel >= LevelParts.Count)
        {
            toLevel = LevelParts.Count-1;
        }

        for (int i = 0; i < LevelParts.Count; i++)
        {
            if (i <= toLevel)
            {
                LevelParts[i].SetActive(true);
                if(LevelParts[i].GetComponent<CharacterUnlocker>())
                {
                    LevelParts[i].GetComponent<CharacterUnlocker>().LoadCharacter();
                }                
            }
            else
            {
                LevelParts[i].SetActive(false);
            }
        }
    }
    
    void UnlockNew()
    {
        // Example: saved 1 and new 3 give a diff of 2, which shows parts 2 and 3 and loads their
        // CharacterUnlocker.
        int diff = newUnlockedLevel - unlockedLevel;

        if(diff > 0)
        {
            for(int i = 0; i < diff && unlockedLevel + i + 1 < LevelParts.Count; i++)
            {
                UnlockItem(LevelParts[unlockedLevel + i + 1]);
            }
        }
        
        // Runs whatever the diff is, so the stored progress always becomes newUnlockedLevel.
        SaveLoad.SaveLevelProgress(newUnlockedLevel);
    }

    void UnlockItem(GameObject go)
    {
        go.SetActive(true);
        if(go.GetComponent<CharacterUnlocker>()) go.GetComponent<CharacterUnlocker>().LoadCharacter();
    }
    /* End Level comunication
     */

    /* Cheated unlocking of levels :'(
     */
    public void CHEAT_UnlockNextLevel()
    {
        // Stores the current level as both progress and finished before advancing, then shows the
        // parts up to the next level.
        SaveLoad.SaveLevelProgress(unlockedLevel);
        SaveLoad.SaveFinishedLevel(unlockedLevel); 
        unlockedLevel++;
        
        UnlockParts(unlockedLevel);
    }

}
