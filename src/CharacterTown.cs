/*
 * Represents one selectable character in the town lineup. LoadCharacter stores its info and id,
 * spawns the model at four times scale and decides whether it is unlocked. It then shows the wait
 * or locked animation and the cost label to match. UnlockCharacter saves the unlock under a per-id
 * ES2 tag and refreshes both visuals. SelectCharacter forwards to the CharacterManagerTown found
 * in the parents.
 */
using UnityEngine;
using Spine.Unity;

public class CharacterTown : MonoBehaviour
{
    public CharacterInfo characterInfo;
    GameObject characterModel;


    public int id;

    CharacterManagerTown cmt;

    public bool isUnlocked;

    public string UnlockMessage = "unlock";
    FlightAnimations animations;

	public TMPro.TextMeshPro CostText;

    public void LoadCharacter(CharacterInfo _info, int _id)
    {
        characterInfo = _info;
        id = _id;
        characterModel = Instantiate(_info._model);
        characterModel.transform.parent = this.transform;
        characterModel.transform.localPosition = Vector3.zero;
        characterModel.transform.localScale = Vector3.one * 4f;
        // id must already be set, because the unlock tag is built from it.
        LoadCharacterLock();

        // This works because CharacterManagerTown parents this object under itself before calling
        // LoadCharacter.
        cmt = GetComponentInParent<CharacterManagerTown>();
        animations = characterModel.GetComponentInChildren<FlightAnimations>();
        SetCharacterState();
		SetCostText();
    }
    
    void LoadCharacterLock()
    {
        if (characterInfo.DefaultUnlocked)
        {
            isUnlocked = true;
        }
        else
        {
            // For id 2 the key ends in "?tag=CharacterUnlocked_2". Only the key's existence is
            // checked, not the saved value.
            string tag = SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + id;

            if (ES2.Exists(tag))
            {
                isUnlocked = true;
            }
            else
            {
                isUnlocked = false;
            }
        }
    }

    void SetCharacterState()
    {
        if (isUnlocked)
        {
            animations.SetAnimation(FlightAnimations.FlightAnimation.wait, 0f);
        }
        else
        {
            animations.SetAnimation(FlightAnimations.FlightAnimation.locked, 0f);
        }
    }

    void SetCostText()
	{
		if(isUnlocked)
		{
			CostText.gameObject.SetActive(false);
            
            
		} 
		else 
		{
			CostText.gameObject.SetActive(true);
			// A locked character shows its Cost; unlocked ones hide the label.
			CostText.text = characterInfo.Cost.ToString();
		}

    }

    public void UnlockCharacter()
    {
        isUnlocked = true;
        string tag = SaveLoad.GetPath() + "?tag=CharacterUnlocked_" + id;
        // Any saved value marks the character unlocked, because LoadCharacterLock only tests
        // whether the key exists.
        ES2.Save(1, tag);
        SetCostText();
        SetCharacterState();
    }

    public void SelectCharacter()
    {
        cmt.SelectCharacter(this);
    }


}
