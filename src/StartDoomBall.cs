/*
 * Each frame shows the player's distance ahead of a threat, and plays a DOTween path tween a
 * single time once the game manager reports that the runner has started.
 */
using UnityEngine;

using TMPro;
using DG.Tweening;

public class StartDoomBall : MonoBehaviour
{
    public string GameWarning = "Incoming water!";
    private DOTweenPath path;
    private bool didStart;
    private TextMeshProUGUI distanceCounter;
    private float DistanceFromThreat;
    private Collider2D Threat;

	// Use this for initialization
	void Start () {

    }

    void SetWarning()
    {
        GameManager.gameManager.gameUI.EnableGameText(GameWarning, 3);
    }

    /// <summary>
    /// Measures from the threat's right edge: a player at x 50 and a threat centered at 30 with
    /// half-width 5 give 15.
    /// </summary>
    float GetDistanceFromThreat()
    {
        return GameManager.gameManager.localCharacter.transform.position.x - (Threat.transform.position.x + Threat.bounds.extents.x);
    }
    // Update is called once per frame
    void Update () {
        DistanceFromThreat = GetDistanceFromThreat();
        // Rounded to a whole number before it is displayed.
        DistanceFromThreat = Mathf.Round(DistanceFromThreat);
        distanceCounter.text = "" + DistanceFromThreat;
        // didStart keeps the tween from being restarted on later frames.
        if (GameManager.gameManager.RunnerStart && didStart == false)
        {
            didStart = true;
            path.tween.Play();
        }

    }
}
