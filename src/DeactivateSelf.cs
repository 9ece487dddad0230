/*
 * Put on pooled objects (the hazards a Spawn_Hazard throws): once started, the object switches
 * itself off after the given time, so the spawner can use it again.
 */
using UnityEngine;

public class DeactivateSelf : MonoBehaviour
{
    public void Start_DeactivateAfterTime(float _time)
    {
        CancelInvoke("Deactivate");
        Invoke("Deactivate", _time);
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
