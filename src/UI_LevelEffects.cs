/*
 * Toggles the level node's toxic effect object on or off.
 */
using UnityEngine;

public class UI_LevelEffects : MonoBehaviour
{
    public GameObject _toxicEffects_1;

    public void SetToxic(bool _on)
    {
        _toxicEffects_1.SetActive(_on);
    }
}
