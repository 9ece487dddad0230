/*
 * The environment effect a robot rules over; None has no effect.
 */
public enum RobotType
{
    None,
    Weather,
    Toxic,
    Radio
}
