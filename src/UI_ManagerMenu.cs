/*
 * Runs the front-end menu as a state machine over UI_MenuStates. SetUIState records the previous
 * state, moves the camera to a room, opens and closes panels, and then has SetButtons rewire the
 * shared Play, Next, Back and Settings buttons with listeners for the new state. At startup, Awake
 * forces the Start state, and Start waits half a second before moving to MainMenu or to the screen
 * stored in PersistantData. Entering Play hands control to the scene loader through PlayLevel.
 * While the component is enabled, clicking the currency display jumps to the Shop, and
 * previousState lets Shop and Settings send the player back to where they came from.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using TMPro;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;

/// <summary>
/// Each value picks one branch in both SetUIState and SetButtons, so adding a state means handling
/// it in both switches.
/// </summary>
public enum UI_MenuStates {
    Start,
    MainMenu,
    LevelSelect,
    CharacterSelect,
    Shop,
    Workshop,
    Settings,
    Play,
    Hidden
}

public class UI_ManagerMenu : MonoBehaviour {

    /// <summary>
    /// Current menu state; within this class it is assigned only in SetUIState, which reads it
    /// first to decide whether a transition is needed.
    /// </summary>
    public UI_MenuStates state;

    [Header("Panels")]
    public CharacterSkinLoader characterSkinLoader_MainMenu;
    public CharacterSkinLoader characterSkinLoader_Levels;
    public UIAnimation ui_Animation;
    public UI_LevelSelectManager ui_levelSelectManager;
    public UI_CharacterSelectManager ui_characterSelectManager;
    public UI_QuestOverview ui_questOverview;
    public UI_QuestStatusBar ui_QueststatusBar;
    public GameObject ui_QuestPanelHolder;
    public UI_QuestInformation ui_questInfo;
    public UI_AudioVolume ui_audioVolume;
    public UI_Confirm ui_confirm;
    public UI_CharacterInfo ui_characterInfo;
    public UI_MenuProgress ui_menuProgress;
    public Shop ui_shop;
    public GameObject ui_Buttons;

    public Currency ui_Currency;
    public GameObject ui_CameraTarget;
    public ProCamera2DRooms cameraRooms;

    [Header("Buttons")]
    public UI_ButtonStyleSwitch ui_NextStyle;
    public Button ui_Next;
    public Image ui_Next_Icon;
    public TextMeshProUGUI ui_nextText;
    public Button ui_Back;
    public Image ui_Back_Icon;
    public TextMeshProUGUI ui_backText;
    public Button ui_Settings;
    public Button ui_Workshop;
    public Button ui_Bank;
    public Button ui_Play;
    public Button ui_StartGame;
    public Button ui_Unlock;
    public TextMeshProUGUI ui_UnlockAmount;
    public Toggle HQ_Toggle;

    [Header("Sprites")]
    public Sprite NextIcon;
    public Sprite BackIcon;
    public Sprite CharacterSelectIcon;
    public Sprite ShopIcon;
    public Sprite LevelSelectIcon;
    public Sprite homeIcon;

    /// <summary>
    /// State held just before the latest transition. The Shop Next listener and the Settings Back
    /// listener read it to decide where to return.
    /// </summary>
    private UI_MenuStates previousState;
    private ProCamera2DPanAndZoom _panAndZoom;
    private bool startedPlayButtonAnimation;

    private void Awake() {
        // Replaces any inspector value with the component found on the Next button itself;
        // SetButtons calls SetHighlight on this reference.
        ui_NextStyle = ui_Next.GetComponent<UI_ButtonStyleSwitch>();
        // Goes through the Start exception in SetUIState, so the initial layout is applied even
        // when the serialized state already equals Start.
        SetUIState(UI_MenuStates.Start);
    }

    void Start () {
        // Looked up from the ProCamera2D singleton's GameObject, so that singleton must exist by
        // the time Start runs.
        _panAndZoom = ProCamera2D.Instance.gameObject.GetComponent<ProCamera2DPanAndZoom>();
        // Invoke finds the method by its string name, so renaming MainMenuState would silently
        // stop the menu from leaving the Start state.
        Invoke("MainMenuState", .5f);
    }

    private void MainMenuState() {
        // A stored target of Start means no particular screen was requested, so the menu falls
        // back to MainMenu; any other value is opened directly.
        if (PersistantData.ui_targetScreen == UI_MenuStates.Start) {
            SetUIState(UI_MenuStates.MainMenu);
        }
        else {
            SetUIState(PersistantData.ui_targetScreen);
        }
    }

    /// <summary>
    /// Single entry point for every menu transition; button listeners, the currency click and
    /// MainMenuState all route through here.
    /// </summary>
    public void SetUIState(UI_MenuStates _state) {
        // Re-entering the current state does nothing, except Start, which can always be reapplied
        // to reset the layout.
        if (_state == state && _state != UI_MenuStates.Start)
            return;

        // previousState is captured before the overwrite. Example: going from MainMenu to Settings
        // leaves previousState = MainMenu, which the Settings Back listener then returns to.
        previousState = state;
        state = _state;

        // Must come after the state assignment, because both ActivateButton and SetButtons act on
        // the new state.
        ui_menuProgress.ActivateButton(state);
        SetButtons();
        SetCameraPan(false);
        // StartGame is disabled on every transition, and no branch below re-enables it.
        ui_StartGame.interactable = false;

        // Rooms 0 to 4 index into cameraRooms. Workshop and CharacterSelect share room 2, while
        // Settings and Hidden call no EnterRoom, so the camera stays in the previous room.
        switch (state) {
            case UI_MenuStates.Start:
                cameraRooms.EnterRoom(0);
                // Start and MainMenu close the same panels; they differ only in the currency
                // panel, which MainMenu opens.
                ui_Animation.CloseUIPanel(ui_menuProgress.gameObject, -1000);
                ui_Animation.CloseUIPanel(ui_characterInfo.gameObject, 1000);
                ui_confirm.ClosePanel();
                ui_Animation.CloseUIPanel(ui_audioVolume.gameObject, 1500);
                ui_Animation.CloseUIPanel(ui_QuestPanelHolder, -1000);
                ui_Animation.CloseUIPanel(ui_Currency.gameObject, -1000);
                ui_shop.CloseShop();
                ui_questInfo.CustomHeader(string.Empty, false, string.Empty, false, false);
                break;
            case UI_MenuStates.MainMenu:
                SetCameraPan(true);
                cameraRooms.EnterRoom(0);
                ui_Animation.CloseUIPanel(ui_menuProgress.gameObject, -1000);
                ui_Animation.CloseUIPanel(ui_characterInfo.gameObject, 1000);
                ui_confirm.ClosePanel();
                ui_Animation.CloseUIPanel(ui_audioVolume.gameObject, 1500);
                ui_Animation.CloseUIPanel(ui_QuestPanelHolder, -1000);
                ui_Animation.OpenUIPanel(ui_Currency.gameObject, -1000);
                ui_shop.CloseShop();
                ui_questInfo.CustomHeader(string.Empty, false, string.Empty, false, false);
                break;
            case UI_MenuStates.LevelSelect:
                ui_levelSelectManager.DeselectAll();
                cameraRooms.EnterRoom(1);
                ui_Animation.CloseUIPanel(ui_audioVolume.gameObject, 1500);
                ui_Animation.CloseUIPanel(ui_characterInfo.gameObject, 1000);
                ui_Animation.OpenUIPanel(ui_Currency.gameObject, 1000);
                ui_Animation.CloseUIPanel(ui_QuestPanelHolder, -1000);
                ui_shop.CloseShop();
                // The header text is shown only on LevelSelect and CharacterSelect; Start,
                // MainMenu and each Back-to-home path clear it with empty strings.
                ui_questInfo.CustomHeader("Select Stage", true, string.Empty, false, false);
                break;
            case UI_MenuStates.CharacterSelect:
                cameraRooms.EnterRoom(2);
                ui_Animation.CloseUIPanel(ui_audioVolume.gameObject, 1500);
                ui_Animation.CloseUIPanel(ui_QuestPanelHolder, -1000);
                ui_Animation.OpenUIPanel(ui_Currency.gameObject, -1000);
                ui_shop.CloseShop();
                ui_questInfo.CustomHeader("Characters", true, string.Empty, false, false);
                break;
            case UI_MenuStates.Shop:
                cameraRooms.EnterRoom(3);
                ui_shop.OpenShop();
                ui_Animation.CloseUIPanel(ui_audioVolume.gameObject, 1500);
                ui_Animation.CloseUIPanel(ui_characterInfo.gameObject, 1000);
                ui_Animation.CloseUIPanel(ui_QuestPanelHolder, -1000);
                ui_Animation.OpenUIPanel(ui_Currency.gameObject, -1000);
                break;
            case UI_MenuStates.Workshop:
                cameraRooms.EnterRoom(2);
                ui_shop.CloseShop();
                ui_Animation.CloseUIPanel(ui_audioVolume.gameObject, 1500);
                ui_Animation.OpenUIPanel(ui_characterInfo.gameObject, 1000);
                ui_Animation.CloseUIPanel(ui_QuestPanelHolder, -1000);
                ui_Animation.OpenUIPanel(ui_Currency.gameObject, -1000);
                break;
            case UI_MenuStates.Settings:
                ui_shop.CloseShop();
                ui_Animation.OpenUIPanel(ui_audioVolume.gameObject, 1500);
                ui_Animation.CloseUIPanel(ui_characterInfo.gameObject, 1000);
                ui_Animation.CloseUIPanel(ui_QuestPanelHolder, -1000);
                ui_Animation.CloseUIPanel(ui_Currency.gameObject, -1000);
                ui_Animation.CloseUIPanel(ui_menuProgress.gameObject, -1000);
                // Settings, Play and Hidden reset this flag on the quest info panel; the other
                // states leave it unchanged.
                ui_questInfo._alwaysOpen = false;
                break;
            case UI_MenuStates.Play:
                // Requires the camera tagged MainCamera to carry a StartCamera component,
                // otherwise this line throws before the scene load starts.
                Camera.main.GetComponent<StartCamera>().FadeIn();
                ui_shop.CloseShop();
                cameraRooms.EnterRoom(4);
                ui_Animation.CloseUIPanel(ui_QuestPanelHolder, -1000);
                ui_Animation.CloseUIPanel(ui_audioVolume.gameObject, 1500);
                ui_Animation.CloseUIPanel(ui_characterInfo.gameObject, 1000);
                // Runs after the room change and the panel closes. If no valid character is
                // selected, the menu stays in Play without loading anything.
                PlayLevel();
                ui_questInfo._alwaysOpen = false;
                break;
            case UI_MenuStates.Hidden:
                ui_shop.CloseShop();
                ui_Animation.CloseUIPanel(ui_characterInfo.gameObject, 1000);
                ui_Animation.CloseUIPanel(ui_QuestPanelHolder, -1000);
                ui_Animation.CloseUIPanel(ui_Currency.gameObject, -1000);
                ui_Animation.CloseUIPanel(ui_menuProgress.gameObject, -1000);
                ui_questInfo._alwaysOpen = false;
                break;
        }
    }
    /// <summary>
    /// Each branch removes old listeners before adding new ones, so repeated visits never stack
    /// handlers on the shared buttons.
    /// </summary>
    private void SetButtons() {

        // The Unlock button is closed for every state, and nothing in this class reopens it.
        ui_Animation.CloseButton(ui_Unlock.gameObject);

        switch (state) {
            case UI_MenuStates.Start:
                ui_Animation.SetCloseState(ui_Play.gameObject);
                ui_Animation.SetCloseState(ui_Next.gameObject);
                ui_Animation.SetCloseState(ui_Bank.gameObject);
                ui_Animation.SetCloseState(ui_Settings.gameObject);
                ui_Animation.SetCloseState(ui_Back.gameObject);
                ui_Animation.SetCloseState(ui_StartGame.gameObject);
                break;
            case UI_MenuStates.MainMenu:
                // -1 marks "no level chosen" in both the level select manager and PersistantData,
                // so coming home discards the previous selection.
                ui_levelSelectManager.activeLevel = -1;
                PersistantData.LevelToPlay = -1;

                ui_Animation.CloseButton(ui_Next.gameObject);
                ui_Animation.CloseButton(ui_StartGame.gameObject);

                ui_Animation.OpenButton(ui_Play.gameObject);
                ui_Play.interactable = true;
                ui_Play.onClick.RemoveAllListeners();
                // The level-select skin loader reloads its last setup right after the state
                // switch, while the level select room is being shown.
                ui_Play.onClick.AddListener(() => {
                    SetUIState(UI_MenuStates.LevelSelect);
                    characterSkinLoader_Levels.LoadLastSetup();
                });

                ui_Animation.OpenButton(ui_Back.gameObject);
                ui_Back_Icon.sprite = CharacterSelectIcon;
                ui_Back.onClick.RemoveAllListeners();
                ui_Back.onClick.AddListener(() => {
                    SetUIState(UI_MenuStates.CharacterSelect);
                });

                ui_backText.text = "Characters";

                ui_Animation.OpenButton(ui_Settings.gameObject);
                ui_Settings.onClick.RemoveAllListeners();
                ui_Settings.onClick.AddListener(() => {
                    SetUIState(UI_MenuStates.Settings);
                });

                ui_Animation.CloseButton(ui_Bank.gameObject);
                break;
            case UI_MenuStates.LevelSelect:
                // In this branch, CheckPlayButton sets Play's interactable flag from
                // HasValidLevelSelected.
                CheckPlayButton();
                ui_Animation.CloseButton(ui_Play.gameObject);
                ui_Animation.CloseButton(ui_Next.gameObject);
                ui_Animation.CloseButton(ui_Bank.gameObject);
                ui_Animation.OpenButton(ui_Back.gameObject);

                ui_Back.onClick.RemoveAllListeners();
                ui_Back.onClick.AddListener(() => {
                    // The Home button here returns to MainMenu and also clears the quest header,
                    // which the MainMenu branch itself does as well.
                    SetUIState(UI_MenuStates.MainMenu);
                    ui_questInfo.CustomHeader(string.Empty, false, string.Empty, false, false);
                });

                ui_Back_Icon.sprite = homeIcon;
                ui_backText.text = "Home";
                ui_Animation.CloseButton(ui_StartGame.gameObject);
                ui_Animation.CloseButton(ui_Play.gameObject);
                break;
            case UI_MenuStates.CharacterSelect:
                ui_Animation.CloseButton(ui_Play.gameObject);

                ui_nextText.text = "Home";
                ui_Next_Icon.sprite = NextIcon;
                ui_Animation.OpenButton(ui_Next.gameObject);
                ui_Next.onClick.RemoveAllListeners();
                // Next, labelled "Home", returns to MainMenu and reloads the main-menu skin
                // loader's last setup after the state change.
                ui_Next.onClick.AddListener(() => {
                    SetUIState(UI_MenuStates.MainMenu);
                    characterSkinLoader_MainMenu.LoadLastSetup();
                });
                ui_NextStyle.SetHighlight(true);
                ui_Animation.CloseButton(ui_Back.gameObject);
                ui_Animation.CloseButton(ui_StartGame.gameObject);
                ui_Animation.CloseButton(ui_Bank.gameObject);
                break;
            case UI_MenuStates.Shop:
                ui_Animation.CloseButton(ui_Play.gameObject);
                ui_Animation.CloseButton(ui_StartGame.gameObject);
                ui_Animation.CloseButton(ui_Back.gameObject);
                // Back is closed in the Shop, and its listeners are stripped so a stale handler
                // cannot fire if it reopens.
                ui_Back.onClick.RemoveAllListeners();

                ui_NextStyle.SetHighlight(true);
                ui_nextText.text = "Home";
                ui_Next_Icon.sprite = homeIcon;
                ui_Animation.OpenButton(ui_Next.gameObject);
                ui_Next.onClick.RemoveAllListeners();
                ui_Next.onClick.AddListener(() => {
                    // Returns to the state the Shop was opened from. If that was Shop or Settings,
                    // it goes to MainMenu instead; for example, MainMenu → Settings → Shop then
                    // Next lands on MainMenu.
                    if (previousState != UI_MenuStates.Shop && previousState != UI_MenuStates.Settings) {
                        SetUIState(previousState);
                    }
                    else {
                        SetUIState(UI_MenuStates.MainMenu);
                    }
                });
                ui_Next.interactable = true;
                ui_Animation.CloseButton(ui_Bank.gameObject);
                break;
            case UI_MenuStates.Workshop:
                ui_Animation.CloseButton(ui_Play.gameObject);
                ui_Animation.CloseButton(ui_StartGame.gameObject);
                ui_Animation.CloseButton(ui_Next.gameObject);
                ui_Next.onClick.RemoveAllListeners();
                ui_Animation.OpenButton(ui_Back.gameObject);
                ui_Back.onClick.RemoveAllListeners();
                ui_Back.onClick.AddListener(() => {
                    SetUIState(UI_MenuStates.MainMenu);
                });
                ui_Animation.CloseButton(ui_Bank.gameObject);
                break;
            case UI_MenuStates.Settings:
                ui_Animation.CloseButton(ui_Play.gameObject);
                ui_Animation.CloseButton(ui_StartGame.gameObject);
                ui_Animation.CloseButton(ui_Settings.gameObject);
                ui_Animation.CloseButton(ui_Next.gameObject);
                ui_Next.onClick.RemoveAllListeners();
                ui_Animation.OpenButton(ui_Back.gameObject);
                ui_Back.onClick.RemoveAllListeners();
                ui_Back.onClick.AddListener(() => {
                    // The audio panel is closed directly before the transition. When returning to
                    // Shop or Settings, the fallback is MainMenu, whose branch also closes this
                    // panel.
                    ui_audioVolume.ClosePanel();

                    if (previousState != UI_MenuStates.Shop && previousState != UI_MenuStates.Settings) {
                        SetUIState(previousState);
                    }
                    else {
                        SetUIState(UI_MenuStates.MainMenu);
                    }
                });
                ui_Back_Icon.sprite = BackIcon;
                ui_backText.text = "Back";
                ui_Animation.CloseButton(ui_Bank.gameObject);
                break;
            // Play leaves every button exactly as the previous state left it.
            case UI_MenuStates.Play:
                break;
            case UI_MenuStates.Hidden:
                ui_Animation.CloseButton(ui_Play.gameObject);
                ui_Animation.CloseButton(ui_StartGame.gameObject);
                ui_Animation.CloseButton(ui_Settings.gameObject);
                ui_Animation.CloseButton(ui_Next.gameObject);
                ui_Animation.CloseButton(ui_Back.gameObject);
                ui_Animation.CloseButton(ui_Bank.gameObject);
                break;
        }
    }


    /// <summary>
    /// Loads the level only when a valid character is selected. The level's name and subtext are
    /// read from the level select manager and passed to the singleton SceneLoader with the fixed
    /// scene name "Runner_levels".
    /// </summary>
    public void PlayLevel() {
        if (ui_characterSelectManager.HaveValidCharacterSelected()) {
            string _levelHeader = ui_levelSelectManager.GetLevelData().Name;
            string _subText = ui_levelSelectManager.GetLevelData().SubText;
            GenericSingletonClass<SceneLoader>.Instance.LoadNewScene("Runner_levels", _levelHeader, _subText);
        }
        else
            print("no valid character selected!");
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the pair symmetric, so toggling the
    /// component does not add duplicate OpenShop handlers.
    /// </summary>
    private void OnEnable() {
        ui_Currency.OnClicked += OpenShop;
    }
    private void OnDisable() {
        ui_Currency.OnClicked -= OpenShop;
    }

    /// <summary>
    /// Its only caller in this class is the LevelSelect branch of SetButtons, which calls it after
    /// the state has already been updated.
    /// </summary>
    private void CheckPlayButton() {
        if (state == UI_MenuStates.CharacterSelect) {
            ui_Animation.CloseButton(ui_StartGame.gameObject);
        }
        else if (state == UI_MenuStates.LevelSelect) {
            startedPlayButtonAnimation = false;
            ui_Animation.CloseButton(ui_Next.gameObject);

            // The Play button is shown and clickable only while the level select manager reports a
            // valid selection; otherwise it is hidden and made non-interactable.
            if (ui_levelSelectManager.HasValidLevelSelected()) {
                ui_Animation.OpenButton(ui_Play.gameObject);
                ui_Play.interactable = true;
            }
            else {
                ui_Animation.CloseButton(ui_Play.gameObject);
                ui_Play.interactable = false;
            }
        }

        if (state == UI_MenuStates.MainMenu) {
            ui_Play.interactable = true;
        }
    }


    /// <summary>
    /// Target of the currency display's OnClicked event.
    /// </summary>
    void OpenShop() {
        SetUIState(UI_MenuStates.Shop);
    }

    public void SetCameraPan(bool _on)
    {
    }

    /// <summary>
    /// Goes to the Shop through the same SetUIState path as OpenShop.
    /// </summary>
    void BuyMoreCurrency()
    {
        SetUIState(UI_MenuStates.Shop);
    }

    void OpenCharacterInfo()
    {
        // The character info panel is visible only in CharacterSelect; any other state closes it.
        if (state == UI_MenuStates.CharacterSelect)
            ui_Animation.OpenUIPanel(ui_characterInfo.gameObject, 1000);
        else
            ui_Animation.CloseUIPanel(ui_characterInfo.gameObject, 1000);
    }
    /// <summary>
    /// Public hook for when a camera room transition finishes. The follow-up calls on the level and
    /// character managers are made by string name with short delays, so those method names must
    /// stay as written.
    /// </summary>
    public void FinishRoomSwitch() {
        if (state == UI_MenuStates.LevelSelect)
        {
            ui_levelSelectManager.Invoke("SetLockedLevel", 0.25f);
        }
        else if (state == UI_MenuStates.CharacterSelect)
        {
            ui_characterSelectManager.Invoke("SelectFirstCharacter", 0.1f);
        }
    }
    private void Update() {
        switch (state) {

            case UI_MenuStates.Start:
                break;
            case UI_MenuStates.MainMenu:
                break;
            case UI_MenuStates.LevelSelect:
                break;
            case UI_MenuStates.CharacterSelect:
                break;
            case UI_MenuStates.Shop:
                break;
            case UI_MenuStates.Workshop:
                break;
            case UI_MenuStates.Settings:
                break;
            case UI_MenuStates.Play:
                break;
            case UI_MenuStates.Hidden:
                break;
        }
    }

    /// <summary>
    /// The toggle is set to match the requested quality, then the resolution is set to either the
    /// stored original resolution or half of it, keeping the current fullscreen mode and refresh
    /// rate.
    /// </summary>
    public void ToggleQuality(bool _hq) {
        HQ_Toggle.isOn = _hq;
        if (_hq) {
            Screen.SetResolution(PersistantData.OriginalResolution.width, PersistantData.OriginalResolution.height, Screen.fullScreen, Screen.currentResolution.refreshRate);
        }
        else {
            // Integer division rounds down; for example, a 1920x1080 original becomes 960x540, and
            // an odd width of 1125 becomes 562.
            Screen.SetResolution(PersistantData.OriginalResolution.width / 2, PersistantData.OriginalResolution.height / 2, Screen.fullScreen, Screen.currentResolution.refreshRate);
        }
    }
}
