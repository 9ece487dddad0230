/*
 * Covers the screen with an overlay in ScreenFillColor, matches the camera background to it, then
 * fades the overlay out.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;

public class StartCamera : MonoBehaviour
{
    public ProCamera2DTransitionsFX cameraFX;
    public UnityEngine.UI.Image BlackOverlay;
    public Color ScreenFillColor;
    
    // Use this for initialization
    void Awake ()
    {
        BlackOverlay.gameObject.SetActive(true);
        BlackOverlay.color = ScreenFillColor;
    }

    void Start()
    {
        Camera.main.backgroundColor = ScreenFillColor;
        // Invoke delays use scaled time, so resetting the scale to 1 first keeps the 0.35 s fade
        // from stalling at scale 0.
        Time.timeScale = 1;
        Invoke("FadeOut", 0.35f);
    }

    public void FadeOut()
    {
        // DOFade tweens only the image's alpha over one second; FadeIn reverses it.
        BlackOverlay.DOFade(0, 1);
    }

    public void FadeIn()
    {
        BlackOverlay.DOFade(1, 1);
    }

}
