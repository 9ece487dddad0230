/*
 * A special ability that runs the child PowerupMagnet for MagnetDuration seconds. StartSpecial
 * starts the magnet timer and special animation, UpdateSpecial adds elapsed time on each call and
 * calls EndSpecial once it reaches the duration, and EndSpecial disables the magnet and returns to
 * the fly animation. The magnet is found in Start, so StartSpecial needs Start to have run.
 */
using UnityEngine;

public class Special_Magnet : MonoBehaviour, ISpecial
{

	[SerializeField]
	private string specialDescription		= "special";
	public string SpecialDesciption
	{
		get { return specialDescription; }
		set{ specialDescription = value; }
	}

	private bool isOn						= false;
	public bool IsOn
	{ 
		get { return isOn; }
		set{ isOn = value; }
	}

	private FlightControlled flightControlled;
	
	public float MagnetDuration 			= 20;
	[SerializeField]
	private float chargeTime				= 5f;
	public float ChargeTime
	{
		get { return chargeTime; }
		set
		{
			chargeTime = value;
		}
	}

	private float timeStart					= 0;
	private PowerupMagnet magnet;
	
	public ParticleSystem fx_Particles;

	private bool takeForceControl			= false;
	public bool TakeForceControl
	{
		get { return takeForceControl; }
		set
		{
			takeForceControl = value;
		}
	}
	// Use this for initialization
	void Awake ()
	{
		if(fx_Particles)
		{
			// Particles start off; the check lets the component work with no particle system
			// assigned.
			fx_Particles.enableEmission = false;
		}
	}

	void Start()
	{
		magnet	= GetComponentInChildren<PowerupMagnet>();
	}

	public void StartSpecial(FlightControlled _flightControlled)
	{
		flightControlled	= _flightControlled;

		magnet.StartCustomMagnetTimer(MagnetDuration);
		timeStart = 0;
		flightControlled.flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.special,0);
		isOn = true;
	}
	
	public void UpdateSpecial()
	{
		// Each call adds one frame's deltaTime; with MagnetDuration 20 the special ends on the
		// first call after 20 seconds have been added.
		if(timeStart < MagnetDuration)
		{
			timeStart+=Time.deltaTime;
		} else {
			EndSpecial();
		}
	}
	
	public void EndSpecial()
	{
		magnet.DisableMagnet();
		flightControlled.flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.fly,0);
		isOn = false;
	}
}
