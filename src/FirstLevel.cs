/*
 * On scene start, sets the game manager's FirstRun flag to true.
 */
using UnityEngine;

public class FirstLevel : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GameManager.gameManager.FirstRun = true;
	}
}
