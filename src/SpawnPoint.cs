/*
 * Registers itself as the spawn point and hands its LevelData to GameManager at Start.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {

	public LevelData CurrentLevelData;

	// Use this for initialization
	void Start () {
		GameManager.gameManager.SetSpawnPoint(gameObject);
		GameManager.gameManager.SetLevelData(CurrentLevelData);
	}
	

}
