/*
 * The level's storm. IncreaseStorm brings the rain and darkens the sky shade, DecreaseStorm
 * clears them; _instant applies the change at once, else it fades over StormFadeTime.
 * SetLightning starts or stops the lightning flashes, one every LightningInterval seconds.
 * ignoreLighting (set by a StormTrigger that brings its own light settings) leaves the sky shade
 * as it is.
 */
using System.Collections;
using UnityEngine;

public class Thunderstorm : MonoBehaviour
{
    public GameObject rain;
    public SpriteRenderer skyShade;
    public float MaxShade = 0.6f;
    public float StormFadeTime = 3f;
    public GameObject lightningFlash;
    public float LightningInterval = 4f;
    public float FlashDuration = 0.15f;
    public bool ignoreLighting;

    /// <summary>
    /// 0 clear .. 1 full storm.
    /// </summary>
    public float StormStrength;
    public bool IsStormy;
    public bool IsLightning;

    Coroutine _flashes;

    void Awake()
    {
        rain.SetActive(false);
        lightningFlash.SetActive(false);
    }

    public void IncreaseStorm(bool _instant)
    {
        SetStorm(true, _instant);
    }

    public void DecreaseStorm(bool _instant)
    {
        SetStorm(false, _instant);
    }

    public void SetLightning(bool _on)
    {
        IsLightning = _on;
        if (_flashes != null)
            StopCoroutine(_flashes);
        _flashes = _on ? StartCoroutine(Flashes()) : null;
        lightningFlash.SetActive(false);
    }

    void SetStorm(bool _on, bool _instant)
    {
        IsStormy = _on;
        if (_on)
            rain.SetActive(true);
        if (_instant)
            StormStrength = _on ? 1f : 0f;
        Apply();
    }

    void Update()
    {
        float target = IsStormy ? 1f : 0f;
        if (StormStrength != target)
        {
            StormStrength = Mathf.MoveTowards(StormStrength, target, Time.deltaTime / StormFadeTime);
            Apply();
        }
    }

    void Apply()
    {
        if (!ignoreLighting)
        {
            Color shade = skyShade.color;
            shade.a = StormStrength * MaxShade;
            skyShade.color = shade;
        }

        if (!IsStormy && StormStrength <= 0f)
            rain.SetActive(false);
    }

    IEnumerator Flashes()
    {
        while (true)
        {
            yield return new WaitForSeconds(LightningInterval);
            lightningFlash.SetActive(true);
            yield return new WaitForSeconds(FlashDuration);
            lightningFlash.SetActive(false);
        }
    }
}
