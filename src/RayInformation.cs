/*
 * Holds one ray's direction, length and layer mask together with its most recent 2D raycast hit,
 * and derives hit state and distance values from that stored hit.
 */
using System;
using UnityEngine;
[Serializable]
public class RayInformation
{
	public Vector3 startPosition;
	public Vector2 direction;
	public RaycastHit2D raycastHit;
	public float distance;
	public Collider2D hitCollider;
	public LayerMask layermast;
	public bool hasHit;
	public void CastRay(Vector3 startpos, bool DEBUGLINE = false)
	{
		this.startPosition = startpos;
		this.raycastHit = Physics2D.Raycast(startpos, this.direction, this.distance, this.layermast);
		if (DEBUGLINE)
		{
			// The green line lasts only 0.05 seconds, so it stays visible only if the ray is cast
			// again every step.
			Debug.DrawLine(startpos, startpos + (Vector3)(this.direction * this.distance), Color.green, 0.05f);
		}
	}
	public bool HasImpact()
	{
		// This call also caches the collider and hasHit, so those fields reflect the last call
		// here rather than the last cast.
		if (this.raycastHit.collider != null)
		{
			this.hitCollider = this.raycastHit.collider;
			this.hasHit = true;
			return true;
		}
		this.hitCollider = null;
		this.hasHit = false;
		return false;
	}
	public float ImpactDistance()
	{
		if (!this.HasImpact())
		{
			return 0f;
		}
		return this.raycastHit.distance;
	}
	/// <summary>
	/// It returns 1 when nothing was hit, the same value as a hit at distance 0; otherwise a range
	/// of 10 with a hit at 4 gives 0.6.
	/// </summary>
	public float GetInverseDistancePercentage()
	{
		if (!this.HasImpact())
		{
			return 1f;
		}
		return (this.distance - this.raycastHit.distance) / this.distance;
	}
}
