/*
 * Caches every Collectable under this object at Start. On reset, it counts the ones already
 * collected and restores all of them. ResetAllCollectables needs Start to have run first.
 * _collectcounter keeps growing across resets and is never cleared here.
 */
using UnityEngine;

public class PickupManager : MonoBehaviour
{
    Collectable[] _collectables;

    public int _collectcounter = 0;

    void Start()
    {
        GetAllCollectableChildren();
    }

    void GetAllCollectableChildren()
    {
        _collectables = GetComponentsInChildren<Collectable>();
    }

    public void ResetAllCollectables()
    {
        for (int i = 0; i < _collectables.Length; i++)
        {
            if (_collectables[i].isCollected)
            {
                _collectcounter++;
            }

            _collectables[i].ResetCollectable();
        }
    }
}
