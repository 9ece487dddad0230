/*
 * Declares a component type that holds no fields or logic.
 */
using UnityEngine;

public class FlightPlayback : MonoBehaviour {
}
