/*
 * Tracks one robot's quest rotation and cooldown. A save record holds the index of the last
 * finished quest and the time it was finished; it is loaded lazily through Easy Save under a tag
 * built from the robot's ID. CanGetQuest compares that time plus the cooldown against the clock,
 * GetNewPipQuest picks the quest after the last finished one, and FinishPipQuest records a
 * completion and saves. The activation quest sits outside the rotation, and a LastFinishedQuest of
 * -1 means the robot has never been activated.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/* QuestCatalog belongs to one robot. This catalog holds several quests so we can change what quest comes next based on the last received
 * 
 * This invokes an event so we can update current quests when needed
 */
[Serializable]
[CreateAssetMenu]
public class QuestCatalog : ScriptableObject
{
    public delegate void CatalogStatusChanged();
    public event CatalogStatusChanged OnCatalogStatusChanged;

    [Header("Robot Details")]
    public RobotNames RobotName_ID;
    public string RobotName_Fancy;
    public Sprite QuestGiver_Icon;
    public RobotType EnvironmentEffect;


    /// <summary>
    /// Null until LoadData runs; CanGetQuest, FinishPipQuest and IsActivated load it first when it
    /// is null.
    /// </summary>
    public QuestCatalogSave save;

    [Header("Quest Details")]
    public List<PipQuest> pipQuests;
    public PipQuest pip_ActivationQuest;

    [Header("Settings")]
    public bool RedoActivationQuest;
    public bool InstantContinueAfterActivation;
    public Color QuestCatalog_Color = Color.white;
    /// <summary>
    /// Cooldown in minutes, counted from save.TimeFinished.
    /// </summary>
    public float TimeBetweenQuests_Minutes = 10;

    /// <summary>
    /// True once TimeFinished plus the cooldown is at or before now; a fresh save's TimeFinished is
    /// DateTime.MinValue, so a new robot is ready at once. Example: finished at 12:00 with a
    /// 10-minute cooldown, it stays false until 12:10.
    /// </summary>
    public bool CanGetQuest()
    {
        if (save == null)
        {
            LoadData();
        }

        if (save.TimeFinished.AddMinutes(TimeBetweenQuests_Minutes) <= DateTime.Now)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns TimeSpan.MinValue as a marker when a quest is already available; otherwise it
    /// returns the remaining wait, such as 00:03:00 when three minutes are left.
    /// </summary>
    public TimeSpan TimeBeforeActive()
    {
        if (CanGetQuest())
        {
            return TimeSpan.MinValue;
        }
        else
        {
            return save.TimeFinished.AddMinutes(TimeBetweenQuests_Minutes) - DateTime.Now;
        }
    }
    // return the next PipQuest for this catalog
    public PipQuest GetNewPipQuest()
    {
        // Without a save the index starts at 0 and becomes 1 after the increment; with a fresh
        // save (-1) it becomes 0, the first quest.
        int LastFinishedQuestID = 0;

        if (save != null)
        {
            LastFinishedQuestID = save.LastFinishedQuest;
        }

        LastFinishedQuestID++;

        // Wraps to the first quest after the last one: with 3 quests and last finished 2, index 3
        // becomes 0. With an empty list the indexer throws.
        if (LastFinishedQuestID >= pipQuests.Count)
        {
            LastFinishedQuestID = 0;
        }

        return pipQuests[LastFinishedQuestID];
    }

    // Mark the given quest as finished and store when it was finished
    public bool FinishPipQuest(PipQuest _quest)
    {
        if (save == null)
        {
            LoadData();
        }

        // Finishing the activation quest sets LastFinishedQuest to 0, which makes IsActivated true
        // and points the next quest at index 1.
        if (_quest == pip_ActivationQuest)
        {
            save.LastFinishedQuest = 0;
            // A finish time of DateTime.MinValue makes CanGetQuest true at once; otherwise the
            // normal cooldown starts now.
            if (InstantContinueAfterActivation)
            {
                save.TimeFinished = DateTime.MinValue;
            }
            else
            {
                save.TimeFinished = DateTime.Now;
            }

            SaveData();
            return true;
        }
        else
        {
            // Stores the index of the first matching entry, so duplicate entries always resolve to
            // the earliest; a quest missing from the catalog saves nothing and returns false.
            for (int i = 0; i < pipQuests.Count; i++)
            {
                if (_quest == pipQuests[i])
                {
                    save.LastFinishedQuest = i;
                    save.TimeFinished = DateTime.Now;
                    SaveData();
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Clears the cooldown by setting the finish time to MinValue and saving, then raises
    /// OnCatalogStatusChanged so listeners can refresh the quests they show.
    /// </summary>
    public void UnlockNew()
    {
        save.TimeFinished = DateTime.MinValue;
        SaveData();
        CanGetQuest();
        // fire event
        if (OnCatalogStatusChanged != null)
        {
            OnCatalogStatusChanged();
        }
    }

    // is the current robot been activated once?
    public bool IsActivated()
    {
        // Any LastFinishedQuest of 0 or more counts as activated; only the -1 set by the save's
        // constructor means never.
        if (save == null)
        {
            LoadData();
        }
        if (save.LastFinishedQuest >= 0)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// The tag in the Easy Save path keeps each robot's record apart under the base path from
    /// SaveLoad. Nothing is written while save is null.
    /// </summary>
    public void SaveData()
    {
        string path = SaveLoad.GetPath() + "?tag=QuestCatalog_" + RobotName_ID;
        if (save != null)
        {
            ES2.Save(save, path);
        }
    }

    /// <summary>
    /// Replaces save with the stored record, or with a fresh one (LastFinishedQuest -1,
    /// TimeFinished MinValue) when nothing is stored.
    /// </summary>
    public void LoadData()
    {
        string path = SaveLoad.GetPath() + "?tag=QuestCatalog_" + RobotName_ID;
        if (ES2.Exists(path))
        {
            save = ES2.Load<QuestCatalogSave>(path);
        }
        else
        {
            save = new QuestCatalogSave();
        }
    }

    /// <summary>
    /// Clears runtime progress on the quest assets themselves and leaves the saved catalog record
    /// untouched.
    /// </summary>
    public void ResetQuests()
    {
        for (int i = 0; i < pipQuests.Count; i++)
        {
            pipQuests[i].Delivered = 0;
            pipQuests[i].progress = QuestProgress.NotActive;
        }

        pip_ActivationQuest.Delivered = 0;
        pip_ActivationQuest.progress = QuestProgress.NotActive;
    }
}

/// <summary>
/// The defaults mark a robot as never activated (-1) with no cooldown running.
/// </summary>
public class QuestCatalogSave
{
    public int LastFinishedQuest;
    public DateTime TimeFinished;

    public QuestCatalogSave()
    {
        LastFinishedQuest = -1;
        TimeFinished = DateTime.MinValue;
    }
}
