/*
 * Swaps its sprite to the lit version when a collider tagged Player enters its trigger.
 */
using UnityEngine;
using UnityEngine.UI;


public class FinishPillar : MonoBehaviour
{
	public Sprite s_off;
	public Sprite s_on;

	public SpriteRenderer spriteR;

	void TurnOn()
	{
		spriteR.sprite = s_on;
	}

	private void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.CompareTag("Player"))
		{
			TurnOn();
		}
	}
}
