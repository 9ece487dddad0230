/*
 * Shows a given time string unchanged in the assigned Text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeOfDay : MonoBehaviour {
    public Text timeDisplay;
    public void DisplayTime(string _time) {
        timeDisplay.text = _time;
    }
}
