/*
 * A behavior-tree decorator that runs one wrapped routine and reports its result reversed: a
 * failing child makes the inverter succeed, and a succeeding child makes it fail.
 */
using UnityEngine;

public class Inverter : Routine {

	private Routine currentRoutine;

	
	public Inverter(Character _character, Routine _routine)
	{
		routineOwner = _character;
		currentRoutine = _routine;
	}

	
	#region implemented abstract members of Routine
	
	public override void start ()
	{
		base.start ();
		this.currentRoutine.start ();
		this.routineName = " Changing opinions about " + currentRoutine.routineName;
		
	}
	
	public override void Act ()
	{
		if( this.currentRoutine.IsRunning())
		{

			this.currentRoutine.Act ();
		}
		// The child's state is checked after Act in the same step, so a child that finishes now
		// flips the result at once; while the child is still running, no result is set.
		if( this.currentRoutine.IsFailure())
		{
			this.Succeed ();
		}
		else if( this.currentRoutine.IsSuccess())
		{
			this.Failure();
		}

		
	}
	public override void Reset ()
	{


		
	}
	public override void End()
	{
		this.currentRoutine.End();
	}

	
	#endregion
}
