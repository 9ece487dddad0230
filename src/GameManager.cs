/*
 * Runs one play session of a level as a state machine. SetGameState applies one-time effects when
 * the state changes, and LateUpdate does per-frame work for the current state, such as the
 * three-second countdown from FirstRunEnter or PreGame into Ready and the flight timer. SpawnPoint
 * objects call SetSpawnPoint and SetLevelData at their Start, which places the character and loads
 * the level's quest and save data. Pause, continue, ad and restart buttons route through here.
 * Each exit to the menu scene goes through LoadCharacterSelect, which checks the SendData flag so
 * quit statistics are not saved after GameEnd has already saved.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour	
{
	[HideInInspector]
	public bool	HaveEndLevelKey	= false;
	[HideInInspector]
	public int QuestsFinished		= 0;


	[HideInInspector]
	public FlightControlled flightControl;
	[HideInInspector]
	public bool Reverse_Controls 	= false;
	[HideInInspector]
	public bool RunnerStart 		= false;
	[HideInInspector]
	public bool IsFinished 			= false;

	public GameplayData gameplayData;
	public DialogDB dialog;

	public enum GameStates {FirstRunEnter, PreGame, Ready, Flight, Crashed, GameEnd, Pause, PhotoMode, Reset };
	private GameStates gameState = GameStates.FirstRunEnter;
	/// <summary>
	/// Static handle set in Awake that other scripts such as SpawnPoint and the specials use to
	/// reach the manager; each Awake overwrites it, so the last manager to wake is the one reached.
	/// </summary>
	public static GameManager gameManager 		= null;
    //Game Settings
    [Header("GameOptions")]
    public bool FirstRun                       = false;

	[HideInInspector]
	public Com.LuisPedroFonseca.ProCamera2D.ProCamera2DTransitionsFX cameraFX;
	[HideInInspector]
	public FlightData activeFlightData;
	public LevelData_Catalogus leveldata_cat;
	[HideInInspector]
	public LevelData FirstRunLevelData;
	[HideInInspector]
	public LevelData activeLevelData;
	[HideInInspector]
	public LevelData_Save activeLevelDataSave;
	[HideInInspector]
	public float DistanceReached		= 0;

	public GameStates getGameState 				{	get { return gameState; }	}

	public FlightControlled localCharacter
	{
		get { return flightControl; }
		set { flightControl = value; }
	}

	[Header("References")]
	public Pip_QuestController pip_questController;
	//Runner Specific

	[HideInInspector]
	public Text itemsCollected;

	[HideInInspector]
	public int ItemsCollected			= 0;
	[HideInInspector]
	public int PotteryBroken			= 0;
	[HideInInspector]
	public int RetryCounter				= 0;

	public Thunderstorm thunderStorm;
	public PhotoModeManager photomanager;
	public GameUI gameUI;
	public RespawnPoint respawnPoint;
	public UIAnimation uiAnimation;
	public Collectable collectable;
	public Sprite Collectable_Currency;

	[Header("Particles and Effects")]
	public FX_Manager			fx_Manager;
	public ParticleSystem fx_SpecialParticles;
	public ParticleSystem FX_Start;
	public ParticleSystem FX_LoseCoins;
	public ParticleSystem FX_Speedlines;
	public ParticleSystem.EmissionModule FX_SpeedlinesEmission;
	
	[HideInInspector]
	public GameObject spawnPoint;
	[HideInInspector]
	public bool TookPhoto;

	[HideInInspector]
	public bool IsTouched = false;
	[HideInInspector]
	public Vector2 moveDirection			= new Vector2();
	/// <summary>
	/// Flight state to restore after the pause panel closes; PauseGame records it and Unpause
	/// resets it to flight.
	/// </summary>
	private FlightControlled.Flight_States prePauseState = FlightControlled.Flight_States.flight;

	private string SceneToLoad				= string.Empty;
	/// <summary>
	/// Set once statistics have been saved for this run, so LoadCharacterSelect does not save a
	/// quit time on top; StartCharacter clears it.
	/// </summary>
	private bool SendData					= false;

	void Awake()
	{
		gameManager						= this;

		Application.targetFrameRate = 45;
		
		SaveLoad.LoadCurrency();

		Singleton<AudioObject>.Instance.GetObject();

		FX_SpeedlinesEmission = FX_Speedlines.emission;
		cameraFX = Camera.main.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DTransitionsFX>();

		// Because gameState starts as FirstRunEnter, this call passes the equality check and runs
		// the PreGame branch, which also creates activeFlightData before any pickup or flight
		// timer uses it.
		SetGameState(GameStates.PreGame);
	}

	private void SetStartFlightData()
	{
		Singleton<SocialManager>.Instance.AdsShown	= 0;
		activeFlightData			= new FlightData();

		// A selectedPipID of 0 leaves the PipID that the new FlightData already carries.
		if(PersistantData.selectedPipID != 0)	{
			activeFlightData.PipID = PersistantData.selectedPipID;
		}
		DistanceReached = 0;
		
	}

	public void SetSpawnPoint(GameObject _spawnPoint)
	{
		spawnPoint = _spawnPoint;
		
		// Moves the character first, then snaps the camera to the model with no easing, so the
		// level does not open with a camera pan.
		flightControl.transform.position = spawnPoint.transform.position;
		Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.MoveCameraInstantlyToPosition(flightControl.Model.transform.position);
	}
	private float WaitTime = 0; 
	private float timeToWait = 3;

	void Start()
	{
		gameUI.LoadReverseControls();
		gameUI.PauseButton.gameObject.SetActive(false);
		Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.MoveCameraInstantlyToPosition(flightControl.Model.transform.position);
		StartCharacter();
		cameraFX.TransitionEnter();
	}

	public void StartCharacter()
	{
		//to make sure we only send data to server once!
		SendData = false;

        // Picks the name of the statistics node: the introduction level on a first run, the
        // catalogue scene for a chosen level, and the editor level when LevelToPlay is -1.
        if(FirstRun)
        {
			flightControl.SetFlightState(FlightControlled.Flight_States.enterScreen);
			SaveLoad.DATA_StartLevelData("IntroductionLevel");

        } else {

			flightControl.SetFlightState(FlightControlled.Flight_States.enterScreen);

			if(PersistantData.LevelToPlay != -1)
			{

				SaveLoad.DATA_StartLevelData(leveldata_cat.GetLevelData(PersistantData.LevelToPlay).SceneName);

			} else {

				print("editorlevel");
				SaveLoad.DATA_StartLevelData("EditorLevel");
			}

		}

		//start saving level specific data //

		SaveLoad.data_level.LevelStart++;


		// Only a zero start time is overwritten, so a later call keeps an earlier recorded time.
		if(SaveLoad.data_level.LevelStartTime == 0)
		{
			SaveLoad.data_level.LevelStartTime = Time.time; 
		}
		//done start saving level specific data //
	}

	private void StartMusic()
	{
		Singleton<AudioObject>.Instance.Music.SetMusicType(activeLevelData.musicType);
        Singleton<AudioObject>.Instance.Music.SetAmbientType(activeLevelData.ambientType);
	}

	public void SetLevelData(LevelData ld)
	{
		activeLevelData = ld;
		pip_questController.LoadLevelData(activeLevelData);

		activeLevelDataSave = SaveLoad.LoadLevelData(ld.Area, ld.Level);
	}

	public void StartGame() 
	{	
		QuestsFinished = 0;
		// RunnerStart is false after PreGame or Reset, so this branch marks a fresh run: it clears
		// retries and counts a new start in the level's save. A second StartGame without a reset
		// counts as a retry instead.
		if (!RunnerStart) 
		{
			RetryCounter = 0;

			if (activeLevelDataSave != null) 
			{
				activeLevelDataSave.LevelContinue =0;
				activeLevelDataSave.LevelStart++;
			}
			
		}
		else
			RetryCounter++;

		// The state is set directly rather than through SetGameState; the Flight branch there has
		// no effects anyway.
		gameState				= GameStates.Flight;
		RunnerStart 			= true;
	}

	public void SetGameState(GameStates _state)
	{
		// Requesting the current state does nothing, so entry effects such as SetStartFlightData
		// run once per change.
		if (_state == gameState)
			return;

		gameState 				= _state;

		switch(gameState)
		{
		case GameStates.FirstRunEnter:
			
			gameUI.PauseButton.gameObject.SetActive(false);
			RunnerStart = false;

			break;
		case GameStates.PreGame:
			gameUI.PauseButton.gameObject.SetActive(false);
			RunnerStart = false;
			// A new FlightData replaces the old one here, so pickups, duration and PipID start
			// over each time PreGame is entered.
			SetStartFlightData();

			if(spawnPoint != null && flightControl != null)
			{
				StartCharacter();
				cameraFX.TransitionEnter();
			}

			SetTimeScale(1);
			
			break;

		case GameStates.Ready:

			gameUI.PauseButton.gameObject.SetActive(true);
			gameUI.gameObject.SetActive(true);
			StartMusic();
			break;
		case GameStates.Flight:

			
			break;
		case GameStates.Crashed:

			break;

		case GameStates.GameEnd:

			Singleton<AudioObject>.Instance.Music.StopMusic();
			Singleton<AudioObject>.Instance.Audio.DisableJetpack();

			//write data to servers
			if(PersistantData.LevelToPlay != -1 && IsFinished)
			{

				//finished level! so this is a started level ofcourse so we have data node set
				SendData = true;

				SaveLoad.data_level.LevelFinished++;
				SaveLoad.data_level.LevelTimeFinished = Time.time; 
				SaveLoad.SAVE_DATA_Level();

				SaveLoad.SaveFinishedLevel(PersistantData.LevelToPlay);

				if(!FirstRun)
				{
					activeFlightData.Finished++;
					Singleton<SocialManager>.Instance.SubmitScore(
	                                                              activeLevelData.Level,
	                                                              activeFlightData.Duration);	
				}
			}

			// Pickups are banked whether or not the level was finished.
			SaveLoad.SaveAddedSoftCurrency(activeFlightData.LevelPickups);
			//just in case, not every level can be finished so also pass time to wait or data!
			SendData = true;

			//so we can finish a level without clickin continue or quit
			//when were done we go back to town
			Camera.main.GetComponent<StartCamera>().FadeIn();
			// BackToTown runs 1.1 seconds later in scaled time, after the camera fade has started.
			Invoke("BackToTown",1.1f);

			break;
		
		case GameStates.Pause:
			break;
		case GameStates.PhotoMode:
			break;
		case GameStates.Reset:
			// Zeroing WaitTime restarts the three-second countdown that LateUpdate runs once
			// PreGame is entered below.
			WaitTime = 0;
			flightControl.IsCrashed = false;
			flightControl.SetFlightState(FlightControlled.Flight_States.enterScreen);
			prePauseState = FlightControlled.Flight_States.flight;

			RunnerStart = false;

			cameraFX.TransitionExit();
			SetSpawnPoint(spawnPoint);
			// Nested call: the PreGame branch runs in full here, creating new flight data and
			// restarting the character, so the steps after it act on the new FlightData.
			SetGameState(GameStates.PreGame);
			pip_questController.ResetQuest();

			activeFlightData.LevelPickups				= 0;
			LostCoins									= false;
			Singleton<UI_Dialog>.Instance.CloseDialog();

			//let's put some objects back to the pilot!
			flightControl.collectableTrail.Init(flightControl);
			flightControl.collectableTrail.Backpack_UpdateContent();
			break;
		}
	}
	
	private void LateUpdate()
	{
		switch(gameState)
		{
		case GameStates.FirstRunEnter:
			// Counts scaled time up to timeToWait, e.g. at 45 frames per second about 135 frames
			// for 3 seconds, then moves to Ready.
			if(WaitTime < timeToWait)
				WaitTime+= Time.deltaTime; 
			else
			{
				SetGameState(GameStates.Ready);
			}
			break;

		case GameStates.PreGame:
			if(WaitTime < timeToWait)
				WaitTime+= Time.deltaTime; 
			else
			{
				SetGameState(GameStates.Ready);

			}
			break;

		case GameStates.Ready:
			// Pins WaitTime at the limit, so a later PreGame goes straight to Ready unless Reset
			// zeroes it first.
			WaitTime = timeToWait; 
			break;

		case GameStates.Flight:
			TookPhoto 			= false;
			localCharacter.DisableControl = false;
			respawnPoint.KeepSpawnpointUpdated();
			// Duration grows in scaled time and is the value submitted as the score at GameEnd.
			activeFlightData.Duration += Time.deltaTime;

			break;
		case GameStates.Crashed:
			break;
		case GameStates.GameEnd:
			break;

		case GameStates.Pause:
			localCharacter.DisableControl = true;
			break;
		
		case GameStates.PhotoMode:
			localCharacter.DisableControl = true;
			break;
		}
		// PauseGame slows time to 0.01 rather than 0, which is below 1, so sound effects pause
		// while the game is paused and resume once the scale is back at 1.
		if(Time.timeScale < 1)
			Singleton<AudioObject>.Instance.Audio.Pause_SFX();
		else
			Singleton<AudioObject>.Instance.Audio.Continue_SFX();
	}

	public void CharacterLanded() 
	{
		SetGameState(GameStates.Ready);	
		flightControl.SetFlightState(FlightControlled.Flight_States.Landed);
		// After 0.15 seconds of scaled time the character goes from Landed to wait.
		Invoke("SetLanded",0.15f);
	}

	private void SetLanded()
	{
		flightControl.SetFlightState (FlightControlled.Flight_States.wait);
	}

	public void CollectedSoftCurrency(int amount)
	{
		activeFlightData.LevelPickups	+=	amount;
	}

	private bool LostCoins = false;
	public void LoseAllCoins()
	{
		// The burst fires once per run, since Reset is what clears LostCoins. One particle is
		// emitted per coin picked up, e.g. 25 pickups emit 25 particles, and the pickup count
		// itself is left as is.
		if (!LostCoins) 
		{
			LostCoins = true;

			FX_LoseCoins.transform.position	= localCharacter.transform.position;
			FX_LoseCoins.Emit(activeFlightData.LevelPickups);
		}

	}

	private void SetTimeScale(float t)
	{
		Time.timeScale	= t;
	}
	 
	private void SetCollectableObject()
	{
		CollectableObject collob = GameObject.FindObjectOfType<CollectableObject>();
		
		// The first CollectableObject found is turned off when the save shows the level finished
		// before, and on otherwise; with none in the scene or no Collectable on it nothing
		// changes.
		if(activeLevelDataSave != null && activeLevelDataSave.LevelFinished > 0 
		                               && collob && collob.Collectable != null)
		{
			collob.CollectableActive = false;
		} else if(collob && collob.Collectable != null)
		{
			collob.CollectableActive = true;
		}

	}

	public void SetMoveDirection(Vector2 dir)
	{
		moveDirection	= dir;
		// Setting a direction also counts as a touch; SetTouch(false) is what clears it.
		IsTouched		= true;
	}
	public void SetTouch(bool on)
	{
		IsTouched = on;
	}
	public void PlayUiClick()
	{
		Singleton<AudioObject>.Instance.Audio.Play_SFX (PippiAudioManager.SFX.UI_Click);
	}
	//story specific
	public void AddToBackpack(Pip_QuestItem _item)
	{
		localCharacter.collectableTrail.AddCollectable(_item);
	}

	//you can buy a continue!
	public void BuyContinue()
	{
		// Charges the retry cost from GameplayData, then continues from the last safe position.
		Singleton<Currency>.Instance.PaySoftCurrency(gameplayData.RetryCosts);
		Continue();
	}

	public void Continue()
	{
		// Set directly, so the Ready branch of SetGameState, which starts music and shows the
		// pause button, does not run again. Needs activeLevelDataSave from SetLevelData, because
		// the continue is counted on it.
		gameState 		= GameStates.Ready;
		localCharacter.transform.position = respawnPoint.lastSafePostion;
		localCharacter.ContinueFlight();

		activeLevelDataSave.LevelContinue++;

	}

	public void ContinueAds()
	{
		gameState 		= GameStates.Ready;
		gameUI.CloseEndScreen();
		Singleton<SocialManager>.Instance.ShowRewardedAd(true);
		StartCoroutine(StatusCheckAd());
	}

	IEnumerator StatusCheckAd()
	{

		// Polls once per frame until the ad stops showing; a finished ad continues the flight,
		// anything else returns to Crashed and shows the reason.
		while(Singleton<SocialManager>.Instance.IsShowingAd)
		{
			yield return null;	
		}


		if(Singleton<SocialManager>.Instance.IsFinishedShowingAd)
		{
			RewardVideoFinished();	
		} else {
	
			gameState 		= GameStates.Crashed;
			SomethingWentWrongPopup(Singleton<SocialManager>.Instance.WhatWentWrong);
		}
	}

	private void SomethingWentWrongPopup(string text)
	{
		ModalConfirmPanel _modalConfirmPanel = ModalConfirmPanel.Instance();

		string  _text = text;
		// Restart resets the run; Back closes the dialog and reopens the end screen that
		// ContinueAds closed.
		EventButtonDetails button1 = new EventButtonDetails()
		{
			action = delegate{ Restart() ;},
			buttonTitle = "Restart"
		};
		EventButtonDetails button2 = new EventButtonDetails()
		{
			action = delegate{ _modalConfirmPanel.ClosePanel(); gameUI.OpenEndScreen();},
			buttonTitle = "Back"
		};
		
		_modalConfirmPanel.NewChoice(button1, button2, _text);
	}


	public void InterstitialFinished()
	{
		Continue();
	}

	public void RewardVideoFinished()
	{
		Continue();
	}

	public void BackToTown()
	{
		PersistantData.ui_targetScreen			= UI_MenuStates.MainMenu;
		LoadCharacterSelect();
	}

	public void BackToTown_NextLevel()
	{
		// Advances to the next level index before the menu opens on level select.
		PersistantData.LevelToPlay				= PersistantData.LevelToPlay + 1;
		PersistantData.ui_targetScreen			= UI_MenuStates.LevelSelect;
		LoadCharacterSelect();


	}

	public void BackToTown_LevelSelect()
	{
		PersistantData.ui_targetScreen			= UI_MenuStates.LevelSelect;
		LoadCharacterSelect();

	}
	
	public void BackToTown_NewCharacter()
	{
		PersistantData.ui_targetScreen			= UI_MenuStates.CharacterSelect;
		LoadCharacterSelect();

	}


	private void LoadCharacterSelect()
	{

		//IF PLAYER USED BACK BUTTON
		if(!SendData)
		{		
			SendData = true;
			//write data to servers
			SaveLoad.data_level.LevelTimeQuit = Time.time; 
			SaveLoad.SAVE_DATA_Level();
		}

		// Time.timeScale is global, so this stops a pause-panel exit from carrying the 0.01 scale
		// into the menu scene.
		SetTimeScale(1);

		SceneLoader.levelHeader = string.Empty;
		SceneLoader.subText = string.Empty;
		SceneLoader.LoadNewScene("CharacterSelect");
	}



	public void Restart()
	{
		SetGameState(GameStates.Reset);
	}


	public void TransitionSceneStart(string sceneToLoad)
	{
		Singleton<AudioObject>.Instance.Music.StopMusic();
		Singleton<AudioObject>.Instance.Audio.StopSFX();

		// Normal time scale lets the 0.5 second Invoke and the exit transition run at full speed
		// even when called from a paused game.
		Time.timeScale				= 1;
		cameraFX.TransitionExit();
		SceneToLoad					= sceneToLoad;
		
		Invoke("LoadNewScene",0.5f);
	}

	void LoadNewScene()
	{
		Singleton<AudioObject>.Instance.Music.StopMusic();
		Singleton<AudioObject>.Instance.Audio.StopSFX();
		SceneManager.LoadScene(SceneToLoad);
	}



	public void ConfirmRestart()
	{
		Restart();
	}

	////////IN-GAME only////////

	public void ConfirmRestart_InGame()
	{
		uiAnimation.CloseUIPanel(gameUI.PausePanel,Vector2.down,false,2000);
		string text						= "Restart Flight?!";
		
		EventButtonDetails button1 = new EventButtonDetails()
		{
			action = delegate{ Restart(); },
			buttonTitle = "Again!"
		};
		EventButtonDetails button2 = new EventButtonDetails()
		{
			action = delegate{ UnpauseGame();},
			buttonTitle = "Continue"
		};

		ModalConfirmPanel _modalConfirmPanel = ModalConfirmPanel.Instance();

		_modalConfirmPanel.NewChoice(button1, button2, text);
	}
	
	public void PauseGame()
	{
		SetTimeScale(0.01f);
		// A second pause keeps the state recorded by the first instead of overwriting it with
		// disabled.
		if (flightControl.flightState != FlightControlled.Flight_States.disabled)
			prePauseState			= flightControl.flightState;
		flightControl.SetFlightState(FlightControlled.Flight_States.disabled);


		uiAnimation.OpenUIPanel(gameUI.PausePanel,true,Vector2.down);
	}
	
	public void UnpauseGame()
	{
		SetTimeScale(1);
		gameUI.ui_audiovolume.SaveVolumeLevels();

		uiAnimation.CloseUIPanel(gameUI.PausePanel,Vector2.down,true,2000);
		// The flight state comes back 0.5 seconds later, giving the panel's close animation time
		// before control returns.
		Invoke("Unpause",0.5f);
	}

	void Unpause()
	{
		flightControl.SetFlightState(prePauseState);
		prePauseState				= FlightControlled.Flight_States.flight;

	}

	private void StartNextLevel()
	{
		SetTimeScale(1);

		// The next level is the active level's number plus one, e.g. level 4 leads to 5, stored in
		// PersistantData before the runner scene loads.
		int nextLevel = activeLevelData.Level + 1;
		PersistantData.LevelToPlay = nextLevel;

		GenericSingletonClass<SceneLoader>.Instance.Load_NewScene("Runner_levels");
	}
}
