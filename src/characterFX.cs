/*
 * Sits on a pilot model and carries that model's own effects: its jetpack flame and touch burst,
 * its trail and its crash smoke. SetFx hands every effect that is set to the FlightControlled
 * that flies the model, before it sets up its jetpack, so each pilot flies with its own look.
 */
using UnityEngine;

public class characterFX : MonoBehaviour
{
	public ParticleSystem jetpackParticles;
	public ParticleSystem jetpackParticles_TouchEffect;
	public TrailRenderer trail;
	public ParticleSystem darkSmokeParticles;

	public void SetFx(FlightControlled _flightControlled)
	{
		if (jetpackParticles)
			_flightControlled.jetpackParticles = jetpackParticles;
		if (jetpackParticles_TouchEffect)
			_flightControlled.jetpackParticles_TouchEffect = jetpackParticles_TouchEffect;
		if (trail)
			_flightControlled.trail = trail;
		if (darkSmokeParticles)
			_flightControlled.darkSmokeParticles = darkSmokeParticles;
	}
}
