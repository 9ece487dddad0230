/*
 * Poses a Spine skeleton directly as a gauge instead of letting it play. When useTimeForAnimation
 * is off, Update freezes the animation state and maps the parent FlightControlled's rotation onto
 * the fill animation's timeline. While the bottom ray has an impact, the landing animation is
 * applied instead, with a mix taken from the flight settings curve. SetNewAnimation swaps the fill
 * animation, restarts its blend-in and sets track 0; in time-based mode the state plays normally.
 * Start must resolve wallHitAnimation before SetGaugePercent can use it.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity.Modules; 
using Spine;
using Spine.Unity;

[RequireComponent(typeof(SkeletonRenderer))]
public class SpineGauge : MonoBehaviour {

    FlightControlled FC;

    SkeletonRagdoll2D ragdoll;

    [Range(0, 1f)]
    public float fillPercent;

[SpineAnimation]
public string circleAnimationName;
[SpineAnimation]
public string boostAnimationName;
[SpineAnimation]
public string landAnimation;

public AnimationCurve LandAnimationBlend;

public AnimationCurve AnimationBlend;

    private string activeAnimation;
    public float animationBlendSpeedMultiplyer = 1f;
    private string activeBlendAnimation;
    private float SpecialDuration =1f;

    private FlightAnimations.FlightAnimation animationstate;
    private string _animationName = string.Empty;

    private SkeletonRenderer skeletonRenderer;
    private SkeletonAnimation skeletonAnimation;
    private Spine.Animation previousAnimation;
    private Spine.Animation fillAnimation;

    private Spine.Animation wallHitAnimation;

    private float totalTime;

    private float rot;

    public bool useTimeForAnimation;
    private float animationTime;

    private float lastX;
    private bool isLooping;
    private float animationPercentage;

    private bool IsRagdollActive;
    private bool FlyCircleAnimation;

    private float totalPercentageOfFull =1f;

    private float blendAmount;

    private Spine.TrackEntry _activeTrack;

    void Awake()
    {
        ragdoll = GetComponent<SkeletonRagdoll2D>();
        skeletonRenderer = GetComponent<SkeletonRenderer>();
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        FC = GetComponentInParent<FlightControlled>();
    }

    void Start()
    {
        activeAnimation = circleAnimationName;
        wallHitAnimation = skeletonRenderer.skeleton.Data.FindAnimation(landAnimation);
    }

    void Update() 
    {
        if (!useTimeForAnimation)
        {
            // A time scale of 0 stops the animation state from advancing, so only the manual Apply
            // in SetGaugePercent moves the pose.
            skeletonAnimation.timeScale = 0;
            SetGaugePercent(GetRotationPercentage());
        }
        else
        {
            skeletonAnimation.timeScale = 1;
        }
    }

    private float GetRotationPercentage()
    {
        rot = 0f;

        if (!FC)
        {
            FC = GetComponentInParent<FlightControlled>();
        }

        Debug.Assert(FC != null, "Unable to find FlightControlled in Parent");
        rot = FC.force.GetRotationValue();

        // Angles above 180 are folded back, so 270 maps to 90; after dividing by 180 and taking
        // the absolute value, 0 gives 0, 90 gives 0.5 and 180 gives 1.
        if (rot > 180)
        {
            rot = 360 - rot;
        }
        rot = Mathf.Clamp(rot, -180f, 180f);

        rot = rot / 180f;
        rot = Mathf.Abs(rot);
        return rot;
    }
    
    private void AlternativeGauge(float x)
    {
        if (skeletonRenderer == null) return;
        Spine.Skeleton skeleton = skeletonRenderer.skeleton;
        if (skeleton == null) return;

        // Places the active track at fraction x of the fill animation's duration.
        _activeTrack.TrackTime = totalTime * x;
        skeleton.Update(Time.deltaTime);
        skeleton.UpdateWorldTransform();
    }

    private void SetGaugePercent(float x)
    {
        if (skeletonRenderer == null) return;

        Spine.Skeleton skeleton = skeletonRenderer.skeleton;
        if (skeleton == null) return;

        if (fillAnimation == null)
        {
            // The fill animation is looked up lazily by _animationName, and the method returns
            // early until that name resolves.
            fillAnimation = skeleton.Data.FindAnimation(_animationName);

            if (fillAnimation == null)
            {
                return;
            }
        }

        // The duration is cached in totalTime so that x in 0..1 converts to seconds; for example,
        // x 0.5 of a 2 s animation poses at 1 s.
        if (totalTime == 0)
        {
            totalTime = fillAnimation.duration;
        }
       
        if (FC.rayInfoBottom.HasImpact())
        {
            // The landing pose's mix comes from the rotate-to-ground curve, evaluated at the
            // bottom ray's inverse distance percentage.
            wallHitAnimation.Apply(skeleton, lastX, totalTime * x, false, null, FC.flightSettings.R_rotatetoground_Curve.Evaluate(FC.rayInfoBottom.GetInverseDistancePercentage()), false, true);
        }
        else
        {
           //Blend from last to current
        if (blendAmount < 1)
        {
            // blendAmount rises by deltaTime times animationBlendSpeedMultiplyer, so with a
            // multiplier of 1 the AnimationBlend curve reaches full weight after about one second.
            fillAnimation.Apply(skeleton, lastX, totalTime * x, false, null, AnimationBlend.Evaluate(blendAmount), false, true);
            blendAmount+= Time.deltaTime * animationBlendSpeedMultiplyer;
            blendAmount = Mathf.Clamp(blendAmount, 0f, 1f);
        }
        else
        {
            fillAnimation.Apply(skeleton, lastX, totalTime * x, false, null, 1f, false, true);
        }
        }


        lastX = x;
        // World transforms are recomputed after Apply so that the renderer draws the new bone
        // pose.
        skeleton.Update(Time.deltaTime);
        skeleton.UpdateWorldTransform();
    }

    public void SetNewAnimation(string animationName, bool timeBased, bool looping, float _delay = 0f)
    {
        previousAnimation = fillAnimation;
        _animationName = animationName;
        fillAnimation = skeletonRenderer.skeleton.Data.FindAnimation(animationName);
        totalTime = fillAnimation.duration;
        isLooping = looping;
        useTimeForAnimation = timeBased;
        // Resetting the blend makes each new fill animation fade in through AnimationBlend.
        blendAmount = 0;

        if (useTimeForAnimation)
        {
            animationTime = 0f;

             // Set the animation
             _activeTrack = skeletonAnimation.state.SetAnimation(0, _animationName, isLooping);
            // The delay postpones when the new track starts playing.
            _activeTrack.delay = _delay;
        }
        else
        {
            totalTime = fillAnimation.duration;
            // In gauge mode the track is always set to loop, whatever value looping has.
            _activeTrack = skeletonAnimation.state.SetAnimation(0, _animationName, true);
            _activeTrack.delay = _delay;
        }
    }

     public void RagDoll(bool enable)
    {
        if (enable)
        {
            IsRagdollActive = true;
            // The ragdoll is fetched again if it was missing at Awake.
            if (!ragdoll)
            {
                ragdoll = GetComponent<SkeletonRagdoll2D>();
            }
            ragdoll.Apply();
        }
        else
        {
            IsRagdollActive = false;
            ragdoll.Remove();
        }
    }

}
