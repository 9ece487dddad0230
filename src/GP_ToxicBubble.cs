/*
 * A hazard bubble runs as a state machine. In Waiting it pulses, may drift, and its DeathCenter is
 * active. A player entering its trigger moves it to Triggered, where it swells and flashes while
 * the trigger particles speed up. It then moves to Exploded, which bursts, fades and schedules
 * timers. Those timers turn the hazard off and later call ReactiveBubble, which regrows it through
 * Enable back to Waiting. Every state switch kills the running sprite tweens, so only the new
 * state's animations and callbacks run.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GP_ToxicBubble : MonoBehaviour
{
    [Header("Basic Settings")]
    public bool MoveAround;
    public bool MoveAroundY;
    public bool MoveAroundX = true;
    public GameObject DeathCenter;
    public float TimeToReactivate = 10;
    /// <summary>
    /// A fixed 2 s, used only by Enable for the regrow and fade-in.
    /// </summary>
    private float ReactivationTime = 2f;
    public float MoveXAmount = 1;
    public float MoveYAmount = 1;
    public float MoveDuration = 3;
    [Header("On activated")]
    public GameObject ObjectToEnableOnTrigger;
    public ParticleSystem ParticlesToTrigger;
    public ParticleSystem ParticlesToExplode;
    /// <summary>
    /// These module structs are cached in Awake, and their property setters act on
    /// ParticlesToTrigger itself.
    /// </summary>
    ParticleSystem.EmissionModule _emission;
    ParticleSystem.MainModule _main;
    [Header("Activation Settings")]
    public float BloatScale = 1.5f;
    public float TimeToBloat = 1;
    public DG.Tweening.Ease BloatEasing = Ease.InOutBack;

    public int BloatFlashTimes = 15;

    public SpriteRenderer sp;

    /// <summary>
    /// Set once in Awake. ResetBubbles restores it, and only its x is fed to the scale tweens, so
    /// scaling is uniform.
    /// </summary>
    Vector3 startScale;
    Coroutine _keepactive;
    /// <summary>
    /// The drift path in Waiting is measured from this point, so the bubble always swings between
    /// the start and start plus the offset.
    /// </summary>
    Vector3 startPosition;

    public enum States
    {
        Enable,
        Waiting,
        Triggered,
        Exploded,
        Disable
    }

    /// <summary>
    /// Starts as Exploded, so OnTriggerEnter2D ignores the player until something switches the
    /// bubble to Waiting.
    /// </summary>
    public States _currentState = States.Exploded;
    void Awake()
    {
        DeathCenter.SetActive(false);
        if (ParticlesToTrigger != null)
        {
            _emission = ParticlesToTrigger.emission;
            _emission.enabled = false;

            _main = ParticlesToTrigger.main;
        }
        if (sp == null)
        {
            sp = GetComponentInChildren<SpriteRenderer>();
        }

        if (ObjectToEnableOnTrigger != null)
        {
            ObjectToEnableOnTrigger.SetActive(false);
        }

        startScale = sp.transform.localScale;
        startPosition = transform.position;
    }

    public void SwitchState(States _newState)
    {
        // A repeat request for the same state is ignored, except Exploded, which runs again: each
        // new collision re-emits particles and schedules the Invoke timers again.
        if (_newState == _currentState && _newState != States.Exploded)
        {
            return;
        }
        // Killing without completing also drops pending OnComplete callbacks, so a Triggered swell
        // cannot still force Exploded after another switch.
        sp.DOKill();
        sp.transform.DOKill();

        switch (_newState)
        {
            case States.Enable:
                ResetBubbles();
                sp.transform.localScale = Vector3.zero;
                sp.color = new Color(1f, 1f, 1f, 0f);
                sp.transform.DOScale(startScale.x, ReactivationTime).SetEase(Ease.InCirc).OnComplete(() => { SwitchState(States.Waiting); });
                sp.DOFade(1f, ReactivationTime);
                DeathCenter.SetActive(false);

                break;
            case States.Waiting:
                DeathCenter.SetActive(true);
                // Each activation picks its own pulse period, so bubbles set up together pulse out
                // of step.
                var duration = Random.Range(.75f, 1.5f);
                sp.transform.DOScale(startScale.x * 1.2f, duration).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                sp.DOFade(0.75f, 0.15f);
                if (MoveAround)
                {
                    transform.DOKill();
                    Vector3 endPos = startPosition;

                    if (MoveAroundX)
                    {
                        endPos.x += MoveXAmount;
                    }
                    if (MoveAroundY)
                    {
                        endPos.y += MoveYAmount;
                    }

                    // With only X enabled, MoveXAmount 1 and MoveDuration 3, the bubble moves 1
                    // unit right over 3 s and back again, forever.
                    transform.DOMove(endPos, MoveDuration).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
                }
                break;
            case States.Triggered:
                // Stops the drift so the swell happens in place.
                transform.DOKill();
                sp.transform.DOScale(startScale.x * BloatScale, TimeToBloat).SetEase(BloatEasing).OnComplete(() => { SwitchState(States.Exploded); });
                // The fade loops split the swell time: with TimeToBloat 1 and 15 flashes, each
                // half-flash takes about 0.067 s, so the flashing ends roughly when the swell
                // does.
                sp.DOFade(0.5f, TimeToBloat / BloatFlashTimes).SetLoops(BloatFlashTimes, LoopType.Yoyo);

                if (_keepactive != null)
                {
                    StopCoroutine(_keepactive);
                }
                // Restarting the coroutine keeps a single emission ramp running.
                _keepactive = StartCoroutine(keepActive());
                break;
            case States.Exploded:
                transform.DOKill();
                if (ObjectToEnableOnTrigger != null)
                {
                    ObjectToEnableOnTrigger.SetActive(true);
                }
                // Without an explode system there is no burst to wait for: the timers run at once.
                float burstDuration = ParticlesToExplode != null ? ParticlesToExplode.main.duration : 0f;
                sp.DOFade(0, burstDuration / 4);
                if (ParticlesToExplode != null)
                {
                    ParticlesToExplode.Emit(100);
                }

                // With a burst duration of 2 s, the hazard goes off at 0.5 s, matching the sprite
                // fade above, and DisableObject runs at 2 s.
                float timeToDisable = burstDuration * .25f;
                Invoke("DisableDanger", timeToDisable);

                Invoke("DisableObject", burstDuration);
                break;
            case States.Disable:
                DeathCenter.SetActive(false);
                if (ObjectToEnableOnTrigger != null)
                {
                    ObjectToEnableOnTrigger.SetActive(false);
                }
                sp.DOFade(0, 0.25f);
                sp.transform.DOScale(0f, 0.25f).SetEase(Ease.InCirc);
                break;
        }

        _currentState = _newState;
    }

    /// <summary>
    /// Any solid collision explodes the bubble, whatever its state.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        SwitchState(States.Exploded);
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && _currentState == States.Waiting)
        {
            SwitchState(States.Triggered);
        }
    }

    /// <summary>
    /// Raises simulationSpeed linearly to 5 times TimeToBloat, so 5 when TimeToBloat is 1, then
    /// turns emission off.
    /// </summary>
    IEnumerator keepActive()
    {
        float _t = 0;
        if (ParticlesToTrigger != null)
        {
            _emission.enabled = true;
        }
        while (_t < TimeToBloat)
        {
            _t += Time.deltaTime;
            if (ParticlesToTrigger != null)
            {
                _main.simulationSpeed = _t * 5;
            }
            yield return null;
        }

        if (ParticlesToTrigger != null)
        {
            _emission.enabled = false;
        }

    }

    void DisableDanger()
    {
        // Acts only if the bubble is still exploded, so a bubble that has regrown keeps its hazard
        // active.
        if (_currentState == States.Exploded)
        {
            DeathCenter.SetActive(false);
            if (ObjectToEnableOnTrigger != null)
            {
                ObjectToEnableOnTrigger.SetActive(false);
            }
        }
    }

    void DisableObject()
    {
        // A TimeToReactivate of 0 leaves the bubble exploded for good.
        if (TimeToReactivate != 0)
        {
            Invoke("ReactiveBubble", TimeToReactivate);
        }
    }

    public void ReactiveBubble()
    {
        if (_currentState == States.Exploded)
        {
            ResetBubbles();
            if (_currentState != States.Disable)
            {
                SwitchState(States.Enable);
            }
        }
    }

    /// <summary>
    /// Returns the sprite to its start scale, full white and start position, and leaves
    /// _currentState unchanged.
    /// </summary>
    public void ResetBubbles()
    {
        if (_keepactive != null)
        {
            StopCoroutine(_keepactive);
        }
        if (ParticlesToTrigger != null)
        {
            _emission.enabled = false;
        }
        transform.DOKill();
        sp.DOKill();
        sp.transform.DOKill();

        sp.transform.localScale = startScale;
        sp.color = Color.white;
        transform.position = startPosition;
    }

    void OnDrawGizmos()
    {
        if (!MoveAround)
        {
            return;
        }

        Vector3 start = transform.position;
        // Holds only the offset, not a world position.
        Vector3 end = Vector3.zero;
        if (MoveAroundX)
        {
            end.x += MoveXAmount;
        }
        if (MoveAroundY)
        {
            end.y += MoveYAmount;
        }

        DrawArrow.ForGizmo(transform.position, end, .25f, 20);
    }

    void SwitchToWaiting()
    {
        SwitchState(States.Waiting);
    }

    void SwitchToExploded()
    {
        SwitchState(States.Exploded);
    }
}
