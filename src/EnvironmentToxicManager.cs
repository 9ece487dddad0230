/*
 * The level's toxic goo. SetToxicEnvironment(true) shows the toxic effects and raises the goo to
 * ToxicHeight; false hides them and sinks it to CleanHeight. SetReward marks a finished quest:
 * while the reward holds, the goo rises only to RewardHeight.
 */
using DG.Tweening;
using UnityEngine;

public class EnvironmentToxicManager : MonoBehaviour
{
    public GameObject[] toxicEffects;
    public Transform goo;
    public float CleanHeight = -10f;
    public float RewardHeight = -5f;
    public float ToxicHeight = 0f;
    public float RiseTime = 2f;

    public bool IsToxic;
    public bool IsRewarded;

    public void SetToxicEnvironment(bool _on)
    {
        IsToxic = _on;
        foreach (GameObject effect in toxicEffects)
        {
            effect.SetActive(_on);
        }
        MoveGoo();
    }

    public void SetReward(bool _on)
    {
        IsRewarded = _on;
        MoveGoo();
    }

    void MoveGoo()
    {
        float height = !IsToxic ? CleanHeight : IsRewarded ? RewardHeight : ToxicHeight;
        goo.DOKill();
        goo.DOLocalMoveY(height, RiseTime);
    }
}
