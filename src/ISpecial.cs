/*
 * A pilot's special move (Special_SpeedBoost, Special_Magnet). FlightControlled starts it on a
 * swipe and calls UpdateSpecial every fixed step while IsOn; the special ends itself. While a
 * special with TakeForceControl is on, the pilot's own input force is left out.
 */
public interface ISpecial
{
	string SpecialDesciption { get; set; }
	bool IsOn { get; set; }
	float ChargeTime { get; set; }
	bool TakeForceControl { get; set; }

	void StartSpecial(FlightControlled _flightControlled);
	void UpdateSpecial();
	void EndSpecial();
}
