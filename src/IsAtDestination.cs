/*
 * Succeeds when the pilot stands at its destination, fails otherwise.
 */
using UnityEngine;

public class IsAtDestination : Routine {

	public IsAtDestination(Character _character)
	{
		routineOwner = _character;
		routineName = "Checking the destination";
	}

	public override void Act ()
	{
		if (Vector3.Distance (routineOwner.transform.position, routineOwner.destination) < 0.01f)
			Succeed ();
		else
			Failure ();
	}

	public override void Reset () { }
	public override void End () { }
}
