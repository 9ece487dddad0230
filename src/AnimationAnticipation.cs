/*
 * Each physics step, this component probes its surroundings with 2D raycasts and writes the
 * results into the FlightControlled component on the same GameObject, which Start fetches once.
 * FixedUpdate runs GetRays, GetDistances and GetClosest in that order. GetRays refreshes the eight
 * stored RayInformation probes and four separate cardinal raycasts. GetDistances turns the
 * cardinal hits into 0–1 strengths and wall-side signs, and GetClosest picks a direction from them
 * and scales the wall vector. FixedUpdate then sets the wall, tunnel and ground values and hands
 * over the probe with the nearest hit.
 */
using UnityEngine;
using System.Collections.Generic;
public class AnimationAnticipation : MonoBehaviour
{
	private RaycastHit2D HitUp;
	private RaycastHit2D HitRight;
	private RaycastHit2D HitDown;
	private RaycastHit2D HitLeft;
	public float RayDistance = 10f;
	public float RayDistanceDown = 20f;
	private float UpStength;
	private float RightStength;
	private float DownStength;
	private float LeftStength;
	public LayerMask mask = -1;
	private bool InTunnel;
	private FlightControlled flightControl;
	private List<RayInformation> rayInformation = new List<RayInformation>();
	private void Start()
	{
		this.flightControl = base.GetComponent<FlightControlled>();
		// Straight up, right and left probes reach 1.5 times RayDistance, the diagonals reach
		// RayDistance, and the downward probe uses RayDistanceDown; with the defaults that is 15,
		// 10 and 20 units.
		this.SetupRayInformation(Vector2.up, this.RayDistance * 1.5f);
		this.SetupRayInformation(new Vector2(1f, 1f), this.RayDistance);
		this.SetupRayInformation(Vector2.right, this.RayDistance * 1.5f);
		this.SetupRayInformation(new Vector2(-1f, 1f), this.RayDistance);
		this.SetupRayInformation(Vector2.left, this.RayDistance * 1.5f);
		this.SetupRayInformation(new Vector2(-1f, -1f), this.RayDistance);
		this.SetupRayInformation(new Vector2(1f, -1f), this.RayDistance);
		this.SetupRayInformation(Vector2.down, this.RayDistanceDown);
	}
	private void SetupRayInformation(Vector2 _direction, float _distance)
	{
		RayInformation rayInformation = new RayInformation();
		rayInformation.direction = _direction;
		rayInformation.distance = _distance;
		// LayerMask is a struct, so the probe keeps its own copy; changing mask after Start
		// affects only the four cardinal raycasts in GetRays.
		rayInformation.layermast = this.mask;
		rayInformation.CastRay(base.transform.position, true);
		this.rayInformation.Add(rayInformation);
	}
	private void GetRays()
	{
		for (int i = 0; i < this.rayInformation.Count; i++)
		{
			this.rayInformation[i].CastRay(base.transform.position, true);
		}
		// These four hits are separate from the probes above, use the shorter RayDistance sideways
		// and upward, and are the only input to the strength values.
		this.HitUp = Physics2D.Raycast(base.transform.position, Vector2.up, this.RayDistance, this.mask);
		this.HitRight = Physics2D.Raycast(base.transform.position, Vector2.right, this.RayDistance, this.mask);
		this.HitDown = Physics2D.Raycast(base.transform.position, Vector2.down, this.RayDistanceDown, this.mask);
		this.HitLeft = Physics2D.Raycast(base.transform.position, Vector2.left, this.RayDistance, this.mask);
	}
	private void GetDistances()
	{
		this.UpStength = 0f;
		this.RightStength = 0f;
		this.DownStength = 0f;
		this.LeftStength = 0f;
		this.flightControl.WallHitVector = Vector2.zero;
		this.InTunnel = false;
		// Strength is (range - hit distance) / range, so 1 means touching and 0 means the far end
		// of the ray; for example, RayDistanceDown 20 with a hit at 5 gives 0.75. A collider
		// tagged Obstacle leaves the strength at 0.
		if (this.HitDown.collider != null && !this.HitDown.collider.CompareTag("Obstacle"))
		{
			this.DownStength = (this.RayDistanceDown - this.HitDown.distance) / this.RayDistanceDown;
		}
		if (this.HitLeft.collider != null && !this.HitLeft.collider.CompareTag("Obstacle"))
		{
			this.LeftStength = (this.RayDistance - this.HitLeft.distance) / this.RayDistance;
			// If both sides hit, the right-hand branch below runs later and overwrites this sign
			// with 1.
			this.flightControl.WallHitVector.x = -1f;
		}
		if (this.HitUp.collider != null && !this.HitUp.collider.CompareTag("Obstacle"))
		{
			this.UpStength = (this.RayDistance - this.HitUp.distance) / this.RayDistance;
			this.flightControl.WallHitVector.y = 1f;
			// The tunnel test accepts any downward collider, including one tagged Obstacle.
			if (this.HitDown.collider != null)
			{
				this.InTunnel = true;
			}
		}
		if (this.HitRight.collider != null && !this.HitRight.collider.CompareTag("Obstacle"))
		{
			this.RightStength = (this.RayDistance - this.HitRight.distance) / this.RayDistance;
			this.flightControl.WallHitVector.x = 1f;
		}
	}
	private int closestRayInfoIndex = -1;
	private Vector2 DirectionVector = Vector2.zero;
	/// <summary>
	/// It is reset to 1 every step, and 1 means no direction was chosen, which FixedUpdate tests
	/// with &lt; 1.
	/// </summary>
	private float ClosestDistance = 1f;
	private void GetClosest()
	{
		this.closestRayInfoIndex = -1;
		float nearestHitDistance = 999f;
		for (int i = 0; i < this.rayInformation.Count; i++)
		{
			if (this.rayInformation[i].direction == Vector2.down)
			{
				this.flightControl.rayInfoBottom = (this.rayInformation[i]);
			}
			if (this.rayInformation[i].HasImpact())
			{
				if (this.rayInformation[i].raycastHit.distance < nearestHitDistance)
				{
					nearestHitDistance = this.rayInformation[i].raycastHit.distance;
					this.closestRayInfoIndex = i;
				}
			}
		}
		this.ClosestDistance = 1f;
		// The smallest nonzero strength wins, which is the farthest of the hit cardinal rays; for
		// example, up 0.7 and right 0.2 choose right with 0.2. A strength of exactly 1 is never
		// chosen.
		if (this.UpStength > 0f && this.UpStength < this.ClosestDistance)
		{
			this.ClosestDistance = this.UpStength;
			this.DirectionVector = Vector2.up;
		}
		if (this.RightStength > 0f && this.RightStength < this.ClosestDistance)
		{
			this.ClosestDistance = this.RightStength;
			this.DirectionVector = Vector2.right;
		}
		if (this.DownStength > 0f && this.DownStength < this.ClosestDistance)
		{
			this.ClosestDistance = this.DownStength;
			this.DirectionVector = Vector2.down;
		}
		if (this.LeftStength > 0f && this.LeftStength < this.ClosestDistance)
		{
			this.ClosestDistance = this.LeftStength;
			this.DirectionVector = Vector2.left;
		}
		// With both sides hit, x ends as 1 * left * right; for example, 0.5 * 0.4 = 0.2.
		if (this.LeftStength > 0f)
		{
			this.flightControl.WallHitVector.x = this.flightControl.WallHitVector.x * this.LeftStength;
		}
		if (this.RightStength > 0f)
		{
			this.flightControl.WallHitVector.x = this.flightControl.WallHitVector.x * this.RightStength;
		}
		if (this.UpStength > 0f)
		{
			this.flightControl.WallHitVector.y = this.flightControl.WallHitVector.y * this.UpStength;
		}
	}
	private void FixedUpdate()
	{
		this.GetRays();
		this.GetDistances();
		this.GetClosest();
		if (this.ClosestDistance < 1f)
		{
			// The direction is mapped to a fraction of a turn starting at down: down 0, right
			// 0.25, up 0.5, left 0.75.
			this.flightControl.WallAngle = (Mathf.Atan2(this.DirectionVector.y, this.DirectionVector.x) * Mathf.Rad2Deg - 90f + 180f) / 360f;
			this.flightControl.WallHit = true;
			this.flightControl.InTunnel = this.InTunnel;
			// A strength of 0.2 gives 0.9, and any strength from 0.3 up clamps to 1.
			this.flightControl.WallDistance = Mathf.Clamp(this.ClosestDistance + 0.7f, 0f, 1f);
			this.flightControl.GroundDistance = this.DownStength;
		}
		else
		{
			// Angle, tunnel flag and wall distance keep their last values while no direction is
			// chosen.
			this.flightControl.WallHit = false;
			this.flightControl.GroundDistance = 0f;
		}
		if (this.closestRayInfoIndex > -1)
		{
			this.flightControl.rayInfo = this.rayInformation[this.closestRayInfoIndex];
		}
		else
		{
			this.flightControl.rayInfo = null;
		}
	}
}
