/*
 * Cycles the camera background and the ambient light through four phases. Each phase lasts
 * Color_Switch_Distance seconds of summed deltaTime, and within it the color is lerped from the
 * phase color toward the next phase's color. SkyObjects turns a quarter turn per phase. The static
 * TimeOfDay exposes the current phase name to other code.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkyColor : MonoBehaviour
{

    public Color Color_start;
    public Color Color_mid;
    public Color Color_end;
    public Color Color_end2;

    Color Color_Cur;

    private float timer;

    Color Switch_Color = Color.white;
    public float Color_Switch_Distance = 100;

    /// <summary>
    /// The cycle starts in phase 1, "Day".
    /// </summary>
    int colorStep = 1;
    public GameObject SkyObjects;

    public GameObject Sky;

    public static string TimeOfDay;

    void Update()
    {
        AdjustAmbientColor();
    }


    public void AdjustAmbientColor()
    {
        // show timer by distance left

        if (timer < Color_Switch_Distance)
        {
            // The timer can overshoot the limit by one frame's deltaTime before the reset, so
            // rotPercent may briefly exceed 1.
            timer += Time.deltaTime;
        }
        else
        {
            colorStep++;
            timer = 0f;
            if (colorStep > 3)
            {
                // After Night (3) the step wraps to Morning (0), which blends from Color_end2 back
                // to Color_start.
                colorStep = 0;
            }
        }

        switch (colorStep)
        {
            case 0:
                TimeOfDay = "Morning";
                Color_Cur = Color_end2;
                Switch_Color = Color_start;
                break;
            case 1:
                TimeOfDay = "Day";
                Color_Cur = Color_start;
                Switch_Color = Color_mid;
                break;
            case 2:
                TimeOfDay = "Evening";
                Color_Cur = Color_mid;
                Switch_Color = Color_end;
                break;
            case 3:
                TimeOfDay = "Night";
                Color_Cur = Color_end;
                Switch_Color = Color_end2;
                break;
            default:
                break;
        }

        // For example, with a distance of 100 and a timer of 25 in phase 2, the color is 25% of
        // the way from Color_mid to Color_end.
        float rotPercent = timer / Color_Switch_Distance;
        Color Blended = Color.Lerp(Color_Cur, Switch_Color, rotPercent);

        Camera.main.backgroundColor = Blended;

        RotateSky(rotPercent, colorStep);
        RenderSettings.ambientLight = Blended;
    }

    private void PositionSky(Vector3 pos)
    {
        Sky.transform.position = new Vector3(pos.x, Sky.transform.position.y, Sky.transform.position.z);
    }

    private void RotateSky(float RotationAmount, int colorStep)
    {
        float angle = 90f * RotationAmount;
        Quaternion r = Quaternion.identity;
        // For example, phase 1 at 50% gives an angle of 45, so z = -90 - 45 - 90 = -225 degrees.
        r.eulerAngles = new Vector3(0f, 0f, -(colorStep * 90) + -angle - 90f);
        SkyObjects.transform.localRotation = r;
    }

}
