/*
 * Whether a skin button is bought or not.
 */
public enum SkinState
{
    Locked,
    Unlocked
}
