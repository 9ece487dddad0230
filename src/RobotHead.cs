/*
 * Holds references to a character spawn point and a first waypoint, and has no behavior of its
 * own.
 */
using UnityEngine;

public class RobotHead : MonoBehaviour {

    private bool isOpen = false;
    private Animation animation;
    public GameObject CharacterSpawnPoint;
    public GameObject FirstWayPoint;

}
