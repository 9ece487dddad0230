/*
 * Component on each pooled piece holding what ObjectPool needs to place and recycle it: owner
 * pool, level index, width, drop weight and type.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour
{       
    
    [HideInInspector]
    public ObjectPool OwnerPool;

    [HideInInspector]
    public int ActiveLevel;

    public GameObject enabler;
    public GameObject disabler;

    /// <summary>
    /// Span from enabler to disabler: enabler at x -2 and disabler at 3 give 5; stays 1 when either
    /// is unassigned.
    /// </summary>
    [HideInInspector]
    public float Width = 1;

    public int DropRate = 1;

    public ObjectPool.LevelType levelType;

    void Awake()
    {
        if (enabler != null && disabler != null)
        {
            Width = this.disabler.transform.position.x - this.enabler.transform.position.x;
        }
    }

    /// <summary>
    /// Recomputed on each activation as well as in Awake.
    /// </summary>
    void OnEnable()
    {
        if (enabler != null && disabler != null)
        {
            Width = this.disabler.transform.position.x - this.enabler.transform.position.x;
        }
    }
}
