/*
 * Shows one quest information bar: a message line plus either a reward box or a progress box,
 * painted in one of two color schemes. The two schemes swap yellow and dark blue between the back
 * panel and its boxes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_QuestInformationBar : MonoBehaviour
{
    [Header("Generic")]
    public Image BackPanel;
    public Image Icon;
    public Color yellow;
    public Color darkBlue;
    public TextMeshProUGUI textField;


    [Header("Reward")]
    public Image RewardBack;
    public TextMeshProUGUI rewardText;



    [Header("Progress")]
    public Image ProgressBack;
    public TextMeshProUGUI progressText;

    Color baseColor = Color.white;

    public void ShowStarted(Sprite _icon, Color _c)
    {
        RewardBack.gameObject.SetActive(false);
        ProgressBack.gameObject.SetActive(true);
        SetColors(false);
    }
    public void ShowComplete(Sprite _icon, Color _c)
    {
        RewardBack.gameObject.SetActive(false);
        ProgressBack.gameObject.SetActive(true);
        SetColors(false);
    }
    public void ShowCancelled(Sprite _icon, Color _c)
    {
        RewardBack.gameObject.SetActive(false);
        ProgressBack.gameObject.SetActive(true);
        SetColors(false);
    }

    /// <summary>
    /// Only this variant shows the reward box. Every other Show method shows the progress box
    /// instead.
    /// </summary>
    public void ShowReward(Sprite _icon, Color _c)
    {
        RewardBack.gameObject.SetActive(true);
        ProgressBack.gameObject.SetActive(false);
        SetColors(false);
    }
    /// <summary>
    /// This is the only variant that uses the dark scheme.
    /// </summary>
    public void ShowProgress(Sprite _icon, Color _c)
    {
        RewardBack.gameObject.SetActive(false);
        ProgressBack.gameObject.SetActive(true);
        SetColors(true);
    }

    public void SetText (string msg)
    {
        textField.text = msg;
    }
    public void SetCount(string msg)
    {
        progressText.text = msg;
    }
    public void SetReward(string msg)
    {
        rewardText.text = msg;
    }

    /// <summary>
    /// Each box takes the opposite color to the panel, and each label the opposite color to its
    /// box. With dark set to true, the panel is dark blue with yellow text, and both boxes are
    /// yellow with dark blue numbers. With false, every pair is reversed.
    /// </summary>
    public void SetColors(bool dark)
    {
        if (dark)
        {
            BackPanel.color = darkBlue;

            textField.color = yellow;

            RewardBack.color = yellow;
            rewardText.color = darkBlue;

            ProgressBack.color = yellow;
            progressText.color = darkBlue;
        }
        else
        {
            BackPanel.color = yellow;

            textField.color = darkBlue;

            RewardBack.color = darkBlue;
            rewardText.color = yellow;

            ProgressBack.color = darkBlue;
            progressText.color = yellow;
        }
    }
}
