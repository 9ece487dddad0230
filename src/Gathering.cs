/*
 * A building's gathering: each new occupant (Occupants' "OccupantAdded") goes to its seat, sits
 * for sitTime and leaves the building (Routines.GoAndSit).
 */
using UnityEngine;

public class Gathering : MonoBehaviour {

	public float sitTime = 3f;

	void OccupantAdded(Character _character){
		_character.SetRoutine(Routines.GoAndSit(_character, sitTime));
	}
}
