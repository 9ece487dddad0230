/*
 * Cycles a Spine skeleton through a fixed demo loop. Start caches the SkeletonAnimation's state
 * and skeleton, then starts a coroutine that plays looping fly-carry, sit and fly animations on
 * track 0 and mirrors the skeleton horizontally for half a second. One cycle takes five seconds.
 * The four animation names are chosen in the Inspector.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class SpineController : MonoBehaviour
{
	[SpineAnimation("", "")]
	public string sitAnimationName;
	
	[SpineAnimation("", "")]
	public string flyAnimationName;

	[SpineAnimation("", "")]
	public string flyCarryAnimationName;

	[SpineAnimation("", "")]
	public string idleAnimationName;

	private SkeletonAnimation skeletonAnimation;
	public Spine.AnimationState spineAnimationState;
	public Spine.Skeleton skeleton;
	
	// Use this for initialization
	void Start ()
	{
		skeletonAnimation = GetComponent<SkeletonAnimation>();
		spineAnimationState = skeletonAnimation.state;
		skeleton = skeletonAnimation.skeleton;

		StartCoroutine(DoDemoRoutine());
	}
	
	public void SetAnimation	()
	{


	}

	IEnumerator DoDemoRoutine () {
		while (true) {
			spineAnimationState.SetAnimation(0, flyCarryAnimationName, true);
			yield return new WaitForSeconds(1.5f);
			spineAnimationState.SetAnimation(0, sitAnimationName, true);
			yield return new WaitForSeconds(1.5f);
			spineAnimationState.SetAnimation(0, flyAnimationName, true);
			yield return new WaitForSeconds(1.0f);
			skeleton.FlipX = true;
			yield return new WaitForSeconds(0.5f);
			skeleton.FlipX = false;
			yield return new WaitForSeconds(0.5f);

		}
	}
}
