/*
 * Waits: for duration seconds, then succeeds, or forever when no duration is given.
 */
using UnityEngine;

public class Idle : Routine {

	private float duration;
	private float timer;

	public Idle() : this(-1f)
	{
	}

	public Idle(float _duration)
	{
		duration = _duration;
		routineName = "Idle";
	}

	public override void start ()
	{
		base.start ();
		timer = duration;
	}

	public override void Act ()
	{
		if (duration < 0f)
			return;
		timer -= Time.deltaTime;
		if (timer <= 0f)
			Succeed ();
	}

	public override void Reset () { timer = duration; }
	public override void End () { }
}
