/*
 * What a quest asks: activate the robot, pick up items, or take photos.
 */
public enum QuestType
{
    Activation,
    Pickup,
    Photo
}
