/*
 * Drives a radial fill image that empties as a countdown advances. Awake finds the child Image
 * named "Fill". StartCountdown stores the total duration, and callers then pass the elapsed time
 * to updateCountDown.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CountdownTimer : MonoBehaviour {

	Image circularSilder;

	bool isCounting;
	float totalDuration;
	float currentPoint;

	void Awake(){
		Image[] images = GetComponentsInChildren<Image>();

		foreach (var item in images)
		{
			if(item.name == "Fill"){
				circularSilder = item;
			}
		}
	}
	public void StartCountdown(float duration){
		// A second call is ignored while a countdown is running, until updateCountDown reaches the
		// total.
		if(!isCounting){
			isCounting = true;
			totalDuration = duration;
		}
	}

	public void updateCountDown(float currentPoint){
		// The fill is the remaining fraction. With totalDuration 10 and currentPoint 4 it is 0.1 ×
		// 6 = 0.6.
		circularSilder.fillAmount = (1 / totalDuration) * (totalDuration - currentPoint);
		if(currentPoint >= totalDuration){
			isCounting = false;
		}
	}
}
