/*
 * Hides every listed GameObject each time this component is enabled. It shows them all again when
 * a collider tagged Player enters its trigger.
 */
using UnityEngine;

  public class CollectableRange : MonoBehaviour {
    public GameObject[] CollectablesInRange;

    private void OnEnable() {
      for (int i = 0; i < CollectablesInRange.Length; i++) {
        CollectablesInRange[i].SetActive(false);
      }
    }

    void OnTriggerEnter2D(Collider2D coll) { // Player contact with collider
      if (coll.CompareTag("Player")) {
        if (!coll.CompareTag("FX_Dust")) {
          EnableRange();
      }
    }
    }

    void EnableRange() {
      for (int i = 0; i < CollectablesInRange.Length; i++) {
        CollectablesInRange[i].SetActive(true);
      }
    }
  }
