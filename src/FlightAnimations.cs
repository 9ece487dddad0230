/*
 * Maps each FlightAnimation state to a Spine animation name and plays it through the SpineGauge
 * found among the children. Repeated requests for the current state are ignored. Spine events from
 * the skeleton start the idle flute tune while landed and stop it on the end event. The takeoff
 * and fly states also stop the tune.
 */
using UnityEngine;
using Spine.Unity;

public class FlightAnimations : MonoBehaviour
{

    //Reference the skeletonAnimation component
    private SpineGauge spineGauge;
    public SkeletonAnimation skeletonAnimation;
    private FlightControlled flightControlled;
    [SpineAnimation] [SerializeField] private string _lockedAnimation;

    [SpineAnimation]
	[SerializeField]
    private string _enterScreenAnimationName;
    [SpineAnimation]
	[SerializeField]
    private string _waitAnimationName;
    [SpineAnimation]
	[SerializeField]
    private string _takeoffAnimationName;
    [SpineAnimation]
	[SerializeField]
    private string _flyAnimationName;
    [SpineAnimation]
	[SerializeField]
    private string _flyAnimationNoPowerName;
    [SpineAnimation]
    [SerializeField]
    private string _specialAnimationName;
    [SpineAnimation]
	[SerializeField]
    private string _crashAnimationName;
    [SpineAnimation]
	[SerializeField]
    private string _boostAnimationName;
    [SpineAnimation]
	[SerializeField]
    private string _wallHitAnimationName;

    public enum FlightAnimation
    {
        locked,
        enterScreen,
        wait,
        takeoff,
        fly,
        special,
        crash,
		flyNoPower
    }
    /// <summary>
    /// Nullable so the first request always plays; as a plain enum it would default to locked, and
    /// a first SetAnimation(locked) would be skipped.
    /// </summary>
    private FlightAnimation? _currentAnimation;

    private void Awake()
    {
        flightControlled = GetComponentInChildren<FlightControlled>();
        spineGauge = gameObject.GetComponentInChildren<SpineGauge>();
    }
    // Use this for initialization
    void Start()
    {
        // Needs skeletonAnimation assigned in the inspector; from here on its events reach
        // HandleEvent.
        skeletonAnimation.state.Event += HandleEvent;
    }

    public void SetAnimation(FlightAnimation _animation, float delay = 0)
    {
        // Asking again for the running state does not restart its animation.
        if (_currentAnimation == _animation)
            return;

        _currentAnimation = _animation;

        // Looks the gauge up again in case Awake ran before one existed among the children.
        if (!spineGauge)
            spineGauge = gameObject.GetComponentInChildren<SpineGauge>();

        if (_animation == FlightAnimation.enterScreen)
        {
            spineGauge.SetNewAnimation(_enterScreenAnimationName, true, false, 0);
        }
        else if (_animation == FlightAnimation.locked)
        {
            spineGauge.SetNewAnimation(_lockedAnimation, true, false, 0);
        }
        else if (_animation == FlightAnimation.wait)
        {
            spineGauge.SetNewAnimation(_waitAnimationName, true, true, delay);

        }
        else if (_animation == FlightAnimation.takeoff)
        {
            // Takeoff only silences the flute and starts no animation of its own.
            StopFlute();
        }
        else if (_animation == FlightAnimation.fly)
        {
            StopFlute();
            spineGauge.SetNewAnimation(_flyAnimationName, false, false, 0);
        }
		else if (_animation == FlightAnimation.flyNoPower)
		{
			StopFlute();
			spineGauge.SetNewAnimation(_flyAnimationNoPowerName, false, false, 0);
		}
		else if (_animation == FlightAnimation.special)
        {
           
        }
        else if (_animation == FlightAnimation.crash)
        {
        }
    }

    void EnableGauge(bool onOff)
    {
        if (onOff)
            spineGauge.enabled = true;
        else
            spineGauge.enabled = false;
    }

    #region Events
    /// <summary>
    /// These names are compared against each Spine event's name in HandleEvent.
    /// </summary>
    [SpineEvent()]
    public string startFlute = "startFlute";
    [SpineEvent()]
    public string endFlute = "endFlute";
    void HandleEvent(Spine.TrackEntry entry, Spine.Event e)
    {
        // The tune starts only while the character is landed, but the end event stops it in any
        // state.
        if (GameManager.gameManager != null && GameManager.gameManager.localCharacter.flightState == FlightControlled.Flight_States.Landed && e.Data.Name == startFlute)
        {
            Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.Idle_Tune);
        }
        else if (GameManager.gameManager != null && e.Data.Name == endFlute)
        {
            StopFlute();
        }
    }

    AudioClip clip;
    bool isFluteOn;
    void StopFlute()
    {
        Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.Idle_Tune_Stop);
    }
}
#endregion
