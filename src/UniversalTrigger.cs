/*
 * A switch the player touches to fire the parent TriggerSystem, after which it fades itself out.
 * Its sprite pulses while armed. With ResetAfterTime, it recharges over TimedReset seconds while a
 * recharge sprite's _Cutoff value is animated, then re-arms itself and can fire the system again.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class UniversalTrigger : MonoBehaviour {

    private TriggerSystem triggersystem;

    public SpriteRenderer childGraphic;

    private bool IsTriggered;

    [Header("Reset Options")]
    public bool ResetAfterTime;
    public float TimedReset;
    public bool ResetChildrenAfterReset;
    public bool IsTriggedByOtherTriggers;
    public SpriteRenderer RechargeGraphic;

    private Vector3 startGraphicScale;

    float timeCounter = 0;

    void Start () {

        if (!childGraphic)
        {
            childGraphic = GetComponentInChildren<SpriteRenderer>();
        }

        startGraphicScale = childGraphic.transform.localScale;
        // DOScale sets an absolute uniform scale of 1.1, not 1.1 times startGraphicScale, and
        // loops back and forth every second.
        childGraphic.transform.DOScale(1.1f, 1).SetEase(Ease.InOutBack).SetLoops(-1, LoopType.Yoyo);


        triggersystem = GetComponentInParent<TriggerSystem>();

        if(RechargeGraphic != null)
        {
            RechargeGraphic.gameObject.SetActive(false);
            RechargeGraphic.material.SetFloat("_Cutoff", 0.005f);
        }
    }

    void OnTriggerEnter2D(Collider2D Col)
    {
        if (!IsTriggered && Col.CompareTag("Player"))
        {
            // The system also calls Triggered on this trigger, which may re-arm it.
            // SetDisabledState runs afterwards, so this trigger still ends up pressed.
            triggersystem.Triggered();
            SetDisabledState();
        }
    }

    void SetEnabledState()
    {
        IsTriggered = false;

        Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.Switch_Reactivate);

        childGraphic.DOKill();
        childGraphic.transform.DOKill();
        // The scale is restored after the tweens are killed, so the new pulse starts from the
        // original size.
        childGraphic.transform.localScale = startGraphicScale;

        if (childGraphic)
        {
            childGraphic.DOFade(1, 0.5f);
            childGraphic.transform.DOScale(1.1f, 1).SetEase(Ease.InOutBack).SetLoops(-1, LoopType.Yoyo);

        }
    }

    void SetDisabledState()
    {
        IsTriggered = true;

        Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.Switch_ButtonPress);

        childGraphic.DOKill();
        childGraphic.transform.DOKill();

        if (ResetAfterTime)
        {
            childGraphic.DOFade(0, 0.001f);
            StartCoroutine(RechargeTrigger());
        }
        else
        {
            childGraphic.DOFade(0, 0.01f);
        }
  
    }

    public void Triggered()
    {
        // Lets other triggers in the same system re-arm this one. Both branches return it to the
        // enabled state.
        if (!IsTriggedByOtherTriggers)
        {
            return;
        }

        if (IsTriggered)
        {
            SetEnabledState();
        }
        else
        {
            SetEnabledState();
        }
    }

    IEnumerator RechargeTrigger()
    {
        float cutoffValue = 0.005f;
        timeCounter = 0;

        if(RechargeGraphic != null)
        {
            RechargeGraphic.gameObject.SetActive(true);
            RechargeGraphic.material.SetFloat("_Cutoff", 0.95f);
        }

        if (ResetAfterTime && childGraphic)
        {
            childGraphic.DOKill(true);

            childGraphic.DOFade(0.75f, TimedReset).SetEase(Ease.InOutBack);
        }

        while (timeCounter <= TimedReset)
        {
            timeCounter += Time.deltaTime;

            // Progress runs from 0 to 1 over TimedReset, clamped to 0.005–0.995, and the shader
            // gets its complement. With TimedReset 4, one second in gives 0.25 and a _Cutoff of
            // 0.75.
            cutoffValue = (1) / TimedReset * timeCounter;
            cutoffValue = Mathf.Clamp(cutoffValue, 0.005f, 0.995f);

            if (ResetChildrenAfterReset)
            {
                if (RechargeGraphic != null)
                {
                    RechargeGraphic.material.SetFloat("_Cutoff", (1- cutoffValue));
                }
            }

            yield return null;
        }

        if (RechargeGraphic != null)
        {
            RechargeGraphic.gameObject.SetActive(false);

        }
        SetEnabledState();

        // Firing the system again calls Triggered on every child once more, and for a
        // TriggerSystemChild that toggles it back.
        if (ResetChildrenAfterReset)
        {
            triggersystem.Triggered();
        }
    }
}
