/*
 * The game's yes/no panel. Instance() finds the one in the scene. NewChoice shows a message with
 * one or two buttons, titled and wired from EventButtonDetails; a press closes the panel and then
 * runs the button's action. The panel pops in independent of the time scale, since it also asks
 * while the game is paused.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ModalConfirmPanel : MonoBehaviour
{
    public GameObject modalPanelObject;
    public TextMeshProUGUI question;
    public Button button1;
    public TextMeshProUGUI button1Text;
    public Button button2;
    public TextMeshProUGUI button2Text;

    static ModalConfirmPanel modalPanel;

    public static ModalConfirmPanel Instance()
    {
        if (!modalPanel)
        {
            modalPanel = FindObjectOfType<ModalConfirmPanel>();
            if (!modalPanel)
                Debug.LogError("There needs to be one active ModalConfirmPanel script on a GameObject in your scene.");
        }
        return modalPanel;
    }

    /// <summary>
    /// A message with a single button.
    /// </summary>
    public void NewChoice(EventButtonDetails _button, string _question)
    {
        OpenPanel(_question);
        SetButton(button1, button1Text, _button);
        button2.gameObject.SetActive(false);
    }

    public void NewChoice(EventButtonDetails _button1, EventButtonDetails _button2, string _question)
    {
        OpenPanel(_question);
        SetButton(button1, button1Text, _button1);
        SetButton(button2, button2Text, _button2);
    }

    public void ClosePanel()
    {
        modalPanelObject.transform.DOKill();
        modalPanelObject.SetActive(false);
    }

    void OpenPanel(string _question)
    {
        question.text = _question;
        modalPanelObject.SetActive(true);
        modalPanelObject.transform.DOKill();
        modalPanelObject.transform.localScale = Vector3.zero;
        modalPanelObject.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack).SetUpdate(true);
    }

    void SetButton(Button _button, TextMeshProUGUI _title, EventButtonDetails _details)
    {
        if (_details.buttonTitle != null)
        {
            _title.text = _details.buttonTitle;
        }

        _button.onClick.RemoveAllListeners();
        _button.onClick.AddListener(ClosePanel);
        _button.onClick.AddListener(_details.action);
        _button.gameObject.SetActive(true);
    }
}
