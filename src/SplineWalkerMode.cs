/*
 * How a SplineWalker runs along its spline: once to the end, round and round, or back and forth.
 */
public enum SplineWalkerMode
{
    Once,
    Loop,
    PingPong
}
