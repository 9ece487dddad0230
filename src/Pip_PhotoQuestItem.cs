/*
 * A scene object that counts toward a photo quest when a photo is taken while it lies inside the
 * main camera's view. SetQuest subscribes CheckVisability to the photo manager's OnPhotoTaken, but
 * only for Photo quests. Each photo event then tests the object's viewport position and, when it
 * is in view, adds progress, hides the object and plays a sound. OnDisable removes the
 * subscription.
 */
using UnityEngine;

public class Pip_PhotoQuestItem : MonoBehaviour 
{
    bool _BeenPhotographed = false;
    public int AmountToAdd = 1;

    public PippiAudioManager.SFX sfx_OnTriggered = PippiAudioManager.SFX.collectablePickup;
    /// <summary>
    /// Assigned by SetQuest; Activate reports progress to it.
    /// </summary>
    PipQuest _activeQuest;

    public Pip_PhotoQuestItem()
    {
    }

    public void CheckVisability()
    {
        if (_BeenPhotographed == false)
        {
            Vector3 worldPosition = transform.position;

            Vector3 viewportPosition = Camera.main.WorldToViewportPoint(worldPosition);
            
            // Viewport x and y run from 0 to 1 across the screen, and the strict bounds mean a
            // point exactly on an edge does not count.
            if (viewportPosition.x < 1 && viewportPosition.x > 0 && viewportPosition.y < 1 && viewportPosition.y > 0)
            {
                Activate();
            }
            else
            {
                print("Not in view!");
            }
        }
    }    

    void Activate()
    {
        // The flag stops CheckVisability from counting this item again if another photo event
        // reaches it.
        _BeenPhotographed = true;
        _activeQuest.AddProgress(AmountToAdd);
        // Deactivating runs OnDisable, which detaches CheckVisability from OnPhotoTaken.
        gameObject.SetActive(false);
        Singleton<AudioObject>.Instance.Audio.Play_SFX(sfx_OnTriggered);
    }

    void OnDisable()
    {
        GameManager.gameManager.photomanager.OnPhotoTaken -= CheckVisability;
    }

    public void SetQuest(PipQuest _quest)
    {
        _activeQuest = _quest;

        // Only photo quests hook into photo events; for any other quest type the item just stores
        // the quest.
        if(_activeQuest != null && _activeQuest.type == QuestType.Photo)
        {
            _BeenPhotographed = false;

            GameManager.gameManager.photomanager.OnPhotoTaken += CheckVisability;
        }
    }
}
