/*
 * State of a pilot or skin button in the character menus.
 */
public enum UI_ButtonState
{
    Locked,
    Unlocked,
    Selected,
    PressableDisabled
}
