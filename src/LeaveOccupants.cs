/*
 * Takes the pilot out of every building (Occupants) that holds it, then walks it to the target;
 * succeeds on arrival, or at once without a target.
 */
using UnityEngine;

public class LeaveOccupants : Routine {

	private GameObject target;
	private MoveTo move;

	public LeaveOccupants(Character _character, GameObject _target)
	{
		routineOwner = _character;
		target = _target;
		move = new MoveTo (_character, _target);
		routineName = "Leaving";
	}

	public override void start ()
	{
		base.start ();
		routineOwner.isSitting = false;
		foreach (Occupants building in Object.FindObjectsOfType<Occupants> ())
		{
			if (building.CurrentOccupants.Contains (routineOwner))
				building.RemoveOccupant (routineOwner);
		}
		move.start ();
	}

	public override void Act ()
	{
		if (!target)
		{
			Succeed ();
			return;
		}
		move.Act ();
		if (move.IsSuccess ())
			Succeed ();
		else if (move.IsFailure ())
			Failure ();
	}

	public override void Reset () { }
	public override void End () { }
}
