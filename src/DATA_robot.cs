/*
 * Robot statistics for one level: the robot's color, how often it was activated, and how many
 * robot parts were picked up, handed in or lost.
 */
using UnityEngine;

public class DATA_robot
{
    /// <summary>
    /// unset is the constructor's default and marks a record that has no color yet.
    /// </summary>
    public enum RobotColor {unset,yellow,blue,purple};
    public string LevelName;
    public RobotColor LevelRobotColor;
    public int ActivationCount;
    public int RobotPartsHandedIn;
    public int RobotPartsPickedup;
    public int RobotPartsLost;

    public DATA_robot()
    {
        LevelName = " ";
        LevelRobotColor = RobotColor.unset;
        ActivationCount = 0;
        RobotPartsHandedIn = 0;
        RobotPartsLost = 0;
        RobotPartsPickedup = 0;
    }
}
