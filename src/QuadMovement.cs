/*
 * The bend state of one child quad of a MovingQuad: whether it has started bending, the player's
 * offset when it entered and the last bend, the current offset and the ease-back time (0..1).
 */
[System.Serializable]
public struct QuadMovement
{
    public bool _IsBending;
    public float _enterOffset;
    public float _exitOffset;
    public float offset;
    public float t;
}
