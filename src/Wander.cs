/*
 * Walks the pilot to a random point within one hexagon radius of where it stands.
 */
using UnityEngine;

public class Wander : Routine {

	private MoveTo move;

	public Wander(Character _character)
	{
		routineOwner = _character;
		move = new MoveTo (_character);
		routineName = "Wandering";
	}

	public override void start ()
	{
		base.start ();
		routineOwner.destination = routineOwner.transform.position + (Vector3)(Random.insideUnitCircle * Globals.hexagonRadius);
		move.start ();
	}

	public override void Act ()
	{
		move.Act ();
		if (move.IsSuccess ())
			Succeed ();
	}

	public override void Reset () { }
	public override void End () { }
}
