/*
 * Holds flight tuning values as one inspector-edited asset, grouped under headers for physics,
 * input forces, absolute and relative force, the blend between them, rotation curves, pickups,
 * boost and other values. Every field is private and serialized, and each is read through a getter
 * with no setter, so values change only in the asset. A ScriptableObject asset is a single shared
 * instance, so every object that references the same asset reads the same numbers.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PIP Games/Flight Settings")]
public class FlightSettings : ScriptableObject
{
    [Header("Physics")]
    [SerializeField] private float p_Mass;
    [SerializeField] private float p_LinearDrag;
    /// <summary>
    /// Initializers only give the values a new asset starts with; values already saved in an asset
    /// take precedence.
    /// </summary>
    [SerializeField] private float p_DropSpeed = 500;
    [SerializeField] private float f_MaxVelocity = 3000;

    [Header("Forces")]
    [SerializeField] private float s_inputforce_X;
    [SerializeField] private float s_inputforce_Y;

    [Header("Force - Absolute")]
    [SerializeField] private bool f_useAbsoluteForce = true;
    [SerializeField] private float f_absoluteForceIntensity = 1;

    [Header("Force - Relative")]
    [SerializeField] private bool f_useRelativeForce = true;
    [SerializeField] private float f_RelativeForceIntensity = 1;

    [Header("Blend Relative To Absolute")]
    [SerializeField] private bool useBlendRelativeToAbsolute = true;
    [SerializeField] private float blendRelativeToAbsoluteTime = 1f;
    /// <summary>
    /// The curve getters hand back the stored AnimationCurve object itself, because AnimationCurve
    /// is a class. A caller that edits its keys changes the shared asset for every reader.
    /// </summary>
    [SerializeField] private AnimationCurve blendRelativeToAbsoluteCurve;

    [Header("RotationCurves")]
    [SerializeField] private AnimationCurve r_rotateCurve;
    [SerializeField] private AnimationCurve r_rotateBack_Curve;
    [SerializeField] private AnimationCurve r_rotatetoground_Curve;
    [SerializeField] private AnimationCurve r_rotateFromUpPosition;
    [SerializeField] private AnimationCurve r_rotateFromIntention;

    [Header("Pickups")]
    [SerializeField] private float o_LosePickupVelocity = 10;
    [SerializeField] private int o_MaxPickupCarryAmount = 10;
    [SerializeField] private float o_WeightIncreasePerPickup = 10;

    [Header("Boost")]
    [SerializeField] private float b_Speed;
    /// <summary>
    /// Has no initializer, so a new asset starts with a direction of (0, 0).
    /// </summary>
    [SerializeField] private Vector2 b_Direction;
    [SerializeField] private float b_PauseTime = 2;
    /// <summary>
    /// The getter B_ToSwipeDistance reads this field under a differently spelled name. Unity
    /// matches saved data by field name, so renaming any of these private fields drops the values
    /// stored in existing assets.
    /// </summary>
    [SerializeField] private float b_ToSwipeDistane = 0.75f;

    [Header("Other")]
    [SerializeField] private float o_Salto_Time = 1.0f;
    [SerializeField] private float rotation_MaxAngle = 50f;





    public float P_Mass
    {
        get { return p_Mass; }
    }

    public float P_LinearDrag
    {
        get { return p_LinearDrag; }
    }

    public float S_inputforce_X
    {
        get { return s_inputforce_X; }
    }

    public float S_inputforce_Y
    {
        get { return s_inputforce_Y; }
    }

    public float P_DropSpeed
    {
        get { return p_DropSpeed; }
    }

    public float F_MaxVelocity
    {
        get { return f_MaxVelocity; }
    }

    public bool F_UseAbsoluteForce
    {
        get { return f_useAbsoluteForce; }
    }

    public float F_absoluteForceIntensity
    {
        get { return f_absoluteForceIntensity; }
    }

    public bool F_UseRelativeForce
    {
        get { return f_useRelativeForce; }
    }

    public float F_RelativeForceIntensity
    {
        get { return f_RelativeForceIntensity; }
    }

    public bool UseBlendRelativeToAbsolute
    {
        get { return useBlendRelativeToAbsolute; }
    }


    public float BlendRelativeToAbsoluteTime
    {
        get { return blendRelativeToAbsoluteTime; }
    }


    public AnimationCurve BlendRelativeToAbsoluteCurve
    {
        get { return blendRelativeToAbsoluteCurve; }
    }


    public AnimationCurve R_rotateCurve
    {
        get { return r_rotateCurve; }
    }

    public AnimationCurve R_rotateBackCurve
    {
        get { return r_rotateBack_Curve; }
    }

    public AnimationCurve R_rotatetoground_Curve
    {
        get { return r_rotatetoground_Curve; }
    }

    public AnimationCurve R_rotateFromUpPosition
    {
        get { return r_rotateFromUpPosition; }
    }

    public AnimationCurve R_rotateFromIntention
    {
        get { return r_rotateFromIntention; }
    }

    public float O_LosePickupVelocity
    {
        get { return o_LosePickupVelocity; }
    }

    public int O_MaxPickupCarryAmount
    {
        get { return o_MaxPickupCarryAmount; }
    }

    public float O_WeightIncreasePerPickup
    {
        get { return o_WeightIncreasePerPickup; }
    }

    public float B_Speed
    {
        get { return b_Speed; }
    }

    public Vector2 B_Direction
    {
        get { return b_Direction; }
    }

    public float B_PauseTime
    {
        get { return b_PauseTime; }
    }

    public float B_ToSwipeDistance
    {
        get { return b_ToSwipeDistane; }
    }

    public float O_SaltoTime
    {
        get { return o_Salto_Time; }
    }

    public float Rotation_MaxAngle
    {
        get { return rotation_MaxAngle; }
    }
}
