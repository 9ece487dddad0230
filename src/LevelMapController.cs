/*
 * Controls the level map panel and the screens around it. OpenLevelMap records whether the map was
 * opened from the CharacterSelect scene or from a game, and OpenLevelMap_Pause also marks a pause
 * origin. SetHomeBackButtons derives the visibility of the home and back buttons from these flags.
 * DisableLevelMap either brings the play button back or, when the map came from the pause menu,
 * reopens the game UI's pause panel. StartRunner(Button) stores the chosen button's LevelData and
 * opens the level info screen. StartRunner() then saves and loads the runner scene with that
 * level. LevelScore supplies the buttons, the unlock state and the level catalogue.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class LevelMapController : MonoBehaviour {
	public GameObject LevelMapContainer;
	public GameObject LevelMapBackBrush;
	public GameObject LevelMapPlayButton;
	public Text StarCounter;

	public LevelScore levelScore;

	public GameObject PlayButton;
	public GameObject PregameScreen;

    private int counter;
	LevelData activeLevelData;
	bool newLevel;
	public bool LevelMapActive;


	//UI
	public UIAnimation uiAnimation;
	public LevelInfoScreen levelInfo;
	GameObject LevelInfoPanel;

	public GameObject Map_BackButton;
	public GameObject Map_HomeButton;

	bool isOpenedInGame;
	bool isOpenendInPause;




	/// <summary>
	/// Starts with the info panel and the play button hidden and both map buttons shown.
	/// OpenLevelMap later sets the buttons according to where the map was opened.
	/// </summary>
	void Awake(){
		LevelInfoPanel = levelInfo.gameObject;
		levelInfo.SetLMC(this);

		DisablePregameScreen();

		levelScore.SetActiveLevel();
		LevelMapContainer.SetActive(true);
		DisableLevelMap();
		DisablePlayButton_Panel();

		Map_HomeButton.gameObject.SetActive(true);
		Map_BackButton.gameObject.SetActive(true);
	}

	void Start(){
		uiAnimation.QuickClose(LevelMapContainer , true);
	}

	/// <summary>
	/// OpenLevelMap resets isOpenendInPause, so the flag is set afterwards and the buttons are
	/// computed again. With the flag set, both home and back buttons show.
	/// </summary>
	public void OpenLevelMap_Pause(){
		OpenLevelMap(false);
		isOpenendInPause = true;
		SetHomeBackButtons();
	}

//================================== LevelMap
	public void OpenLevelMap(bool quick){
		isOpenendInPause = false;
		if(SceneManager.GetActiveScene().name == "CharacterSelect"){
			SetCameraPan(false);
			isOpenedInGame = false;
		}else{
			isOpenedInGame = true;
		}

		if(quick){
			uiAnimation.QuickOpen(LevelMapContainer , true);
		}else{
			uiAnimation.OpenUIPanel(LevelMapContainer , true , Vector2.down);
		}
		
		SetHomeBackButtons();
		OpenMap();
	}

	/// <summary>
	/// Pause origin shows both buttons, in-game origin shows only home, and CharacterSelect shows
	/// only back.
	/// </summary>
	void SetHomeBackButtons(){
		if(isOpenendInPause){
			Map_HomeButton.gameObject.SetActive(true);
			Map_BackButton.gameObject.SetActive(true);
		}else if(isOpenedInGame){
			Map_HomeButton.gameObject.SetActive(true);
			Map_BackButton.gameObject.SetActive(false);
		}else{
			Map_HomeButton.gameObject.SetActive(false);
			Map_BackButton.gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Refreshes the unlock state from LevelScore every time the map opens, and hides the play
	/// button while the map is up.
	/// </summary>
	void OpenMap(){
		newLevel = levelScore.HaveNewUnlockedLevel();
		LevelMapActive = true;
		levelScore.ShowLevelButtons();

		DisablePlayButton();
	}

	public void BackHome(){
		GameManager.gameManager.BackToTown();
	}

	public void DisableLevelMap(){
		SetCameraPan(true);
		uiAnimation.CloseUIPanel(LevelMapContainer , Vector2.up , true , true , 2000);
		LevelMapActive = false;
		// When the map was opened from pause, the pause panel is reopened instead of the play
		// button.
		if(!isOpenendInPause){
			EnablePlayButton();
		}else{
			GameManager.gameManager.gameUI.gameObject.SetActive(true);
			uiAnimation.OpenUIPanel(GameManager.gameManager.gameUI.PausePanel , true , Vector2.down);
		}
	}

	public void CloseLevelMap(){
		SetCameraPan(true);
		uiAnimation.QuickClose(LevelMapContainer , true);
	}

//in LevelMap
	public void EnablePlayButton(){
		if(!PlayButton.activeSelf){
			uiAnimation.OpenUIPanel(PlayButton , false , Vector2.up );
		}	
	}

	public void DisablePlayButton(){
		if(PlayButton.activeSelf){
			uiAnimation.CloseUIPanel(PlayButton , Vector2.down , false , true , 2000);
			// Deactivates the button 0.5 s later, after the close animation has had time to play.
			// The method is invoked by name.
			Invoke("DisablePlayButton_Panel" , 0.5f);
		}
	}

	public void DisableAllPanels(){
		DisablePregameScreen();
		DisableLevelMap();
		DisablePlayButton();
	}

	void DisablePlayButton_Panel(){
		PlayButton.SetActive(false);
	}

	/// <summary>
	/// Fades the map background to 0.75 alpha, tweens the pregame screen in from 500 units below
	/// and from zero height, then closes the map quickly.
	/// </summary>
	void EnablePregameScreen(Button _source){
		LevelButton source = _source.GetComponent<LevelButton>();

		PregameScreen.SetActive(true);
		LevelMapContainer.GetComponent<Image>().DOFade(0.75f , 1f);
		PregameScreen.GetComponent<PreGameScreen>().LoadAchievedScore(source);

		activeLevelData = source.levelData;

		PregameScreen.transform.DOLocalMoveY(-500, 0.35f).From();
		PregameScreen.transform.DOScaleY(0, 0.15f).From();

		CloseLevelMap();
	}

	public void EnableLevelInfo(){
		SetCameraPan(false);
		uiAnimation.OpenUIPanel(LevelInfoPanel , true , Vector2.down);
		levelInfo.OpenLevelInfo_FromEndLevel();
	}

	public void EnableLevelInfo_FromMap(int _level){
		SetCameraPan(false);
		uiAnimation.QuickOpen(LevelInfoPanel , true);
		levelInfo.OpenLevelInfo_FromMap(_level);

	}

	public void DisablePregameScreen(){
		SetCameraPan(true);
		LevelInfoPanel.SetActive(false);
	}

	void SetCameraPan(bool _on){
		if(SceneManager.GetActiveScene().name == "CharacterSelect"){
		}
	}

	/// <summary>
	/// When LevelToPlay is -1, this starts the newLevelUnlocked button if the catalogue has that
	/// level. Otherwise it starts the level after LevelToPlay (for example, 3 leads to button 4),
	/// or falls back to newLevelUnlocked when the next level is missing.
	/// </summary>
	public void ContinueToNextLevel(){
		if(PersistantData.LevelToPlay == -1){
			if(levelScore.leveldata_cat.HaveLevel(levelScore.newLevelUnlocked)){
				StartRunner(levelScore.LevelButtons[levelScore.newLevelUnlocked]);
			}
		}else if(levelScore.leveldata_cat.HaveLevel((PersistantData.LevelToPlay + 1))){
			StartRunner(levelScore.LevelButtons[(PersistantData.LevelToPlay + 1)]);
		}else{
			StartRunner(levelScore.LevelButtons[levelScore.newLevelUnlocked]);
		}
	}

	public void StartRunner(Button _source){
		activeLevelData = _source.GetComponent<LevelButton>().levelData;
		EnableLevelInfo_FromMap(activeLevelData.Level);
	}

	/// <summary>
	/// Only the "Fly!" choice starts the endless runner; "Back" just closes the confirm panel.
	/// </summary>
	public void StartEndlessRunner(){
		ModalConfirmPanel confirm = ModalConfirmPanel.Instance();

		EventButtonDetails flyButton = new EventButtonDetails{
			action = () => {
				StartRunner_Endless();
			}
		};
		EventButtonDetails backButton = new EventButtonDetails{
			action = () => {
				confirm.ClosePanel();
			}
		};

		flyButton.buttonTitle = "Fly!";
		backButton.buttonTitle = "Back";

		confirm.NewChoice(flyButton , backButton , "Fly in the Endless lands?");
	}

	public void StartTutorial(){
		PersistantData.isFirstPlay = true;
		GenericSingletonClass<SceneLoader>.Instance.Load_NewScene("Runner_levels");
	}

	/// <summary>
	/// Needs activeLevelData, which StartRunner(Button) or EnablePregameScreen sets. It saves
	/// before loading the Runner_levels scene.
	/// </summary>
	public void StartRunner(){
		PersistantData.LevelToPlay = activeLevelData.Level;
		SaveLoad.Save();
		GenericSingletonClass<SceneLoader>.Instance.Load_NewScene("Runner_levels");
	}

	public void StartRunner_Endless(){
		SaveLoad.Save();
		SceneLoader.LoadNewScene("Runner");
	}


	public void PlayUiClick(){
		Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.UI_Click);
	}

}
