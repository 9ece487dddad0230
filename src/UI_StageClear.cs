/*
 * Shows the end-of-stage panel and fills its six content rows with the stage reward and bonus
 * values. One button then switches between that view and a totals view. LoadContentPanel must run
 * first, because it caches the button label that both views write to, and then it calls
 * LoadTotals and credits the screws through Currency. LoadTotals recomputes the screw and battery
 * counters from the inspector values and GameManager's finished quest count. LoadRewards only
 * reads those counters, so it depends on LoadTotals having run, while ClosePanel hides the panel
 * and its navigation buttons.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;  
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

public class UI_StageClear : MonoBehaviour
{
    [Header("ContentElemtns")]
    public UI_EndContentElement e_1;
    public UI_EndContentElement e_2;
    public UI_EndContentElement e_3;
    public UI_EndContentElement e_4;
    public UI_EndContentElement e_5;
    public UI_EndContentElement e_6;

    [Header("Main")]
    public CanvasGroup mainPanel;
    public TextMeshProUGUI StageName;
    public TextMeshProUGUI subHeader;
    public Button Nextbutton;
    TextMeshProUGUI buttonText;

    public Button Home;
    public Button LevelSelect;
    public Button NextStage;

    [Header("Images")]
    public Sprite ScrewIcons;
    public Sprite BatteryIcon;

    [Header("strings rewards")]
    public string StageClear = "Stage Clear";
    public string QuestBonus = "Quest Bonus";
    public string StageBonus = "Stage Bonus";
    public string DailyBonus = "DailyBonus";

    [Header("strings totals")]
    public string ScrewRewards = "Screw Rewards";
    public string BatteryRewards = "Battery Rewards";
    public string Multiplyers = "Multiplyers";
    public string TotalScrews = "Total Screws";
    public string TotalBatteries = "Totaly Battteries";

    [Header("strings headers")]
    public string SubHeaderRewards = "Rewards";
    public string SubHeaderTotals = "Totals";

    [Header("strings buttons")]
    public string ButtonRewardsText = "Rewards";
    public string ButtonTotalsText = "Totals";

    /// <summary>
    /// These counters are filled by LoadTotals and read by LoadRewards, and they stay zero until
    /// LoadTotals has run.
    /// </summary>
    int Count_TotalScrewsRewards = 0;
    int Count_TotalMutliplyers = 0;
    int count_TotalScrews = 0;

    int Count_TotalBatteryRewards = 0;
    int Count_TotalBatteries = 0;

    public int EndLevelReward = 25;
    public int EndLevelMutliplyer = 1;
    public int DailyBonusAmount = 2;

    public void LoadContentPanel() 
    {
        Home.gameObject.SetActive(true);
        LevelSelect.gameObject.SetActive(false);
        NextStage.gameObject.SetActive(true);

        mainPanel.gameObject.SetActive(true);
        mainPanel.alpha = 1f;

        // The label is cached here because LoadTotals and LoadRewards both write to it, and either
        // would hit a null reference if it ran before this line.
        buttonText = Nextbutton.GetComponentInChildren<TextMeshProUGUI>();

        StageName.text = GameManager.gameManager.activeLevelData.Name;

        LoadTotals();
        // Only the screw total goes to soft currency, once; the battery counters are only displayed.
        Singleton<Currency>.Instance.AddSoftCurrency(count_TotalScrews);

    }

    void LoadTotals()
    {
        subHeader.text = SubHeaderTotals;

        e_1.loadContent(StageClear, "X" + EndLevelReward.ToString(), ScrewIcons, true);
        e_2.loadContent(QuestBonus, GameManager.gameManager.QuestsFinished.ToString(), null, true);
        // Only five values are shown in this view, so the third and sixth rows are hidden;
        // LoadRewards shows the sixth again but keeps the third hidden.
        e_3.SetActive(false);
        e_4.loadContent(StageBonus, "X" + EndLevelMutliplyer.ToString(), null, true);
        e_5.loadContent(DailyBonus, DailyBonusAmount.ToString(), BatteryIcon, true);
        e_6.SetActive(false);

        // The counters are reset before summing so that running this view again does not add onto
        // the earlier values.
        Count_TotalScrewsRewards =  0;
        Count_TotalMutliplyers = 0;
        count_TotalScrews = 0;

        Count_TotalBatteryRewards = 0;
        Count_TotalBatteries = 0;

        Count_TotalScrewsRewards += EndLevelReward ;
        // The finished quest count and the stage multiplier add into one multiplier, which then
        // scales the base reward.
        Count_TotalMutliplyers += GameManager.gameManager.QuestsFinished;
        Count_TotalMutliplyers += EndLevelMutliplyer;
        Count_TotalBatteryRewards += DailyBonusAmount;

        // For example, 25 screws with 2 quests finished and a multiplier of 1 gives 25 × (2 + 1) =
        // 75, and with no quests finished it stays 25 × 1 = 25.
        count_TotalScrews = Count_TotalScrewsRewards * Count_TotalMutliplyers;

        buttonText.text = ButtonRewardsText;  

        // Clearing the listeners first leaves exactly one, so a click switches to a single view
        // instead of running every handler added by earlier switches.
        Nextbutton.onClick.RemoveAllListeners();
        Nextbutton.onClick.AddListener(() => { LoadRewards(); });    
        
    }

    void LoadRewards()
    {
        subHeader.text = SubHeaderRewards;
        // Every value here comes from the counters computed by LoadTotals, so this view neither
        // recalculates nor credits anything.
        e_1.loadContent(ScrewRewards, Count_TotalScrewsRewards.ToString(), ScrewIcons, false);
        e_2.loadContent(Multiplyers, Count_TotalMutliplyers.ToString(), null, false);
        e_3.SetActive(false);
        e_4.loadContent(TotalScrews, count_TotalScrews.ToString(), ScrewIcons, false);

        e_5.loadContent(BatteryRewards, Count_TotalBatteryRewards.ToString(), BatteryIcon, false);
        e_6.loadContent(TotalBatteries, Count_TotalBatteryRewards.ToString(), BatteryIcon, false);


        buttonText.text = ButtonTotalsText;

         Nextbutton.onClick.RemoveAllListeners();
         Nextbutton.onClick.AddListener(() => { LoadTotals(); });   

    }



     public void ClosePanel()
    {

        // LevelSelect is hidden both when the panel opens and when it closes.
        Home.gameObject.SetActive(false);
        LevelSelect.gameObject.SetActive(false);
        NextStage.gameObject.SetActive(false);
        
        mainPanel.gameObject.SetActive(false);

    }

}
