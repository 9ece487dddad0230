/*
 * Shows a smoothed frame time and frame rate in FPSText every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS_Custom : MonoBehaviour
{
    public Text FPSText;
    float deltaTime = 0.0f;

    void Update()
    {
        // Moving average: each frame moves the estimate 10% toward the new delta, e.g. 0.020 with
        // a 0.030 frame becomes 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        FPSText.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
    }
}
