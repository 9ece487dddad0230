/*
 * Spins its object around the Z axis each frame at speed degrees per second, optionally with a
 * random speed and direction chosen once in Start.
 */
using UnityEngine;

public class RotateFan : MonoBehaviour {

	public float speed = -40.0f;
    public float speedMax = -40.0f;
    public bool IsRandomDirection =false;
    public bool IsRandomSpeed =false;
    private bool IsAnimationStarted = true;
	// Use this for initialization
	void Start () {
        if (IsRandomSpeed)
        {
            speed = UnityEngine.Random.Range(speed, speedMax);
        }
        int direction = 1;
        if (IsRandomDirection)
        {
            // The int overload of Random.Range excludes its maximum, so direction is 0 or 1 with
            // even odds, and 1 flips the sign of the now positive speed.
            direction = UnityEngine.Random.Range(0, 2);
            speed = Mathf.Abs(speed);
        }
        // Without random direction, direction stays 1, so the set speed is always negated: -40
        // becomes 40.
        if(direction == 1)
        {
            speed = speed * -1f;
        }
	}
    public void AnimationStart()
    {
        IsAnimationStarted = true;
    }
	// Update is called once per frame
	void Update () {
        if (IsAnimationStarted)
        {
            transform.Rotate(new Vector3(0, 0, Time.deltaTime * speed));
        }
	}
}
