/*
 * Fills one end-screen row with a header, amount and optional icon, in one of two yellow and
 * dark-blue color schemes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_EndContentElement : MonoBehaviour {

    // Text
    public TextMeshProUGUI HeaderText, AmountText;
    public Image Icon, panelBG, amountBG;
    public Color DarkBlue, Yellow;
    public CanvasGroup Panel;

    public void loadContent(string _header, string _amount, Sprite _icon, bool _IsLight)
    {
        // Visibility is set through the CanvasGroup alpha, not by activating the GameObject.
        SetActive(true);
        HeaderText.text = _header;
        AmountText.text = _amount;

        if(_icon != null)
        {
            Icon.gameObject.SetActive(true);
            Icon.sprite = _icon;
        }
        else
        {
            Icon.gameObject.SetActive(false);
        }
        
        // Light rows use a yellow panel with a dark-blue header; dark rows swap each pair of
        // colors.
        if (_IsLight)
        {
            panelBG.color = Yellow;
            amountBG.color = DarkBlue;
            HeaderText.color = DarkBlue;
            AmountText.color = Yellow;
        }
        else
        {
            panelBG.color = DarkBlue;
            amountBG.color = Yellow;
            HeaderText.color = Yellow;
            AmountText.color = DarkBlue;
        }
    }

    public void SetActive(bool active)
    {
        if (active)
        {
            Panel.alpha = 1;
        }
        else
        {
            Panel.alpha = 0;
        }
    }

    
}
