/*
 * Each LateUpdate, moves the main camera's z toward a target picked from the local character's
 * speed and smooths the change over time.
 */
using UnityEngine;

public class SpeedZoom : MonoBehaviour
{
    float startZ;
    public float currentZ;

    public float maxZoomOut = 15;
    public float maxZoomIn = 5;
    public float maxSpeed = 5000;
    public float minSpeed;
    float smoothTime = 1;

    float refVelocity;

    void Awake () {
        startZ = Camera.main.transform.position.z;
    }

    void GetVelocityPoint()
    {
        currentZ = Camera.main.transform.position.z;
        float velocity = GameManager.gameManager.localCharacter.RB2d.velocity.sqrMagnitude;
        // Compares squared speed with maxSpeed. For example, sqrMagnitude 2500 with maxSpeed 5000
        // gives 0.5, so the target is startZ - 5, halfway between startZ - 15 at rest and startZ +
        // 5 at full speed.
        float velocityPercent = Mathf.Clamp(velocity / maxSpeed, 0, 1) ;
        float zoomOutPoint = Mathf.Lerp(startZ- maxZoomOut, startZ + maxZoomIn, velocityPercent);
        currentZ = Mathf.SmoothDamp(currentZ, zoomOutPoint, ref refVelocity, smoothTime);

        Camera.main.transform.transform.position = new Vector3(Camera.main.transform.transform.position.x , Camera.main.transform.transform.position.y , currentZ);

    }


    private void LateUpdate()
    {
        GetVelocityPoint();
    }
}
