/*
 * Drives one quest row through five looks. Locked shows a countdown and an unlock button. NewQuest
 * shows the reward, Active shows progress and an abort button, Activation shows progress in a
 * second panel, and Highlight marks a quest ready to hand in. Loading a catalog chooses the look
 * from CanGetQuest and the quest's progress. The bar listens to the quest's events to redraw and
 * raises OnStatusNotification so the overview can move the panel. The locked look refreshes its
 * countdown once a second through a coroutine that is started and stopped by name. Unlocking goes
 * through a confirm dialog, then unlocks the catalog, reloads it and pays one unit of hard
 * currency.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public enum QuestBarState { Locked, NewQuest, Active, Highlight, Activation }

public class UI_QuestStatusBar : MonoBehaviour
{
    CanvasGroup _canvasgroup;

    [Header("Generics")]
    public TextMeshProUGUI textField;
    public Color DarkBlue;
    public Color LockedColor, Yellow;

    public Sprite LockedIcon;
    public Color QuestColor;

    [Header("FullFrame")]
    public Image QuestIcon;
    public Image FullFrame;

    [Header("SmallFrame")]
    public Image SmallFrame;
    public GameObject TimeboxFrame;
    /// <summary>
    /// Shown as the row text while locked, replacing the quest description.
    /// </summary>
    public string WaitForTime = "Unlock in :";

    public Button UnlockButton;
    public TextMeshProUGUI unlockTextField;
    public TextMeshProUGUI timeboxTextField;

    [Header("AbortButton")]
    public Button AbortButton;


    [Header("ProgressBox")]
    public GameObject ProgressPanel;
    public TextMeshProUGUI ProgressText;

    [Header("ProgressBox_Activation")]
    public GameObject ProgressPanelActivation;
    public TextMeshProUGUI ProgressTextActivation;

    [Header("RewardPanel")]
    public GameObject RewardPanel;
    public TextMeshProUGUI RewardText;

    /// <summary>
    /// Supplies color, robot name, lock state and remaining time. CheckQuestState and the locked
    /// countdown dereference it, so it must be set before either runs.
    /// </summary>
    QuestCatalog questCatalog;
    /// <summary>
    /// The quest whose events this bar listens to. Unsubscribe detaches from it, so it must run
    /// before the field is replaced.
    /// </summary>
    PipQuest activeQuest;

    public QuestBarState state;

    System.TimeSpan timeTillNextQuest = System.TimeSpan.MinValue;


    /// <summary>
    /// A single instance is reused by every countdown tick instead of allocating a new wait each
    /// second.
    /// </summary>
    WaitForSeconds wait = new WaitForSeconds(1);

    bool canGetQuest = true;

    private void Awake()
    {
        _canvasgroup = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Detaches from the old quest and stops the countdown before switching catalogs. If a quest is
    /// available, a fresh quest is drawn and shown as new. Otherwise the row shows Locked and
    /// caches the remaining time. CheckQuestState then corrects the look to the quest's real
    /// progress, for example Active.
    /// </summary>
    public void LoadQuestData(QuestCatalog _questCatalog)
    {
        Unsubscribe();

        // StopCoroutine with a string only stops coroutines started with the same string, which is
        // how SetState starts this one.
        StopCoroutine("UpdateCountdown");
        questCatalog = _questCatalog;

        if (questCatalog.CanGetQuest())
        {
            canGetQuest = true;
            activeQuest = questCatalog.GetNewPipQuest();

            SetState(QuestBarState.NewQuest);
        }
        else
        {
            SetState(QuestBarState.Locked);
            canGetQuest = false;

            timeTillNextQuest = questCatalog.TimeBeforeActive();
        }

        CheckQuestState();

    }

    /// <summary>
    /// Forces the locked look without asking the catalog. A null argument keeps the previously
    /// stored catalog for the countdown.
    /// </summary>
    public void LoadLockedQuest(QuestCatalog _catalog)
    {
        if (_catalog != null)
        {
            questCatalog = _catalog;
        }

        SetState(QuestBarState.Locked);
    }


    /// <summary>
    /// A non-null quest starts in Highlight, and a null quest in NewQuest. CheckQuestState then
    /// redraws the row from the quest's actual progress.
    /// </summary>
    public void LoadQuest(PipQuest _quest, QuestCatalog _questCatalog =null)
    {
        Unsubscribe();

        if (_questCatalog != null)
        {
            questCatalog = _questCatalog;
        }

        StopCoroutine("UpdateCountdown");
        activeQuest = _quest;
        Unsubscribe();

        if (activeQuest != null)
        {
            SetState(QuestBarState.Highlight);
            activeQuest.OnQuestStatusChanged += CheckQuestState;
        }
        else
        {
            SetState(QuestBarState.NewQuest);
        }


        CheckQuestState();

    }

    /// <summary>
    /// Loops until it is stopped by name. Each tick recomputes the text from the catalog, so the
    /// shown time tracks the catalog's clock rather than counting down locally.
    /// </summary>
    IEnumerator UpdateCountdown()
    {
        while (true)
        {
            timeboxTextField.text = GetFormattedTime();
            yield return wait;
        }
    }

    /// <summary>
    /// Over one hour, it shows hours and minutes: 2h 15m becomes "02h:15". Otherwise it shows
    /// minutes and seconds: 4m 7s becomes "04m:07". D2 pads each number to two digits.
    /// </summary>
    private string GetFormattedTime()
    {
        timeTillNextQuest = questCatalog.TimeBeforeActive();

        string formattedtime = string.Empty;

        if (timeTillNextQuest.TotalHours > 1)
            formattedtime = string.Format("{0:D2}h:{1:D2}", (int)timeTillNextQuest.TotalHours, timeTillNextQuest.Minutes);
        else
            formattedtime = string.Format("{0:D2}m:{1:D2}", timeTillNextQuest.Minutes, timeTillNextQuest.Seconds);

        return formattedtime;

    }
    /// <summary>
    /// Raised on entering Active, Activation or Highlight, and on every counter update. The
    /// overview subscribes PanelUpdated to it.
    /// </summary>
    public event StatusNotification OnStatusNotification;



    public delegate void StatusNotification();
    /// <summary>
    /// Every look begins by detaching UpdateCounter. Only Active and Activation re-attach it; the
    /// status listener that LoadQuest attaches stays, so the row keeps redrawing.
    /// </summary>
    public void SetState(QuestBarState _state)
    {
        if (activeQuest != null)
        {
            activeQuest.OnQuestStatusProgress -= UpdateCounter;
        }

        // These shared fields are filled first. Individual looks then override parts of them; for
        // example, Locked replaces the text and tint.
        if (activeQuest != null)
        {
            QuestIcon.color = questCatalog.QuestCatalog_Color;

            // Description is a format string whose {0} receives the robot name. A stray brace in
            // it makes string.Format throw.
            textField.text = string.Format(activeQuest.Description, questCatalog.RobotName_Fancy);

            RewardText.text = activeQuest.Reward.ToString(); 
        }


        switch (_state)
        {
            case QuestBarState.Locked:


                textField.color = Yellow;

                FullFrame.gameObject.SetActive(false);
                FullFrame.color = DarkBlue;

                SmallFrame.gameObject.SetActive(true);
                SmallFrame.color = LockedColor;

                UnlockButton.gameObject.SetActive(true);
                // Whether one unit can be paid is checked only when the locked look is drawn, not
                // again while it stays visible.
                UnlockButton.interactable = Currency.Instance.CanPayHardcurrency(1);

                TimeboxFrame.gameObject.SetActive(true);
                unlockTextField.gameObject.SetActive(true);
                timeboxTextField.gameObject.SetActive(true);

                RewardPanel.SetActive(false);

                AbortButton.gameObject.SetActive(false);
                ProgressPanel.SetActive(false);
                ProgressPanelActivation.SetActive(false);



                // Clearing first keeps repeated locked redraws from stacking listeners, which
                // would open several confirm dialogs from one click.
                UnlockButton.onClick.RemoveAllListeners();
                UnlockButton.onClick.AddListener(delegate {
                    UnlockQuest();
                });
                

                textField.text = WaitForTime;

                QuestIcon.sprite = LockedIcon;
                QuestIcon.color = DarkBlue;

                // Started by name so that LoadQuestData and LoadQuest can stop it with
                // StopCoroutine.
                StartCoroutine("UpdateCountdown");

                break;


            case QuestBarState.NewQuest:

                FullFrame.gameObject.SetActive(true);
                FullFrame.color = DarkBlue;

                SmallFrame.gameObject.SetActive(false);
                SmallFrame.color = DarkBlue;
                textField.color = Yellow;


                UnlockButton.gameObject.SetActive(false);

                TimeboxFrame.gameObject.SetActive(false);
                unlockTextField.gameObject.SetActive(false);
                timeboxTextField.gameObject.SetActive(false);

                RewardPanel.SetActive(true);

                AbortButton.gameObject.SetActive(false);
                ProgressPanel.SetActive(false);
                ProgressPanelActivation.SetActive(false);

                break;


            case QuestBarState.Active:


                if (activeQuest != null)
                {
                    // Removing before adding keeps exactly one UpdateCounter handler attached,
                    // however often this look is entered.
                    activeQuest.OnQuestStatusProgress -= UpdateCounter;
                    activeQuest.OnQuestStatusProgress += UpdateCounter;
                }
                QuestIcon.sprite = activeQuest.Icon;
                QuestIcon.color = Yellow;

                FullFrame.gameObject.SetActive(false);
                FullFrame.color = Yellow;

                SmallFrame.gameObject.SetActive(true);
                SmallFrame.color = DarkBlue;
                textField.color = Yellow;

                UnlockButton.gameObject.SetActive(false);

                TimeboxFrame.gameObject.SetActive(false);
                unlockTextField.gameObject.SetActive(false);
                timeboxTextField.gameObject.SetActive(false);

                RewardPanel.SetActive(false);

                AbortButton.gameObject.SetActive(true);
                AbortButton.onClick.RemoveAllListeners();
                AbortButton.onClick.AddListener(delegate { AbortQuest(); });


                ProgressPanel.SetActive(true);
                ProgressPanelActivation.SetActive(false);
                if (OnStatusNotification != null)
                {
                    OnStatusNotification();
                }
                UpdateCounter();
                
                break;

            // Like Active, but it uses the full frame and the activation progress panel. The abort
            // button stays hidden, and the description is written again.
            case QuestBarState.Activation:

                if (activeQuest != null)
                {
                    activeQuest.OnQuestStatusProgress -= UpdateCounter;
                    activeQuest.OnQuestStatusProgress += UpdateCounter;
                }
                QuestIcon.sprite = activeQuest.Icon;
                QuestIcon.color = Yellow;

                FullFrame.gameObject.SetActive(true);
                FullFrame.color = DarkBlue;

                SmallFrame.gameObject.SetActive(false);
                SmallFrame.color = DarkBlue;
                textField.color = Yellow;

               

                UnlockButton.gameObject.SetActive(false);

                TimeboxFrame.gameObject.SetActive(false);
                unlockTextField.gameObject.SetActive(false);
                timeboxTextField.gameObject.SetActive(false);

                RewardPanel.SetActive(false);

                AbortButton.gameObject.SetActive(false);
                AbortButton.onClick.RemoveAllListeners();
                AbortButton.onClick.AddListener(delegate { AbortQuest(); });


                ProgressPanel.SetActive(false);
                ProgressPanelActivation.SetActive(true);
                if (OnStatusNotification != null)
                {
                    OnStatusNotification();
                }
                textField.text = string.Format(activeQuest.Description, questCatalog.RobotName_Fancy);
                UpdateCounter();

                break;


            // CheckQuestState uses this look for a quest that is ready to finish: a yellow frame,
            // dark blue text and the reward shown.
            case QuestBarState.Highlight:

                FullFrame.gameObject.SetActive(true);
                FullFrame.color = Yellow;

                SmallFrame.gameObject.SetActive(false);
                SmallFrame.color = Yellow;

                textField.color = DarkBlue;

                UnlockButton.gameObject.SetActive(false);

                TimeboxFrame.gameObject.SetActive(false);
                unlockTextField.gameObject.SetActive(false);
                timeboxTextField.gameObject.SetActive(false);

                RewardPanel.SetActive(true);

                AbortButton.gameObject.SetActive(false);
                ProgressPanel.SetActive(false);
                ProgressPanelActivation.SetActive(false);
                if (OnStatusNotification !=null)
                {
                    OnStatusNotification();
                }
                break;


        }

        // Recorded after drawing. OpenPanel reads it to choose the single view.
        state = _state;

    }

    /// <summary>
    /// If the catalog cannot give a quest, the row shows Locked whatever the quest's progress.
    /// Otherwise Active maps to Active when the catalog is activated and to Activation when it is
    /// not. NotActive maps to NewQuest, and ReadyToFinish to Highlight. Finish only detaches,
    /// leaving the look as it was, and a null quest changes nothing.
    /// </summary>
    public void CheckQuestState()
    {
        if (!questCatalog.CanGetQuest())
        {
            SetState(QuestBarState.Locked);
        }
        else
        {
            if (activeQuest != null)
            {
                if (activeQuest.progress == QuestProgress.Active)
                {

                    if (questCatalog.IsActivated())
                    {
                        SetState(QuestBarState.Active);
                    }
                    else
                    {
                        SetState(QuestBarState.Activation);
                    }

                    UpdateCounter();

                }
                else if (activeQuest.progress == QuestProgress.NotActive)
                {
                    SetState(QuestBarState.NewQuest);
                }
                else if (activeQuest.progress == QuestProgress.Finish)
                {
                    Unsubscribe();
                }
                else if (activeQuest.progress == QuestProgress.ReadyToFinish)
                {
                    SetState(QuestBarState.Highlight);
                }
            }
        }
    }

    /// <summary>
    /// Writes "Delivered/Target" to both progress labels so whichever panel is visible is current.
    /// For example, 3 delivered of 10 gives "3/10". It requires activeQuest to be set.
    /// </summary>
    public void UpdateCounter()
    {
        string count = string.Format("{0}/{1}", activeQuest.Delivered, activeQuest.Target);

        ProgressText.text = count;
        ProgressTextActivation.text = count;
        if (OnStatusNotification != null)
        {
            OnStatusNotification();
        }
    }

    private void OnDisable()
    {
        Unsubscribe();
    }

    /// <summary>
    /// Detaching first keeps the progress reset below from reaching this bar's handlers. The quest
    /// is then reset to NotActive and the controller's active quest is cleared.
    /// </summary>
    public void AbortQuest()
    {
        Unsubscribe();
        GameManager.gameManager.gameUI.ui_questInformation.SetState(QuestStatusBarStates.QuestCancelled);
        activeQuest.SetQuestProgress(QuestProgress.NotActive);
        GameManager.gameManager.pip_questController.SetActiveQuest(null, null);
    }

    /// <summary>
    /// Unlock runs the second step and then closes the dialog. Cancel only closes it. Both lambdas
    /// capture the same dialog instance.
    /// </summary>
    public void UnlockQuest()
    {

        UI_Confirm confirm = Singleton<UI_Confirm>.Instance;

        EventButton accept = new EventButton
        {
            action = () =>
            {
                UnlockQuestStep2();
                confirm.ClosePanel();
            },
            buttonTitle = "Unlock"
        };
        EventButton cancel = new EventButton
        {
            action = () =>
            {
                confirm.ClosePanel();
            },
            buttonTitle = "Cancel"
        };
        string message = "Unlock level now for 1?";

        confirm.Confirm(message, accept, cancel, string.Empty);

    }

    /// <summary>
    /// After the catalog unlocks, the reload takes the CanGetQuest branch, which draws a new quest
    /// and stops the countdown. One unit of hard currency is paid afterwards.
    /// </summary>
    public void UnlockQuestStep2()
    {
        Unsubscribe();
        questCatalog.UnlockNew();
        LoadQuestData(questCatalog);
        Currency.Instance.PayHardCurrency(1);
    }

    /// <summary>
    /// Returns false when no catalog has been stored.
    /// </summary>
    public bool IsActivated()
    {
        if (questCatalog != null)
        {
            if (questCatalog.IsActivated())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes both handlers. Repeated calls, or calls with no quest, have no further effect.
    /// </summary>
    void Unsubscribe()
    {
        if (activeQuest != null)
        {
            activeQuest.OnQuestStatusProgress -= UpdateCounter;
            activeQuest.OnQuestStatusChanged -= CheckQuestState;
        }
    }

}
