/*
 * Trigger that reacts once, when the player first enters it: it shows one child, hides a second if
 * one is set, turns off its own collider, reports the landing to the game manager, and after one
 * second sends the tutorial its touch step.
 */
using UnityEngine;


public class EnableOnLanding : MonoBehaviour
{
    public GameObject ChildToEnable;
    public GameObject ChildToDisable;
    public Tutorial tutorial;
    private Collider2D localCollider;
    private bool Triggered = false;

    void Awake()
    {
        ChildToEnable.SetActive(false);
        localCollider = GetComponent<Collider2D>();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // The Triggered flag and the disabled collider both keep a landing from counting twice.
        if (!Triggered && coll.CompareTag("Player"))
        {
            Triggered = true;
            ChildToEnable.SetActive(true);
            localCollider.enabled = false;

            GameManager.gameManager.CharacterLanded();

            if (ChildToDisable)
            {
                ChildToDisable.SetActive(false);
            }

            this.Invoke("EnableTutorial", 1f);
        }
    }

    void EnableTutorial()
    {
        tutorial.ColliderTriggered(Tutorial.TutorialColl.Touch);
    }

    void EnableCharacter()
    {
        GameManager.gameManager.CharacterLanded();
    }
}
