/*
 * Spawns the playable character's Spine model under characterBase and wires it into
 * FlightControlled. Awake starts from the inspector default ids and replaces them with the ids in
 * PersistantData when one was selected. SetupCharacter must assign Model, characterInfo and
 * flightSettings before FlightControlled.SetupCharacter runs. Start then adds the model as a
 * ProCamera2D target, so it relies on Awake having set Model.
 */
using UnityEngine;
using Spine.Unity;
using Com.LuisPedroFonseca.ProCamera2D;

public class CharacterConstructor : MonoBehaviour
{
	public CharacterInfoCatalog characterCatalog;

	public GameObject characterBase;

	public int DefaultLoadCharacter;
	public int DefaultLoadSkin;
	
	public GameObject activeCharacter;
	public FlightControlled flightControlled;

	void Awake()
	{
		
		int id = DefaultLoadCharacter;
		int skinID = DefaultLoadSkin;
		flightControlled = characterBase.GetComponent<FlightControlled>();

		if (PersistantData.selectedPipID != -1)
		{
			id =PersistantData.selectedPipID ;
			// The stored skin is only used when a character id is also stored; for example,
			// selectedPipID 2 with skin -1 loads character 2 with DefaultLoadSkin.
			if (PersistantData.selectedPipSkinID != -1) skinID = PersistantData.selectedPipSkinID;
		}
		SetupCharacter(id, skinID);
		flightControlled.SetupCharacter();
	}

	void Start()
	{
		ProCamera2D.Instance.AddCameraTarget(flightControlled.Model.transform);
	}


	void SetupCharacter(int _id, int _skinID)
	{
		GameObject newCharacterSkeleton = Instantiate(characterCatalog.CharacterInfos[_id]._model);
		newCharacterSkeleton.transform.parent = characterBase.transform;
		newCharacterSkeleton.transform.localPosition = Vector3.zero;
		newCharacterSkeleton.transform.localScale = Vector3.one;

		//set the skin vs plans so it functions the same
		//https://github.com/EsotericSoftware/spine-runtimes/issues/1389

		
		SkeletonAnimation skeleMain = newCharacterSkeleton.GetComponentInChildren<SkeletonAnimation>();
		// initialSkinName must be set before Initialize(true), which rebuilds the skeleton using
		// that skin name.
		skeleMain.initialSkinName = characterCatalog.CharacterInfos[_id].skins[_skinID].skin;
		skeleMain.Initialize(true);


		flightControlled.Model = newCharacterSkeleton;
		flightControlled.characterInfo = characterCatalog.CharacterInfos[_id];
		flightControlled.flightSettings = characterCatalog.CharacterInfos[_id].FlightSettings;


	}
}
