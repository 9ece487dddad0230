/*
 * A building's tap (EasyTouch): a tap on the building offers it the selected town pilot
 * (Occupants.PlaceOccupant), found as HexGridInteraction finds it, under the tapped figure's parent.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class BuildingTap : MonoBehaviour {

	void OnEnable(){
		EasyTouch.On_SimpleTap += Tap;
	}

	void OnDisable(){
		EasyTouch.On_SimpleTap -= Tap;
	}

	void Tap(Gesture gesture){
		if(gesture.pickedObject == gameObject && HexGridInteraction.currentCharacter){
			GetComponent<Occupants>().PlaceOccupant(HexGridInteraction.currentCharacter.transform.parent.GetComponentInChildren<Character>());
		}
	}
}
