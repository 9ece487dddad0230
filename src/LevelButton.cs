/*
 * Binds one level button to its LevelData and shows a one-based number, so index 0 displays "1".
 * SetLevelData writes the index into the LevelData and starts CheckLoadedData. That coroutine
 * loads the saved record for the data's Area and Level and calls LoadButton once a record exists.
 * The star image starts hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LevelButton : MonoBehaviour
{
	public LevelData levelData;
	public LevelData_Save levelData_Save;


	public Image StarImage;


	int Score;

	LevelScore levelScore;


	void Awake(){
		levelScore = GetComponentInParent<LevelScore>();
		StarImage .gameObject.SetActive(false);
	}

	public void SetLevelData(LevelData _data , int lvl){
		levelData = _data;
		// Writes the index into the LevelData object itself; LevelMapController later reads it
		// back as the level to play.
		levelData.Level = lvl;
		GetComponentInChildren<TextMeshProUGUI>().text = (lvl+1).ToString();

		if (levelData) {
			LoadThisLevelData();
		}
	}

	
	bool keepChecking = true;
	void LoadThisLevelData(){
		StartCoroutine("CheckLoadedData");
	}

	IEnumerator CheckLoadedData(){
		levelData_Save = SaveLoad.LoadLevelData(levelData.Area , levelData.Level);

		while(keepChecking){
			if(levelData_Save != null){
				keepChecking = false;
				LoadButton();
				yield break;
			}
			yield return new WaitForSeconds(0.25f);
		}
		
	}

	void LoadButton(){
		StarImage .gameObject.SetActive(false);
	}


	public int GetScore(){
		return Score;
	}

}
