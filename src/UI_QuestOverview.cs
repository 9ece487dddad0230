/*
 * Slides the quest panel between three heights taken from anchor transforms, and fills three
 * status bars from the current level's quest catalogs. OpenPanel picks the single-bar height when
 * the quest controller has an active quest, or when the first bar is active or highlighted.
 * Otherwise it picks the full height. Opening and closing also rotate the panel button and recolor
 * the header. ShowNewQuest and ShowQuest subscribe PanelUpdated to the first bar's notifications,
 * and LoadQuestOverview and OnDisable remove it. PanelUpdated then keeps the panel open, peeks it
 * open briefly, or bounces it.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SetWindowState maps Open_full to TopAnchor, Open_single to MidAnchor and Closed to BottomAnchor.
/// </summary>
public enum QuestWindowState { Open_full, Open_single, Closed}

public class UI_QuestOverview : MonoBehaviour
{
    [Header("UI ref")]
    public RectTransform QuestPanel;

    public UIAnimation ui_animation;
    public UI_QuestStatusBar ui_questbar1;
    public UI_QuestStatusBar ui_questbar2;
    public UI_QuestStatusBar ui_questbar3;

    [Header("Panel Top")]
    public Image Icon;
    public Image Line;
    public Color Yellow;
    public Color LightBlue;
    public Color DarkBlue;
    public Sprite ThinEdge;
    public Sprite ThickEdge;
    public TextMeshProUGUI HeaderText;
    public Image NewQuestIcon;
    [Header("Gameplay ref")]
    private LevelData levelData;
    public GameObject PanelButton;

    private Vector2 startAnchor;
    [Header("Panel anchors")]
    public RectTransform TopAnchor;
    public RectTransform MidAnchor;
    public RectTransform BottomAnchor;

    QuestWindowState state;
    public bool IsInGame;

    public Ease slideInEasing = Ease.OutElastic;
    public bool disablePanel;

    /// <summary>
    /// Only the y of anchoredPosition moves, over half a second. The state is recorded at once,
    /// while the slide is still running.
    /// </summary>
    private void SetWindowState(QuestWindowState _newState)
    {

        // Stops any slide still in progress, so two tweens never write the same y and the newest
        // target wins.
        QuestPanel.DOKill();

        switch (_newState)
        {
            case QuestWindowState.Open_full:

                QuestPanel.DOAnchorPosY(TopAnchor.anchoredPosition.y, .5f).SetEase(slideInEasing);

                break;
            case QuestWindowState.Open_single:

                QuestPanel.DOAnchorPosY(MidAnchor.anchoredPosition.y, .5f).SetEase(slideInEasing);

                break;
            case QuestWindowState.Closed:

                QuestPanel.DOAnchorPosY(BottomAnchor.anchoredPosition.y, .5f).SetEase(slideInEasing);

                break;
        }

        state = _newState;
    }

    void Awake()
    {
        ui_questbar1.OnStatusNotification -= PanelUpdated;
    }

    void Start()
    {
        ClosePanel();
    }

    /// <summary>
    /// Reloads the level last passed to LoadQuestOverview, and does nothing before the first load.
    /// </summary>
    public void LoadLevelQuests()
    {
        if (levelData != null)
        {
            LoadQuestOverview(levelData);
        }
    }

    public void LoadQuestOverview(LevelData _leveldata)
    {
        // Removing a handler that is not attached does nothing, so this is harmless when no Show
        // call has subscribed yet.
        ui_questbar1.OnStatusNotification -= PanelUpdated;

        // In this case levelData is left unchanged, so LoadLevelQuests keeps reloading the
        // previous level.
        if (_leveldata == null ||_leveldata.SceneName == "LVL_Introduction")
        {
            QuestPanel.gameObject.SetActive(false);
            return;
        }
        else
        {
            QuestPanel.gameObject.SetActive(true);
        }


        levelData = _leveldata;
        // Set when any of the three catalogs can hand out a quest right now, which drives the
        // new-quest icon.
        bool questAvailable = false;
        // LevelQuestCatalogs needs at least three entries. A null entry is skipped and leaves that
        // bar showing whatever it had before.
        if (_leveldata.LevelQuestCatalogs[0] != null)
        {
            ui_questbar1.LoadQuestData(_leveldata.LevelQuestCatalogs[0]);

            if (_leveldata.LevelQuestCatalogs[0].CanGetQuest())
                questAvailable = true;
        }
        if (_leveldata.LevelQuestCatalogs[1] != null)
        {
            ui_questbar2.LoadQuestData(_leveldata.LevelQuestCatalogs[1]);

            if (_leveldata.LevelQuestCatalogs[1].CanGetQuest())
                questAvailable = true;
        }
        if (_leveldata.LevelQuestCatalogs[2] != null)
        {
            ui_questbar3.LoadQuestData(_leveldata.LevelQuestCatalogs[2]);

            if (_leveldata.LevelQuestCatalogs[2].CanGetQuest())
                questAvailable = true;
        }


        if (NewQuestIcon!=null)
        {
            if (questAvailable)
            {
                NewQuestIcon.gameObject.SetActive(true);
                // Completing the previous punch returns the icon to its resting scale before the
                // next punch starts.
                NewQuestIcon.transform.DOKill(true);
                NewQuestIcon.transform.DOPunchScale(new Vector3(0.25f, 0.25f, 0.25f), .5f, 2);
            }
            else
            {
                NewQuestIcon.gameObject.SetActive(false);
            }
        }

        // Runs once after all bars are filled, so the panel reacts to the finished state rather
        // than to each bar.
        PanelUpdated();

    }

    public void ActivatePanelButton()
    {
        if (isOpen)
        {
            ClosePanel();
        }
        else
        {
            OpenPanel();
        }
    }

    /// <summary>
    /// The quest loads before the handler is added, so notifications raised during loading do not
    /// reach PanelUpdated.
    /// </summary>
    public void ShowNewQuest(PipQuest _quest, QuestCatalog _cat = null)
    {
        SetWindowState(QuestWindowState.Open_single);
        ui_questbar1.LoadQuest(_quest, _cat);

        ui_questbar1.OnStatusNotification -= PanelUpdated;
        ui_questbar1.OnStatusNotification += PanelUpdated;

    }

    public void ShowLockedQuest(QuestCatalog _cat)
    {
        SetWindowState(QuestWindowState.Open_single);
        ui_questbar1.LoadLockedQuest(_cat);
    }

    public void ShowQuest(QuestCatalog _cat =null)
    {
        ui_questbar1.LoadQuestData(_cat);
        SetWindowState(QuestWindowState.Open_single);

        ui_questbar1.OnStatusNotification -= PanelUpdated;
        ui_questbar1.OnStatusNotification += PanelUpdated;

    }

    /// <summary>
    /// Starts true, but Start calls ClosePanel, so the panel begins closed.
    /// </summary>
    public bool isOpen = true;

    /// <summary>
    /// Shared by both directions: z is 0 when open and 90 when closed.
    /// </summary>
    Vector3 targetRotation = Vector3.zero;

    public void OpenPanel()
    {
        if (disablePanel)
            return;

        Icon.color = DarkBlue;
        Line.color = LightBlue;
        HeaderText.color = DarkBlue;
        Line.sprite = ThinEdge;

        targetRotation.z = 0;


        // Completing the running rotation first means the new rotation starts from the previous
        // target angle.
        PanelButton.transform.DOKill(true);
        PanelButton.transform.DOLocalRotate(targetRotation, .5f).SetEase(slideInEasing);


        isOpen = true;

        if (GameManager.gameManager !=null)
        {
            // An active quest in the controller also reloads the first bar from that quest owner's
            // catalog before the panel shows the single bar.
            if ((GameManager.gameManager.pip_questController.ActiveQuest != null) || (ui_questbar1.IsActivated() && (ui_questbar1.state == QuestBarState.Active || ui_questbar1.state == QuestBarState.Highlight)))
            {
                if (GameManager.gameManager.pip_questController.ActiveQuest != null)
                {
                    ui_questbar1.LoadQuestData(GameManager.gameManager.pip_questController._QuestOwner.questCatalog);
                }

                SetWindowState(QuestWindowState.Open_single);
            }
            else
            {
                SetWindowState(QuestWindowState.Open_full);
            }
        }
        else
        {
            SetWindowState(QuestWindowState.Open_full);
        }

    }

    public void ClosePanel()
    {
        // Only outside the game is the header recolored to yellow with the thick edge.
        if (!IsInGame)
        {
            Icon.color = Yellow;
            Line.color = Yellow;
            HeaderText.color = Yellow;
            Line.sprite = ThickEdge;
        }


        targetRotation.z = 90;
        PanelButton.transform.DOKill(true);
        PanelButton.transform.DOLocalRotate(targetRotation, .5f).SetEase(slideInEasing);


        isOpen = false;


        SetWindowState(QuestWindowState.Closed);

    }

    /// <summary>
    /// A quest that is ready to finish forces the single view without changing isOpen. A closed
    /// panel with an active quest peeks open and then closes again. Anything else makes the panel
    /// jump in place: height 10, two jumps, half a second.
    /// </summary>
    public void PanelUpdated()
    {
        if (GameManager.gameManager != null && GameManager.gameManager.pip_questController.ActiveQuest != null && GameManager.gameManager.pip_questController.ActiveQuest.progress == QuestProgress.ReadyToFinish)
        {
            SetWindowState(QuestWindowState.Open_single);
        }
        else if (!isOpen && GameManager.gameManager != null && GameManager.gameManager.pip_questController.ActiveQuest != null && GameManager.gameManager.pip_questController.ActiveQuest.progress == QuestProgress.Active)
        {
            SetWindowState(QuestWindowState.Open_single);
            // The half-second delay matches the slide time, so the peek reaches MidAnchor before
            // ClosePanel slides it back. Invoke finds the method by name, so renaming ClosePanel
            // silently stops the close.
            Invoke("ClosePanel", 0.5f);
        }
        else if (QuestPanel != null)
        {
            // Finishing the previous jump first returns localPosition to rest before it is read as
            // the jump target, so repeated bounces do not drift.
            QuestPanel.transform.DOKill(true);
            QuestPanel.transform.DOLocalJump(QuestPanel.transform.localPosition, 10, 2, .5f);
        }

    }



    private void OnDisable()
    {
        ui_questbar1.OnStatusNotification -= PanelUpdated;
    }
}
