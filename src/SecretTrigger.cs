/*
 * Shows a one-second "secrets" message the first time the player enters its trigger; later entries
 * do nothing.
 */
using UnityEngine;

public class SecretTrigger : MonoBehaviour {

    private bool IsTriggered = false;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!IsTriggered && coll.CompareTag("Player"))
        {
            IsTriggered = true;
            GameManager.gameManager.gameUI.EnableGameText("Ooohh! \n Secrets!", 1f);
        }
    }
}
