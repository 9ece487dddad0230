/*
 * A special ability that throws the character forward. StartSpecial applies an impulse along the
 * boost direction, then Update pushes each frame while it is on, with a force that shrinks as
 * elapsed time nears PulseDuration. While on, touching a breakable obstacle breaks it.
 * UpdateSpecial counts elapsed time and calls EndSpecial after PulseDuration.
 */
using UnityEngine;

public class Special_SpeedBoost : MonoBehaviour, ISpecial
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

	public float PulsePower = 500;
	public float PulseDuration = 0.5f;
	public float InvincibleDuration = 1.5f;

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

	private bool takeForceControl			= true;
	public bool TakeForceControl
	{
		get { return takeForceControl; }
		set
		{
			takeForceControl = value;
		}
	}
	
	public void StartSpecial(FlightControlled _flightControlled)
	{
		flightControlled	= _flightControlled;

		flightControlled.flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.special,0);
		isOn = true;
		timeStart		= 0;

		GameManager.gameManager.fx_SpecialParticles.transform.position	= transform.position;
		GameManager.gameManager.fx_SpecialParticles.Emit(100);
		
		// Multiplying by CharacterDirection.x turns the push toward the way the character faces.
		flightControlled.RB2d.AddForce(flightControlled.flightSettings.B_Direction * flightControlled.flightSettings.B_Speed * flightControlled.CharacterDirection.x,ForceMode2D.Impulse);
	}

	
	void Update()
	{
		if(isOn)
		{
			GameManager.gameManager.fx_SpecialParticles.transform.position	= transform.position;
			// Force tapers linearly: with PulsePower 500 and PulseDuration 0.5, at 0.1 seconds
			// elapsed the factor is 500 × 0.4 = 200.
			flightControlled.RB2d.AddForce(flightControlled.flightSettings.B_Direction * (PulsePower * (PulseDuration - timeStart) ) * flightControlled.CharacterDirection.x,ForceMode2D.Force);

				
		}
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
		// Breaks only objects tagged Obstacle_Breakable, and only while the boost is on.
		if(isOn && coll.gameObject.CompareTag("Obstacle_Breakable"))
		{
			coll.gameObject.GetComponent<Obstacle_Breakable>().Break();
		}
	}

	public void UpdateSpecial()
	{
		if(timeStart < PulseDuration)
		{
			timeStart+=Time.deltaTime;
		} else {
			EndSpecial();
		}
	}
	
	public void EndSpecial()
	{
		isOn = false;
		flightControlled.flightAnimations.SetAnimation(FlightAnimations.FlightAnimation.fly,0);
	}
}
