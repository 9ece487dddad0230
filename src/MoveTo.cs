/*
 * Walks the pilot at its speed towards a position, a (moving) target object, or, with neither,
 * the destination an earlier routine chose; succeeds on arrival, fails when the target is gone.
 */
using UnityEngine;

public class MoveTo : Routine {

	private Vector3 position;
	private GameObject target;
	private bool followTarget;
	private bool useDestination;

	public MoveTo(Character _character, Vector3 _position)
	{
		routineOwner = _character;
		position = _position;
		routineName = "Moving";
	}

	public MoveTo(Character _character) : this(_character, Vector3.zero)
	{
		useDestination = true;
	}

	public MoveTo(Character _character, GameObject _target) : this(_character, Vector3.zero)
	{
		target = _target;
		followTarget = true;
	}

	public override void Act ()
	{
		if (followTarget)
		{
			if (!target)
			{
				Failure ();
				return;
			}
			position = target.transform.position;
		}
		else if (useDestination)
		{
			position = routineOwner.destination;
		}
		routineOwner.destination = position;

		Transform owner = routineOwner.transform;
		owner.position = Vector3.MoveTowards (owner.position, position, routineOwner.speed * Time.deltaTime);
		if (Vector3.Distance (owner.position, position) < 0.01f)
			Succeed ();
	}

	public override void Reset () { }
	public override void End () { }
}
