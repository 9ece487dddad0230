/*
 * Turns the background about its y axis as the camera moves sideways, and keeps each child sprite
 * facing the camera, drawn in order of depth.
 */
using UnityEngine;

public class RotateBackground : MonoBehaviour {

	public float rotationSpeed		= 10;
	private float targetRotation	= 0;
	private Transform[] RenderersInBase;
	SpriteRenderer[] spr;
	private Transform MyCameraTransform;
	private Transform player;

	private Quaternion newRotation;

	void Start()
	{
		player			= GameManager.gameManager.localCharacter.transform;

		newRotation		= transform.rotation;
		MyCameraTransform = Camera.main.transform;
	
		spr 			= gameObject.GetComponentsInChildren<SpriteRenderer>();
		RenderersInBase = new Transform[spr.Length];
		for(int i = 0; i < spr.Length; i++)
		{
			RenderersInBase[i] = spr[i].transform;
		}
	}
	void Update () 
	{
		//CHANGE rotation

		targetRotation 	= Camera.main.transform.position.x * rotationSpeed;
		newRotation 	= Quaternion.Euler(newRotation.eulerAngles.x, targetRotation, newRotation.eulerAngles.z);

		transform.rotation	= newRotation;
	}


	void LateUpdate()
	{

		for(int i = 0; i < RenderersInBase.Length; i++)
		{
			if(RenderersInBase[i] != null)
			{
				RenderersInBase[i].forward		= MyCameraTransform.forward;
				// Smaller z gives a higher order, so nearer sprites draw on top; the cast
				// truncates, so z 2.7 gives order -2.
				spr[i].sortingOrder 			= (int) -RenderersInBase[i].position.z;
			}
		}



	}
}
