/*
 * Something a TriggerSystem switches: a door, a platform, a hazard spawner. TriggerSystem finds
 * every TriggerChild below it and calls Triggered on each when its switch is hit.
 */
public interface TriggerChild
{
    void Triggered();
}
