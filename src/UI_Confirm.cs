/*
 * Shows a modal confirmation panel over a fading background. The confirm button runs the caller's
 * action, and the cancel button always closes the panel. Each Confirm call replaces the previous
 * listeners, and ClosePanel fades out and hides the background when the fade ends.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UI_Confirm : Singleton<UI_Confirm>
{
    public UI_ManagerMenu ui_manager;
    public UIAnimation ui_Animation;
    public GameObject MainPanel;
    public Image BG;
    public TextMeshProUGUI TopicText;
    public TextMeshProUGUI MessageText;
    public Button ConfirmBtn;
    public TextMeshProUGUI ConfirmText;
    public Button CancelBtn;
    public TextMeshProUGUI CancelText;
    bool isOpen; 

    public void Confirm(string message , EventButton _confirmBtn = null, EventButton _cancelBtn = null, string _topic = "")
    {
        //Activate Panel for fading
        isOpen = true;      
        BG.gameObject.SetActive(true);
        // Fading to 0 and then completing the tween makes the background fully transparent at
        // once, so the 0.6 fade-in below starts from invisible.
        BG.DOFade(0, 0.001f);
        BG.DOKill(true);

        TopicText.text = _topic;
        MessageText.text = message;

        // Remove All Buttons
        ConfirmBtn.onClick.RemoveAllListeners();
        // Both buttons are cleared so actions from an earlier dialog never run again.
        CancelBtn.onClick.RemoveAllListeners();

        // Assign Buttons
        //Confrim
        if(_confirmBtn != null)
        {
            // A null title keeps whatever text the button showed last.
            if(_confirmBtn.buttonTitle != null)
            {
                ConfirmText.text = _confirmBtn.buttonTitle;
            }
            ConfirmBtn.onClick.AddListener(_confirmBtn.action);
            ui_Animation.OpenButton(ConfirmBtn.gameObject);
        }
        //Cancel
        if(_cancelBtn != null)
        {
            if (_cancelBtn.buttonTitle != null)
            {
                CancelText.text = _cancelBtn.buttonTitle;
            }
            CancelBtn.onClick.AddListener( _cancelBtn.action ) ;
        }
        // Added even without a cancel EventButton, so cancel is always shown and always closes the
        // panel.
        CancelBtn.onClick.AddListener(ClosePanel);
        ui_Animation.OpenButton(CancelBtn.gameObject);




        //Show Confirm
        ui_Animation.OpenUIPanel(MainPanel, 2000);
        BG.DOFade(0.6f, 0.75f);
    }

    public void ClosePanel()
    {
        isOpen = false;
        BG.DOKill(false);
        ui_Animation.CloseButton(ConfirmBtn.gameObject);
        ui_Animation.CloseButton(CancelBtn.gameObject);
        ui_Animation.CloseUIPanel(MainPanel, 2000);       
        BG.DOFade(0, 0.25f).OnComplete(() =>
        {
            // Deactivate panel
            Disable();
        });
    }

    void Disable()
    {
        // If Confirm reopened the panel during the 0.25 s fade-out, isOpen is true again and the
        // background stays active.
        if (!isOpen)
        {
            BG.gameObject.SetActive(false);
        }
    }


}
