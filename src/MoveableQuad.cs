/*
 * Component with private bending-state fields and empty Start and Update methods, so it has no
 * behaviour.
 */
using UnityEngine;

public class MoveableQuad : MonoBehaviour
{
    private bool _isBending = false;
    private float _enterOffset, _exitOffset;
    private float offset; //how far off center the player is
    private float t;

    void Start()
    {

    }

    void Update()
    {

    }
}
