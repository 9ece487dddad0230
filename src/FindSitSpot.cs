/*
 * Finds the closest building (Occupants) that holds the pilot already or still has room, takes
 * a place in it and makes that place the pilot's destination; fails when every one is full.
 */
using UnityEngine;

public class FindSitSpot : Routine {

	public FindSitSpot(Character _character)
	{
		routineOwner = _character;
		routineName = "Looking for a seat";
	}

	public override void Act ()
	{
		Vector3 position = routineOwner.transform.position;
		Occupants closest = null;
		foreach (Occupants building in Object.FindObjectsOfType<Occupants> ())
		{
			if (building.IsFull () && !building.CurrentOccupants.Contains (routineOwner))
				continue;
			if (closest == null || Vector3.Distance (position, building.transform.position) < Vector3.Distance (position, closest.transform.position))
				closest = building;
		}
		if (closest == null)
		{
			Failure ();
			return;
		}
		closest.AddOccupant (routineOwner);
		routineOwner.destination = closest.WhereToGo (routineOwner).transform.position;
		Succeed ();
	}

	public override void Reset () { }
	public override void End () { }
}
