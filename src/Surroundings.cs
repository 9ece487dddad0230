/*
 * Computes a push away from nearby colliders. CounterVector queries up to five colliders within
 * searchRadius and sums their offsets, each weighted by its distance clamped to 10 and divided by
 * 10, then negates the sum. The buffer is allocated in Awake, and hits beyond five are dropped.
 */
using UnityEngine;
using System.Collections;

public class Surroundings : MonoBehaviour {

	Collider2D coll;
	public Collider2D[] localsNeighbors;
	public float searchRadius;
	public Vector3 counterPressure;
	
	void Awake ()
	{
		localsNeighbors	= new Collider2D[5];
		counterPressure	= Vector3.zero;
		coll			= GetComponent<Collider2D>();
	}
	
	public Vector3 CounterVector()
	{
		UpdateNeighbors();
		
		return counterPressure;
	}
	
	void UpdateNeighbors()
	{
		int count = Physics2D.OverlapCircleNonAlloc(transform.position, searchRadius, localsNeighbors);
		
		Vector3 directionVector = Vector3.zero;
		
		float searchRangeCirlce = 10;
		
		for(int i = 0; i < count; i++)
		{
			if(localsNeighbors[i])
			{
				Vector3 distanceDirectionorigin = localsNeighbors[i].transform.position - transform.position;
				
				float distance = Vector3.Distance(localsNeighbors[i].transform.position, transform.position);

				distance = Mathf.Clamp( distance, 0, searchRangeCirlce );

				// A neighbour 5 units away adds its offset times 0.5, so farther colliders weigh
				// more, up to a weight of 1.
				directionVector += distanceDirectionorigin * (distance/searchRangeCirlce);
				
			}
		}
		
		counterPressure = -directionVector;
		
	}
	
	private IEnumerator KeepNeighborsUpdated() 
	{
		while (true) 
		{
			UpdateNeighbors();
			
			yield return new WaitForSeconds( Globals.ticker );
		}
	}
}
