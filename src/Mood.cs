/*
 * A robot's mood, which picks its fly-away lines.
 */
public enum Mood
{
    Neutral,
    Happy,
    Sad,
    Angry
}
