/*
 * One node of a town pilot's behaviour tree. start() sets it running; while it runs, its owner
 * (or the routine holding it) calls Act() once a frame until it calls Succeed() or Failure().
 * Reset() clears its progress so that it can start again; End() stops it and undoes what it
 * left on the pilot.
 */
using UnityEngine;

public abstract class Routine {

	enum RoutineState { Running, Success, Failure }

	public Character routineOwner;
	public string routineName;
	RoutineState? state;

	public virtual void start()
	{
		state = RoutineState.Running;
	}

	public abstract void Act();
	public abstract void Reset();
	public abstract void End();

	public bool IsRunning() { return state == RoutineState.Running; }
	public bool IsSuccess() { return state == RoutineState.Success; }
	public bool IsFailure() { return state == RoutineState.Failure; }

	public void Succeed() { state = RoutineState.Success; }
	public void Failure() { state = RoutineState.Failure; }
}
