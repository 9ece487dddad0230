/*
 * Hides the pilot (turns off every renderer below it) or shows it again, and succeeds.
 */
using UnityEngine;

public class Hide : Routine {

	private bool isHiding;

	public Hide(Character _character, bool _isHiding)
	{
		routineOwner = _character;
		isHiding = _isHiding;
		routineName = _isHiding ? "Hiding" : "Showing up";
	}

	public override void Act ()
	{
		routineOwner.isHidden = isHiding;
		foreach (Renderer renderer in routineOwner.GetComponentsInChildren<Renderer> ())
			renderer.enabled = !isHiding;
		Succeed ();
	}

	public override void Reset () { }
	public override void End () { }
}
