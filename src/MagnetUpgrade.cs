/*
 * Sets the magnet's trigger radius from an upgrade value and scales its radius icon to match.
 */
using UnityEngine;

public class MagnetUpgrade : MonoBehaviour {


	private CircleCollider2D coll;
	private float baseRadius		= 1;
	public float ActiveRadius		= 10;
	public GameObject RadiusIcon;
	
	private float radiusIconSize = 1;
	// Use this for initialization
	void Awake () 
	{
		coll		= GetComponent<CircleCollider2D>();
		baseRadius	= coll.radius;

		radiusIconSize = RadiusIcon.transform.localScale.x;
	}
	
	public void LoadUpgrade(float size)
	{
		ActiveRadius 				= size;
		coll.radius					= ActiveRadius;
		// Icon scale is its starting x scale times the radius on all axes, e.g. 0.5 with radius 4
		// gives 2.
		RadiusIcon.transform.localScale = new Vector3(radiusIconSize,radiusIconSize,radiusIconSize) * ActiveRadius;
		RadiusIcon.SetActive(true);
	}


}
