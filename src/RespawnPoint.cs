/*
 * Keeps a respawn spot that follows the player only through safe places. Each call to
 * KeepSpawnpointUpdated, at most once per timeBetweenChecks seconds, moves this object to the
 * character and gathers nearby colliders. If any of them is tagged Obstacle, the object returns to
 * the last safe position; otherwise its spot becomes the new safe position. Positions are local,
 * copied from the character's local position.
 */
using UnityEngine;

public class RespawnPoint : MonoBehaviour
{
    private Collider2D localCollider;
    private GameManager gm;

    /// <summary>
    /// -1 sets every bit, so all layers are searched by default.
    /// </summary>
    public LayerMask mask = -1;
    public float timeBetweenChecks = 2;
    public Vector3 lastSafePostion;
    public float searchRange = 10;
    private bool isSafe = false;
    /// <summary>
    /// Holds at most five overlaps; colliders beyond the first five in range are not seen.
    /// </summary>
    private Collider2D[] overlapresults;
    private float timeToCheck;

    // Use this for initialization
    void Awake()
    {
        overlapresults = new Collider2D[5];
        lastSafePostion = Vector3.zero;
        localCollider = GetComponent<Collider2D>();
    }

    void Start()
    {
        gm = GameManager.gameManager;
    }

    public void KeepSpawnpointUpdated()
    {
        // timeToCheck starts at 0, so the first call always runs a check.
        if (timeToCheck <= Time.time)
        {
            MoveToCharacter();
            // we moved to the character, so check if this spot is safe..
            if (IsSafe())
            {
                // if safe, we move this spot 'forward'
                SetNewSafePoint();
            }
            else
            {
                // not safe, so we set the spot back to the OLD safe spot
                ResetToOldSafePoint();
            }
            // make sure we dont move the spot the entire time...( && make this spawn point not too insync with the character so its less noticable..)
            timeToCheck = Time.time + timeBetweenChecks;
        }
    }

    void MoveToCharacter()
    {
        isSafe = true;
        transform.localPosition = gm.localCharacter.transform.localPosition;

        // Cleared first because OverlapCircleNonAlloc writes only as many entries as it finds, so
        // stale hits from the previous check would otherwise count again.
        System.Array.Clear(overlapresults, 0, overlapresults.Length);
        Physics2D.OverlapCircleNonAlloc(transform.localPosition, searchRange, overlapresults, mask);
    }

    void SetNewSafePoint()
    {
        lastSafePostion = transform.localPosition;

    }

    /// <summary>
    /// Until a safe spot has been found this is Vector3.zero, set in Awake.
    /// </summary>
    void ResetToOldSafePoint()
    {
        transform.localPosition = lastSafePostion;
    }

    /// <summary>
    /// One Obstacle-tagged collider in range is enough to make the spot unsafe, such as a rock 8
    /// units away when searchRange is 10.
    /// </summary>
    bool IsSafe()
    {
        for (int i = 0; i < overlapresults.Length; i++)
        {
            if (overlapresults[i] != null)
            {
                if (overlapresults[i].CompareTag("Obstacle"))
                {
                    isSafe = false;
                    return false;
                }
            }

        }
        isSafe = true;
        return true;
    }
}
