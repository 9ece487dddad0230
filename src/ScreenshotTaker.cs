/*
 * Saves a screenshot into a Screenshots folder each time the space key is released, scaled up by
 * sizeMultiplyer.
 */
using UnityEngine;

public class ScreenshotTaker : MonoBehaviour
{
    private int _screenshotNr = 0;
    public int series = 0;
    public int sizeMultiplyer = 4;
    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Space))
        {
            // The counter rises before capture, so with series 0 the first file is
            // Screenshot0_screenshotNr_1.png, then _2, and so on.
            _screenshotNr = _screenshotNr + 1;
            Application.CaptureScreenshot("Screenshots/Screenshot" + series + "_screenshotNr_" + _screenshotNr + ".png", sizeMultiplyer);// filename, size multiplier
        }
    }
}
