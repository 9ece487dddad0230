/*
 * Shows a modal unlock prompt. OpenPanel binds the caller's buy, ad and cancel actions to the
 * panel's buttons and enables each button only when its action applies. It then fades in a
 * half-transparent background and animates the panel in, and ClosePanel reverses all of this.
 * Start must run first, because it caches the CanvasGroup that both methods toggle to block or
 * pass input.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;  
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

public class UI_UnlockPanel : MonoBehaviour
{
   
    [Header("Panel")]
    public GameObject MainPanel;
    public Image Background;
    public UIAnimation uiAnimation;

    [Header("Buttons")]
    public Button Btn_WatchAd;
    public Button Btn_Pay;
    public Button Btn_Return;

    [Space]
    public TextMeshProUGUI Label_Cost;

    private CanvasGroup canvasGroup;
    private bool _isOpen;

    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        uiAnimation.QuickClose(MainPanel, false);
    }

    public void OpenPanel(int _costs = 0, EventButton _buyButton = null, EventButton _watchButton = null, EventButton _cancelButton = null)
    {
        canvasGroup.blocksRaycasts = true;
        Btn_Return.onClick.RemoveAllListeners();
        Btn_Return.onClick.AddListener(ClosePanel);

        // The return button always closes the panel, and when a cancel action is given it runs
        // after the close.
        if (_cancelButton != null)
            Btn_Return.onClick.AddListener(_cancelButton.action);

        // Pay check
        if (_buyButton != null && Singleton<Currency>.Instance.CanPayHardcurrency(_costs))
        {
            // Pay is enabled only when a buy action is given and the hard currency covers the
            // cost; otherwise the cost is still shown but the button cannot be pressed.
            Btn_Pay.onClick.RemoveAllListeners();
            Btn_Pay.onClick.AddListener(_buyButton.action);

            Label_Cost.text = _costs.ToString();
            Btn_Pay.interactable = true;
        }
        else
        {
            Label_Cost.text = _costs.ToString();
            Btn_Pay.interactable = false;
        }

        // Ad check
        if (_watchButton != null)
        {
            Btn_WatchAd.onClick.RemoveAllListeners();
            Btn_WatchAd.onClick.AddListener(_watchButton.action);

            Btn_WatchAd.interactable = true;
        }
        else
            Btn_WatchAd.interactable = false;


        _isOpen = true;
        // Killing the running fade first stops a quick close-then-open from ending on the old
        // target alpha.
        Background.DOKill();
        Background.DOFade(0.5f, 0.25f);

        uiAnimation.OpenUIPanel(MainPanel, 2000f);
        
    }

    public void ClosePanel()
    {
        canvasGroup.blocksRaycasts = false;
        _isOpen = false;
        Background.DOKill();
        Background.DOFade(0f, 0.25f);

        uiAnimation.CloseUIPanel(MainPanel, 2000f);

    }

}
