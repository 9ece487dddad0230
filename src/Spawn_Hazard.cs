/*
 * Pools MaxSpawnObjects inactive copies of TargetObject at TargetPos, and while running
 * reactivates one inactive copy at TargetPos every IntervalTime seconds. Each copy's
 * DeactivateSelf component turns it off after ResetTime, returning it to the pool. Triggered stops
 * spawning if the spawner started active and otherwise restarts it.
 */
using UnityEngine;
using System.Collections;

public class Spawn_Hazard : MonoBehaviour, TriggerChild
{
	public GameObject TargetObject;
	public bool _StartActive = true;
	public int MaxSpawnObjects; 
	public float IntervalTime;
	public float ResetTime;
	public Transform TargetPos;
	private int curNum = 0;
	private GameObject[] SpawnObjects;
	private DeactivateSelf[] DeactivateObjects;
	private Coroutine _spawner;
	WaitForSeconds _wait;

	void Start()
	{
		// Cached once, so changing IntervalTime after Start has no effect.
		_wait = new WaitForSeconds(IntervalTime);
		// The pool must exist before the coroutine runs, since it indexes SpawnObjects.
		Preload (MaxSpawnObjects);
		if (_StartActive) {
			_spawner = StartCoroutine (KeepSpawning ());
		}
	}

	void Preload(int _amount)
	{
		SpawnObjects = new GameObject[_amount];
		for (int i = 0; i < _amount; i++) {
			SpawnObjects [i] = Instantiate (TargetObject,TargetPos.position,TargetPos.rotation);
			SpawnObjects [i].SetActive (false);
		}
	}

	IEnumerator KeepSpawning()
	{
		while (true) {
		// Only the first inactive copy is reused per tick; if all copies are active, or the pool
		// size is 0, nothing spawns that tick.
		for (int i = 0; i < SpawnObjects.Length; i++) {
				if (!SpawnObjects [i].activeInHierarchy) {
						SpawnObjects [i].SetActive (true);
						SpawnObjects [i].transform.position = TargetPos.position;
						SpawnObjects [i].GetComponent<DeactivateSelf> ().Start_DeactivateAfterTime (ResetTime);

					break;
				}
					
			}
				yield return _wait;

		}
	}

	public void StopSpawning()
	{
		if(_spawner !=null)
			StopCoroutine (_spawner);
	}

	//INTERFACE
	public void Triggered()
	{
		if (_StartActive == true) {
			StopSpawning ();
		} 
		else {
			StopSpawning ();
			_spawner = StartCoroutine (KeepSpawning ());
		}
	}
}
