/*
 * When a quest item or trigger fires: as the player enters, after the player stays, or as the
 * player leaves.
 */
public enum TriggerType
{
    Enter,
    Stay,
    Exit
}
