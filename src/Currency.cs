/*
 * Shows and changes the player's soft and hard currency. Hard currency changes directly in
 * SaveLoad and is saved on every change. Soft currency keeps a displayed total, _tempSoftCurrency,
 * that AddSoftCurrency raises without saving; the next soft payment writes that total into
 * SaveLoad, subtracts and saves. The Buy More button only raises OnClicked for listeners, and the
 * counters shake through DOTween whenever currency is added.
 */
using UnityEngine.UI;
using UnityEngine;

using TMPro;
using DG.Tweening;

/* Current currency handling
 */
public class Currency : Singleton<Currency>{

    public TextMeshProUGUI softCurrency_display;
    public TextMeshProUGUI hardCurrency_display;

    public Button BuyMore;

    /// <summary>
    /// The soft total as shown on screen; it can run ahead of SaveLoad.SoftCurrency until a payment
    /// stores it.
    /// </summary>
    private int _tempSoftCurrency;
    public delegate void ClickAction();
    public event ClickAction OnClicked;
    /// <summary>
    /// Reads the stored value, so it leaves out soft currency added since the last payment.
    /// </summary>
    public int Softcurreny_Amount
    {
        get {return SaveLoad.SoftCurrency;  }
    }

    public int Hardcurreny_Amount
    {
        get { return SaveLoad.HardCurrency; }
    }

    /// <summary>
    /// Counters show 0 until Start, and currency is loaded here so Start can read it.
    /// </summary>
    void Awake()
    {
        softCurrency_display.text = "0";
        hardCurrency_display.text = "0";

        SaveLoad.LoadCurrency();
    }

    void Start ()
    {
        _tempSoftCurrency = SaveLoad.SoftCurrency;

        BuyMore.onClick.AddListener(() =>
        {
            if (OnClicked != null)
            {
                OnClicked();
            }
        });

        UpdateText();
        // Refreshes the counters again one second later.
        this.Invoke("UpdateText", 1f);
	}

    /* True currency handling
     */
    public bool PaySoftCurrency(int _amount )
    {
        if (CanPaySoftcurrency(_amount))
        {
            SubstractSoftCurrency(_amount);
            UpdateText();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks the displayed total, not the stored one; paying exactly the amount held is allowed.
    /// </summary>
    public bool CanPaySoftcurrency(int _amount)
    {
        if (_amount > _tempSoftCurrency)
        {
            return false;
        }
        return true;
    }

    void SubstractSoftCurrency(int _amount)
    {
        // Stores pending additions first: with 100 stored, 130 shown and a payment of 50, both
        // values become 80.
        SaveLoad.SoftCurrency = _tempSoftCurrency;
        SaveLoad.SoftCurrency -= _amount;
        if (SaveLoad.SoftCurrency < 0)
        {
            SaveLoad.SoftCurrency = 0;
        }
        SaveLoad.SaveCurrency();
        _tempSoftCurrency = SaveLoad.SoftCurrency;
    }

    public bool PayHardCurrency(int _amount)
    {
        if (CanPayHardcurrency(_amount))
        {
            SubstractHardCurrency(_amount);
            UpdateText();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike the soft check, this compares against the stored hard currency.
    /// </summary>
    public bool CanPayHardcurrency(int _amount)
    {
        if (_amount > SaveLoad.HardCurrency)
        {
            return false;
        }
        return true;
    }

    void SubstractHardCurrency(int _amount)
    {
        SaveLoad.HardCurrency -= _amount;
        if (SaveLoad.HardCurrency < 0)
        {
            SaveLoad.HardCurrency = 0;
        }
        SaveLoad.SaveCurrency();
    }
    /* End true currency handling
     */

    /* CurrencyText Updater 
     */
    public void UpdateText()
    {
        softCurrency_display.text = _tempSoftCurrency.ToString();
        hardCurrency_display.text = SaveLoad.HardCurrency.ToString();
    }

    /// <summary>
    /// DOKill(true) completes any running shake first so scales do not stack, then starts a 0.25 s
    /// shake of strength 0.5. Only the displayed total grows; nothing is saved here.
    /// </summary>
    public void AddSoftCurrency(int _amount)
    {
        _tempSoftCurrency += _amount;
        softCurrency_display.transform.DOKill(true);
        softCurrency_display.rectTransform.DOShakeScale(0.25f,0.5f,2,90,true);
        UpdateText();
    }

    /// <summary>
    /// Unlike soft currency, hard currency is added to storage and saved at once.
    /// </summary>
    public void AddHardCurrency(int _amount)
    {
        hardCurrency_display.transform.DOKill(true);
        hardCurrency_display.rectTransform.DOShakeScale(0.5f, 0.5f, 2, 90, true);
        SaveLoad.HardCurrency += _amount;
        UpdateText();
        SaveLoad.SaveCurrency();
    }
}
