/*
 * Slows time when a Player-tagged collider enters. timeScale drops to startAmount, then a
 * coroutine adds the frame's deltaTime each frame until the scale passes 1, when TimeReset
 * restores normal speed. A delayed TimeReset after duration seconds caps the effect, and re-entry
 * while active is ignored.
 */
using UnityEngine;
using System.Collections;

public class TimeWarp : MonoBehaviour {

	public float duration 		= 1;
	public float startAmount 	= 0.5f;
	private float timeNormal   	= 1;
	
	private float timeTarget;
	private float timeCurrent 	= 0;
	private float timeCounter 	= 0;
	
	private float step;
	
	bool isActive = false;

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.CompareTag("Player"))
		{
			if(!isActive)
			{
				TimeReset ();

				timeTarget				= timeNormal;
				Time.timeScale 			= startAmount;
				timeCurrent   			= startAmount;
				isActive 				= true;

				StartCoroutine("TimeWarpCounter");

				CancelInvoke ("TimeReset");
				Invoke ("TimeReset", duration);
			}
		}
	}
	
	IEnumerator TimeWarpCounter()
	{
		while(timeCurrent <= (timeTarget))
		{
			Time.timeScale += Time.deltaTime;
			
			timeCurrent = Time.timeScale;

			yield return 0;
		}
		
		TimeReset ();
		
	}

	void TimeReset()
	{
		StopAllCoroutines ();

		Time.timeScale = timeNormal;

		isActive = false;
	}
}
