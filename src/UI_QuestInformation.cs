/*
 * Shows quest status messages in a panel faded by a CanvasGroup and fills an info bar with the
 * description, a delivered/target counter and the reward. SetQuestState and SetState pick the
 * quest and call LoadContent, which sets the texts for the given QuestStatusBarStates, subscribes
 * the counter to quest progress, may grant currency, and then calls OpenPanel. OpenPanel runs
 * keepOpen, which fades the panel out after TimetoKeepOpen unless _alwaysOpen is set; a completed
 * quest switches to the reward view near the end. ClosePanel hides everything and, outside the
 * tutorial, reloads the QuestInformation view.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class UI_QuestInformation : MonoBehaviour
{
    [Header("ref")]
    public GameObject ui_Frame;
    public GameObject ui_Text_Frame;
    public UI_QuestInformationBar ui_questInformationsbar;
    public TextMeshProUGUI TextField;
    public GameObject spacer;
    public CanvasGroup group;
    public TextMeshProUGUI SubTextField;
    public GameObject BG_Image;

    [Header("Gameplay")]
    public QuestStatusBarStates questStatus;
    float timer = 0f;
    Coroutine _keepOpen;

    public bool _alwaysOpen = false;

    PipQuest _localQuest;
    QuestCatalog _questcatalog;

    [Header("Messages")]
    public string Msg_QuestStarted = string.Empty;
    public string Msg_QuestComplete = string.Empty;
    public string Msg_QuestCancelled = string.Empty;
    public string Msg_QuestReward = string.Empty;
    public string Msg_QuestNotYetAvailable = string.Empty;
    [TextArea] public string Msg_SubText_QuestNotYetAvailable = string.Empty;
    public string Msg_QuestInProgress = string.Empty;
    [TextArea] public string Msg_SubText_QuestInProgress = string.Empty;
    public string Msg_SubText_StartInformation = string.Empty;
    public string Msg_StartInformation = string.Empty;
    public string Msg_TutorialStarted = string.Empty;
    public float TimetoKeepOpen = 2f;

    private void Awake()
    {
        ClosePanel();
    }

    // Start is called before the first frame update
    void Start()
    {
        ui_Frame.SetActive(false);
    }

    public void SetQuestState(QuestCatalog _questcat, QuestStatusBarStates _state)
    {
        // Uses the first quest in the catalog.
        _localQuest = _questcat.pipQuests[0];
        LoadContent(_questcat, _state);
    }

    public void SetState(QuestStatusBarStates _state)
    {
        TextField.gameObject.SetActive(true);
        spacer.SetActive(true);
        // Only these two states load without a quest. Every other state needs an active quest, and
        // without one nothing loads.
        if (_state == QuestStatusBarStates.StartInformation || _state == QuestStatusBarStates.TutorialStart)
        {
            LoadContent(null, _state);
        }
        else
        {
            if (GameManager.gameManager != null &&
                GameManager.gameManager.pip_questController != null &&
                GameManager.gameManager.pip_questController.ActiveQuest != null)
            {
                _localQuest = GameManager.gameManager.pip_questController.ActiveQuest; 
                LoadContent(GameManager.gameManager.pip_questController._QuestOwner.questCatalog, _state);
            }
        }
    }

    private void LoadContent(QuestCatalog _questcat, QuestStatusBarStates _state)
    {
        // These three states close ui_Frame instead of opening it. The reward, tutorial and
        // completed cases below close it explicitly.
        if (_state != QuestStatusBarStates.QuestReward &&
            _state != QuestStatusBarStates.TutorialStart &&
            _state != QuestStatusBarStates.QuestCompleted)
        {
            GameManager.gameManager.uiAnimation.OpenUIPanel(ui_Frame, 400);
        }
            
        TextField.gameObject.SetActive(true);
        spacer.SetActive(true);
        _questcatalog = _questcat;

        if (_questcat != null)
        {
            // The description is a format string that receives the catalog's robot name as {0}.
            ui_questInformationsbar.SetText(string.Format(_localQuest.Description, _questcat.RobotName_Fancy));
            updateCounter();
        }


        switch (_state)
        {
            case QuestStatusBarStates.QuestStarted:
                // Removing before adding keeps repeated loads from subscribing updateCounter
                // twice.
                _localQuest.OnQuestStatusProgress -= updateCounter;
                _localQuest.OnQuestStatusProgress += updateCounter;
                ui_questInformationsbar.ShowStarted(
                    _questcat.QuestGiver_Icon, 
                    _questcat.QuestCatalog_Color);
                TextField.text = string.Format(_localQuest.Description, _questcat.RobotName_Fancy);
                break;

            case QuestStatusBarStates.QuestCompleted:
                TextField.text = Msg_QuestComplete;
                ui_questInformationsbar.SetReward(_localQuest.Reward.ToString());
                ui_questInformationsbar.ShowReward(
                    _questcat.QuestGiver_Icon, 
                    _questcat.QuestCatalog_Color);
                GameManager.gameManager.uiAnimation.CloseUIPanel(ui_Frame, 400);

                // The hard currency is granted on every LoadContent call with QuestCompleted, and
                // the image move runs only when the reward is positive.
                if (_localQuest.Reward > 0) 
                {
                    Singleton<Currency>.Instance.AddHardCurrency(_localQuest.Reward);
                    GameManager.gameManager.gameUI.MoveImageTopRight(); 
                }
                break;

            case QuestStatusBarStates.QuestCancelled:
                TextField.text = Msg_QuestCancelled;
                ui_questInformationsbar.ShowCancelled(
                    _questcat.QuestGiver_Icon, 
                    _questcat.QuestCatalog_Color);
                break;

            case QuestStatusBarStates.QuestReward:
                GameManager.gameManager.uiAnimation.CloseUIPanel(ui_Frame, 400);
                TextField.gameObject.SetActive(false);
                spacer.SetActive(false);
                TextField.text = Msg_QuestReward;
                break;

            case QuestStatusBarStates.QuestInformation:
                _localQuest.OnQuestStatusProgress -= updateCounter;
                _localQuest.OnQuestStatusProgress += updateCounter;
                ui_questInformationsbar.ShowProgress(
                    _questcat.QuestGiver_Icon, 
                    _questcat.QuestCatalog_Color);
                TextField.gameObject.SetActive(false);
                spacer.SetActive(false);
                break;

            case QuestStatusBarStates.QuestInProgress:
                SubTextField.gameObject.SetActive(true);
                SubTextField.text = Msg_SubText_QuestInProgress;
                TextField.text = Msg_QuestInProgress;
                break;

            case QuestStatusBarStates.QuestNotAvailable:
                SubTextField.gameObject.SetActive(true);
                SubTextField.text = Msg_SubText_QuestNotYetAvailable;
                TextField.text = Msg_QuestNotYetAvailable;
                break;

            case QuestStatusBarStates.StartInformation:
                SubTextField.gameObject.SetActive(true);
                SubTextField.text = Msg_SubText_StartInformation;
                TextField.text = Msg_StartInformation;
                break;

            case QuestStatusBarStates.TutorialStart:
                GameManager.gameManager.uiAnimation.CloseUIPanel(ui_Frame, 400);
                SubTextField.gameObject.SetActive(false); 
                TextField.text = Msg_TutorialStarted;
                break;

            default:
                break;
        }
        questStatus = _state;

        OpenPanel();

        // A quest whose delivered count equals its target switches the bar colours with
        // SetColors(false).
        if (_localQuest != null && _localQuest.Delivered == _localQuest.Target)
        {
            ui_questInformationsbar.SetColors(false);
        }
    }

    public void updateCounter()
    {
        // For example, 3 delivered of 5 shows "3/5", and at 5 of 5 the colours switch as well.
        ui_questInformationsbar.SetCount(string.Format("{0}/{1}", _localQuest.Delivered, _localQuest.Target));

        if (_localQuest.Delivered == _localQuest.Target)
        {
            ui_questInformationsbar.SetColors(false);
        }
    }

    public void OpenPanel()
    {
        if (_keepOpen != null )
        {
            StopCoroutine(_keepOpen);
        }
        timer = 0f;
        ui_Text_Frame.SetActive(true);
        _keepOpen = StartCoroutine(keepOpen());
        // DOKill(true) completes any running fade before the new fade-in starts from the current
        // alpha.
        group.DOKill(true);
        group.DOFade(1f, 0.5f);
    }

    public void ClosePanel()
    {
        SubTextField.gameObject.SetActive(false);      
        group.alpha = 0f;
        // SetState runs LoadContent and OpenPanel again, which is why the coroutine it starts is
        // stopped and the text frame hidden afterwards.
        if (questStatus != QuestStatusBarStates.TutorialStart)
        {
            SetState(QuestStatusBarStates.QuestInformation);
        }

        if (_keepOpen != null)
        {
            StopCoroutine(_keepOpen);
        }
        ui_Text_Frame.SetActive(false);
        _alwaysOpen = false;
        if(BG_Image != null)
        {
            BG_Image.SetActive(false);
        }
    }

    private void OnDisable()
    {
        if (_localQuest) 
        {
            _localQuest.OnQuestStatusProgress -= updateCounter; 
        }
    }

    IEnumerator keepOpen()
    {
        // QuestCompleted keeps the loop running past the timer. At TimetoKeepOpen minus 0.1 s,
        // LoadContent switches to QuestReward and OpenPanel starts a fresh coroutine with the
        // timer reset. With the default 2 s, the completed text shows for about 1.9 s and the
        // reward view then gets its own 2 s.
        while (!_alwaysOpen && (timer < TimetoKeepOpen || questStatus == QuestStatusBarStates.QuestCompleted))
        {
            timer += Time.deltaTime;

            if (timer >= TimetoKeepOpen - 0.1f && questStatus == QuestStatusBarStates.QuestCompleted)
            {
                LoadContent(_questcatalog, QuestStatusBarStates.QuestReward);
            }

            yield return null;
        }
        group.DOKill(true);
        group.DOFade(0f, 0.5f);
        yield return new WaitForSeconds(0.5f);
        // ClosePanel runs only when the timer reached TimetoKeepOpen.
        if (timer >= TimetoKeepOpen)
        {
            ClosePanel();
        }
    }

    /// <summary>
    /// Shows an arbitrary header. limitOpenTime false sets _alwaysOpen, which keepOpen checks
    /// instead of the timer, and an empty subtext hides the sub field.
    /// </summary>
    public void CustomHeader(string _header, bool _spacer = false, string _subtext = "", bool limitOpenTime = true, bool showBackground = false)
    {
        if (_keepOpen != null)
        {
            StopCoroutine(_keepOpen);
        }
        if (BG_Image != null)
        {
            BG_Image.SetActive(showBackground);
        }
        if(limitOpenTime)
        {
            _alwaysOpen = false;
        } else {
            _alwaysOpen = true;
        }
        TextField.gameObject.SetActive(true);
        spacer.SetActive(_spacer);
        if (_subtext != string.Empty)
        {
            SubTextField.gameObject.SetActive(true);
            SubTextField.text = _subtext;
        }
        else
        {
            SubTextField.gameObject.SetActive(false);
        }
        TextField.text = _header;


        OpenPanel();
    }
}
