/*
 * A town pilot: its catalogue ID and PipData record, and the routine (behaviour tree) it runs.
 * Each frame the running routine acts; routines walk the pilot towards destination at speed and
 * set its sitting, sleeping and hidden state. SelectCharacter (a tap, through HexGridInteraction)
 * wakes it and selects it through the CharacterTown it belongs to, taking that one's id and name,
 * and opens the info bar (CharacterInfoPanel) on it.
 */
using UnityEngine;

public class Character : MonoBehaviour {

	public int ID;
	public PipData pipData;
	public float speed = 2f;

	[HideInInspector] public Vector3 destination;
	[HideInInspector] public GameObject source;
	[HideInInspector] public bool isSitting;
	[HideInInspector] public bool isSleeping;
	[HideInInspector] public bool isHidden;

	Routine routine;

	void Awake(){
		destination = transform.position;
	}

	// Ends the routine running now and starts the new one.
	public void SetRoutine(Routine _routine){
		if(routine != null){
			routine.End();
		}
		routine = _routine;
		routine.start();
	}

	void Update(){
		if(routine != null && routine.IsRunning()){
			routine.Act();
		}
	}

	public void SelectCharacter(){
		isSleeping = false;
		CharacterTown town = GetComponentInParent<CharacterTown>();
		if(town){
			ID = town.id;
			pipData.name = town.characterInfo.CharacterName;
			town.SelectCharacter();
			FindObjectOfType<CharacterInfoPanel>().OpenInfoBar(town);
		}
	}
}
