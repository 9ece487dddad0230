/*
 * Exposes whether the referenced sprite's GameObject is active as a property that reads activeSelf
 * and calls SetActive.
 */
using UnityEngine;

  public class CollectableObject : MonoBehaviour {
    public SpriteRenderer Collectable;

    public bool CollectableActive {
      get {
        return Collectable.gameObject.activeSelf;
      }
      set {
        Collectable.gameObject.SetActive(value);
      }
    }
  }
