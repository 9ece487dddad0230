/*
 * Reports its tutorial step to the Tutorial found among its parents when the player enters, then
 * disables its own collider so it fires only once.
 */
using UnityEngine;


public class TutorialTrigger : MonoBehaviour {

    public Tutorial.TutorialColl type;
    Tutorial tutorial;

    Collider2D localCollider;
    private void Awake()
    {
        tutorial = GetComponentInParent<Tutorial>();
        localCollider = GetComponent<Collider2D>();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Player"))
        {
            tutorial.ColliderTriggered(type);
            localCollider.enabled = false;
        }
    }
}
