/*
 * Runs its routines one after another: it fails as soon as one fails and succeeds when the last
 * one succeeds. A Selector turns this round (goOnAfterSuccess false).
 */
using UnityEngine;
using System.Collections.Generic;

public class BehaviorSequence : Routine {

	private List<Routine> routines;
	private int current;
	protected bool goOnAfterSuccess = true;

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
		else if (goOnAfterSuccess)
			Succeed ();
		else
			Failure ();
	}

	public override void Act ()
	{
		Routine routine = routines[current];
		if (routine.IsRunning ())
			routine.Act ();
		if (routine.IsFailure () && goOnAfterSuccess)
			Failure ();
		else if (routine.IsSuccess () && !goOnAfterSuccess)
			Succeed ();
		else if (!routine.IsRunning ())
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
