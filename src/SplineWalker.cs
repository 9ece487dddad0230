/*
 * Moves this object along a BezierSpline, advancing progress from 0 to 1 over duration seconds and
 * handling the end by mode. When lookForward is set, it also faces the spline's direction.
 */
using UnityEngine;

public class SplineWalker : MonoBehaviour
{
    public BezierSpline spline;

    public float duration;

    public bool lookForward;

    public SplineWalkerMode mode;

    float progress;
    bool goingForward = true;


    // Update is called once per frame
    void Update ()
    {
        if (goingForward)
        {
            progress += Time.deltaTime / duration;
            // Once clamps at 1. Loop wraps, so 1.02 becomes 0.02. Any other mode reflects, so 1.02
            // becomes 0.98, then walks back until progress drops below 0 and reflects forward
            // again.
            if (progress > 1f)
            {
                if (mode == SplineWalkerMode.Once)
                {
                    progress = 1f;
                }
                else if (mode == SplineWalkerMode.Loop)
                {
                    progress -= 1f;
                }
                else
                {
                    progress = 2f - progress;
                    goingForward = false;
                }
            }
        }
        else
        {
            progress -= Time.deltaTime / duration;
            if (progress < 0f)
            {
                progress = -progress;
                goingForward = true;
            }
        }

        Vector3 position = spline.GetPoint(progress);

        transform.localPosition = position;

        if (lookForward)
        {

            transform.LookAt(position + spline.GetDirection(progress));
        }
            
    }
}
