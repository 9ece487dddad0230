/*
 * Runs its routine again each time it succeeds: times times, or forever when no count is given.
 * It fails when the routine fails.
 */
using UnityEngine;

public class Repeat : Routine {

	private Routine routine;
	private int times;
	private int count;

	public Repeat(Routine _routine) : this(_routine, -1)
	{
	}

	public Repeat(Routine _routine, int _times)
	{
		routine = _routine;
		times = _times;
		routineOwner = _routine.routineOwner;
		routineName = "Repeat";
	}

	public override void start ()
	{
		base.start ();
		count = 0;
		routine.start ();
	}

	public override void Act ()
	{
		if (routine.IsRunning ())
			routine.Act ();
		if (routine.IsFailure ())
		{
			Failure ();
		}
		else if (routine.IsSuccess ())
		{
			count++;
			if (times > 0 && count >= times)
			{
				Succeed ();
				return;
			}
			routine.Reset ();
			routine.start ();
		}
	}

	public override void Reset ()
	{
		count = 0;
		routine.Reset ();
	}

	public override void End ()
	{
		routine.End ();
	}
}
