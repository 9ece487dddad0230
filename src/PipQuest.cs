/*
 * A quest asset holding a type, a progress state, a target count and a delivered count, which
 * raises events as its state and progress change. AddProgress adds to Delivered and fires the
 * progress event. Once Delivered reaches Target, it moves the quest to ReadyToFinish, which fires
 * the status-changed event and then the ready-to-finish event. Setting the state to NotActive also
 * zeroes Delivered.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
[CreateAssetMenu]
public class PipQuest : ScriptableObject
{
    public QuestType type;
    public QuestProgress progress;

    public string Description = string.Empty;

    public Sprite Icon;

    public int Target;
    public int Delivered;
    public int Reward;

    /// <summary>
    /// Resetting to NotActive clears Delivered so a later run counts from zero; every call raises
    /// OnQuestStatusChanged, even when the state does not change.
    /// </summary>
    public void SetQuestProgress(QuestProgress _progress)
    {
        if (_progress == QuestProgress.NotActive)
        {
            Delivered = 0;
        }

        progress = _progress;
        
        if (OnQuestStatusChanged != null)
        {
            OnQuestStatusChanged();
        }
    }

    /// <summary>
    /// Sets the state directly, so unlike SetQuestProgress it raises no status event.
    /// </summary>
    public void StartQuest()
    {
        Delivered = 0;
        progress = QuestProgress.Active;
    }

    public delegate void QuestStatusChanged();
    public event QuestStatusChanged OnQuestStatusChanged;

    public delegate void QuestStatusProgress();
    public event QuestStatusProgress OnQuestStatusProgress;

    public delegate void StatusChanged();
    public event StatusChanged OnQuestReadyToFinish;

    public PipQuest()
    {
        Delivered = 0;
        // Runs before anything can subscribe, so the status event raised inside SetQuestProgress
        // has no listeners and is skipped.
        SetQuestProgress(QuestProgress.NotActive);
    }

    public void AddProgress(int amount)
    {
        Delivered += amount;

        if (OnQuestStatusProgress != null)
        {
            OnQuestStatusProgress();
        }

        // Checked on every call, so past the target each further call fires again; e.g. Target 3,
        // Delivered 3, adding 1 gives 4 and raises ReadyToFinish once more.
        if (Delivered >= Target)
        {
            SetQuestProgress(QuestProgress.ReadyToFinish);

            if (OnQuestReadyToFinish != null)
            {
                OnQuestReadyToFinish();
            }
        }

    }
}
