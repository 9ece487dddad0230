/*
 * Raises OnTriggered when the player enters, leaves, or stays inside the trigger for
 * TimeBeforeTriggered seconds, depending on type. The optional particle emission runs only while
 * the object is enabled. In Stay mode the optional sprite fades out as the timer fills. Leaving
 * resets the timer for Enter and Stay types, so an interrupted stay must start over.
 */
using System.Collections;
using UnityEngine;


public class Pip_QuestTrigger : MonoBehaviour {
    public delegate void TriggerAction();
    public event TriggerAction OnTriggered;

    public TriggerType type;

    public float TimeBeforeTriggered = 1f;

    bool _playerIsInTrigger;
    float timer;

    SpriteRenderer localSprite;
    Color localColor;
    ParticleSystem ps;
    /// <summary>
    /// EmissionModule is a handle onto the particle system, so setting enabled on this stored copy
    /// changes the live emission.
    /// </summary>
    ParticleSystem.EmissionModule EnabledModule;

    void Awake()
    {
        localSprite = GetComponent<SpriteRenderer>();
        localColor = Color.white;

        ps = GetComponent<ParticleSystem>();
        if (ps != null)
        {
            EnabledModule = ps.emission;
            // Emission starts off here. Awake runs before OnEnable, so an enabled object switches
            // it back on at once.
            EnabledModule.enabled = false;
        }
    }

    private void OnEnable()
    {
        if (ps != null)
        {
            EnabledModule.enabled = true;
        }

        // Restores full opacity in case an earlier stay left the sprite faded.
        localColor = Color.white;
        if (localSprite != null)
        {
            localSprite.color = localColor;
        }       
    }

    void OnDisable()
    {
        if(ps != null)
        {
            EnabledModule.enabled = false;
        }

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        OnEnter(collision);
    }

    void OnEnter(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            _playerIsInTrigger = true;

            localColor = Color.white;
            if (localSprite != null)
            {
                localSprite.color = localColor;
            }

            if (type == TriggerType.Stay)
            {
                timer = 0;
                StartCoroutine(OnStay(collision));
            }
            else
            {
                if (type == TriggerType.Enter)
                {
                    if (OnTriggered != null)
                        OnTriggered();
                }
            }
        }
    }

    /// <summary>
    /// Covers a player who is already inside when the trigger is enabled, or who stays inside after
    /// the exit reset, by running the enter logic once.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision)
    {
        if (!_playerIsInTrigger)
            OnEnter(collision);
    }

    IEnumerator OnStay(Collider2D collision)
    {
        while (_playerIsInTrigger)
        {
            if (timer < TimeBeforeTriggered)
            {
                timer += Time.deltaTime;

                // Alpha falls linearly from 1 to 0. With TimeBeforeTriggered 1, a timer of 0.25
                // gives alpha 0.75.
                localColor.a = (TimeBeforeTriggered - timer)/ TimeBeforeTriggered;

                if(localSprite != null)
                {
                    localSprite.color = localColor;
                }
            }
            else
            {
                if (_playerIsInTrigger)
                {
                    if (OnTriggered != null)
                        OnTriggered();
                }
                    
                yield break;
            }

            yield return null;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
            return;

        // An Exit-type trigger fires here and does not clear _playerIsInTrigger. Other types reset
        // the flag and timer and cancel the stay countdown.
        if (type == TriggerType.Exit)
        {
            if(OnTriggered != null)
                OnTriggered();
        }
        else
        {
            _playerIsInTrigger = false;
            timer = 0;
            StopAllCoroutines();
        }
    }
}
