/*
 * Makes an object the pilot's source (where it gathers) and its destination; fails without one.
 */
using UnityEngine;

public class SetSource : Routine {

	private GameObject source;

	public SetSource(Character _character, GameObject _source)
	{
		routineOwner = _character;
		source = _source;
		routineName = "Choosing a source";
	}

	public override void Act ()
	{
		if (!source)
		{
			Failure ();
			return;
		}
		routineOwner.source = source;
		routineOwner.destination = source.transform.position;
		Succeed ();
	}

	public override void Reset () { }
	public override void End () { }
}
