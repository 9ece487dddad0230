/*
 * Runs its routines one after another: it fails as soon as one fails and succeeds when the last
 * one succeeds.
 */
using UnityEngine;
using System.Collections.Generic;

public class BehaviorSequence : Routine {

	private List<Routine> routines;
	private int current;

	public BehaviorSequence(Character _character, List<Routine> _routines)
	{
		routineOwner = _character;
		routines = _routines;
		routineName = "Sequence";
	}

	public override void start ()
	{
		base.start ();
		current = 0;
		StartCurrent ();
	}

	void StartCurrent ()
	{
		if (current < routines.Count)
			routines[current].start ();
		else
			Succeed ();
	}

	public override void Act ()
	{
		Routine routine = routines[current];
		if (routine.IsRunning ())
			routine.Act ();
		if (routine.IsFailure ())
		{
			Failure ();
		}
		else if (routine.IsSuccess ())
		{
			current++;
			StartCurrent ();
		}
	}

	public override void Reset ()
	{
		current = 0;
		foreach (Routine routine in routines)
			routine.Reset ();
	}

	public override void End ()
	{
		if (current < routines.Count)
			routines[current].End ();
	}
}
