/*
 * Controls two sprite displays above a character: a wish icon and a thought bubble. SetIcon maps a
 * WishIcons value to one of three sprites and clears the sprite for None. ShowThought opens the
 * bubble only when none is open. It picks the good or bad background, staggers scale tweens for
 * the tiny bubble, mid bubble and background, and sets the icon after 1.5 seconds. The
 * thoughtTimer coroutine closes the bubble after thoughDelay seconds and allows a new thought only
 * after another thoughDelay, so with the default, thoughts start at least 16 seconds apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class IconManager : MonoBehaviour 
{
	public enum WishIcons {None , ActiveWish , SelectedWish , AchievedWish};
	public WishIcons wishIcon;
	
	public Sprite Wish_Active;
	public Sprite Wish_ActiveSelected;
	public Sprite Wish_Achieved;

	public SpriteRenderer _renderer;
	public GameObject iconHolder;

	[Space]
	public GameObject thoughtBubble;
	public GameObject tinyBubble;
	public GameObject midBubble;
	public SpriteRenderer thoughtBubbleBG;
	public SpriteRenderer thoughtBubbleIcon;
	public Sprite thoughtBG_good;
	public Sprite thoughtBG_bad;
	Sprite activeSprite;
	bool thoughOpen;
	float thoughtTime;
	float thoughDelay = 8f;

	Character localCharacter;


	/// <summary>
	/// Calling CloseThoughtBubble here scales every bubble part to 0.1 and deactivates the bubble
	/// after 0.5 seconds, so it starts hidden.
	/// </summary>
	void Awake(){
		localCharacter = GetComponentInParent<Character>();
		_renderer = iconHolder.GetComponent<SpriteRenderer>();
		_renderer.sprite = null;

		CloseThoughtBubble();
	}

//========================================================== Wish 
	
	public void SetIcon(WishIcons icon){
		// Fetches the renderer if it is not yet assigned, so SetIcon still works when it is called
		// before Awake.
		if(!_renderer){
			_renderer = iconHolder.GetComponent<SpriteRenderer>();
		}

		if(_renderer){
			if(icon == WishIcons.ActiveWish){
				_renderer.sprite = Wish_Active;
				
			}else if(icon == WishIcons.SelectedWish){
				_renderer.sprite = Wish_ActiveSelected;
				

			}else if(icon == WishIcons.AchievedWish){
				_renderer.sprite = Wish_Achieved;
				

			}else{
				_renderer.sprite = null;
			}
		}
	}

//========================================================== Thought 
	public void ShowThought(Sprite _sprite , bool _isGood){
		if(!thoughOpen){
			activeSprite = _sprite;
			
			ThoughtBubble_IsGood(_isGood);
			OpenThoughtBubble();

			StartCoroutine("thoughtTimer");
		}
	}

	void OpenThoughtBubble(){
		thoughOpen = true;
		
		thoughtBubble.SetActive(true);
		thoughtBubble.transform.DOScale (new Vector3(3,3,3) , 0.5f);

		tinyBubble.transform.DOScale(1,0.1f);

		// Timing: the tiny bubble grows in 0.1 s, the mid bubble starts at 0.5 s and the
		// background at 1 s, each lasting 0.5 s. The background therefore finishes at 1.5 s, which
		// is when SetActive shows the icon.
		Sequence midBubbleSequence = DOTween.Sequence();
		midBubbleSequence.PrependInterval(0.5f);
		midBubbleSequence.Append(midBubble.transform.DOScale(1,0.5f));

		Sequence bubbleBGSequence = DOTween.Sequence();
		bubbleBGSequence.PrependInterval(1f);
		bubbleBGSequence.Append(thoughtBubbleBG.transform.DOScale(1,0.5f));

		// Invoke uses the method name as a string, so renaming SetActive or SetInactive breaks
		// these calls without a compile error.
		Invoke("SetActive" , 1.5f);
	}
	void SetActive(){
		thoughtBubbleIcon.sprite = activeSprite;
	}

	void CloseThoughtBubble(){
		tinyBubble.transform.DOScale (new Vector3(0.1f,0.1f,0.1f) , 0.1f);
		midBubble.transform.DOScale (new Vector3(0.1f,0.1f,0.1f) , 0.1f);
		thoughtBubbleBG.transform.DOScale (new Vector3(0.1f,0.1f,0.1f) , 0.1f);
		thoughtBubble.transform.DOScale (new Vector3(0.1f,0.1f,0.1f) , 0.5f);

		thoughtBubbleIcon.sprite = null;

		Invoke("SetInactive" , 0.5f);
	}

	void SetInactive(){
		thoughtBubble.SetActive(false);
	}

	void ThoughtBubble_IsGood(bool isGood){
		if(isGood){
			thoughtBubbleBG.sprite = thoughtBG_good;
		}else{
			thoughtBubbleBG.sprite = thoughtBG_bad;
		}
	}

	/// <summary>
	/// thoughOpen stays true through both waits, so ShowThought calls made while the bubble is
	/// closing are ignored.
	/// </summary>
	IEnumerator thoughtTimer(){
		yield return new WaitForSeconds (thoughDelay);
			CloseThoughtBubble();
		yield return new WaitForSeconds (thoughDelay);
			thoughOpen = false;
	}
}
