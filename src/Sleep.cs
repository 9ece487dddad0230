/*
 * Puts the pilot to sleep; it succeeds once the pilot is woken (a tap selecting it), and End
 * wakes it.
 */
using UnityEngine;

public class Sleep : Routine {

	public Sleep(Character _character)
	{
		routineOwner = _character;
		routineName = "Sleeping";
	}

	public override void start ()
	{
		base.start ();
		routineOwner.isSleeping = true;
	}

	public override void Act ()
	{
		if (!routineOwner.isSleeping)
			Succeed ();
	}

	public override void Reset () { }
	public override void End () { routineOwner.isSleeping = false; }
}
