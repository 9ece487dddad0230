/*
 * Draws an arrow in the scene view: a line from pos along direction with a two-stroke head at its
 * end. Trigger_Bounce and GP_ToxicBubble use it to show their push direction and path.
 */
using UnityEngine;

public static class DrawArrow
{
    public static void ForGizmo(Vector3 pos, Vector3 direction, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f)
    {
        Gizmos.DrawRay(pos, direction);

        Vector3 back = -direction.normalized * arrowHeadLength;
        Gizmos.DrawRay(pos + direction, Quaternion.Euler(0, 0, arrowHeadAngle) * back);
        Gizmos.DrawRay(pos + direction, Quaternion.Euler(0, 0, -arrowHeadAngle) * back);
    }
}
