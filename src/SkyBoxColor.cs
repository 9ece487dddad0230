/*
 * Drives the scene's ambient sky color from the distance the GameManager reports. At load it
 * forces the color to black, waits, then fades to the first level's ambient color. After that,
 * each frame blends between the current level's ambient color and the next level's across a
 * transition band. Settings come from DefaultSky unless LoadSkySettings supplies others, and the
 * skybox material is captured at that point.
 */
using UnityEngine;

public class SkyBoxColor : MonoBehaviour
{
    public SkyColorSettings DefaultSky;
    SkyColorSettings SkySettings;
    Material skybox;

    int currentLevel;
    Color CurrentColor_top;
    Color CurrentColor_bottom;

    bool LoadFirstStart = false; //The first time we start the level, we need to animate from black

    private float step;
    private float pauseStep;

    /// <summary>
    /// With both fixed at one second, the opening waits 1 s and then lerps from black to level 0
    /// over 1 s.
    /// </summary>
    float transitionTime = 1;
    float pauseTime = 1;


    private void Awake()
    {
        //Load default colors
        RenderSettings.ambientSkyColor = Color.black;

        // Awake and Start fall back to DefaultSky only while nothing is loaded, so settings passed
        // to LoadSkySettings earlier are kept.
        if (SkySettings == null)
        {
            LoadSkySettings(DefaultSky);
        }
    }

    void Start()
    {
        if (SkySettings == null)
        {
            LoadSkySettings(DefaultSky);
        }
    }

    public void LoadSkySettings(SkyColorSettings skyColors)
    {
        SkySettings = skyColors;
        skybox = RenderSettings.skybox;
    }

    /// <summary>
    /// With levelEnd_Distance 100 and levelTransition_Distance 50, a distance of 125 gives percent
    /// 0.5, halfway to the next ambient color. At 150 or more, currentLevel advances by one per
    /// frame, and later blending uses the next level's end distance. On the last level nothing
    /// changes.
    /// </summary>
    void UpdateLevels()
    {
        float distance = GameManager.gameManager.DistanceReached;

        //First we need to check if we arn't on the last level already

        if (currentLevel + 1 < SkySettings.SkyLevels.Count)
        {
            //Now check if we need to start the transistion
            if (distance > SkySettings.SkyLevels[currentLevel].levelEnd_Distance)
            {

                //Check if we havent fully transistioned to the new level yet
                if (distance < SkySettings.SkyLevels[currentLevel].levelEnd_Distance + SkySettings.SkyLevels[currentLevel].levelTransition_Distance)
                {
                    //Calculate percentage done
                    float percent = (distance - SkySettings.SkyLevels[currentLevel].levelEnd_Distance) / SkySettings.SkyLevels[currentLevel].levelTransition_Distance;
                    RenderSettings.ambientSkyColor = Color.Lerp(SkySettings.SkyLevels[currentLevel].levelAmbient_Color, SkySettings.SkyLevels[currentLevel + 1].levelAmbient_Color, percent);
                }
                else
                {
                    currentLevel++;
                }
            }
        }
    }

    void Update()
    {
        if (LoadFirstStart)
        {
            UpdateLevels();
        }
        else
        {
                pauseStep += Time.deltaTime;
                if (pauseStep < pauseTime)
                    return;

           

            step += Time.deltaTime;
            RenderSettings.ambientSkyColor = Color.Lerp(Color.black, SkySettings.SkyLevels[0].levelAmbient_Color, step / transitionTime);

            if (step >= transitionTime)
            {
                RenderSettings.ambientSkyColor = SkySettings.SkyLevels[0].levelAmbient_Color;
                // From the next frame on, Update hands control to UpdateLevels.
                LoadFirstStart = true;
            }
        }
    }

    /// <summary>
    /// Lerps the top color, keeps the result in CurrentColor_top and writes it into the skybox
    /// material. This needs skybox to be set by LoadSkySettings first.
    /// </summary>
    void SetColor_top(Color oldColor_top, Color newColor_top, float percentage)
    {
        CurrentColor_top = Color.Lerp(oldColor_top, newColor_top, percentage);
        skybox.SetColor("_SkyColor1", CurrentColor_top);
    }

    void SetColor_bottom(Color oldColor_bottom, Color newColor_bottom, float percentage)
    {
        CurrentColor_bottom = Color.Lerp(oldColor_bottom, newColor_bottom, percentage);
        skybox.SetColor("_SkyColor2", CurrentColor_bottom);
    }




}

/// <summary>
/// One sky band. UpdateLevels reads levelAmbient_Color, and it treats levelTransition_Distance as
/// the stretch after levelEnd_Distance over which it blends into the next entry.
/// </summary>
[System.Serializable]
public class SkyColorLevel
{
    public Color levelColor_top;
    public Color levelColor_bottom;
    public Color levelAmbient_Color;
    public float levelEnd_Distance;
    public float levelTransition_Distance;
}

[System.Serializable]
public class SkyColorSettings
{
    public System.Collections.Generic.List<SkyColorLevel> SkyLevels;
}
