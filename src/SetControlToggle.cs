/*
 * Keeps a reference to the Toggle on the same object, fetched in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetControlToggle : MonoBehaviour {
    private Toggle thisToggle;

    private void Awake() {
        thisToggle = GetComponent<Toggle>();
    }
    // Use this for initialization
    void Start() {

    }

    public void SwitchToggle() {
    }
}
