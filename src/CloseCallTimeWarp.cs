/*
 * Slows the game while the player is near an obstacle, by scaling Time.timeScale with the distance
 * to the obstacle that was touched. Entering an obstacle trigger stores it and starts tracking.
 * Each frame the distance divided by 8 is clamped to 0.25–1 and used as the time scale. Once the
 * scale reaches 1, time is restored and tracking stops.
 */
using UnityEngine;
using DG.Tweening;

public class CloseCallTimeWarp : MonoBehaviour {

    public float duration = 1f;
    public float startAmount = 0.5f;
    private float timeNormal = 1f;


    private float timeTarget = 0f;
    private float timeCurrent = 0f;
    private float timeCounter = 0;
    private float step = 0;

    private bool isActive = false;
    private float distance;
    private GameObject ActiveObject;
    private float newTimeScale;

    //Slowed down the game when you get near an obstacle
    void OnTriggerEnter2D(Collider2D coll) {
        if(coll.CompareTag("Obstacle") && !isActive) {
            ActiveObject = coll.gameObject;
            // TimeReset clears isActive, so the flag has to be set after this call.
            TimeReset();
            isActive = true;
        }
       
    }

    void Update() {

        if (isActive) {
            // A destroyed obstacle counts as 8 units away, which yields a scale of 1 and ends the
            // slowdown.
            distance = ActiveObject ? Vector3.Distance(transform.position, ActiveObject.transform.position) : 8f;
            // For example, a distance of 4 gives 0.5, and a distance of 1 gives 0.125, which the
            // clamp raises to 0.25.
            newTimeScale = distance / 8f;
            newTimeScale = Mathf.Clamp(newTimeScale, 0.25f, 1f);
            Time.timeScale = newTimeScale;

            if (newTimeScale == 1f) {
                isActive = false;

                TimeReset();
            }
        }
    }

    void TimeReset() {

        StopAllCoroutines();
        Time.timeScale = 1f;
        isActive = false;
    }

}
