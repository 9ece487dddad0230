/*
 * Shows the special ability's charge on a slider, plus a release button that becomes interactive,
 * with particles, once the charge reaches 1. AddSlider drives it; while the special is running,
 * AddSlider resets the button instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialChargePanel : MonoBehaviour {

	public Slider chargeSlider;
	public Button ReleaseButton;

	private bool buttonOn			= false;

	public ParticleSystem FX_added;
	public ParticleSystem FX_buttonOn;

	public void DisableSlider()
	{
		chargeSlider.gameObject.SetActive(true);
	}
	
	public void DisableButton()
	{
		ReleaseButton.gameObject.SetActive(true);
		buttonOn					= false;
		ReleaseButton.interactable	= false;
		FX_buttonOn.enableEmission	= false;
	}
	
	public void EnableSlider()
	{
		chargeSlider.gameObject.SetActive(true);
		ReleaseButton.interactable	= false;
		buttonOn					= false;
		FX_buttonOn.enableEmission	= false;
	}
	
	public void EnableButton()
	{
		chargeSlider.gameObject.SetActive(true);
		ReleaseButton.interactable	= true;
		buttonOn					= true;
		FX_buttonOn.enableEmission	= true;
	}

	public void AddSlider(float _amount)
	{
		if(GameManager.gameManager.localCharacter.characterSpecial.IsOn)
		{
			DisableButton();
			DisableSlider();
		} else {

			// Once the button is on, further charge updates are ignored until DisableButton clears
			// buttonOn.
			if(!buttonOn)
			{
				// Particle count scales with the gain, e.g. going from 0.3 to 0.5 emits 200.
				if(chargeSlider.value < _amount)
					FX_added.Emit((int) ( (_amount - chargeSlider.value) * 1000) );


				// The slider stays between 0.01 and 0.99, so it never shows full; the release
				// button marks a full charge instead.
				chargeSlider.value = Mathf.Clamp(_amount,0.01f,0.99f);
				if(_amount >= 1)
				{
					EnableButton();
				} else {
					EnableSlider();
				}
			}	
		}
	}
	
	void Start()
	{
		EnableSlider();
	}
}
