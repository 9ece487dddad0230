using UnityEngine;

public class UI_LevelEffects : MonoBehaviour
{
    public GameObject _toxicEffects_1;

    public void SetToxic(bool _true)
    {
        _toxicEffects_1.SetActive(_true);
    }
}
