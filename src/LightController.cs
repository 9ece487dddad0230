/*
 * Shows or hides the Glow object and tracks the state in isOn. Awake starts it off.
 */
using UnityEngine;

public class LightController : MonoBehaviour {
    public GameObject Glow;
    private bool isOn = false;

	void Awake () {
        TurnOff();
	}
	
	public void TurnOn () {
        Glow.SetActive(true);
        isOn = true;
    }

    public void TurnOff () {
        Glow.SetActive(false);
        isOn = false;
    }
}
