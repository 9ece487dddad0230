/*
 * Shows a character preview on this object's SkeletonAnimation. It copies the skeleton data and a
 * skin from a catalog model. When loadLastUsedSetup is set, Awake reads the last used character
 * and skin ids from ES2, and keys that don't exist leave those ids at 0. It can also copy those
 * ids into PersistantData. LoadActiveSetup instead previews whatever PersistantData currently
 * holds.
 */
using UnityEngine;
using Spine.Unity;

[RequireComponent(typeof(SkeletonAnimation))]
public class CharacterSkinLoader : MonoBehaviour {

    SkeletonAnimation skeletonGraphic;
	public bool loadLastUsedSetup;
	public bool SetLastUsedSetupAsActive;
    public CharacterInfoCatalog characterCatalog;
    int _skin;
    int _character;

	void Awake() {
		skeletonGraphic = GetComponent<SkeletonAnimation>();
		LoadLastSetup();
	}


    public void SetModel(CharacterInfo characterInfo,int skinID)
    {
        SkeletonAnimation mySkeletonAnimation = characterInfo._model.GetComponentInChildren<SkeletonAnimation>();
        
        // Models without a SkeletonAnimation hide the preview rather than show stale data.
        if ( mySkeletonAnimation == null)
        {
            skeletonGraphic.gameObject.SetActive(false);
            return;       
        }

        skeletonGraphic.gameObject.SetActive(true);
        
        skeletonGraphic.skeletonDataAsset = mySkeletonAnimation.SkeletonDataAsset;

        // A skin id past the end falls back to the first skin; for example, with 3 skins, id 5
        // becomes 0.
        if (skinID >= characterInfo.skins.Length)
        {
            skinID = 0;

        }
        skeletonGraphic.initialSkinName = characterInfo.skins[skinID].skin;
        skeletonGraphic.timeScale = 1;
        skeletonGraphic.Initialize(true);
    }


    public void LoadLastSetup()
    {
		if (!loadLastUsedSetup)
			return;
        
        // The "?tag=" suffix selects a named entry inside the save file returned by
        // SaveLoad.GetPath.
        string characterPath = SaveLoad.GetPath() + "?tag=CharacterLastUsed";
        
        if (ES2.Exists(characterPath))
        {
            _character = ES2.Load<int>(characterPath); 
        }
        
        string skinPath = SaveLoad.GetPath() + "?tag=CharacterSkinLastUsed";

        if (ES2.Exists(skinPath))
        {
           _skin = ES2.Load<int>(skinPath);   
        }

        SetModel(characterCatalog.CharacterInfos[_character], _skin);
		if (SetLastUsedSetupAsActive){
		PersistantData.selectedPipID = _character;
		PersistantData.selectedPipSkinID = _skin;
		}
    }

    public void LoadActiveSetup()
    {
        SetModel(characterCatalog.CharacterInfos[PersistantData.selectedPipID], PersistantData.selectedPipSkinID);
    }

}
