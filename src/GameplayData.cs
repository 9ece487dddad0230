/*
 * Inspector-editable tuning asset holding gameplay timings and the coin price of a retry, exposed
 * as read-only properties.
 */
using UnityEngine;

[CreateAssetMenu]
public class GameplayData : ScriptableObject {

	[SerializeField]
	private float characterChargeTime = 10f;
	
	public float CharacterChargeTime
	{
		get
		{
			return characterChargeTime;
		}
	}

	[SerializeField]
	private float objectiveRespawnTime = 100f;

	public float ObjectiveRespawnTime
	{
		get
		{
			return objectiveRespawnTime;
		}
	}

	/// <summary>
	/// Soft currency charged by GameManager.BuyContinue.
	/// </summary>
	[SerializeField]
	private int retryCosts = 100;

	public int RetryCosts
	{
		get
		{
			return retryCosts;
		}
	}

}
