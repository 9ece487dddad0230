/*
 * When another collider enters this trigger, a red debug line is drawn from this object to that
 * collider's transform and stays visible for one second.
 */
using UnityEngine;
using System.Collections.Generic;
public class CircleAwareness : MonoBehaviour
{
	public LayerMask mask = -1;
	private List<Collision2D> collList = new List<Collision2D>();
	private void OnTriggerEnter2D(Collider2D coll)
	{
		this.DrawRay(coll.transform.position);
	}
	private void DrawRay(Vector3 _otherPosition)
	{
		Debug.DrawRay(base.transform.position, _otherPosition - base.transform.position, Color.red, 1f);
	}
}
