/*
 * Rock that starts hidden and, each time it is enabled, is placed at its parent's position plus
 * startPos_offset.
 */
using UnityEngine;

public class FallingRock : MonoBehaviour {

    public Vector3 startPos_offset;

    void Awake()
    {
        this.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        this.transform.position = this.transform.parent.position + startPos_offset;
    }
}
