/*
 * Empty component with no fields or behavior; it can only be found by its type on a GameObject.
 */
using UnityEngine;

public class CollectableNote : MonoBehaviour {
}
