/*
 * Tries its routines one after another: it succeeds as soon as one succeeds and fails when the
 * last one fails.
 */
using System.Collections.Generic;

public class Selector : BehaviorSequence {

	public Selector(Character _character, List<Routine> _routines) : base(_character, _routines)
	{
		routineName = "Selector";
		goOnAfterSuccess = false;
	}
}
