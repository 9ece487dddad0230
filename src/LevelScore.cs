/*
 * Holds the level map's buttons and unlock progress. Awake loads two counters from SaveLoad:
 * levelUnlocked, up to which buttons are clickable, and newLevelUnlocked, the index to reveal
 * next. Start binds each LevelData to the button at the same index and sets which buttons are
 * clickable. SetActiveLevel selects the newLevelUnlocked button. When newLevelUnlocked is ahead of
 * levelUnlocked, it instead schedules UnlockNewLevel, which enables that button, shows its star
 * marker, selects it and saves the progress. LevelMapController calls ShowLevelButtons and
 * HaveNewUnlockedLevel each time the map opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class LevelScore : MonoBehaviour
{

	[Header("Buttons")]
	public List<Button> LevelButtons;
	public Color TextColorActive;
	public Color TextColorPassive;

	[Header("Counters")]
	public List<Text> AreaPointCounter;

	[Header("Sprites")]
	public Sprite Star_0;
	public Sprite Star_1;
	public Sprite Star_2;
	public Sprite Star_3;

	[Header("Level Catalogus")]
	public int levelUnlocked;
	public int newLevelUnlocked;
	int areaUnlocked;

	public LevelData_Catalogus leveldata_cat;
	string savePath;


	List<Vector2> CollectedAreaScore = new List<Vector2>();
	List<LevelData> levelDataList;

	void Awake(){
		LoadLatestLevels();
		levelDataList = leveldata_cat.GetLevelDataList();
	}

	public void LoadLatestLevels(){
		levelUnlocked = SaveLoad.LoadUnlockedLevels();
		newLevelUnlocked = SaveLoad.LoadNewUnlockedLevels();
	}

	void Start(){
		SetButtonData();
		SetbuttonUnlocks();
	}

	void SetButtonData(){
		int buttonNr = 0;
		for (int i = 0; i < levelDataList.Count; i++) {
			// Button i receives catalogue entry i and level index i.
			LevelButtons[buttonNr].GetComponent<LevelButton>().SetLevelData(levelDataList[i] , i);
			buttonNr++;
		}
	}

	/// <summary>
	/// A button is clickable only if it has catalogue data that is not disabled and its index is at
	/// most levelUnlocked, or if all levels are unlocked. For example, levelUnlocked 2 enables
	/// buttons 0 to 2.
	/// </summary>
	public void SetbuttonUnlocks(){
		for (int i = 0; i < LevelButtons.Count; i++) {
			if(levelDataList.Count > i){
				if(!levelDataList[i].IsDisabled){
					if(i <= levelUnlocked || PersistantData.AllLevelUnlocked ){
						LevelButtons[i].interactable = true;
						LevelButtons[i].GetComponentInChildren<TextMeshProUGUI>().color = TextColorActive;
					}else{
						LevelButtons[i].interactable = false;
						LevelButtons[i].GetComponentInChildren<TextMeshProUGUI>().color = TextColorPassive;
					}
				}else{
					LevelButtons[i].interactable = false;
					LevelButtons[i].GetComponentInChildren<TextMeshProUGUI>().color = TextColorPassive;
				}
			}else{
				LevelButtons[i].interactable = false;
				LevelButtons[i].GetComponentInChildren<TextMeshProUGUI>().color = TextColorPassive;
			}
			
		}
	}

//=========================================================== UnlockAnimations

	int counter;
	public void ShowLevelButtons(){
		counter = 0;
		StartCoroutine("EnableLevelButtons");
		
	} 

	IEnumerator EnableLevelButtons(){

		SetbuttonUnlocks();
		SetActiveLevel();

		yield break;
	}

	public void PlaceLevelMarker(GameObject _marker){
		
		_marker.GetComponent<LevelButton>().StarImage.gameObject.SetActive(true);

	}

	public void SetActiveLevel(){
		// UnlockNewLevel runs 0.5 s later and is invoked by name.
		if(levelUnlocked < newLevelUnlocked){
			Invoke("UnlockNewLevel" , 0.5f);
		}else{
			LevelButtons[newLevelUnlocked].Select();
		}
	}

	public void SetActiveLevel(int nr){
		LevelButtons[nr].Select();
	}

	public void HideLevelButtons(){
		for (int i = 0; i < LevelButtons.Count; i++) {
			LevelButtons[i].GetComponent<Image>().DOFade(0,0);
			LevelButtons[i].GetComponentInChildren<TextMeshProUGUI>().DOFade(0 , 0);
			LevelButtons[i].GetComponent<LevelButton>().StarImage.gameObject.SetActive(false);
		}
	}

	public void UnlockNewLevel(){
		if(LevelButtons.Count > newLevelUnlocked){
			if(levelDataList.Count > newLevelUnlocked && !levelDataList[newLevelUnlocked].IsDisabled){
				LevelButtons[newLevelUnlocked].interactable = true;
				LevelButtons[newLevelUnlocked].GetComponentInChildren<TextMeshProUGUI>().color = TextColorActive;
				
				PlaceLevelMarker(LevelButtons[newLevelUnlocked].gameObject);
				
				SetActiveLevel(newLevelUnlocked);
			}
			// Progress is saved even when that level's data is missing or disabled, as long as a
			// button exists at that index.
			SaveLoad.SaveLevelProgress(newLevelUnlocked);
		}
	}





//=================================================

	public bool HaveNewUnlockedLevel(){
		// Reloads the saved counters first, so the result reflects saves made since Awake.
		LoadLatestLevels();

		if(levelUnlocked < newLevelUnlocked){
			if(leveldata_cat.HaveNextLevel(levelUnlocked)){
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Maps a count of 1 to 3 to the matching star sprite. Any other value, including 0 or a
	/// negative number, gives Star_0.
	/// </summary>
	public Sprite GetLevelSprite(int _level){

		if(_level == 1){
			return Star_1;
		}else if(_level == 2){
			return Star_2;
		}else if(_level == 3){
			return Star_3;
		}

		return Star_0;
	}
	
}
