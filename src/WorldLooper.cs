using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class WorldLooper : MonoBehaviour {

    //Trying to make this like a queue where characters get dequed onto the stack and placed at the back of the queue.
    [Space]

    public int zLayer = 12;

    public float removeDistance = 40f;
    public float startHeight = 40;
    public float startOffsetX; 

    public int objListPoolSize = 10;
    public List<Transform> objListStep1 = new List<Transform>();
    float playerHeight;
    float playerDistance;
    Vector3 objNextPosition;
    //// this means that it has to be in a queue...
    Queue <Transform> objQueue;

    void Start()
    {
        objNextPosition = new Vector3(startOffsetX,startHeight,zLayer);
        objQueue = new Queue<Transform>(objListPoolSize);
        PopulateQeue(objQueue, objListStep1, objListPoolSize);
    }

    void Update()
    {
        if (GameManager.gameManager.RunnerStart)
        {
            playerDistance = GameManager.gameManager.DistanceReached;

            if (objQueue.Count > 0)
            {
                CheckObjPositions(objQueue);
            }
        }
    }

    void PopulateQeue(Queue<Transform> qeue, List<Transform> list, int pool)
    {
        for (int i = 0; i < pool; i++)
        {
            int randomIndex = Random.Range(0, list.Count);
            // instantiate 
            Transform objTransform = Instantiate(list[randomIndex]);
            objTransform.transform.parent = this.transform;
            PositionObj(objTransform);
            objQueue.Enqueue(objTransform);
        }
    }

    void RecycleObj(Queue<Transform> qeue)
    {
        //move the top one in the queue to the end of the 
        Transform objTransform = objQueue.Dequeue();
        PositionObj(objTransform);
        
        //then set back to front
        objQueue.Enqueue(objTransform);
    }


    void CheckObjPositions(Queue<Transform> qeue)
    {
        // check the latest trans new position vs distance travelled.
        // if obj out of bounds;
        Vector3 objVector = objQueue.Peek().localPosition;
        if (objVector.x + removeDistance < playerDistance || objVector.x == 0 || objNextPosition.x == 0)
        {
            RecycleObj(qeue);
        }
    }

    void PositionObj(Transform obj)
    {
        Collider objCollider = obj.gameObject.GetComponent<Collider>();
        Vector3 objsize = objCollider.bounds.size; 
        objCollider.enabled = false;
        objNextPosition.x += objsize.x / 2f;
        obj.localPosition = objNextPosition;
        objNextPosition.x += objsize.x / 2f;
        objCollider.enabled = true;
    }

    void ResetObj()
    {
        objNextPosition = new Vector3(0, 0, zLayer);
        for (int i = 0; i < objQueue.Count; i++)
        {
            RecycleObj(objQueue);
        }
    }

}
