/*
 * The pilot's magnet, on its RangeEffector. It is switched on by a "Magnet" trigger box
 * (FlightControlled sends StartMagnet) or by Special_Magnet for a set time. While on, it pulls
 * every coin not yet collected within its radius (the CircleCollider2D's radius when it has one,
 * which MagnetUpgrade enlarges) towards the pilot, where the coin's own trigger collects it.
 */
using UnityEngine;

public class PowerupMagnet : MonoBehaviour
{
	public float MagnetDuration		= 10f;
	public float Radius				= 10f;
	public float PullSpeed			= 20f;

	private bool isOn				= false;
	private float timeLeft			= 0f;
	private CircleCollider2D coll;

	void Awake()
	{
		coll = GetComponent<CircleCollider2D>();
	}

	void StartMagnet()
	{
		StartCustomMagnetTimer(MagnetDuration);
	}

	public void StartCustomMagnetTimer(float _time)
	{
		timeLeft	= _time;
		isOn		= true;
	}

	public void DisableMagnet()
	{
		timeLeft	= 0;
		isOn		= false;
	}

	void Update()
	{
		if (!isOn)
			return;

		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			DisableMagnet();
			return;
		}

		float radius	= coll ? coll.radius : Radius;
		Vector3 target	= transform.position;

		foreach (Collectable coin in FindObjectsOfType<Collectable>())
		{
			if (coin.isCollected || coin.type != Collectable.CollectableType.Currency || !coin.gameObject.activeInHierarchy)
				continue;

			if (Vector2.Distance(coin.transform.position, target) <= radius)
			{
				coin.transform.position = Vector3.MoveTowards(coin.transform.position, target, PullSpeed * Time.deltaTime);
			}
		}
	}
}
