/*
 * Runs one quest-giving robot from start to finish. Awake collects the quest items under the three
 * holder objects, hides them and loads the catalog. Start then draws a quest at once, registers it
 * with the quest controller and shows only the matching items. The player's 2D trigger drives
 * EnterAction and LeaveAction, which pick dialog, animation and status-bar state from the shared
 * fields _localActiveQuest, _potentialQuest and _previousQuest, and start item delivery. When the
 * quest signals it is ready, the finish trigger is shown and its OnTriggered calls Triggered,
 * which runs FinishQuest. FinishQuest records counts, clears the quest and, one second later,
 * clears the environment hazards.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// This is the QuestGiver object that holds information about the active quest, trigger, and progression of the quest.
/// This object should have a an active trigger that gets the Pip_QuestManager references. This then goes to the QuestController
/// that initializes the QuestGivers etc.
/// </summary>
public class Pip_QuestGiver : MonoBehaviour
{
    
    [Header("TutorialBot")]
    public bool IsTutorialRobot;
    /// <summary>
    /// Set to true by Triggered the first time an activated tutorial robot is triggered. After
    /// that, EnterAction returns straight away for this robot, so no sound, dialog or delivery
    /// runs.
    /// </summary>
    public bool GaveReward;
    public GateTrigger GateTrigger;
    
    [Header("References")] 
    public GameObject LevelEnd;
    
    /// <summary>
    /// Most uses check for null, but SetEnvironmentEffect calls it without a check for Weather and
    /// Toxic robots, so it must be assigned for those types.
    /// </summary>
    public EnvironmentToxicManager _toxicManager;
    /// <summary>
    /// Hidden in Awake and shown only by EnableQuestFinishedTrigger. Its OnTriggered is hooked to
    /// Triggered there and unhooked on leave, on finish and on catalog change.
    /// </summary>
    public Pip_QuestTrigger Quest_FinishTrigger;
    
    public GameObject pip_ActivationQuestHolder;
    /// <summary>
    /// Filled in Awake from the holder's children and left null when the holder is unassigned.
    /// Every loop over these arrays first checks the holder, not the array.
    /// </summary>
    private Pip_QuestItem[] pip_activationHolderList;
    public GameObject pip_PickupQuestHolder;
    private Pip_QuestItem[] pip_pickupHolderList;
    public GameObject pip_PhotoQuestHolder;
    private Pip_PhotoQuestItem[] pip_photoHolderList;
    
    /// <summary>
    /// Copied from the catalog's EnvironmentEffect in Awake. It picks which branch of
    /// SetEnvironmentEffect runs.
    /// </summary>
    private RobotType Type;

    public PickupManager PickupOwner;

    [Header("Model")]
    public QuestCatalog questCatalog;

    public SkeletonAnimation skeleton;

    [SerializeField, SpineAnimation] private string _EnterAnimation = default;
    
    [SerializeField, SpineAnimation] private string _LeaveAnimation = default;
    
    [SerializeField, SpineAnimation] private string _TalkAnimation = default;
    
    [SerializeField, SpineAnimation] private string _QuestTriggerAnimation = default;

    [SerializeField, SpineAnimation] private string _QuestFinishAnimation = default;

    [SerializeField, SpineAnimation] private string _QuestReadyToFinishAnimation = default;
    
    [Header("Sounds")]
    public PippiAudioManager.SFX sfx_EnterToPlay;
    public PippiAudioManager.SFX sfx_LeaveToPlay;

    [Header("Particles")] 
    public ParticleSystem FinishParticles;
    private ParticleSystem.EmissionModule ps;

    private DialogDB dialog;

    private bool _playerIsInTrigger;
    /// <summary>
    /// The quest this giver is running. It is set in ActivateQuest and becomes null after
    /// FinishQuest, which is how the other methods tell "running" from "done".
    /// </summary>
    private PipQuest _localActiveQuest;
    private PipQuest _potentialQuest; //active when player is in trigger, to show the new potential quest
    /// <summary>
    /// Holds the just-finished quest only until the next LeaveAction, so leaving right after a
    /// finish can show the fly-away-complete dialog.
    /// </summary>
    private PipQuest _previousQuest;
    private System.DateTime _enterMoment;
    private System.DateTime _exitMoment;
    private System.DateTime _finishMoment;
    private System.DateTime _startMoment;
    /// <summary>
    /// Becomes true once the player leaves while a quest is held, and is reset by ActivateQuest.
    /// While true, LeaveAction skips the fly-away-start mood dialog.
    /// </summary>
    private bool _exitWithNewQuest;
    private float _inTriggerTimer;
    private bool _playerTriggerStayed;
    /// <summary>
    /// Stops EnterAction from starting a second DeliverItems while one is still running.
    /// </summary>
    private bool _startedDelivery;

    private bool _isActive; // if the giver is new and not active. Get from savefile

    private bool _firstTimeInRange = true;
    /// <summary>
    /// Window in seconds after a quest starts or finishes. Leaving inside this window triggers an
    /// annoyed fly-away dialog.
    /// </summary>
    private float _TimeWithinToGetAnnoyed = 3;
    
    private void Awake()
    {
        if (LevelEnd != null)
        {
            LevelEnd.SetActive(false);
        }
        // GameManager.gameManager must already exist when this Awake runs.
        dialog = GameManager.gameManager.dialog;
        
        if (pip_ActivationQuestHolder != null)
        {
            pip_activationHolderList = pip_ActivationQuestHolder.GetComponentsInChildren<Pip_QuestItem>();
        }

        if (pip_PickupQuestHolder != null)
        {
            pip_pickupHolderList = pip_PickupQuestHolder.GetComponentsInChildren<Pip_QuestItem>();
        }

        if (pip_PhotoQuestHolder != null)
        {
            pip_photoHolderList = pip_PhotoQuestHolder.GetComponentsInChildren<Pip_PhotoQuestItem>();
        }

        // Must come after the arrays above are filled, since it loops over them to hide each item
        // and hand it the catalog.
        DisableAllQuestObjectives();
        
        questCatalog.LoadData(); //loads data when opeing the game to set the catalog bool to true if needed
        
        Type = questCatalog.EnvironmentEffect;

        Quest_FinishTrigger.gameObject.SetActive(false);
        // MinValue keeps the finish-annoyance check in LeaveAction false until a real finish:
        // MinValue plus 3 s minus now is far below zero.
        _finishMoment = System.DateTime.MinValue;
    }
    private void Start()
    {
        if (_LeaveAnimation != null)
        {
            skeleton.state.SetAnimation(0, _LeaveAnimation, true);
        }
        // Starts a quest at once, so a giver is never idle after Start.
        ResetQuest();
    }
    public void ResetQuest()
    {
        // Prepares a potential quest with its target counted and clears the toxic reward, then
        // hands over to ActivateQuest. ActivateQuest draws again from the catalog and makes that
        // quest active.
        questCatalog.ResetQuests();
        
        _potentialQuest = questCatalog.GetNewPipQuest();
        
        CountQuestObjectives(_potentialQuest);
        
        if (_toxicManager != null)
        {
            _toxicManager.SetReward(false);
        }
        
        ActivateQuest();
        
        if (questCatalog != null)
        {
            //bind delegate for environment updating, once however often the quest is reset
            questCatalog.OnCatalogStatusChanged -= CatalogStatusUpdate;
            questCatalog.OnCatalogStatusChanged += CatalogStatusUpdate;
        }
    }
    /// <summary>
    /// Will Activate the ActiveQuest if player enters trigger. Will also show the progress or reward of the previous quest.
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The _playerIsInTrigger check keeps a second player collider, or a re-entry before exit,
        // from running EnterAction twice.
        if(!_playerIsInTrigger && collision.CompareTag("Player"))
        {
            EnterAction();
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        // Adds time for every collider staying inside, not only the player.
        _inTriggerTimer += Time.deltaTime;
        
        //somehow the player moves into trigger area, menu is active, but no action is taken.
        if (_playerIsInTrigger && _inTriggerTimer > 1 && collision.CompareTag("Player") && _localActiveQuest == null && !_playerTriggerStayed)
        {
            // Limits this retry to once per stay; LeaveAction clears the flag again.
            _playerTriggerStayed = true;
            EnterAction();
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (_playerIsInTrigger && collision.CompareTag("Player"))
        {
            LeaveAction();
            _exitMoment = System.DateTime.Now;
        }

        // Resets on any collider's exit, so the one-second retry in OnTriggerStay2D starts
        // counting again.
        _inTriggerTimer = 0;
    }

    /// <summary>
    /// When the player enters the trigger, we determine what we need to show the player
    /// First if we are ready to finish, the progress marker would give an icon to show that
    /// Then we check if an active quest is active, creates a new potential quest for the pop-up
    /// If there is no active quest, or no allowance to create a new quest it would return a nice dialog from Pip
    
    /// </summary>
    private void EnterAction()
    {
        _enterMoment = System.DateTime.Now;
        _playerIsInTrigger = true;
        
        // Shows the tutorial state
        if (IsTutorialRobot)
        {
            // A tutorial robot that has not given its reward shows the activation intro and status
            // bar, then falls through to the normal checks. Once rewarded, the whole method stops
            // here.
            if (!GaveReward)
            {
                //start state or during state
                UI_Dialog.Instance.OpenDialog(questCatalog.QuestGiver_Icon, dialog.GetText(questCatalog.RobotName_ID, QuestType.Activation, QuestProgress.NotActive), questCatalog.QuestCatalog_Color);
                GameManager.gameManager.gameUI.ui_questInformation.SetState(QuestStatusBarStates.QuestStarted);
                GameManager.gameManager.gameUI.ui_questInformation.SetQuestState(questCatalog, QuestStatusBarStates.QuestInformation);
            }
            else
            {
                return;
            }
        }

        //If active quest is finished, update progress
        if (_localActiveQuest != null && (_localActiveQuest.progress == QuestProgress.ReadyToFinish || _localActiveQuest.Delivered >= _localActiveQuest.Target)) 
        {
            _localActiveQuest.SetQuestProgress(QuestProgress.ReadyToFinish);
            GameManager.gameManager.gameUI.ui_questInformation.SetState(QuestStatusBarStates.QuestInformation);
            Triggered();
        }
        else
        {
            // Keeps the finish trigger hidden while the quest is not complete.
            Quest_FinishTrigger.gameObject.SetActive(false);
        }
        
        Singleton<AudioObject>.Instance.Audio.Play_SFX(sfx_EnterToPlay);
        
        //Returning
        if (GameManager.gameManager.pip_questController.HasActiveQuest && _localActiveQuest == GameManager.gameManager.pip_questController.ActiveQuest && 
            _localActiveQuest.progress == QuestProgress.Active && GameManager.gameManager.localCharacter.collectableTrail.questItems_Stored > 0 && !_startedDelivery)
        {
            StartCoroutine(DeliverItems());
        }
        // When this giver's quest is ready to finish, or was just finished in this visit, none of the
        // dialog branches below run; finishing was already handled above.
        if ((GameManager.gameManager.pip_questController.HasActiveQuest && _localActiveQuest == GameManager.gameManager.pip_questController.ActiveQuest && 
            _localActiveQuest.progress == QuestProgress.ReadyToFinish) || (_localActiveQuest == null && _previousQuest != null))
        {
        }
        else if ( IsTutorialRobot && IsActivated()) 
        {
            OpenRewardHand();
        }
        else if (GameManager.gameManager.pip_questController.HasActiveQuest && _localActiveQuest != GameManager.gameManager.pip_questController.ActiveQuest)
        {
            GameManager.gameManager.gameUI.ui_questInformation.SetQuestState(questCatalog, QuestStatusBarStates.QuestInProgress);
        }
        else if (!GameManager.gameManager.pip_questController.HasActiveQuest && !questCatalog.CanGetQuest()) //no quest active, mood?
        {
        }
        else if (!GameManager.gameManager.pip_questController.HasActiveQuest && questCatalog.CanGetQuest()) //first time visit or first quest?
        {
            // Draws and counts a fresh potential quest before the dialog, because the dialog text
            // is chosen by _potentialQuest.type.
            GetNewPotentialQuest();
            
            if (_EnterAnimation != null)
            {
                skeleton.state.SetAnimation(0, _EnterAnimation, true);
            }
            
            //Potential quest given
            UI_Dialog.Instance.OpenDialog(questCatalog.QuestGiver_Icon, dialog.GetText(questCatalog.RobotName_ID,_potentialQuest.type, QuestProgress.NotActive), questCatalog.QuestCatalog_Color);
        }
        else if (GameManager.gameManager.pip_questController.HasActiveQuest && _localActiveQuest == GameManager.gameManager.pip_questController.ActiveQuest && 
                 _localActiveQuest.progress != QuestProgress.ReadyToFinish) // go back to finish the quest, reminder of the need to finish
        {
            GameManager.gameManager.gameUI.ui_questInformation.SetState(QuestStatusBarStates.QuestInformation);
            // The first return shows the intro text for the quest type; later returns show the
            // Active reminder text for the running quest.
            if (_firstTimeInRange)
            {
                UI_Dialog.Instance.OpenDialog(questCatalog.QuestGiver_Icon, dialog.GetText(questCatalog.RobotName_ID,_localActiveQuest.type, QuestProgress.NotActive), questCatalog.QuestCatalog_Color);
                _firstTimeInRange = false;
            }
            else
            {
                UI_Dialog.Instance.OpenDialog(questCatalog.QuestGiver_Icon, dialog.GetText(questCatalog.RobotName_ID, _localActiveQuest.type, QuestProgress.Active), questCatalog.QuestCatalog_Color);
            }

            if (_TalkAnimation != null)
            {
                skeleton.state.SetAnimation(0, _TalkAnimation, true); //here is his retur animation
            }
        }
    }

    IEnumerator DeliverItems()
    {
        // The flag is cleared only after the loop and the final clean-up, so a re-entry
        // mid-delivery cannot start a second run.
        _startedDelivery = true;
        
        int _count = 0;
        // The count is taken once, before the loop. Items picked up during delivery are not
        // counted, and the RemoveAllCollectables call at the end drops them.
        int _amountToDeliver = GameManager.gameManager.localCharacter.collectableTrail.questItems_Stored;
        
        yield return new WaitForSeconds(0.25f);
        
        // Adds one progress per item, each 0.25 s apart after a first 0.25 s wait. For 3 items,
        // progress rises by 3 over about 1 s, and each item's effect jumps from the player to the
        // robot.
        while(_count < _amountToDeliver)
        {
            GameManager.gameManager.pip_questController.AddProgress(1);

            var fx = GameManager.gameManager.fx_Manager.FX_Placement("FX_ToPaper_Blue", GameManager.gameManager.localCharacter.transform.position);
            fx.transform.DOPunchScale(new Vector3(2, 2, 2), 1, 1, 1);

            // The pickup sound plays when each jump lands, not when the progress is added.
            fx.transform.DOJump(transform.position, 10, 1, 1).OnComplete(() =>
            {
                Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.collectablePickup);
            });
            
            _count += 1;
            
            GameManager.gameManager.localCharacter.collectableTrail.RemoveCollectable();
            yield return new WaitForSeconds(0.25f);
        }
        
        GameManager.gameManager.localCharacter.collectableTrail.RemoveAllCollectables();
        
        _startedDelivery = false;
    }

    private void LeaveAction()
    {
        _playerTriggerStayed = false;
        Singleton<AudioObject>.Instance.Audio.Play_SFX(sfx_LeaveToPlay);
        
        //The quest is not finished
        if ((_localActiveQuest == null || _localActiveQuest.progress != QuestProgress.ReadyToFinish)) 
        {
            Quest_FinishTrigger.OnTriggered -= Triggered;
            
            if (_LeaveAnimation != null)
            {
                skeleton.state.SetAnimation(0, _LeaveAnimation, true);
            }
        }
        
        //The quest is not finished and the player has not triggered the robot
        if (_localActiveQuest != null && _localActiveQuest.progress == QuestProgress.Active && !_exitWithNewQuest)
        {
            // True when the player leaves within 3 s of the quest start. For example, leaving at 2
            // s gives 3 - 2 = 1 ≥ 0, so the dialog shows; leaving at 4 s gives -1, so it does not.
            if ( _startMoment.AddSeconds(_TimeWithinToGetAnnoyed).Subtract(System.DateTime.Now).TotalSeconds >= 0)
            {
                UI_Dialog.Instance.OpenDialog(questCatalog.QuestGiver_Icon, dialog.GetMoodFlyAwayStart(questCatalog.RobotName_ID), questCatalog.QuestCatalog_Color);
            }
        }
        else if (_localActiveQuest == null && _previousQuest != null && _previousQuest.progress == QuestProgress.Finish) //completed the quest and we can't give a new one?
        {
            // Same 3 s window, measured from _finishMoment for a quest that was just finished.
            if (_finishMoment.AddSeconds(_TimeWithinToGetAnnoyed).Subtract(System.DateTime.Now).TotalSeconds >= 0)
            {
                UI_Dialog.Instance.OpenDialog(questCatalog.QuestGiver_Icon, dialog.GetMoodFlyAwayComplete(questCatalog.RobotName_ID), questCatalog.QuestCatalog_Color);
            }
        }
        
        //if we leave the while active quest is set, not another new quest
        if (_localActiveQuest != null)
        {
            _exitWithNewQuest = true;
        }
        
        _playerIsInTrigger = false;
        
        // Clearing both means the next EnterAction starts fresh, and the leave-after-finish dialog
        // can show only once.
        _potentialQuest = null;
        _previousQuest = null;
    }

    private void OpenRewardHand()
    {
        // The tutorial robot shows its enter pose only until the reward is given.
        if (!GaveReward && _EnterAnimation != null)
        {
            skeleton.state.SetAnimation(0, _EnterAnimation, true);
        }
    }
    
    private void GetNewPotentialQuest()
    {
        // Clears the toxic reward only when no potential quest is held yet and the catalog can
        // still give one.
        if (_potentialQuest == null && questCatalog.CanGetQuest() && _toxicManager != null)
        {
            _toxicManager.SetReward(false);
        }
        
        _potentialQuest = questCatalog.GetNewPipQuest();
        // Resets the delivered count and recounts Target from the holder arrays, so a reused quest
        // starts from zero.
        _potentialQuest.Delivered = 0;
        CountQuestObjectives(_potentialQuest);
    }
    
    public void ActivateQuest()
    {
        // reset any quest status
        
        if (IsActivated())
        {
            SetEnvironmentEffect(true);
        }
        else
        {
            SetEnvironmentEffect(false);
        }
        
        // The start time feeds the 3 s annoyance window in LeaveAction.
        _startMoment = System.DateTime.Now;
        _exitWithNewQuest = false;

        _potentialQuest = questCatalog.GetNewPipQuest();//get new potential quest to send back when the play returns
        
        _previousQuest = null;
        
        _localActiveQuest = _potentialQuest;
        _localActiveQuest.StartQuest();  //do this at the and
        
        // The controller must learn of the quest before the objectives are enabled and before
        // EnterAction compares against ActiveQuest.
        GameManager.gameManager.pip_questController.SetActiveQuest(_localActiveQuest, this); //set the quest manager's active quest
       
        //activate quest objectives on the map
        EnableQuestObjectives(_localActiveQuest);
        
        // Hooks the ready signal that reveals the finish trigger. FinishQuest,
        // DisableAllQuestObjectives and OnDisable unhook it.
        _localActiveQuest.OnQuestReadyToFinish += EnableQuestFinishedTrigger;
        
        if (!IsTutorialRobot)
        {
            GameManager.gameManager.gameUI.ui_questInformation.SetState(QuestStatusBarStates.QuestStarted);
        }
        else
        {
            GameManager.gameManager.gameUI.ui_questInformation.SetQuestState(questCatalog, QuestStatusBarStates.TutorialStart);
        }
    }

    private void FinishQuest()
    {
        _inTriggerTimer = 0;
        
        //To prevent a random bug with an active Quest but not having any.
        if (_localActiveQuest == null)
        {
            return;
        }
        
        if (IsTutorialRobot)
        {
            GateTrigger.OpenGate();
            GameManager.gameManager.uiAnimation.OpenUIPanel(GameManager.gameManager.gameUI.CurrencyPanel,-400);
        }
        
        GameManager.gameManager.gameUI.ui_questInformation.SetState(QuestStatusBarStates.QuestCompleted);
        GameManager.gameManager.uiAnimation.CloseUIPanel(GameManager.gameManager.gameUI.GamePanel, -400);
        
        // The controller keeps the catalog's activation quest as active, and clears any other
        // finished quest.
        if (_localActiveQuest != questCatalog.pip_ActivationQuest)
        {
            if (GameManager.gameManager.pip_questController.ActiveQuest != null)
            {
                GameManager.gameManager.pip_questController.ActiveQuest = null;
            }
        }
        
        _finishMoment = System.DateTime.Now;
        
        Quest_FinishTrigger.OnTriggered -= Triggered;
        
        // Kept as _previousQuest and marked Finish, so LeaveAction can still react after
        // _localActiveQuest is cleared below.
        _previousQuest = _localActiveQuest; //for some the animation needs to play on leave.
        _previousQuest.progress = QuestProgress.Finish;
        _localActiveQuest.OnQuestReadyToFinish -= EnableQuestFinishedTrigger;
        
        // Must run before _localActiveQuest is set to null, because the dialog text depends on its
        // type.
        UI_Dialog.Instance.OpenDialog(questCatalog.QuestGiver_Icon, dialog.GetText(questCatalog.RobotName_ID,_localActiveQuest.type, QuestProgress.Finish), questCatalog.QuestCatalog_Color);

        GameManager.gameManager.QuestsFinished += 1;
        
        // Every finish adds to the total; Photo and Pickup quests also add to their own counters.
        SaveLoad.data_level.QuestFinished += 1;
        if (_localActiveQuest.type == QuestType.Photo) SaveLoad.data_level.QuestPhotoFinished += 1;
        if (_localActiveQuest.type == QuestType.Pickup) SaveLoad.data_level.QuestPickupFinished += 1;

        questCatalog.FinishPipQuest(_localActiveQuest);
        
        _localActiveQuest = null;
        
        // Invoke calls by method name, so renaming UpdateEnvironmentHazards breaks this call with
        // no compile error. The one-second delay lets the finish dialog and animation start first.
        Invoke("UpdateEnvironmentHazards", 1);
        
        if (_QuestFinishAnimation != null)
        {
            // Plays the finish animation once, then loops the talk animation after it.
            skeleton.state.SetAnimation(0, _QuestFinishAnimation, false);
            skeleton.state.AddAnimation(0, _TalkAnimation, true, 0);
        }
        
        if (FinishParticles != null)
        {
            FinishParticles.Emit(100);
        }

        if (LevelEnd != null)
        {
            LevelEnd.SetActive(true);
        }
    }
    
    private void UpdateEnvironmentHazards()
    {
        //remove effect
        SetEnvironmentEffect(false);
        
        //event update, set new toxic amount for the new rise.
        if (_toxicManager != null)
        {
            _toxicManager.SetReward(true);
        }
    }

    private void Dialog()
    {
        print("started a new quest");
    }

    public bool IsActivated()
    {
        //Checkes the savefile to get the bool, if the trigger is activated
        if (questCatalog.save == null)
        {
            questCatalog.LoadData();
        }
        
        if (questCatalog.IsActivated())
        {
            // Keeps _isActive in step with the catalog's saved activation state on every call.
            _isActive = true;
            return true;
        }

        _isActive = false;
        return false;  
    }

    public void DisableAllQuestObjectives()
    {
        // Unhooks the ready signal first, so a hidden objective cannot reveal the finish trigger.
        if (_localActiveQuest)
        {
            _localActiveQuest.OnQuestReadyToFinish -= EnableQuestFinishedTrigger;
        }
        
        if (pip_ActivationQuestHolder != null)
        {
            //activationTriggers
            for (int i = 0; i < pip_activationHolderList.Length; i++)
            {
                pip_activationHolderList[i].gameObject.SetActive(false);
                pip_activationHolderList[i].SetCatalog(questCatalog);
            }
        }

        if (pip_PickupQuestHolder != null)
        {
            //trigger quest signals
            for (int i = 0; i < pip_pickupHolderList.Length; i++)
            {
                pip_pickupHolderList[i].gameObject.SetActive(false);
                pip_pickupHolderList[i].SetCatalog(questCatalog);
            }
        }

        if (pip_PhotoQuestHolder != null)
        {
            for (int i = 0; i < pip_photoHolderList.Length; i++)
            {
                // Photo items are only hidden; unlike the other two lists, they are not handed the
                // catalog here.
                pip_photoHolderList[i].gameObject.SetActive(false);
            }
        }
    }

    private void CountQuestObjectives(PipQuest _q)
    {
        // Target ends up as the number of items in the holder that matches the quest type. For
        // example, 4 pickup items give Target 4, and an unknown type gives 0.
        int _amount = 0;
        
        switch (_q.type)
        {
            case QuestType.Activation:
                for (int i = 0; i < pip_activationHolderList.Length; i++)
                {
                    _amount += 1;
                }
                _q.Target = _amount;
                break;
            case QuestType.Pickup:
                for (int i = 0; i < pip_pickupHolderList.Length; i++)
                {
                    _amount += 1;
                }
                _q.Target = _amount;
                break;
            case QuestType.Photo:
                for (int i = 0; i < pip_photoHolderList.Length; i++)
                {
                    _amount += 1;
                }
                _q.Target = _amount;
                break;
            default:
                break;
        }

        _q.Target = _amount;
    }

    //Set quest objectives
    public void EnableQuestObjectives(PipQuest _q)
    {
        // Enables only the holder that matches the quest type; the others stay hidden from
        // DisableAllQuestObjectives.
        switch (_q.type)
        {
            case QuestType.Activation:
                for (int i = 0; i < pip_activationHolderList.Length; i++)
                {
                    pip_activationHolderList[i].gameObject.SetActive(true);
                    pip_activationHolderList[i].SetQuest(_localActiveQuest);
                }
                break;
            case QuestType.Pickup:
                for (int i = 0; i < pip_pickupHolderList.Length; i++)
                {
                    pip_pickupHolderList[i].gameObject.SetActive(true);
                    pip_pickupHolderList[i].SetQuest(_localActiveQuest);
                    pip_pickupHolderList[i].SetCatalog(questCatalog);
                }
                break;
            case QuestType.Photo:
                for (int i = 0; i < pip_photoHolderList.Length; i++)
                {
                    pip_photoHolderList[i].gameObject.SetActive(true);
                    pip_photoHolderList[i].SetQuest(_localActiveQuest);
                }
                break;
            default:
                break;
        }
    }
    
    //Complete the quest and give the pop-up
    public void EnableQuestFinishedTrigger()
    {
        if (_QuestReadyToFinishAnimation != null)
        {
            skeleton.state.SetAnimation(0, _QuestReadyToFinishAnimation, true);
        }
        // Shows the finish trigger and hooks its OnTriggered to Triggered, so touching it finishes
        // the quest.
        Quest_FinishTrigger.gameObject.SetActive(true);

        //if this triggered, we call the Triggered(), which starts the triggered animation. that leads to void Triggered(), which finishes the quest.
        Quest_FinishTrigger.OnTriggered += Triggered;
    }

    /// <summary>
    /// If the player has triggered the robot, it will start the animation, and at the end of the animation the actions will complete. Breaks when the player
    /// is not on the same spot.
    /// </summary>
    public void Triggered()
    {
        // Checked in order: first the tutorial reward, which is given once; then a new potential
        // quest with nothing running, which only talks; then a ready quest, which is finished.
        if (IsTutorialRobot && IsActivated() && !GaveReward) //we need to check is the quest was activate and if the player has opened the gate
        {
            GaveReward = true;
            
            //Pop-up
            UI_Dialog.Instance.OpenDialog(questCatalog.QuestGiver_Icon, dialog.GetText(questCatalog.RobotName_ID,QuestType.Activation, QuestProgress.Finish), questCatalog.QuestCatalog_Color);
            
            if (_TalkAnimation != null)
            {
                skeleton.state.SetAnimation(0, _TalkAnimation, true);
            }
        }
        else if (_potentialQuest != null && _localActiveQuest == null) //we got a new potential quest, for new dialog
        {
            if (_TalkAnimation != null)
            {
                skeleton.state.SetAnimation(0, _TalkAnimation, true);
            }
        }
        else if (_localActiveQuest != null && _localActiveQuest.progress == QuestProgress.ReadyToFinish) //we finished an active quest
        {
            FinishQuest();
        }
    }
    
    private void OnDisable()
    {
        // Unhooks the ready signal so the quest cannot call this giver while it is disabled.
        if (_localActiveQuest)
        {
            _localActiveQuest.OnQuestReadyToFinish -= EnableQuestFinishedTrigger;
        }
    }

    public void CatalogStatusUpdate()
    {
        // Runs when the catalog status changes: it drops the finish hook and clears the potential
        // and previous quests.
        Quest_FinishTrigger.OnTriggered -= Triggered;
        
        if (_localActiveQuest != null)
        {
            _exitWithNewQuest = true;
        }
        
        _potentialQuest = null;
        _previousQuest = null;
        
        // If the player is standing in the trigger, EnterAction runs again so the dialog and
        // status reflect the new catalog state.
        if (_playerIsInTrigger)
        {
            EnterAction();
        }
       
        
        // The effect is active while the catalog can still give a quest, and cleared once it
        // cannot.
        if (questCatalog.CanGetQuest())
        {
            SetEnvironmentEffect(true);
        }
        else
        {
            SetEnvironmentEffect(false);
        }
        
        //update toxic factor
        if (_toxicManager != null)
        {
            _toxicManager.SetReward(false);
        }
    }

    /// <summary>
    /// The parameter hides the _isActive field, so this method never changes the field.
    /// </summary>
    private void SetEnvironmentEffect(bool _isActive)
    {
        if (Type == RobotType.Weather)
        {
            if (_isActive)
            {
                GameManager.gameManager.thunderStorm.SetLightning(true);
                GameManager.gameManager.thunderStorm.IncreaseStorm(false);
                _toxicManager.SetToxicEnvironment(true);
            }
            else
            {
                // Tutorial robots pass true to DecreaseStorm, and other robots pass false.
                if (!IsTutorialRobot)
                {
                    GameManager.gameManager.thunderStorm.DecreaseStorm(false);
                }
                else
                {
                    GameManager.gameManager.thunderStorm.DecreaseStorm(true);
                }
                
                GameManager.gameManager.thunderStorm.SetLightning(false);
                _toxicManager.SetToxicEnvironment(false);
            }
        }
        else if (Type == RobotType.Toxic)
        {
            //set weather related FX goo growth, flow, increase
            if (_isActive && IsActivated())
            {
                _toxicManager.SetToxicEnvironment(true);
            }
            else
            {
                _toxicManager.SetToxicEnvironment(false);
            }
        }
        else if (Type == RobotType.Radio)
        {
            // Radio robots only log; types other than Weather, Toxic and Radio do nothing.
            if (_isActive)
            {
                print("acticate radio");
            }
            else
            {
                print("deacticate radio");
            }
        }
    }
}
