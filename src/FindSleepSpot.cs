/*
 * Finds the closest building (Occupants) with a place named "Sleep spot" and makes that place
 * the pilot's destination; fails when there is none.
 */
using UnityEngine;

public class FindSleepSpot : Routine {

	public FindSleepSpot(Character _character)
	{
		routineOwner = _character;
		routineName = "Looking for a bed";
	}

	public override void Act ()
	{
		Vector3 position = routineOwner.transform.position;
		GameObject closest = null;
		foreach (Occupants building in Object.FindObjectsOfType<Occupants> ())
		{
			GameObject place = building.GetPlace ("Sleep spot");
			if (place && (!closest || Vector3.Distance (position, place.transform.position) < Vector3.Distance (position, closest.transform.position)))
				closest = place;
		}
		if (!closest)
		{
			Failure ();
			return;
		}
		routineOwner.destination = closest.transform.position;
		Succeed ();
	}

	public override void Reset () { }
	public override void End () { }
}
