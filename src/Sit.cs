/*
 * Sits the pilot down for sitTime seconds, then stands it up and succeeds.
 */
using UnityEngine;

public class Sit : Routine {

	private float sitTime;
	private float timer;

	public Sit(Character _character, float _sitTime)
	{
		routineOwner = _character;
		sitTime = _sitTime;
		routineName = "Sitting";
	}

	public override void start ()
	{
		base.start ();
		timer = sitTime;
		routineOwner.isSitting = true;
	}

	public override void Act ()
	{
		timer -= Time.deltaTime;
		if (timer <= 0f)
		{
			routineOwner.isSitting = false;
			Succeed ();
		}
	}

	public override void Reset () { timer = sitTime; }
	public override void End () { routineOwner.isSitting = false; }
}
