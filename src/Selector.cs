/*
 * Tries its routines one after another: it succeeds as soon as one succeeds and fails when the
 * last one fails.
 */
using UnityEngine;
using System.Collections.Generic;

public class Selector : Routine {

	private List<Routine> routines;
	private int current;

	public Selector(Character _character, List<Routine> _routines)
	{
		routineOwner = _character;
		routines = _routines;
		routineName = "Selector";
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
			Failure ();
	}

	public override void Act ()
	{
		Routine routine = routines[current];
		if (routine.IsRunning ())
			routine.Act ();
		if (routine.IsSuccess ())
		{
			Succeed ();
		}
		else if (routine.IsFailure ())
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
