/*
 * Shows a tutorial prompt and freezes the game until the player performs the matching move.
 * TutorialTrigger zones call ColliderTriggered, which displays one of four graphics, sets
 * timeScale to 0 and pauses sound effects. Update then polls the local character each frame for
 * the move tied to activeColl, and once it sees it, resumes time and hides or fades out the
 * prompt. Only one prompt is tracked at a time, since activeColl holds a single value.
 */
using System.Collections;
using UnityEngine;

public class Tutorial : MonoBehaviour
{

    public enum TutorialColl
    {
        None,
        Touch,
        Salto,
        Dash,
        SwitchDirection
    }

    TutorialColl activeColl;

    public GameObject TouchGraphic;
    bool TouchFinished;

    public GameObject SaltoGraphic;
    bool SaltoFinished;

    public GameObject DashGraphic;
    bool DashFinished;

    public GameObject SwitchDirectionGraphic;
    bool SwitchDirectionFinished;

    CanvasGroup fadingGroup;

    private void Awake()
    {
        TouchGraphic.SetActive(false);
        SaltoGraphic.SetActive(false);
        DashGraphic.SetActive(false);
        SwitchDirectionGraphic.SetActive(false);
    }

    public void ColliderTriggered(TutorialColl coll)
    {
        // None is stored as well, which stops any polling without showing anything.
        activeColl = coll;

        switch (coll)
        {
            case TutorialColl.Touch:
                EnableGraphic(TouchGraphic);
                SlowTime();
                break;
            case TutorialColl.Salto:
                EnableGraphic(SaltoGraphic);
                SlowTime();
                break;
            case TutorialColl.Dash:
                EnableGraphic(DashGraphic);
                SlowTime();
                break;
            case TutorialColl.SwitchDirection:
                EnableGraphic(SwitchDirectionGraphic);
                SlowTime();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Update still runs while timeScale is 0, and that is what lets the game wait on player input
    /// here.
    /// </summary>
    private void Update()
    {
        switch (activeColl)
        {
            case TutorialColl.None:
                break;
            case TutorialColl.Touch:

                if (GameManager.gameManager.localCharacter.IsTouched)
                {
                    TouchFinished = true;
                    DisableGraphic(TouchGraphic);
                }

                break;
            case TutorialColl.Salto:

                if (GameManager.gameManager.localCharacter.IsDoingSalto)
                {
                    SaltoFinished = true;
                    DisableGraphic(SaltoGraphic);
                }

                break;
            case TutorialColl.Dash:

                if (GameManager.gameManager.localCharacter.characterSpecial.IsOn)
                {
                    DashFinished = true;
                    DisableGraphic(DashGraphic);
                }

                break;
            case TutorialColl.SwitchDirection:

                // Completes only on an exact match with Vector2.left.
                if (GameManager.gameManager.localCharacter.CharacterDirection == Vector2.left)
                {
                    SwitchDirectionFinished = true;
                    DisableGraphic(SwitchDirectionGraphic);
                }

                break;
            default:
                break;
        }
    }

    void SlowTime()
    {
        Singleton<AudioObject>.Instance.Audio.Pause_SFX();
        Time.timeScale = 0f;
    }

    void NormalTime()
    {
        Singleton<AudioObject>.Instance.Audio.Continue_SFX();
        Time.timeScale = 1f;
    }

    void DisableGraphic(GameObject graphic)
    {
        NormalTime();
        // Clearing activeColl stops Update from finishing the same step again on the next frame.
        activeColl = TutorialColl.None;

        // fadingGroup is a single field shared with the coroutine. A graphic with no CanvasGroup
        // is simply deactivated.
        fadingGroup = graphic.GetComponent<CanvasGroup>();

        if (fadingGroup)
        {
            StartCoroutine("FadeOutCanvas");
        }
        else
        {
            graphic.SetActive(false);
        }

    }

    /// <summary>
    /// Runs after NormalTime has set timeScale to 1, so at 5 alpha per second a fully opaque group
    /// fades out in about 0.2 s. The object is deactivated once alpha reaches 0 or below.
    /// </summary>
    IEnumerator FadeOutCanvas()
    {
        while (fadingGroup.alpha > 0)
        {
            fadingGroup.alpha -= Time.deltaTime * 5;
            yield return 0;
        }
        fadingGroup.gameObject.SetActive(false);
    }

    void EnableGraphic(GameObject graphic)
    {
        graphic.SetActive(true);
    }


}
