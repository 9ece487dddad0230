/*
 * Moves a switchable piece of level between a start pose and an "on" pose by fading, rotating and
 * sliding it with DOTween, in whatever mix the three flags choose. Start records the start pose
 * and applies StartActive, and each Triggered call from a TriggerSystem then toggles the state.
 * TestTransition and ResetTransitions snap between the two poses for previewing. Because of
 * ExecuteInEditMode, Awake and Start also run in the editor.
 */
using UnityEngine;
using DG.Tweening;

[ExecuteInEditMode]
public class TriggerSystemChild : MonoBehaviour, TriggerChild {

    public bool _dissapear = true;
    public bool _rotate;
    public bool _slide;

    public GameObject collider;
    public SpriteRenderer graphic;
    public bool StartActive = true;
    private bool isActive;
    public bool CanBeTriggerdMultipleTimes = true;
    private bool isFirstActivation;

    public bool IsTestingPostion;

    #region Fading Settings

    private float startingAlpha = 1f;
    public float targetAlpha = 0f;
    public float transitionFadeTime = 1f;
    public Ease fadeEasing = Ease.Linear;

    #endregion

    #region Rotation Settings

    private float startingAngle;
    public float targetAngle = 90f;
    public float transitionTime = 1f;
    public Ease rotationEasing = Ease.Linear;

    #endregion


    #region Sliding Settings

    private Vector2 startingPosition = Vector2.zero;
    public Vector2 targetPosition = Vector2.zero;
    public float transitionSlideTime = 1f;
    public Ease slideEasing = Ease.Linear;

    #endregion

    private void Awake()
    {
        // Found children override whatever was assigned in the inspector. The collider field is
        // replaced only when a collider is found, while graphic is always replaced, possibly with
        // null. GetComponentInChildren also searches this object itself.
        Collider2D coll = GetComponentInChildren<Collider2D>();
        if (coll != null)
        {
            collider = coll.gameObject;
        }

        graphic = GetComponentInChildren<SpriteRenderer>();
    }

    void Start()
    {
        isFirstActivation = true;

        startingPosition = transform.localPosition;
        startingAngle = transform.localEulerAngles.z;
        if (graphic != null)
        {
            startingAlpha = graphic.color.a;
        }

        isActive = StartActive;
        ActivateChildTransition(isActive);
        isFirstActivation = false;
    }

    public void Triggered()
    {
        ActivateChildTransition(!isActive);
    }

    private void ActivateChildTransition(bool isOn)
    {
        // A one-shot child can leave its start state but never return to it. Example: StartActive
        // is true and CanBeTriggerdMultipleTimes is false. The first trigger asks for false and
        // runs. The second asks for true, which equals StartActive, so it is dropped and isActive
        // stays false.
        if (!isFirstActivation && isOn == StartActive && !CanBeTriggerdMultipleTimes)
        {
            return;
        }

        // Start's call passes isFirstActivation as true, so placing the initial state plays no
        // sound.
        if (!isFirstActivation)
        {
            Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.Switch_DoorOpen);
        }

        isActive = isOn;

        if (_dissapear)
        {
            TransitionDissapear(isOn);
        }

        if (_rotate)
        {
            TransitionRotate(isOn);
        }

        if (_slide)
        {
            TransitionSlide(isOn);
        }

    }

    private void SetChildActivate()
    {
        if (collider)
        {
            collider.SetActive(true);
        }

        if (graphic)
        {
            graphic.gameObject.SetActive(true);
        }
    }

    private void SetChildDeActivate()
    {
        if (collider)
        {
            collider.SetActive(false);
        }

        if (graphic)
        {
            graphic.gameObject.SetActive(false);
        }
    }

    private void SetCollider(bool isActive)
    {
        if (collider)
        {
            collider.SetActive(isActive);
        }
    }

    private void SetChildStateInstantly(bool isOn)
    {
        ActivateChildTransition(isOn);
    }

    private void TransitionDissapear(bool isOn)
    {
        // "On" means hidden: the sprite fades to targetAlpha and the collider switches off at
        // once, not when the fade ends. "Off" fades back to the recorded alpha and restores the
        // collider.
        if (isOn)
        {
            if (graphic != null)
            {
                graphic.DOFade(targetAlpha, transitionFadeTime).SetEase(fadeEasing);
            }
            SetCollider(false);
        }
        else
        {
            if (graphic != null)
            {
                graphic.DOFade(startingAlpha, transitionFadeTime).SetEase(fadeEasing);
            }
            SetCollider(true);
        }
    }

    private void TransitionRotate(bool isOn)
    {

        if (isOn)
        {
            // The x and y angles are kept and z goes to startingAngle + targetAngle, for example
            // 10 + 90 = 100. FastBeyond360 lets the tween pass 360 degrees instead of wrapping.
            Vector3 targetRot = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, (startingAngle + targetAngle));
            transform.DOLocalRotate(targetRot, transitionTime, RotateMode.FastBeyond360).SetEase(rotationEasing);
        }
        else
        {
            Vector3 targetRot = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, (startingAngle));
            transform.DOLocalRotate(targetRot, transitionTime, RotateMode.FastBeyond360).SetEase(rotationEasing);
        }
    }

    private void TransitionSlide(bool isOn)
    {
        if (isOn)
        {
            // targetPosition is an offset from the start position. The Vector2 sum widens to a
            // Vector3 with z set to 0, so the slide also puts the piece at local z 0.
            transform.DOLocalMove(startingPosition + targetPosition, transitionSlideTime).SetEase(slideEasing);
        }
        else
        {
            transform.DOLocalMove(startingPosition, transitionSlideTime).SetEase(slideEasing);
        }
    }

    public void ResetTransitions()
    {
        // Only undoes a preview started by TestTransition. The sprite colour is reset to white
        // with the recorded alpha, so any tint is replaced.
        if (!IsTestingPostion)
        {
            return;
        }

        IsTestingPostion = false;
        isActive = StartActive;

        if (Application.isEditor)
        {
            if (_dissapear && graphic != null)
            {
                Color col = Color.white;
                col.a = startingAlpha;
                graphic.color = col;
            }

            if (_rotate)
            {
                transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, transform.localEulerAngles.y, startingAngle);
            }

            if (_slide)
            {
                transform.localPosition = startingPosition;
            }
        }
    }

    public void TestTransition()
    {
        // Records the current transform and sprite alpha as the start pose, then, in the editor,
        // snaps straight to the "on" pose. IsTestingPostion stops a second call from overwriting
        // the recorded pose with the previewed one.
        if (IsTestingPostion)
        {
            return;
        }

        IsTestingPostion = true;
        isActive = !StartActive;

        startingPosition = transform.localPosition;
        startingAngle = transform.localEulerAngles.z;

        if (graphic != null)
        {
            startingAlpha = graphic.color.a;
        }

        if (Application.isEditor)
        {
            if (_dissapear && graphic)
            {
                Color col = Color.white;
                col.a = targetAlpha;
                graphic.color = col;
            }

            if (_rotate)
            {
                transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, transform.localEulerAngles.y, (startingAngle + targetAngle));
            }

            if (_slide)
            {
                transform.localPosition = (startingPosition + targetPosition);
            }
        }
    }
}
