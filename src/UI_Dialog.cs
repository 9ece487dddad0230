/*
 * Shows a message with an optional icon, reveals the text through TextReveal and keeps the panel
 * up with the KeepOpen coroutine. The color overloads convert Color values to hex rich-text tags
 * before passing the text to the plain OpenDialog. KeepOpen counts time only after the reveal
 * finishes and closes the panel once a close is requested and MinStayDuration has passed.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_Dialog : Singleton<UI_Dialog> {

    public CanvasGroup group;

    public TextMeshProUGUI TextField;
    public Image Icon;
    public Color defaultcolor;
    Color defaultColor = Color.white;
    //TextReveal
    // ui Parts
    public TextReveal textReveal;

    float openTime;
    bool isOpen; // always closed at start
    string tempFormat0 = "</color><color=#{0}>";
    string tempFormat1 = "</color><color=#{1}>";
    string tempFormat2 = "color=#{2}";
    string formattedMessage_step1;
    string formattedMessage_step2;


    public GameObject mainPanel;

    public float MinStayDuration = 2;
    public float AutomaticClosetime = 4;
    public bool ProgressWithTime = true;
    bool shouldClosePanel = true;

    private void Awake()
    {
        textReveal = TextField.gameObject.GetComponent<TextReveal>();
        CloseDialogPanel();

    }

    // STEP 1
    public void OpenDialog_old(Sprite _icon, string _msg, Color _color)
    {
        // _msg's {0} receives the color as six hex digits.
        OpenDialog(_icon, string.Format(_msg, colorToHex(_color)));
    }

    // STEP 2
    public void OpenDialog(Sprite _icon, string _msg, Color _colorText, Color _colorIcon)
    {
        OpenDialog(_icon, string.Format(_msg, colorToHex(_colorText), colorToHex(_colorIcon)));
    }

    // Step 3
    public void OpenDialog(Sprite _icon, string _msg, Color _colorText)
    {
        // Add color template
        formattedMessage_step1 = string.Format("{0}" + _msg, tempFormat0, tempFormat1, tempFormat2);
        // Activate color template
        formattedMessage_step2 = string.Format(formattedMessage_step1, colorToHex(defaultcolor), colorToHex(_colorText), colorToHex(_colorText));
        // Forward into standard messagePrinter
        OpenDialog(_icon, formattedMessage_step2);
    }

    // SHOW Message at center

    public void OpenDialog(Sprite _icon, string _msg)
    {
        // A new message clears the old text and stops the old KeepOpen, so the old close timer
        // cannot close the new message.
        if(_keepOpen != null)
        {
            textReveal.ClearTextField();
            StopCoroutine(_keepOpen);
        }

        // Resetting these restarts the minimum stay and the automatic close for the new message.
        shouldClosePanel = false;
        openTime = 0;
        // The fade-in runs only when the panel is closed, so a replacement message does not
        // restart it.
        if (!isOpen)
        {
            OpenDialogPanel();
        }

        if(_icon != null)
        {
            Icon.gameObject.SetActive(true);
            Icon.sprite = _icon;
        } else
        {
            Icon.gameObject.SetActive(false);
        }
        

        textReveal.StartTextReveal(_msg);
        _keepOpen = StartCoroutine(KeepOpen());
    }

    public string colorToHex(Color32 color)
    {
        // Alpha is dropped; a Color32 of (255, 128, 0) gives FF8000.
        return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
    }

    Coroutine _keepOpen;
    IEnumerator KeepOpen()
    {
        // Time is added only after the reveal is done. With the defaults the panel closes about 4
        // s after the text is fully shown. A tap sets shouldClosePanel, but the loop still waits
        // until 2 s have passed.
        while (!shouldClosePanel || openTime < MinStayDuration)
        {
            if (textReveal.IsDone)
            {
                openTime += Time.deltaTime;

                if (openTime > AutomaticClosetime && ProgressWithTime)
                {
                    shouldClosePanel = true;
                }
            }
            yield return null;
        }

        // Cleared before the fade, so an OpenDialog during these 0.25 s reopens the panel and
        // stops this coroutine.
        isOpen = false;
        group.DOKill(false);
        group.DOFade(0, 0.25f);
        yield return new WaitForSeconds(0.25f);

        //Reset and root to start
        CloseDialogPanel();
        yield break;
    }



    // CLOSE WITH TOUCH

    public void CloseDialog()
    {
        shouldClosePanel = true;

        // Past the minimum stay the panel closes at once without a fade. Before that, the flag
        // lets KeepOpen close the panel when the time is reached.
        if (isOpen && openTime > MinStayDuration)
        {
            CloseDialogPanel();
        }
    }

    void OpenDialogPanel()
    {
        isOpen = true;
        
        // ACTIVATE MAIN PANEL
        mainPanel.SetActive(true);
        // Completing any running fade first keeps a fade-out from fighting this fade-in.
        group.DOKill(true);
        group.DOFade(1, 0.25f);
    }

    void CloseDialogPanel()
    {
        group.DOKill(false);
        isOpen = false;
        
        // DEACTIVATE MAIN PANEL
        mainPanel.SetActive(false);
        if(_keepOpen != null)
        {
            StopCoroutine(_keepOpen);
        }
    }

    // Check State
    public bool DialogIsActive()
    {
        if (isOpen)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void NextPage()
    {
        if (textReveal.HasNextPage())
        {
            textReveal.NextPage();
        }
        else
        {
            // On the last page the panel closes immediately, skipping KeepOpen's fade.
            CloseDialogPanel();
        }
    }
}
