/*
 * Shows a floating menu above a selected character and keeps it there each frame. OpenMenu records
 * the character and its transform and scales SubMenu up. While a target is set, Update moves this
 * object to the target's position plus menuOffset. CloseMenu clears the target, brings back the
 * info, work and home buttons, hides the location marker and scales SubMenu down; Start calls it
 * so the menu begins hidden. OpenCharacterHouse hides the info and work buttons and shows
 * LocationPrefab at the world origin.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class CharacterMenu : MonoBehaviour
{

	public GameObject SubMenu;
	public GameObject LineTarget;

	[HideInInspector] public Character targetCharacter;
	[HideInInspector] public Transform targetTransform;


	//Buttons
	[Space]
	public GameObject infoButton;
	LineRenderer infoLine;

	public GameObject homeButton;
	LineRenderer homeLine;

	public GameObject workButton;
	LineRenderer workLine;

	//LocationMarker
	public GameObject LocationPrefab;

	//status bars
	[Space]
	public Slider SleepSlider;
	public Slider PrettynessSlider;
	public Slider totalHappyness;



	static CharacterMenu characterMenu;

	/// <summary>
	/// Finds the scene's CharacterMenu on the first call and caches it in the static field. When
	/// none is active it logs an error and returns null.
	/// </summary>
	public static CharacterMenu Instance()
	{
		if (!characterMenu)
		{
			characterMenu = FindObjectOfType(typeof( CharacterMenu ) ) as CharacterMenu;
			if (!characterMenu)
			Debug.LogError("There needs to be one active CharacterMenu script on a GameObject in your scene.");
		}

		return characterMenu;
	}



	void Awake(){
	}

	void Start(){
		CloseMenu();
	}

	/// <summary>
	/// World-space offset added to the target's position. With the default, a target at (2,0,3)
	/// puts the menu at (2,5,3).
	/// </summary>
	[Space]
	[SerializeField] Vector3 menuOffset = new Vector3(0, 5, 0);
	bool MenuActive;
	public void OpenMenu(GameObject _character){
		targetCharacter = _character.GetComponent<Character>();
		targetTransform = _character.transform;
		SubMenu.SetActive(true);
		SubMenu.transform.DOScale (1f, 0.5f);
	}

	public void OpenInfoMenu(){
		infoButton.SetActive(true);
		workButton.SetActive(true);
		homeButton.SetActive(true);
	}

	void Update(){
		if(targetCharacter){
			if(!MenuActive){
				MenuActive = true;
			}

			KeepPosition();
		}

	}

	/// <summary>
	/// Only Update calls this, and only while targetCharacter is set, so targetTransform holds the
	/// transform that OpenMenu stored with it.
	/// </summary>
	void KeepPosition(){
		this.transform.position = targetTransform.position + (menuOffset);
	}

	public void CloseMenu(){
		MenuActive = false;
		targetCharacter = null;
		targetTransform = null;

		// Restores the buttons that OpenCharacterHouse hid and hides the marker, so the next
		// OpenMenu starts with the full button set.
		CloseCharacterHouse();

		SubMenu.SetActive(false);
		// Leaves SubMenu at a small scale, so the tween to 1 in OpenMenu visibly grows it back.
		SubMenu.transform.DOScale (0.1f, 0.5f);
	}

	public void OpenCharacterHouse(){
		infoButton.SetActive(false);
		workButton.SetActive(false);

		PlaceMarker();
	}

	void PlaceMarker(){
		Vector3 _pos = Vector3.zero;

		if (_pos != Vector3.zero ) {
			LocationPrefab.SetActive(true);
			LocationPrefab.transform.position = _pos;
		} else {
			LocationPrefab.SetActive(true);
			LocationPrefab.transform.position = _pos;
		}
	}

	void CloseCharacterHouse(){
		infoButton.SetActive(true);
		workButton.SetActive(true);
		homeButton.SetActive(true);

		LocationPrefab.SetActive(false);
	}


}
