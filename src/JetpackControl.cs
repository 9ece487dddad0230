/*
 * Starts the assigned particle system playing whenever TurnOn is called.
 */
using UnityEngine;

public class JetpackControl : MonoBehaviour {

	public ParticleSystem ps;

	private bool isOn;

	public void TurnOn () {
		ps.Play();

	}
	public void TurnOff ()
	{
	}
}
