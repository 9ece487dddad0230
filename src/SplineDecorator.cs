/*
 * Spawns copies of the item prefabs at even parameter steps along the attached BezierSpline and
 * parents them to this object. It records each copy so the next SpawnItems or ClearObjects call
 * destroys them first.
 */
using UnityEngine;

[RequireComponent(typeof(BezierSpline))]
public class SplineDecorator : MonoBehaviour
{
    public BezierSpline spline;

    public int frequency;

    public bool lookForward;

    public Transform[] items;

    Transform[] createdObjects;

    void Awake ()
    {
	}

    public void SpawnItems()
    {

        spline = GetComponent<BezierSpline>();
        ClearObjects();

        // The array is replaced before the early return, so invalid input still forgets the copies
        // that were just cleared.
        createdObjects = new Transform[items == null ? frequency : frequency * items.Length];

        if (frequency <= 0 || items == null || items.Length == 0)
        {
            return;
        }

        // For example, frequency 2 with 3 items gives 6 copies. An open spline uses step 1/5,
        // placing copies at 0 through 1 inclusive. A looped spline uses 1/6, so the last copy
        // stops short of overlapping the first, and a single copy sits at 0.
        float stepSize = frequency * items.Length;
        if (spline.Loop || stepSize == 1f)
        {
            stepSize = 1f / stepSize;
        }
        else
        {
            stepSize = 1f / (stepSize - 1f);
        }
        for (int p = 0, f = 0; f < frequency; f++)
        {
            for (int i = 0; i < items.Length; i++, p++)
            {
                Transform item = Instantiate(items[i]) ;
                Vector3 position = spline.GetPoint(p * stepSize);


                item.transform.localPosition = position;

                if (lookForward)
                {
                    item.transform.LookAt(position + spline.GetDirection(p * stepSize));
                }
                item.transform.parent = transform;

                createdObjects[p] = item;
            }
        }
    }

    /// <summary>
    /// DestroyImmediate also works outside play mode. Null slots are skipped.
    /// </summary>
    public void ClearObjects()
    {
        if(createdObjects == null)
        {
            return;
        }

        for (int i = 0; i < createdObjects.Length; i++)
        {
            if (createdObjects[i] != null)
                DestroyImmediate(createdObjects[i].gameObject);
        }
    }
}
