/*
 * A singleton tracking the single active quest and the quest giver that owns it. SetActiveQuest
 * disables the previous owner's objectives and deactivates the old quest before starting the new
 * one, and passing null simply clears both. AddProgress forwards to the active quest and raises
 * the controller's own ready-to-finish event once the target is met. ResetQuest asks the current
 * owner to reset its objectives and collectables.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Pip_QuestController : Singleton<Pip_QuestController> {

    /// <summary>
    /// Cached flag that HasActiveQuest refreshes from whether _activeQuest is null; AddProgress
    /// reads the field directly without refreshing it.
    /// </summary>
    bool _hasActiveQuest = false;
    LevelData _activeLevelData;

    public Pip_QuestGiver _QuestOwner;

    public PipQuest ActiveQuest
    {
        get
        {
            return _activeQuest;
        }

        set
        {
            _activeQuest = value;
        }
    }

    public void LoadLevelData(LevelData _leveldata)
    {
        _activeLevelData = _leveldata;
    }

    PipQuest _activeQuest;

    public delegate void StatusChanged();
    public event StatusChanged OnQuestReadyToFinish;

    /// <summary>
    /// Order matters: the old quest is set to NotActive, which clears its Delivered, before the new
    /// one starts, so passing the same quest again restarts it from zero.
    /// </summary>
    public void SetActiveQuest(PipQuest _quest, Pip_QuestGiver _questOwner)
    {
        if (_QuestOwner != null)
        {
            _QuestOwner.DisableAllQuestObjectives();
        }
        
        // Cleared even when _quest is null, so a null call leaves no owner and no quest.
        _QuestOwner = null;

        if (HasActiveQuest)
        {
            _activeQuest.SetQuestProgress(QuestProgress.NotActive);
            _activeQuest = null;
            _hasActiveQuest = false;
        }

        if (_quest != null)
        {
            _activeQuest = _quest;

            _activeQuest.StartQuest();
            _hasActiveQuest = true;
            _QuestOwner = _questOwner;
        }
    }

    public void AddProgress(int amount)
    {
        if (_hasActiveQuest == false)
        {
            return;
        }

        _activeQuest.AddProgress(amount);
        
        // The quest's own AddProgress has already run this check, so on reaching the target the
        // quest's status event fires a second time here, followed by this controller's event.
        if (_activeQuest.Delivered >= _activeQuest.Target)
        {
            _activeQuest.SetQuestProgress(QuestProgress.ReadyToFinish);

            if (OnQuestReadyToFinish != null)
            {
                OnQuestReadyToFinish();
            }
        }
    }

    /// <summary>
    /// The active quest reference itself is left in place; only the owner's objectives, its
    /// ResetQuest and its pickup owner's collectables are reset.
    /// </summary>
    public void ResetQuest()
    {
        if (_QuestOwner != null)
        {
            _QuestOwner.DisableAllQuestObjectives();

            _QuestOwner.ResetQuest();

            if (_QuestOwner.PickupOwner != null)
            {
                _QuestOwner.PickupOwner.ResetAllCollectables();
            }
        }
    }

    /// <summary>
    /// Recomputed on each read, so a quest assigned through the ActiveQuest setter counts as active
    /// even without SetActiveQuest.
    /// </summary>
    public bool HasActiveQuest
    {
        get
        {
            if (_activeQuest == null)
            {
                _hasActiveQuest = false;
            }
            else
            {
                _hasActiveQuest = true;
            }

            return _hasActiveQuest;
        }
    }
}
