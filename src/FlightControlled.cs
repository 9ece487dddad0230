    /*
     * Drives a 2D player character's flight. Each Update reads touches and arrow keys into left,
     * right and touched flags. While the game manager is in its Flight state, Update toggles
     * jetpack sound and animation and turns the character toward the pressed side, and FixedUpdate
     * hands rotation and thrust to the IForce component. SetFlightState sets control, rigidbody
     * kinematics, animation and camera mode for the chosen Flight_States value, using components
     * that SetupCharacter caches first. Obstacle contacts crash the character, switch the game to
     * Crashed and knock it back; slow ground contact after a quarter second without input lands
     * it. A coroutine turns quick horizontal swipes into the character special, gated by a
     * cooldown counted in Update.
     */
    using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;
using HedgehogTeam.EasyTouch;
using DG.Tweening;

public class FlightControlled : MonoBehaviour
{
    //--------------------------------------------------------
    //
    //Character Flight STATES
    public enum Flight_States { firstRunEnter, enterScreen, disabled, wait, takeoff, flight, Landed, flightEnded, freeFlight, flightFinished };
    public Flight_States flightState;
	
	[Header("Input")]
	//--------------------------------------------------------
	//----------------------------
	//CharacterInput------

    public float Input_PressTime;
    /// <summary>
    /// Seconds since the last press ended. Zero marks the release frame, and OnCollisionStay2D
    /// needs it above 0.25 before it lands the character.
    /// </summary>
    public float Input_NoPressTime;

    public bool UseControlStick;
    public bool IsCrashed;
    public bool IsSwiped;

    /// <summary>
    /// InputPosition rebuilds this at the start of each Update, so a value set through IsTouched or
    /// IsTouchedTrue lasts only until the next frame.
    /// </summary>
    private bool touched;
    /// <summary>
    /// Set by SetFlightState. While true, Update treats the character as not pressed, and
    /// IsTouchedTrue and IsTouchedFaled ignore calls during flight.
    /// </summary>
    public bool DisableControl;

    private Touch input_Touch;

	[Header("Character Model")]
	//--------------------------------------------------------
	//----------------------------
	//Character Model------

    public GameObject Model;

    public CharacterInfo characterInfo;
    public CinematicContentOptions CinematicOptions;

    [HideInInspector]
    public Rigidbody2D RB2d;

    [HideInInspector]
    public FlightAnimations flightAnimations;

    private Transform myTransform;


    //setting whole character up
    public FlightSettings flightSettings;

    public Vector2 CharacterDirection
    {
        get { return characterDirection; }
    }

    public bool CanFlyBack = true;

    //set up character physics
    public IForce force;

	[Header("Add-Ons")]
	//--------------------------------------------------------
	//----------------------------
	public GameObject RangeEffector;
    public ISpecial characterSpecial;

    public GameObject InvincibleBubble;
    [HideInInspector]
	public  float invincibleTimer;
	/// <summary>
	/// Reads and writes touched directly, without the DisableControl guard that IsTouchedTrue
	/// applies.
	/// </summary>
	public bool IsTouched
	{
		get 
		{
      		return touched;   
		}
		set
		{
			touched = value;
		}
	}

    [HideInInspector]
    public float NewRotation;

    /// <summary>
    /// Holds either Vector2.right or Vector2.left. The direction checks compare against these exact
    /// values, and the character starts facing right.
    /// </summary>
    private Vector2 characterDirection = Vector2.right;

    public Rigidbody2D CollectableBag;
    public GameObject CollectableBag_Graphic;
    public bool isInvincible = false;

    public RayInformation rayInfo;
    public RayInformation rayInfoBottom;



    public Vector2 CounterForce_Top = Vector2.zero;
    public Vector2 CounterForce_Bottom = Vector2.zero;

    private float timeToWait = 2f;

    public Vector2 WallHitVector = Vector2.zero;


	[Header("Jetpack Trails")]
	//--------------------------------------------------------
	//----------------------------
	public ParticleSystem jetpackParticles;
	public ParticleSystem jetpackParticles_TouchEffect;
	public TrailRenderer trail;
	public ParticleSystem darkSmokeParticles;
	
	private ParticleSystem.EmissionModule JetpackEmission;


    public CollectableTrail collectableTrail;

	public ParticleSystem FX_HitGround;
	public ParticleSystem FX_Hitwall;


	//--------------------------------------------------------
	//----------------------------
	//Character Stats------


	[Header("Stats")]
    public int SaltoCounter;

    //time to wait for free fly back
    private float WaitTime;

	/// <summary>
	/// True while a contact is reported: set on collision enter and stay, cleared on any exit.
	/// While it is true, Update stops advancing the hit-effect debounce timer.
	/// </summary>
	public bool WallHit;

    public bool InTunnel;

	public float WallAngle;
    public float WallDistance;
    /// <summary>
    /// Not assigned in this class. Below 0.6 it lifts the character out of Landed or wait; below 1
    /// it allows landing.
    /// </summary>
    public float GroundDistance;

    //Boost Timer
    private float Boost_CountTimer;
    /// <summary>
    /// Starts false, so the first swipe boost is possible only after Update has counted
    /// Boost_CountTimer past B_PauseTime during flight.
    /// </summary>
    private bool Boost_Available;

    public bool IsLanded;
    public bool IsDoingSalto;

    public Vector2 inputPosition;
    /// <summary>
    /// Captured on entering Landed. Update pins the transform here while landed, and FixedUpdate
    /// does the same in photo mode.
    /// </summary>
    private Vector2 LandPosition;


    public bool ProtectedCollectables;
    public bool DontBounce;

    private float currentVelocity;
    private bool hasCrashVelocity;


    public Gesture gesture;

    public AudioSource characterAudioSource;

    private float OldGravityScale;

    private float _hitGroundTimer;
    /// <summary>
    /// Debounce for the wall-hit particle burst. Once set, further bursts wait until Update has
    /// counted one second of Flight-state time with WallHit false.
    /// </summary>
    private bool _hitGround;

    private Vector3 characterScreenPos;
    private Vector3 tempPos;
    private Vector2 previousPosition;
    private Vector2 deltaPosition;
    private Vector2 inputPostion_B;

    public bool touchedLeftofChar;
    public bool touchedRightofChar;
    /// <summary>
    /// True only when both sides of the character are pressed in the same frame.
    /// CheckCharacterDirection then leaves the facing unchanged.
    /// </summary>
    public bool UpForce;

    //Swipe detection
    private bool couldBeSwipe;
    /// <summary>
    /// A swipe is one finger travelling more than 100 screen pixels horizontally within 0.75 s of
    /// its Began phase. For example, 150 px in 0.4 s qualifies, while 150 px in 0.9 s does not.
    /// </summary>
    private Vector3 startPos;
    private float swipeStartTime;
    private float maxSwipeTime = 0.75f;
    private float minSwipeDist = 100f;

    /// <summary>
    /// Ignored while control is disabled during flight. Otherwise the flag holds only until
    /// InputPosition overwrites it on the next Update.
    /// </summary>
    public void IsTouchedTrue()
    {
        if (DisableControl && flightState == Flight_States.flight)
        {
            return;
        }

        touched = true;
    }

    public void IsTouchedFaled()
    {
        if (DisableControl && flightState == Flight_States.flight)
        {
            return;
        }

        touched = false;
    }

    /// <summary>
    /// Copies mass and linear drag from flightSettings onto the rigidbody. It needs RB2d, so
    /// SetupCharacter calls it only after looking the rigidbody up.
    /// </summary>
    public void SetValues()
    {

        RB2d.mass = flightSettings.P_Mass;

        RB2d.drag = flightSettings.P_LinearDrag;
    }



    /// <summary>
    /// Caches the components the rest of the class dereferences, wires the force to the rigidbody,
    /// silences the trail and jetpack emission, then enters enterScreen and starts the swipe
    /// watcher.
    /// </summary>
    public void SetupCharacter()
    {
		CollectableBag_Graphic.SetActive(false);
		
        myTransform = transform;
        collectableTrail = GetComponent<CollectableTrail>();
        RB2d = GetComponentInChildren<Rigidbody2D>();
        flightAnimations = GetComponentInChildren<FlightAnimations>();

        characterSpecial = GetComponentInChildren<ISpecial>();

    	
        characterAudioSource = GetComponent<AudioSource>();

		Model.GetComponentInChildren<characterFX>().SetFx(this);
		
        Time.timeScale = 1;

		DisableInvincibleBubble ();

        force = GetComponent<IForce>();
        // The force component moves this rigidbody in Rotate, AddForce and the bounce and flip
        // calls, so it has to be assigned before FixedUpdate reaches the Flight state.
        force.rigidBody2D = RB2d;
        collectableTrail.Init(this);

        SetValues();
		
		//Trail & JetpackEmission Settings
		JetpackEmission 				= jetpackParticles.emission;
		
		trail.sortingLayerName  		= "Characters";
		trail.sortingOrder      		= -10;
		
		trail.enabled					= false;
		JetpackEmission.enabled			= false;
		
		JetpackEmission.rateOverDistance 	= new ParticleSystem.MinMaxCurve(0);
		JetpackEmission.rateOverTime 		= new ParticleSystem.MinMaxCurve(0);
		
		// Besides disabling emission, this clears the trail, so no stale trail shows when the
		// effect is next enabled.
		EnableJetpackEffect(false);

        SetFlightState(Flight_States.enterScreen);


        StartCoroutine(checkHorizontalSwipes());
    }

    /// <summary>
    /// Polls touches once per frame until stopped. StopAllCoroutines in flightEnded, flightFinished
    /// and StartFlightControlled ends it, and only SetupCharacter and StartFlightControlled start
    /// it.
    /// </summary>
    private IEnumerator checkHorizontalSwipes()
    {
        while (true)
        {
            foreach (var touch in Input.touches)
            {
                // A second finger, a touch over UI, or a boost still cooling down cancels any
                // pending swipe, so only a lone finger can trigger a boost.
                if (!Boost_Available || Input.touches.Length > 1 || UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                {
                    couldBeSwipe = false;
                    continue;
                }

                // Touches outside flight neither start nor cancel a swipe.
                if (flightState != Flight_States.flight)
                {
                    continue;
                }

                if (touch.phase == TouchPhase.Began)
                {
                    couldBeSwipe = true;
                    startPos = touch.position;
                    swipeStartTime = Time.time;
                }

                if (touch.phase == TouchPhase.Canceled)
                {
                    couldBeSwipe = false;
                }

                if (touch.phase == TouchPhase.Ended)
                {
                    couldBeSwipe = false;
                }

                // Evaluated on every phase, including Moved and Stationary. Because Ended clears
                // the flag first, the distance must be crossed while the finger is still down.
                float swipeTime = Time.time - swipeStartTime;
                float swipeDist = Mathf.Abs(touch.position.x - startPos.x);

                // Check the criteria to determine if this is a swipe
                if (couldBeSwipe && (swipeTime < maxSwipeTime) && (swipeDist > minSwipeDist))
                {
                    couldBeSwipe = false;

                    var dir = Mathf.Sign(touch.position.x - startPos.x);

                    if (dir == 1)
                    {
                        Swipeboost();
                    }
                    else
                    {
                        Swipeboost();
                    }
                }
            }
            yield return null;
        }
    }

    //restart flight mission
    public void StartFlightControlled()
    {
        // Sets enterScreen before stopping coroutines, so exactly one swipe watcher runs
        // afterwards. The two-second Invoke queued by enterScreen is not a coroutine and still
        // fires.
        SetFlightState(Flight_States.enterScreen);
        StopAllCoroutines();
        StartCoroutine(checkHorizontalSwipes());
    }

    //change characters state
    //controlling animation and rigidbody
    public void SetFlightState(Flight_States state)
    {
        //fix bug that changes characters flightState. can happen when snitch hits sides while velocity is low.
        if (state == Flight_States.flight && GameManager.gameManager.getGameState == GameManager.GameStates.PhotoMode)
        {
            // A flight request in PhotoMode is dropped here, leaving flightState unchanged.
            return;
        }

        // Stored before the switch, so a nested call such as the one from takeoff overwrites it
        // with the later state.
        flightState = state;

        switch (state)
        {
            // Same freeze as enterScreen, but without the delayed jetpack effect, so the trail
            // stays off.
            case Flight_States.firstRunEnter:
                DisableControl = true;
                RB2d.isKinematic = true;
                RB2d.velocity = Vector2.zero;
                RB2d.angularVelocity = 0f;

                EnableJetpackEffect(false);

                flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.enterScreen, 0f);

                darkSmokeParticles.enableEmission = false;

                break;
            case Flight_States.enterScreen:

                DisableControl = true;
                RB2d.isKinematic = true;
                RB2d.velocity = Vector2.zero;
                RB2d.angularVelocity = 0f;

                flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.enterScreen, 0f);

                EnableJetpackEffect(false);
                // Re-enables the trail and jetpack emission two seconds later through Invoke.
                Invoke("EnableJetpackEffectDelayed", 2f);

                darkSmokeParticles.enableEmission = false;


                break;
            case Flight_States.disabled:

                DisableControl = true;

                // Unlike the entry states, the body stays dynamic with zero velocity, so the
                // knockback impulse CollisionCrash applies after Crash actually moves it.
                RB2d.isKinematic = false;
                RB2d.velocity = Vector2.zero;
                RB2d.angularVelocity = 0f;

                EnableJetpackEffect(false);

                break;

            case Flight_States.wait:

                DisableControl = false;
                RB2d.isKinematic = true;

                flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.wait, 0f);

                RB2d.velocity = Vector2.zero;
                RB2d.angularVelocity = 0f;
                EnableJetpackEffect(false);
                break;


            case Flight_States.takeoff:

                DisableControl = false;
                flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.takeoff, 0f);
                RB2d.isKinematic = false;

                EnableJetpackEffect(false);

                // takeoff is transient: after its animation call it recurses into flight, so
                // flightState is flight when this returns.
                SetFlightState(Flight_States.flight);
                break;


            case Flight_States.flight:

                DisableControl = false;
                flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.fly, 0f);
                RB2d.isKinematic = false;

                GameManager.gameManager.gameUI.SetCamera(false);


                break;

            case Flight_States.Landed:

                // Records where the character rests and makes the body kinematic. Update then
                // holds it here until a press or close ground returns it to flight.
                LandPosition = transform.position;
                RB2d.rotation = 0;

                DisableControl = false;
                OldGravityScale = RB2d.gravityScale;
                RB2d.isKinematic = true;

                Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.Landing);

                flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.wait, 0f);

                GameManager.gameManager.gameUI.SetCamera(true);
                break;

            case Flight_States.flightEnded:
                DisableControl = true;
                StopAllCoroutines();

                GameManager.gameManager.gameUI.SetCamera(false);
                break;

            case Flight_States.freeFlight:
                break;

            case Flight_States.flightFinished:

                // Ends the level: marks the game finished, switches to GameEnd, detaches all
                // camera targets, stops following on both axes, and stops the swipe watcher.
                Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.LevelEnd);

                DisableControl = true;
                GameManager.gameManager.IsFinished = true;
                GameManager.gameManager.SetGameState(GameManager.GameStates.GameEnd);

                ProCamera2D.Instance.RemoveAllCameraTargets(0);
                ProCamera2D.Instance.FollowHorizontal = false;
                ProCamera2D.Instance.FollowVertical = false;

                GameManager.gameManager.gameUI.SetCamera(false);

                StopAllCoroutines();

                break;
        }

    }

    private void BlastOff()
    {
        if (GameManager.gameManager.FX_Start)
        {
            GameManager.gameManager.FX_Start.Emit(50);
        }
    }

    public void FlyToLocation(Vector3 location)
    {
        force.FlyToLocation(location);
    }

    // Update is called once per frame
    void Update()
    {

        // Polled first in every game state, because it also publishes IsTouched to the game
        // manager, which FixedUpdate reads in Ready and FirstRunEnter.
        InputPosition();

        switch (GameManager.gameManager.getGameState)
        {
            case GameManager.GameStates.FirstRunEnter:

                break;
            case GameManager.GameStates.PreGame:

                break;
            case GameManager.GameStates.Ready:

                break;
            case GameManager.GameStates.Flight:
            {
                // The debounce timer advances only while no contact is active. For example, after
                // one second of free flight the next wall hit may burst particles again.
                if(_hitGround)
                {
                    if(!WallHit)
                    _hitGroundTimer += Time.deltaTime;

                    if(_hitGroundTimer > 1)
                    {
                        _hitGround = false;
                        _hitGroundTimer = 0;
                    }
                }

                if (!DisableControl && (touched || GameManager.gameManager.IsTouched))
                {
                    CheckCharacterDirection();

                    // Zero press time means this is the first pressed frame, so the sound and
                    // animation start once per press rather than every frame.
                    if (Input_PressTime == 0)
                    {
                        EnableJetpack();
                                                
                        flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.fly, 0f);
                    }

                    Input_NoPressTime = 0;
                    Input_PressTime += Time.deltaTime;
                }
                else
                {
                    previousPosition = Vector2.zero;

                    // Likewise, zero release time marks the release frame, so the jetpack-off
                    // sound plays once.
                    if (Input_NoPressTime == 0)
                    {
                        DisableJetpack();

                        flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.flyNoPower, 0f);
                    }

                    Input_NoPressTime += Time.deltaTime;
                    Input_PressTime = 0;
                }

                //retrun from wait and land mode
                if (flightState == Flight_States.Landed || flightState == Flight_States.wait)
                {
                    // Any press, or ground within 0.6 units, returns a waiting or landed character
                    // to flight.
                    if (touched || GameManager.gameManager.IsTouched || GroundDistance < 0.6f)
                    {
                        if (GameManager.gameManager.getGameState != GameManager.GameStates.PhotoMode)
                        {
                            SetFlightState(Flight_States.flight);
                        }
                    }
                }

                if (flightState == Flight_States.Landed)
                {
                    transform.position = LandPosition;
                }
                else if (flightState == Flight_States.flight)
                {
                    //check if charcter is invincible and if so count the remaining time
                    CheckInvincible();

                    // After a swipe, Boost_Available is false. The timer then climbs by deltaTime
                    // each flight frame; with B_PauseTime 2, the boost unlocks on the first frame
                    // the timer exceeds 2.
                    if (!Boost_Available && IsSwiped)
                    {
                        IsSwiped = false;
                    }

                    //Boost Cooldown
                    if (!Boost_Available && Boost_CountTimer < flightSettings.B_PauseTime)
                        Boost_CountTimer += Time.deltaTime;
                    else if (!Boost_Available && Boost_CountTimer > flightSettings.B_PauseTime)
                        Boost_Available = true;
                  

                }

		}
                break;
            case GameManager.GameStates.Crashed:

                break;
            case GameManager.GameStates.GameEnd:

                break;
            case GameManager.GameStates.Pause:

                break;
        }

    }

    void FixedUpdate()
    {
        switch (GameManager.gameManager.getGameState)
        {
            case GameManager.GameStates.FirstRunEnter:
			// Any press starts the run: takeoff unless the game manager reports RunnerStart, in
			// which case the character goes straight to flight. StartGame is then called.
			if (touched || GameManager.gameManager.IsTouched)
			{
                    if (!GameManager.gameManager.RunnerStart)
                    {
                        SetFlightState(Flight_States.takeoff);
                    }
                    else
                    {
                        SetFlightState(Flight_States.flight);
                    }

                    GameManager.gameManager.StartGame();
			}
                break;

            case GameManager.GameStates.PreGame:

                break;
            case GameManager.GameStates.Ready:
                if (touched || GameManager.gameManager.IsTouched)
                {
                    if (!GameManager.gameManager.RunnerStart)
                    {
                        SetFlightState(Flight_States.takeoff);
                    }
                    else
                    {
                        SetFlightState(Flight_States.flight);
                    }

                    GameManager.gameManager.StartGame();
                }
                break;
            case GameManager.GameStates.Flight:
			// Run progress is the world x position, written on each physics step during Flight.
			GameManager.gameManager.DistanceReached = transform.position.x;
			if (characterSpecial.IsOn)
			{
				characterSpecial.UpdateSpecial();
			}

			if (flightState == Flight_States.flight)
			{
				if (touched || GameManager.gameManager.IsTouched)
				{
					EnableJetpackEffect(true);
				}
				else
				{
					EnableJetpackEffect(false);
				}
			}

            // Rotation is applied before thrust on each physics step. Both go to the IForce
            // component wired up in SetupCharacter.
            force.Rotate();
            force.AddForce();

            // A squared speed compared directly with O_LosePickupVelocity, so that setting is in
            // squared units: a threshold of 100 means a speed of 10.
            currentVelocity = RB2d.velocity.sqrMagnitude;

            if (currentVelocity >= flightSettings.O_LosePickupVelocity)
            {
                hasCrashVelocity = true;
            }
            else
            {
                hasCrashVelocity = false;
            }

                break;
            case GameManager.GameStates.Crashed:

                break;
            case GameManager.GameStates.GameEnd:

                break;
            case GameManager.GameStates.Pause:

                break;

            case GameManager.GameStates.PhotoMode:
                // Holds the character at its last landing point while photo mode is on.
                transform.position = LandPosition;
                break;
        }
    }

    /// <summary>
    /// Reacts only in the Flight game state and while not invincible. Obstacles crash the
    /// character, bounceable tags do nothing here, collectables become triggers, and anything else
    /// sets WallHit and may show the hit effect.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll)
    {
        //check for collision while character is flying
        //____________________________________________
        if (GameManager.gameManager.getGameState == GameManager.GameStates.Flight && !isInvincible)
        {
			//check obstacle collision
            if (!IsCrashed && coll.gameObject.CompareTag("Obstacle"))
            {
                Crash(coll.collider);

                CollisionCrash(coll.relativeVelocity);
            }
			//all other collisions
			else if(!IsCrashed && coll.gameObject.CompareTag("Gameplay_Bounceable"))
			{
				
			}
			else if (!IsCrashed && coll.gameObject.CompareTag("Collectable"))
            {
                // Turning the collider into a trigger lets later overlaps raise OnTriggerEnter2D
                // instead of blocking the character.
                coll.collider.isTrigger = true;
            }
            else
            {
                if (flightState == Flight_States.flight)
                {
                    //show hit effect with a certain velocity
                    if (coll.relativeVelocity.sqrMagnitude >= flightSettings.O_LosePickupVelocity &&
                        !ProtectedCollectables && !DontBounce)
                    {	
						// The burst needs a squared relative speed of at least
						// O_LosePickupVelocity and fires at most once per debounce window.
						if (!_hitGround)
						{
							FX_Hitwall.transform.position = coll.contacts[0].point;
							FX_Hitwall.Emit(50);
							_hitGround = true;
						}
                    }
                }

                WallHit = true;
            }
        }

    }

    void OnCollisionStay2D(Collision2D coll)
    {
        WallHit = true;

        // Landing rule: flying with no input for over 0.25 s, ground within 1 unit, and squared
        // speed under 15, which is a speed under about 3.87.
        if (Input_NoPressTime > 0.25f && GroundDistance < 1 && flightState == Flight_States.flight)
        {
            if (RB2d.velocity.sqrMagnitude < 15)
            {
                SetFlightState(Flight_States.Landed);
            }
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
        // Clears the flag whenever any single contact ends.
        WallHit = false;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
		//trigger magnet over trigger box
		//____________________________________
		if(coll.CompareTag("Magnet"))
		{
			// Magnet triggers ask RangeEffector to run StartMagnet. LevelEnd triggers are ignored
			// here.
			RangeEffector.SendMessage("StartMagnet");
		}

		if (coll.CompareTag("LevelEnd"))
		{
		}
		else if (!IsCrashed && coll.gameObject.CompareTag("Obstacle"))
		{
			// The direction from the character to the obstacle, scaled to length 100.
			// CollisionCrash negates it and multiplies by 50, giving an impulse of 5000 away from
			// the obstacle.
			Vector2 crashDirection = coll.transform.position - transform.position;
			crashDirection = crashDirection.normalized * 100f;

			Crash(coll);
			CollisionCrash(crashDirection);
		}
    }

    public void ContinueFlight()
    {
        // Resumes after a crash by parking the character in wait. A press returns it to flight
        // only once the game state is Flight again, because that check lives in Update's Flight
        // case.
        IsCrashed = false;
        Time.timeScale = 1;
        darkSmokeParticles.enableEmission = false;
        SetFlightState(Flight_States.wait);
    }

    //triggers on collision
    //__________________________________________________
    void CollisionCrash(Vector2 _vel)
    {
		// Shakes the camera along the hit vector, then flashes the invincibility bubble for 0.25
		// s.
		ProCamera2DShake.Instance.Shake(
		                                0.5f, _vel,
		                                10,             // Vibrato: How much the camera shakes.
		                                0.1f,          // Randomness: The isotropy of the shake. Lower values shake along the x and y axis, higher values shake in any direction.
		                                -1,               // Initial angle: If not specified, a random one will be generated.
		                                default(Vector3),
		                                0.1f,
		                                false);


		SetInvincibleBubble ();
		Invoke ("DisableInvincibleBubble", 0.25f);
		
        // Velocity is zeroed before the impulse, so the knockback does not add to the incoming
        // speed.
        RB2d.velocity = Vector2.zero;

        RB2d.AddForce(-_vel * 50, ForceMode2D.Impulse);

    }

    void Crash(Collider2D coll)
    {
        // Runs before CollisionCrash. Setting the Crashed game state stops further collision
        // handling, and IsCrashed blocks repeat obstacle triggers.
        IsCrashed = true;
        
		Time.timeScale = 1;
        SetFlightState(Flight_States.disabled);
        GameManager.gameManager.SetGameState(GameManager.GameStates.Crashed);

        darkSmokeParticles.enableEmission = true;
    }



    public void DoSpecial()
    {
        characterSpecial.StartSpecial(this);
    }

    public void DoBounce(Vector2 _force)
    {
        force.BounceForce(_force);
    }

    void CheckInvincible()
    {
        if (isInvincible)
        {
            // Runs only from Update during flight. The bubble shrink is requested on each frame
            // under 0.25 s, and SetDestructable fires once the timer reaches zero.
            invincibleTimer -= Time.deltaTime;

            if (invincibleTimer <= 0)
            {
                SetDestructable();
            }

            if(invincibleTimer < 0.25f)
            {
                DisableInvincibleBubble();
            }
        }
    }

    void DisableCharacterPhysics()
    {
        RB2d.isKinematic = true;
    }

    //setting character to be invincible
    public void SetInvincible(bool _on)
    {
        // Turning invincibility on does not set invincibleTimer, so the countdown uses whatever
        // value the timer already holds.
        if (_on)
        {
            SetInvincibleBubble();
            SetInDestructable();
        }
        else
        {
            DisableInvincibleBubble();
            SetDestructable();
        }



    }

    void SetInvincibleBubble()
    {
        // Grows the bubble to scale 2.2 in 0.1 s with a bounce ease; DisableInvincibleBubble
        // tweens it back to zero over 0.5 s.
        InvincibleBubble.transform.DOScale(2.2f, 0.1f).SetEase(Ease.OutBounce);
    }

    public void DisableInvincibleBubble()
    {
        InvincibleBubble.transform.DOScale(0f, 0.5f).SetEase(Ease.OutBounce);
    }

    void SetInDestructable()
    {
        isInvincible = true;
    }

    public void SetDestructable()
    {
        isInvincible = false;
        // Snaps the bubble to zero scale at once instead of tweening it.
        InvincibleBubble.transform.localScale = new Vector3(0, 0, 0);
    }

	
	//controlling the steering smoothly
    float SmoothCurve(float _x)
    {
        // Tangent of x/1.5. Near zero it is about x/1.5 (x = 0.3 gives about 0.203), and it grows
        // without bound as x approaches about 2.356.
        return Mathf.Tan(_x / 1.5f);
    }

	
	//trail controlling
	void EnableJetpackEffectDelayed()
	{
		EnableJetpackEffect(true);
	}	
	
	//controlling the jetpack effect
    void EnableJetpackEffect(bool _isOn)
    {
        if (_isOn)
        {
        	// The trail is cleared only when it is switched on from off, so a fresh trail starts
        	// at the current position; switching off zeroes both emission rates and clears it.
        	if(!trail.enabled)
        	{
        		trail.Clear();
        	}
        	
        	trail.enabled					= true;
        	JetpackEmission.rateOverTime   	= new ParticleSystem.MinMaxCurve(75);
        	JetpackEmission.enabled 		= true;
        }
        else
        {
        	JetpackEmission.enabled  					= false;
        	JetpackEmission.rateOverDistance   			= new ParticleSystem.MinMaxCurve(0);
        	JetpackEmission.rateOverTime   				= new ParticleSystem.MinMaxCurve(0);
			
        	trail.Clear();
        }
    }

    void EnableJetpackCrashEffect(bool _isOn)
    {
        // Inverts the switch: true hides the trail and emission, false shows them.
        EnableJetpackEffect(!_isOn);
        trail.enabled = !_isOn;
    }


    void LosePickups(Collision2D coll)
    {
		SetInvincibleBubble();
		Invoke ("DisableInvincibleBubble", 0.25f);

		RB2d.velocity = Vector2.zero;

        RB2d.gravityScale = 1f;
        RB2d.mass = flightSettings.P_Mass;

        // Relative velocity is capped at length 50 before the 100x impulse, so the impulse is at
        // most 5000. The shake roll is sqrMagnitude/700, about 3.57 at the cap.
        var vel = Vector2.ClampMagnitude(coll.relativeVelocity, 50);

        RB2d.AddForce(-vel * 100, ForceMode2D.Impulse);

        collectableTrail.RemoveAllCollectables();
		
		ProCamera2DShake.Instance.Shake(
		                                0.5f, vel * .1f,
		                                2,             // Vibrato: How much the camera shakes.
		                                0.1f,          // Randomness: The isotropy of the shake. Lower values shake along the x and y axis, higher values shake in any direction.
		                                -1,               // Initial angle: If not specified, a random one will be generated.
		                                new Vector3( 0, 0, vel.sqrMagnitude / 700 ),
		                                0.1f,
		                                false);

		
		GameManager.gameManager.fx_Manager.FX_Placement("FX_HitWall", coll.contacts[0].point);
    }

    //________________________________
    //Swipe controlling
    public void Swipeboost()
    {
        // Starts the special and the cooldown together. Because the timer resets to zero, Update
        // must count past B_PauseTime again before another swipe is accepted.
        IsSwiped = true;

        Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.dash);
        characterSpecial.StartSpecial(this);
        Boost_Available = false;
        Boost_CountTimer = 0;

        flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.special, 0f);
    }
	



    private void EnableJetpack()
    {
        //Enable touch jetpack effect
        if (jetpackParticles_TouchEffect != null)
        {
            // Called once per press from Update. The 60-particle burst is emitted only if a touch
            // effect is assigned.
            jetpackParticles_TouchEffect.Emit(60);
        }

        Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.JetpackOn);
    }

    private void DisableJetpack()
    {
        Singleton<AudioObject>.Instance.Audio.Play_SFX(PippiAudioManager.SFX.JetpackOff);
    }

	//Input Position
	//-------------------------------------
	void InputPosition ()
	{
        touchedLeftofChar = false;
        touchedRightofChar = false;
        touched = false;

        tempPos.x = transform.position.x;
        tempPos.y = transform.position.y;
        tempPos.z = -(Camera.main.transform.position.z);

        characterScreenPos = Camera.main.WorldToScreenPoint(transform.position);

        for (int i = 0; i < Input.touches.Length; i++)
        {
            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touches[i].fingerId))
            {
                // A touch's screen x is compared with the character's projected x. A touch exactly
                // at that x counts as neither side and does not set touched.
                if (Input.touches[i].position.x < characterScreenPos.x)
                {
                    touchedLeftofChar = true;
                    touched = true;
                }
            }

            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touches[i].fingerId))
            {
                if (Input.touches[i].position.x > characterScreenPos.x)
                {
                    touchedRightofChar = true;
                    touched = true;
                }
            }
        }
        
        if(Input.GetKey(KeyCode.LeftArrow))
        {
            touchedLeftofChar = true;
            touched = true;
        }

        if(Input.GetKey(KeyCode.RightArrow))
        {
            touchedRightofChar = true;
            touched = true;
        }

        // Both sides pressed at once, from two fingers or both arrow keys, sets UpForce, which
        // stops CheckCharacterDirection from turning the character.
        if (touchedRightofChar && touchedLeftofChar)
        {
            UpForce = true;
        }
        else
        {
            UpForce = false;
        }

        // Published so FixedUpdate and other readers of the game manager see this frame's press.
        GameManager.gameManager.IsTouched = touched;        
	}

    //Check Character Direction
    //--------------------------
    private void CheckCharacterDirection()
    {
        // Normally, pressing the side opposite the facing turns the character toward it. With
        // Reverse_Controls, pressing the faced side turns it away. The other combinations change
        // nothing.
        if (touched == false || UpForce == true)
            return;

        if (!GameManager.gameManager.Reverse_Controls)
        {
            if (touchedLeftofChar && characterDirection == Vector2.right)
            {
                characterDirection = Vector2.left;
                FlipOrientation();
            }
            else if (touchedRightofChar && characterDirection == Vector2.left)
            {
                characterDirection = Vector2.right;
                FlipOrientation();             
            }
        }
        else
        {
            if (touchedLeftofChar && characterDirection == Vector2.left)
            {
                characterDirection = Vector2.right;
                FlipOrientation();
            }
            else if (touchedRightofChar && characterDirection == Vector2.right)
            {
                characterDirection = Vector2.left;
                FlipOrientation();
            }
        }
    }

    public void CheckFlipDirectionOnVelocity()
    {
        // Zero velocity normalizes to zero, so neither branch runs. Otherwise x scale becomes 1
        // when moving left and -1 when moving right.
        Vector2 direction = RB2d.velocity.normalized;

        if (direction.x < 0 && characterDirection == Vector2.right)
        {
            characterDirection = Vector2.left;
            transform.localScale = new Vector3(1, 1, 1);
        }
        else if (direction.x > 0 && characterDirection == Vector2.left)
        {
            characterDirection = Vector2.right;
            transform.localScale = new Vector3(-1, 1, 1);
        }

        // FlipDirection is called even when the facing did not change.
        force.FlipDirection();
    }

    public void FlipOrientation()
    {
        // Only notifies the force component; unlike the velocity check, it changes no scale.
        force.FlipDirection();
    }
}
