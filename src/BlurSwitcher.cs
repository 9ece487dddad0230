/*
 * Sits on the main camera and switches its blur image effects: on behind the end screens, off
 * while playing.
 */
using UnityEngine;

public class BlurSwitcher : MonoBehaviour
{
    public Behaviour[] blurEffects;

    public bool IsBlurred { get; private set; }

    public void EnableBlur()
    {
        SetBlur(true);
    }

    public void DisableBlur()
    {
        SetBlur(false);
    }

    void SetBlur(bool _on)
    {
        IsBlurred = _on;
        foreach (Behaviour effect in blurEffects)
        {
            effect.enabled = _on;
        }
    }
}
