/*
 * Builds the end-of-level score screen. LoadFinalScore shows the win particles and caches the
 * GameManager and its active level data. It then computes the pickup, salto and total scores,
 * sizes the count-up steps and starts the FillScoreScreen coroutine. The coroutine formats the
 * saved level time, shows the chain multiplier and counts the total up in steps. These steps share
 * the score fields, so GetRef must run before CalculateScore, and CalculateScore before
 * SetScoreBar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class FinishLevelScreen : MonoBehaviour
{

    //All data needed to be updated for the ending screen

	[Header("Goals")]

	[Header("Scores")]
	public TextMeshProUGUI Pickup_Count;
	public TextMeshProUGUI Saltos_Count;
	public TextMeshProUGUI Time_Count;
	public TextMeshProUGUI Total_Count;
	public TextMeshProUGUI Total_Multipliers;

	[Header("PreviousScores")]
	public GameObject PreviousPanel;
	public TextMeshProUGUI Prev_Score;
	public TextMeshProUGUI Prev_Pickups;
	public TextMeshProUGUI Prev_Saltos;
	public TextMeshProUGUI Prev_Multiplier;
	public TextMeshProUGUI Prev_Time;
	public GameObject BestScore_Text;
	public GameObject BestTime_Text;
	bool HasNewHighScore = false;
	bool HasNewTimeScore = false;

	[Header("Reward")]
    public Text ObjectCollected_Header;
	public Image ObjectCollected;

    /// <summary>
    /// Seconds the whole count-up should last; SetScoreBar divides it into per-step delays.
    /// </summary>
    float fillTime = 2;
    /// <summary>
    /// Base increment for the count-up; SetScoreBar overwrites it with a value scaled to the total
    /// score.
    /// </summary>
    int AmountPerStep = 10;

	//---------------------------

	[Header("Points")]
    public float PickupPoint = 10;
    public float TimeDifferencePoints = 10;
    public float SaltoPoint = 10;

    //---------------------------
    [Header("Stars")]
	public Image StarsHolder;
    public Sprite Stars_0;
    public Sprite Stars_1;
    public Sprite Stars_2;
    public Sprite Stars_3;

    float Star1Position;
    float Star2Position;
    float Star3Position;

    float ChargeBarSize;

    LevelData activeLevelData;
    GameManager gm;

    float pointsToFill = 0;
    float maxStarsPossible;
    float fillcounter = 0;
    float fillTime_step;
    int starsReached = 0;
	float TotalScore = 0;
    float PickupScore = 0;
    float SaltoScore = 0;

	public ParticleSystem WinParticle;
	bool Star1Unlocked = false;
	bool Star2Unlocked = false;
	bool Star3Unlocked = false;

	//---------------------------

	public void LoadFinalScore()
	{
		WinParticle.gameObject.SetActive(true);
		// GetRef has to come first because every later step reads gm.
		GetRef();
		CalculateScore();
		SetPreviousScore();
		SetScoreBar();
		SaveLevelData();
		StartCoroutine("FillScoreScreen");
	}

	void GetRef()
    {
        gm = GameManager.gameManager;
        activeLevelData = gm.activeLevelData;
    }

    void SetPreviousScore()
	{
	}

    void CalculateScore()
    {
		PickupScore = gm.activeFlightData.LevelPickups * PickupPoint;
		SaltoScore = gm.activeFlightData.SaltosMade * SaltoPoint;
		// Base points are multiplied by completed chains plus one; for example 5 pickups and 3
		// saltos at 10 points each with one chain give (50 + 30) * 2 = 160.
		TotalScore = Mathf.RoundToInt((PickupScore + SaltoScore) * (gm.activeFlightData.ChainCompleted + 1));
    }

    void SaveLevelData()
    {
        if (gm.activeLevelDataSave == null)
            return;
    }

    void SetScoreBar()
    {
        if (gm.activeLevelData != null)
        {
        }       
        pointsToFill = TotalScore;


        // The step becomes one hundredth of the total, at least 1: a total of 5000 gives 50, and
        // 160 gives 1. The delay below then spreads the steps over fillTime, so 5000 takes 100
        // steps of 0.02 s. A total of 0 divides by zero here, but the fill loop then never runs.
        AmountPerStep = (int)(AmountPerStep * (TotalScore / 1000f));
        if (AmountPerStep < 1)
            AmountPerStep = 1;
        fillTime_step = fillTime / (TotalScore / (AmountPerStep));
    }

    void SetCollectedObject()
    {
        if (gm.activeLevelDataSave == null)
            return;

        CollectableObject co = FindObjectOfType<CollectableObject>();
        if (ObjectCollected)
        {
            ObjectCollected.gameObject.SetActive(false);
            ObjectCollected_Header.gameObject.SetActive(false);
        }

        // The reward shows only when the save marks the level finished and the scene holds a
        // CollectableObject with a collectable; otherwise both stay hidden by the step above.
        if (gm.activeLevelDataSave.LevelFinished == 1 && co && co.Collectable != null)
        {
            ObjectCollected_Header.gameObject.SetActive(true);
            ObjectCollected.gameObject.SetActive(true);
            ObjectCollected.sprite = co.Collectable.sprite;
        }
    }

    IEnumerator FillScoreScreen()
    {
        if (gm.activeLevelDataSave == null)
            yield break;
        SetNewScoreText();


        StarsHolder.rectTransform.localScale = new Vector3(1, 1, 1);

        // Splits LevelTime in seconds into minutes, seconds and milliseconds, so 83.4567 becomes
        // 01:23.456.
        string time = string.Format("{0:#00}:{1:00}.{2:000}",
            Mathf.Floor(gm.activeLevelDataSave.LevelTime / 60),
            (Mathf.Floor(gm.activeLevelDataSave.LevelTime) % 60),
            Mathf.Floor((gm.activeLevelDataSave.LevelTime*1000) % 1000)
        );
        Time_Count.text = time;
        Total_Multipliers.text = (gm.activeFlightData.ChainCompleted + 1).ToString();
		while (fillcounter < pointsToFill)
        {
            fillcounter += AmountPerStep;

			// The pickup line is written while the count is below the pickup share, and the next
			// branch catches the one step that crosses it; the salto branches repeat this for the
			// following share.
			if (fillcounter < PickupScore)
            {
				Pickup_Count.text = gm.activeFlightData.LevelPickups + " * " +PickupPoint;
			}
            else if (fillcounter <= PickupScore + AmountPerStep)
            {
				// Backup to receive the correct value
				Pickup_Count.text = gm.activeFlightData.LevelPickups + " * " + PickupPoint;
            }
            else if (fillcounter < (PickupScore + SaltoScore))
            {
                Saltos_Count.text = gm.activeFlightData.SaltosMade + " * " + SaltoPoint;
            }
            else if (fillcounter <= (PickupScore + SaltoScore + AmountPerStep))
            {
                // Backup to receive the correct value
                Saltos_Count.text = gm.activeFlightData.SaltosMade + " * " + SaltoPoint;
            }

            // Once the next step would reach or pass the target, the exact TotalScore is shown, so
            // a step that does not divide the total still ends on the right number: with 2050 and
            // steps of 20, the count at 2040 already shows 2050.
            if (fillcounter + AmountPerStep < pointsToFill)
            {
                Total_Count.text = "" + fillcounter;
            }
            else
            {
				Total_Count.text = "" + TotalScore;
			}

			yield return new WaitForSeconds(fillTime_step);
        }

        StarsHolder.rectTransform.localScale = new Vector3(1, 1, 1);
    }

    void SetNewScoreText()
    {
        // Each best label is shown with a DOTween punch scale when its flag is set, and hidden
        // otherwise.
        if (HasNewHighScore)
        {
            BestScore_Text.SetActive(true);
            BestScore_Text.transform.DOPunchScale(new Vector3(2,2,2), 0.25f, 10, 1);
        }
        else
        {
            BestScore_Text.SetActive(false);
        }

        if (HasNewTimeScore)
        {
            BestTime_Text.SetActive(true);
            BestTime_Text.transform.DOPunchScale(new Vector3(2,2,2), 0.25f, 10, 1);
        }
        else
        {
            BestTime_Text.SetActive(false);
        }
    }
}
