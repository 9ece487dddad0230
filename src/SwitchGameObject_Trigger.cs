/*
 * Fades a set of cover sprites between two alpha levels as the player enters and leaves a 2D
 * trigger. Start caches each cover's SpriteRenderer and paints it with the Active colour. Each
 * enter or exit then flips InsideActive and starts a DOTween fade toward the Inactive or Active
 * alpha over SwitchTime.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class SwitchGameObject_Trigger : MonoBehaviour {

    public GameObject[] CoverObjects;
    private SpriteRenderer[] CoverObjects_Renderers;

    private float currentAlpha;
    private float targetAlpha;

    private bool InsideActive;
    private bool TransitionActive;

    public Color Active;
    public Color Inactive;
    private Color Current;
    public float SwitchTime;

    private float Timer;
    /// <summary>
    /// Stops a second enter without an exit, or a second exit without an enter, from flipping the
    /// covers twice, as would happen if the player carries several colliders.
    /// </summary>
    private bool _playerIsInTrigger;

    private void Start()
    {
        // Each cover needs a SpriteRenderer on itself, because the two arrays are matched by
        // index.
        CoverObjects_Renderers = new SpriteRenderer[CoverObjects.Length];
        for (int i = 0; i < CoverObjects.Length; i++)
        {
            CoverObjects_Renderers[i] = CoverObjects[i].GetComponent<SpriteRenderer>();
            CoverObjects[i].SetActive(true);
            CoverObjects_Renderers[i].color = Active;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Player") && !_playerIsInTrigger)
        {
            _playerIsInTrigger = true;
            Switch();
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.CompareTag("Player") && _playerIsInTrigger)
        {
            _playerIsInTrigger = false;
            Switch();
        }
    }

    private void Switch()
    {
        Timer = 0;
        TransitionActive = true;

        if (!InsideActive)
        {
            targetAlpha = 0f;
            currentAlpha = 1f;

            for (int i = 0; i < CoverObjects_Renderers.Length; i++)
            {
                // Killing the running fade first lets a quick exit reverse a half-finished fade
                // from its current alpha.
                CoverObjects_Renderers[i].DOKill();
                CoverObjects_Renderers[i].DOFade(Inactive.a, SwitchTime);
            }

            InsideActive = true;
        }
        else
        {
            targetAlpha = 1f;
            currentAlpha = 0f;

            for (int i = 0; i < CoverObjects_Renderers.Length; i++)
            {
                CoverObjects_Renderers[i].DOKill();
                CoverObjects_Renderers[i].DOFade(Active.a, SwitchTime);
            }

            InsideActive = false;
        }

    }

    /// <summary>
    /// Lerps alpha from currentAlpha to targetAlpha by Timer / SwitchTime and copies the first
    /// renderer's colour onto all covers. With SwitchTime 0.5 and Timer 0.25, step is 2 and the
    /// lerp factor is 0.5.
    /// </summary>
    IEnumerator SwitchObject()
    {
        while (Timer != SwitchTime)
        {
            Timer += Time.deltaTime;

            Current = CoverObjects_Renderers[0].color;

            float step = 1 / SwitchTime;

            Current.a = Mathf.Lerp(currentAlpha, targetAlpha, step * Timer);

            for (int i = 0; i < CoverObjects_Renderers.Length; i++)
            {
                CoverObjects_Renderers[i].color = Current;
            }

            yield return 0;
        }

        TransitionActive = false;
    }

}
