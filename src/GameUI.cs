/*
 * Drives the in-game HUD from GameManager's current state. Update calls UpdatePanels every frame,
 * and UpdatePanels turns panels on and off for each GameStates value, using filledEndScreen so the
 * crash and game-end screens are scheduled only once per entry. A crash opens the retry end screen
 * after one second, while finishing a level blurs the camera and loads the stage-clear content
 * about two seconds later. Other members are called from outside: pop-up game text with a timed
 * hide, a flying image tweened toward UI_Target, camera button visibility, time-scale ramps, and
 * the reverse-controls setting saved through ES2 under a fixed tag.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameUI : MonoBehaviour {

    public UI_QuestInformation ui_questInformation;
    public UI_StageClear ui_StageClear;
    public UI_AudioVolume ui_audiovolume;

    public GameObject CurrencyPanel;
    public GameObject PauseButton;

    public Image MoveingImage;
    public RectTransform UI_Target;

    [Header("Controls")]
    public Toggle ReverseControlToggle;

    //Start
    public GameObject StartPanel;
    public Button StartButton;
    public Text ChargeTimer;

    //GameText
    public TextMeshProUGUI GameText;

    //Game
    public GameObject GamePanel;
    public TextMeshProUGUI CollectionCounter;
    public Image CollectionImage;
    public Text DistanceCounter;

    public GameObject FinishScreenPanel;
    public Button NextLevelButton;

    //Endscreen
    public GameObject EndscreenPanel;
    public TextMeshProUGUI EndScreenText;
    public string EndscreenAgain = "Continue Playing? :";
    [TextArea]
    public string EndscreenGameOver = "Oohhh noooo! \n Try again!";
    public Button WatchMovie;
    public Button BuyRetryButton;
    public TextMeshProUGUI RetryCosts;
    public Button EndscreenRestartButton;
    public Text EndScreenNoMoreCharge;

    //Controls
    public Button CameraButton;

    public GameObject PausePanel;
    public GameObject TouchInfoPanel;

    private int displayCollected;
    /// <summary>
    /// Set once the crash or game-end screen has been scheduled; since UpdatePanels runs every
    /// frame, without it Invoke would be queued again on each frame of those states.
    /// </summary>
    private bool filledEndScreen = false;


    public GameObject ConfirmPanel;
    public GameObject ScreenTouchFeedback;

    private BlurSwitcher blur;

    public GameObject PhotoPanel;

    // Flight length counters
    private float timeSinceFlightStart = 0;

    // Counters to track collectables
    int CollectableType_Purple_ToCollect;
    int CollectableType_Yellow_ToCollect;
    int CollectableType_Blue_ToCollect;

    private Vector2 newPos;

    /// <summary>
    /// Puts the HUD in its starting layout (currency, pause and photo panels hidden, confirm panel
    /// shown, stage-clear closed), then runs UpdatePanels once so the panels match the state before
    /// the first Update.
    /// </summary>
    private void Start() {
        //fix HUD
        CurrencyPanel.SetActive(false);
        ConfirmPanel.SetActive(true);
        PausePanel.SetActive(false);
        PhotoPanel.SetActive(false);
        ui_StageClear.ClosePanel();

        HideTouchFeedback();
        UpdatePanels();
        DisableChainText();
        blur = Camera.main.GetComponent<BlurSwitcher>();

        ui_audiovolume = GetComponent<UI_AudioVolume>();
        // Shrinks the camera button to zero scale and leaves it non-interactable until
        // SetCamera(true) is called.
        SetCamera(false);
        SetupMovingImage();
    }

    /// <summary>
    /// Runs every frame from Update, so each case must be safe to repeat: most cases only set
    /// active flags, while Crashed and GameEnd guard their delayed work with filledEndScreen.
    /// </summary>
    private void UpdatePanels() {
        switch(GameManager.gameManager.getGameState) {
            case GameManager.GameStates.FirstRunEnter:
                timeSinceFlightStart = 0;

                SetFlyButton();

                GamePanel.SetActive(false);
                EndscreenPanel.SetActive(false);
                filledEndScreen = false;

                StartPanel.SetActive(false);

                PhotoPanel.SetActive(false);

                // FinishScreenPanel may be left unassigned, so it is hidden only when set.
                if(FinishScreenPanel != null) {
                    FinishScreenPanel.SetActive(false);
                }

                break;


            case GameManager.GameStates.PreGame:
                timeSinceFlightStart = 0;

                SetFlyButton();

                GamePanel.SetActive(false);
                EndscreenPanel.SetActive(false);
                filledEndScreen = false;

                StartPanel.SetActive(false);

                PhotoPanel.SetActive(false);

                if(FinishScreenPanel != null) {
                    FinishScreenPanel.SetActive(false);
                }

                // The currency panel is shown only when the active level's number is above -1;
                // GameManager and its level data are checked for null first.
                if(GameManager.gameManager != null && GameManager.gameManager.activeLevelData != null && GameManager.gameManager.activeLevelData.Level > -1) {
                    CurrencyPanel.SetActive(true);
                }

                break;

            case GameManager.GameStates.Ready:
                blur.DisableBlur();

                StartPanel.SetActive(true);
                PhotoPanel.SetActive(false);

                if(GameManager.gameManager.activeLevelData.Level > -1) {
                    CurrencyPanel.SetActive(true);
                    GameManager.gameManager.uiAnimation.OpenUIPanel(GamePanel, -400f);
                }
                break;

            case GameManager.GameStates.Flight:
                blur.DisableBlur();

                filledEndScreen = false;
                // While a tutorial robot owns the active quest, the currency and game panels stay
                // hidden during flight; with no quest owner they are shown.
                if(Pip_QuestController.Instance._QuestOwner == null || !Pip_QuestController.Instance._QuestOwner.IsTutorialRobot) {
                    CurrencyPanel.SetActive(true);
                    GamePanel.SetActive(true);
                }

                StartPanel.SetActive(false);
                EndscreenPanel.SetActive(false);
                PhotoPanel.SetActive(false);

                // This is the only place the counter grows, so it measures scaled time spent in
                // Flight and stops in every other state.
                timeSinceFlightStart += Time.deltaTime;

                break;

            case GameManager.GameStates.Crashed:
                // Hides the play panels at once and opens the retry screen one second later
                // through OpenEndScreen.
                if(!filledEndScreen) {
                    StartPanel.SetActive(false);

                    GamePanel.SetActive(false);
                    PhotoPanel.SetActive(false);

                    Invoke("OpenEndScreen", 1f);
                    
                    filledEndScreen = true;
                }
                break;

            case GameManager.GameStates.GameEnd:
                if(!filledEndScreen) {

                    PhotoPanel.SetActive(false);

                    // EnableEndScreen adds another one-second delay, so the blur and the
                    // stage-clear content appear about two seconds after the game ends.
                    Invoke("EnableEndScreen", 1f);
                    filledEndScreen = true;
                }
                break;

            case GameManager.GameStates.Pause:
                PhotoPanel.SetActive(false);
                break;

            case GameManager.GameStates.PhotoMode:
                break;
        }
    }

    private void SetBlur() {
        blur.EnableBlur();
    }

    /// <summary>
    /// The blur and the stage-clear content are both scheduled one second out so they arrive
    /// together, after the start and game panels are hidden.
    /// </summary>
    private void EnableEndScreen() {
        Invoke("SetBlur", 1f);

        StartPanel.SetActive(false);
        GamePanel.SetActive(false);

        Invoke("ShowFinishedScreen", 1f);
    }

    public void OpenEndScreen() {
        FillEndScreen();
    }

    /// <summary>
    /// Opens the end screen and sets up its two ways to continue. The paid retry is clickable only
    /// when the soft currency covers RetryCosts, and the ad button only while AdsShown is 10 or
    /// less.
    /// </summary>
    private void FillEndScreen() {
        GameManager.gameManager.uiAnimation.OpenUIPanel(EndscreenPanel, true, Vector2.down);

        BuyRetryButton.interactable = Currency.Instance.CanPaySoftcurrency(GameManager.gameManager.gameplayData.RetryCosts);
        RetryCosts.text = GameManager.gameManager.gameplayData.RetryCosts.ToString();

        // Eleven or more shown ads switch the screen to the game-over text and disable the ad
        // button; otherwise the continue prompt is shown and the ad button gets a one-second
        // punch-scale pulse.
        if(SocialManager.Instance.AdsShown > 10) {
            WatchMovie.interactable = false;
            EndScreenText.text = EndscreenGameOver;
        }
        else {
            WatchMovie.interactable = true;
            EndScreenText.text = EndscreenAgain;

            WatchMovie.transform.DOPunchScale(new Vector3(1.1f, 1.1f, 1.1f), 1.0f, 5, 0.25f);
        }
    }

    public void CloseEndScreen() {
        // Clearing the flag lets the next Crashed or GameEnd state schedule its screen again.
        filledEndScreen = false;
        GameManager.gameManager.uiAnimation.CloseUIPanel(EndscreenPanel, Vector2.up, true, false, 2000f);
    }

    private void ShowFinishedScreen() {
        ui_StageClear.LoadContentPanel();
    }


    #region SpecialActions
    private void SetFlyButton() {
    }
    /// <summary>
    /// Stores the target count for one collectable colour; types other than Purple, Yellow and Blue
    /// are ignored.
    /// </summary>
    public void SetToCollectAmount(Collectable.CollectableType type, int amount) {
        switch (type) {
            case Collectable.CollectableType.Purple:
                CollectableType_Purple_ToCollect = amount;
                break;

            case Collectable.CollectableType.Yellow:
                CollectableType_Yellow_ToCollect = amount;
                break;

            case Collectable.CollectableType.Blue:
                CollectableType_Blue_ToCollect = amount;
                break;
        }
    }
    #endregion

    #region RobotMoving
    /// <summary>
    /// DOFade with zero duration sets alpha to 0 right away, so MoveImageToTopRight later fades in
    /// from invisible; the object then stays inactive until needed.
    /// </summary>
    private void SetupMovingImage() {
        MoveingImage.preserveAspect = true;
        MoveingImage.gameObject.SetActive(true);
        MoveingImage.rectTransform.anchorMax = new Vector2(1, 1);
        MoveingImage.rectTransform.anchorMin = new Vector2(0, 0);
        MoveingImage.rectTransform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        MoveingImage.DOFade(0, 0);
        MoveingImage.gameObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Touch feedback follows the local character each frame and is hidden when there is no
    /// character or it is not being touched.
    /// </summary>
    private void Update() {
        UpdatePanels();

        if(GameManager.gameManager.localCharacter && GameManager.gameManager.localCharacter.IsTouched) {
            ShowTouchFeedback(GameManager.gameManager.localCharacter.inputPosition);
        }
        else {
            HideTouchFeedback();
        }
    }

    //Changing Time Scale
    private Coroutine _MoveImage;
    /// <summary>
    /// Ramps the time scale toward 0.05 and shows the touch info panel; clearing pressEndTime lets
    /// the next EndStartSlowDown run once.
    /// </summary>
    void StartSlowDown() {
        StartCoroutine("AdjustTime", 0.05f);
        TouchInfoPanel.gameObject.SetActive(true);
        pressEndTime = false;
    }

    private bool pressEndTime = false;
    /// <summary>
    /// Because of pressEndTime, only the first call after a slow-down stops that ramp and starts
    /// the ramp back to 1; later calls do nothing.
    /// </summary>
    void EndStartSlowDown() {
        if(!pressEndTime) {
            StopCoroutine("AdjustTime");
            pressEndTime = true;
            StartCoroutine("AdjustTime", 1f);
            TouchInfoPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lerps Time.timeScale from its value at the start toward _targetTime as _count goes from 0 to
    /// 1. Returning to 1 advances four times deltaTime per frame (about 0.25 s), and other targets
    /// twice (about 0.5 s). Time.deltaTime is itself scaled, so a ramp toward a small target
    /// stretches out in real time. Example: from 1 to 0.05, at _count 0.5 the scale is 0.525.
    /// </summary>
    IEnumerator AdjustTime(float _targetTime) {
        float _count = 0;
        float _from = Time.timeScale;
        while(_count < 1) {
            if(_targetTime == 1f) {
                _count += Time.deltaTime *4f;
            }
            else {
                _count += Time.deltaTime * 2f;
            }
            // Mathf.Lerp clamps its factor, so once _count passes 1 the last step lands exactly on
            // the target.
            Time.timeScale = Mathf.Lerp(_from, _targetTime, _count);
            yield return 0;
        }
    }

    private void UpdateSpecialCharge() {
    }

    public void EnableGameText(string text, float duration) {
        // Cancelling the pending hide calls stops an earlier message's timers from hiding this new
        // one early.
        CancelInvoke("DisableGameText");
        CancelInvoke("DisableChainText");
        GameText.text = text;
        GameText.gameObject.SetActive(true);
        // Killing running tweens on the text lets the pop-in restart from zero scale even
        // mid-shrink.
        DOTween.Kill(GameText.transform, false);
        GameText.transform.localScale = Vector3.zero;
        GameText.transform.DOScale(1, 0.25f);
        Invoke("DisableGameText", duration);
    }
    public void DisableChainText() {
        GameText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shrinks the text over 0.15 s and deactivates it when that tween ends; EnableGameText cancels
    /// the deactivation if new text arrives first.
    /// </summary>
    public void DisableGameText() {
        DOTween.Kill(GameText.transform, false);
        GameText.transform.DOScale(0f, 0.15f);
        Invoke("DisableChainText", 0.15f);
    }

    public void ShowTouchFeedback(Vector2 pos) {
    }

    public void HideTouchFeedback() {
        ScreenTouchFeedback.SetActive(false);
    }

    public void MoveImageTopRight() {
        // Stops a run still in progress so only one coroutine drives the image at a time.
        if(_MoveImage != null) {
            StopCoroutine(_MoveImage);
        }
        _MoveImage = StartCoroutine(MoveImageToTopRight());
    }

    /// <summary>
    /// Shows the image stretched over its parent, fades it in over 0.1 s and holds it until 0.75 s.
    /// Over the next second it shrinks the image and tweens its anchors to UI_Target's anchors,
    /// fading out from 0.25 s; the 1.25 s wait matches the end of that fade before deactivation.
    /// </summary>
    IEnumerator MoveImageToTopRight() {
        MoveingImage.rectTransform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        MoveingImage.gameObject.SetActive(true);
        MoveingImage.rectTransform.anchorMax = new Vector2(1, 1);
        MoveingImage.rectTransform.anchorMin = new Vector2(0, 0);
        MoveingImage.preserveAspect = true;

        RectTransform targetPos = UI_Target;

        MoveingImage.DOFade(1, 0.1f);
        yield return new WaitForSeconds(0.75f);

        MoveingImage.rectTransform.DOScale(0.15f, 0.5f);

        MoveingImage.rectTransform.DOAnchorMax(targetPos.anchorMax, 1f).SetEase(Ease.InOutBack);
        MoveingImage.rectTransform.DOAnchorMin(targetPos.anchorMin, 1f).SetEase(Ease.InOutBack);
        MoveingImage.DOFade(0, 1f).SetDelay(0.25f);
        yield return new WaitForSeconds(1.25f);
        MoveingImage.gameObject.SetActive(false);
    }

    private void DisableUnlockImage() {
        MoveingImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Showing activates the button and then grows it, while hiding only shrinks it to zero scale
    /// and leaves it active. interactable follows isOn, so the button can't be clicked while it
    /// shrinks.
    /// </summary>
    public void SetCamera(bool isOn) {
        if(isOn) {
            CameraButton.gameObject.SetActive(true);
            CameraButton.transform.DOScale(1f, 0.25f);
        }
        else {
            CameraButton.transform.DOScale(0f, 0.25f);
        }
        CameraButton.interactable = isOn;
    }

    /// <summary>
    /// Reads the saved setting from the ES2 tag if present, otherwise keeps GameManager's current
    /// value, and mirrors the result on the toggle.
    /// </summary>
    public void LoadReverseControls() {
        string path = SaveLoad.GetPath() + "?tag=" + "Settings_Reversedcontrols";
        if(ES2.Exists(path)) {
            GameManager.gameManager.Reverse_Controls = ES2.Load<bool>(path);
        }
        ReverseControlToggle.isOn = GameManager.gameManager.Reverse_Controls;
    }

    /// <summary>
    /// Copies the toggle into GameManager and writes it to the same ES2 tag that
    /// LoadReverseControls reads.
    /// </summary>
    public void ReverseControl() {
        GameManager.gameManager.Reverse_Controls = ReverseControlToggle.isOn;
        var path = SaveLoad.GetPath() + "?tag=" + "Settings_Reversedcontrols";
        ES2.Save<bool>(GameManager.gameManager.Reverse_Controls, path);
    }
}
