/*
 * Highlights one navigation button at a time to match the current menu state, using DOTween fades,
 * scale and colour changes, and passes each chosen state on to UI_ManagerMenu. Start wires the
 * click listeners and then dims the buttons one by one, setting currentActiveState before each
 * DisableButton call because that method reads the field rather than taking a parameter.
 * ActivateButton is the only public path: it dims the button of the old state, stores the new
 * state, enlarges that button and calls SetUIState. Some states share a button: Start, MainMenu
 * and Settings light Home, and CharacterSelect and Workshop light PipSelect.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_MenuProgress : MonoBehaviour
{
    public Color Activecolor;
    public Color Passivecolor;
    public Color DisabledColor;
    public Button Btn_Bank;
    public TextMeshProUGUI BankText;
    public Button Btn_Home;
    public TextMeshProUGUI HomeText;
    public Button Btn_LevelSelect;
    public TextMeshProUGUI LevelSelectText;
    public Button Btn_PipSelect;
    public TextMeshProUGUI PipSelectText;
    public Button Btn_Play;
    public TextMeshProUGUI PlayText;

    public UI_ManagerMenu ui_managerMenu;
    /// <summary>
    /// Selects which button EnableButton and DisableButton animate. After Start it holds Play, the
    /// last state dimmed there.
    /// </summary>
    private UI_MenuStates currentActiveState;

    private void Start()
    {
        SetupButtons();
        // Each assignment picks the button that the next DisableButton shrinks to 0.75, fades out
        // and tints passive. MainMenu, Workshop and Settings are skipped because they share Home
        // or PipSelect, which Start and CharacterSelect already dim.
        currentActiveState = UI_MenuStates.Start;
        DisableButton();
        currentActiveState = UI_MenuStates.LevelSelect;
        DisableButton();
        currentActiveState = UI_MenuStates.CharacterSelect;
        DisableButton();
        currentActiveState = UI_MenuStates.Shop;
        DisableButton();
        currentActiveState = UI_MenuStates.Play;
        DisableButton();
    }

    private void SetupButtons()
    {
        // Clearing before adding keeps handlers from stacking if this runs again.
        // RemoveAllListeners removes only listeners added from script, not ones set in the
        // inspector.
        Btn_Bank.onClick.RemoveAllListeners();

        Btn_Bank.onClick.AddListener(() =>
        {
            ActivateButton(UI_MenuStates.Shop);
        });

        Btn_Home.onClick.RemoveAllListeners();

        Btn_Home.onClick.AddListener(() =>
        {
            ActivateButton(UI_MenuStates.MainMenu);
        });

        Btn_LevelSelect.onClick.RemoveAllListeners();

        Btn_LevelSelect.onClick.AddListener(() =>
        {

            ActivateButton(UI_MenuStates.LevelSelect);
        });

        Btn_PipSelect.onClick.RemoveAllListeners();

        Btn_PipSelect.onClick.AddListener(() =>
        {
            ActivateButton(UI_MenuStates.CharacterSelect);
        });

        Btn_Play.onClick.RemoveAllListeners();

        // Play is cleared but gets no listener here. Its graphic fades to a quarter alpha over
        // 0.25 s.
        Btn_Play.targetGraphic.DOFade(0.25f, 0.25f);
    }

    public void ActivateButton(UI_MenuStates state)
    {
        // Choosing the state that is already active does nothing: no tween restarts and SetUIState
        // is not called again.
        if (state != currentActiveState)
        {
            // DisableButton must run before the field changes, because it dims whichever button
            // the old state maps to. For example, after Start the state is Play, so
            // ActivateButton(MainMenu) first dims Play again, then enlarges Home to 1.25 and tints
            // it active.
            DisableButton();
            currentActiveState = state;
            EnableButton();

            ui_managerMenu.SetUIState(state);
        }
    }

    private void EnableButton()
    {
        switch (currentActiveState)
        {
            // All active cases use the same 0.25 s duration, scale 1.25 and full text alpha, the
            // inverse of DisableButton's 0.75 scale and zero alpha.
            case UI_MenuStates.Start:
                HomeText.DOFade(1.0f, 0.25f);
                Btn_Home.transform.DOScale(1.25f, 0.25f);
                Btn_Home.targetGraphic.DOColor(Activecolor, 0.25f);
                break;

            case UI_MenuStates.MainMenu:
                HomeText.DOFade(1.0f, 0.25f);
                Btn_Home.transform.DOScale(1.25f, 0.25f);
                Btn_Home.targetGraphic.DOColor(Activecolor, 0.25f);
                break;

            case UI_MenuStates.LevelSelect:
                LevelSelectText.DOFade(1.0f, 0.25f);
                Btn_LevelSelect.transform.DOScale(1.25f, 0.25f);
                Btn_LevelSelect.targetGraphic.DOColor(Activecolor, 0.25f);
                break;

            case UI_MenuStates.CharacterSelect:
                PipSelectText.DOFade(1.0f, 0.25f);
                Btn_PipSelect.transform.DOScale(1.25f, 0.25f);
                Btn_PipSelect.targetGraphic.DOColor(Activecolor, 0.25f);
                break;

            case UI_MenuStates.Shop:
                BankText.DOFade(1.0f, 0.25f);
                Btn_Bank.transform.DOScale(1.25f, 0.25f);
                Btn_Bank.targetGraphic.DOColor(Activecolor, 0.25f);
                break;

            case UI_MenuStates.Workshop:
                PipSelectText.DOFade(1.0f, 0.25f);
                Btn_PipSelect.transform.DOScale(1.25f, 0.25f);
                Btn_PipSelect.targetGraphic.DOColor(Activecolor, 0.25f);
                break;

            case UI_MenuStates.Settings:
                HomeText.DOFade(1.0f, 0.25f);
                Btn_Home.transform.DOScale(1.25f, 0.25f);
                Btn_Home.targetGraphic.DOColor(Activecolor, 0.25f);
                break;

            // Play has no active look, although DisableButton does have a dim case for it.
            case UI_MenuStates.Play:
                
                break;
            default:
                break;
        }
    }

    private void DisableButton()
    {
        switch (currentActiveState)
        {
            case UI_MenuStates.Start:
                HomeText.DOFade(0.0f, 0.25f);
                Btn_Home.transform.DOScale(0.75f, 0.25f);
                Btn_Home.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;

            case UI_MenuStates.MainMenu:
                HomeText.DOFade(0.0f, 0.25f);
                Btn_Home.transform.DOScale(0.75f, 0.25f);
                Btn_Home.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;

            case UI_MenuStates.LevelSelect:
                LevelSelectText.DOFade(0.0f, 0.25f);
                Btn_LevelSelect.transform.DOScale(0.75f, 0.25f);
                Btn_LevelSelect.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;

            case UI_MenuStates.CharacterSelect:
                PipSelectText.DOFade(0.0f, 0.25f);
                Btn_PipSelect.transform.DOScale(0.75f, 0.25f);
                Btn_PipSelect.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;

            case UI_MenuStates.Shop:
                BankText.DOFade(0.0f, 0.25f);
                Btn_Bank.transform.DOScale(0.75f, 0.25f);
                Btn_Bank.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;

            case UI_MenuStates.Workshop:
                PipSelectText.DOFade(0.0f, 0.25f);
                Btn_PipSelect.transform.DOScale(0.75f, 0.25f);
                Btn_PipSelect.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;

            case UI_MenuStates.Settings:
                HomeText.DOFade(0.0f, 0.25f);
                Btn_Home.transform.DOScale(0.75f, 0.25f);
                Btn_Home.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;

            case UI_MenuStates.Play:
                PlayText.DOFade(0.0f, 0.25f);
                Btn_Play.transform.DOScale(0.75f, 0.25f);
                Btn_Play.targetGraphic.DOColor(Passivecolor, 0.25f);
                break;
            default:
                break;
        }
    }
}
