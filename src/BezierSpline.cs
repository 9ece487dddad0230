/*
 * A path of cubic Bezier curves joined end to end: points holds the start point and then three
 * points for each curve (two handles and the end). GetPoint and GetDirection take t from 0 (start)
 * to 1 (end) over the whole path and answer in world space. With Loop on, the last curve ends at
 * the first point, so walkers and decorators treat the path as closed.
 */
using UnityEngine;

public class BezierSpline : MonoBehaviour
{
    public Vector3[] points = { new Vector3(1f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(3f, 0f, 0f), new Vector3(4f, 0f, 0f) };

    public bool Loop;

    public int CurveCount
    {
        get { return (points.Length - 1) / 3; }
    }

    public Vector3 GetPoint(float t)
    {
        int i = CurveStart(ref t);
        float u = 1f - t;
        Vector3 p = u * u * u * points[i] + 3f * u * u * t * points[i + 1] + 3f * u * t * t * points[i + 2] + t * t * t * EndPoint(i);
        return transform.TransformPoint(p);
    }

    public Vector3 GetVelocity(float t)
    {
        int i = CurveStart(ref t);
        float u = 1f - t;
        Vector3 d = 3f * u * u * (points[i + 1] - points[i]) + 6f * u * t * (points[i + 2] - points[i + 1]) + 3f * t * t * (EndPoint(i) - points[i + 2]);
        return transform.TransformPoint(d) - transform.position;
    }

    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    //turns t over the whole path into t on one curve, returns the index of that curve's first point
    int CurveStart(ref float t)
    {
        if (t >= 1f)
        {
            t = 1f;
            return points.Length - 4;
        }

        t = Mathf.Clamp01(t) * CurveCount;
        int i = (int)t;
        t -= i;
        return i * 3;
    }

    Vector3 EndPoint(int i)
    {
        return (Loop && i + 3 == points.Length - 1) ? points[0] : points[i + 3];
    }
}
