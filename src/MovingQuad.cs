/*
 * Bends child quads sideways as a Player-tagged collider passes through this object's 2D trigger,
 * then eases them back after it leaves. Each child MeshFilter has a matching ChildQuads entry
 * holding its bend state. The player's offset is recorded on entry. While the player stays, a
 * child starts bending once the player has crossed its centre, and after that it keeps bending. On
 * exit, a coroutine lerps each bend to zero over about one second, then clears the state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovingQuad : MonoBehaviour
{
    public float BEND_FACTOR = 5f;//how much the offset affects the vertex positions
    public float MaxBend = 10f;

    public MeshFilter[] ChildObjects;
    public QuadMovement[] ChildQuads;

    private float _enterOffset, _exitOffset;
    private float Range = 5f, offset, t, _collWidth;
    private bool _PlayerInRange = false;
    private bool _isBending = false;

    void Start()
    {
        ChildObjects = GetComponentsInChildren<MeshFilter>();
        ChildQuads = new QuadMovement[ChildObjects.Length];
        ResetKids();
        // Half the trigger's width, used to normalise the player's offset: 1.5 units off centre
        // with a half-width of 3 gives 0.5.
        _collWidth = GetComponent<Collider2D>().bounds.extents.x;
    }

    private void ResetKids(){
        for(int i = 0; i < ChildObjects.Length;i++){
            ChildQuads[i]._IsBending = false;
            ChildQuads[i]._enterOffset = 0;
            ChildQuads[i]._exitOffset = 0;
            ChildQuads[i].offset = 0;
            ChildQuads[i].t = 0;
        }
    }


    void OnTriggerEnter2D(Collider2D col){
        if (col.CompareTag("Player")){
            _PlayerInRange = true;
            StopCoroutine("ResetToPotion");
            for(int i =0;i < ChildObjects.Length;i++){
                ChildQuads[i]._enterOffset = col.transform.position.x - ChildObjects[i].transform.position.x;
            }
        }
    }

    void OnTriggerStay2D(Collider2D col){
        if (col.CompareTag("Player")){
            for(int i =0;i < ChildObjects.Length;i++){
                ChildQuads[i].offset = col.transform.position.x - ChildObjects[i].transform.position.x;

                // A quad stays straight while the player is still on the side it entered from;
                // once the sign flips, or once bending has begun, it bends on every stay.
                if (!ChildQuads[i]._IsBending && (Mathf.Sign(ChildQuads[i]._enterOffset) == Mathf.Sign(ChildQuads[i].offset))){
                    //do nothing
                }
                else{
                    ChildQuads[i]._IsBending = true;
                    ChildQuads[i].offset = ChildQuads[i].offset/_collWidth;
                    // The bend is stored with the opposite sign to the player's normalised offset,
                    // and this stored value is what the reset eases from.
                    ChildQuads[i]._exitOffset = -ChildQuads[i].offset;
                    setVertHorizontalOffset(ChildObjects[i], ChildQuads[i]._exitOffset);
                }
            }
        }
    }
    void setVertHorizontalOffset(MeshFilter child, float offset){
        Vector3[] v = child.mesh.vertices;
            // Example: an offset of -0.5 with BEND_FACTOR 5 and an x-scale of 1 puts vertex 1 at
            // 0.5 - 2.5 = -2.0 and vertex 3 at -0.5 - 2.5 = -3.0.
            offset = Mathf.Clamp(offset, -MaxBend, MaxBend); 
            v[1].x = 0.5f + offset * BEND_FACTOR/transform.localScale.x;
            v[3].x = -0.5f + offset * BEND_FACTOR/transform.localScale.x;
            // The modified array must be assigned back, because vertices returns a copy.
            child.mesh.vertices = v;
    }


    void OnTriggerExit2D(Collider2D col){
        if (col.CompareTag("Player")){
            // The reset runs only for an exit that follows an entry.
            if(_PlayerInRange){
                StartCoroutine("ResetToPotion");
            }
            _PlayerInRange = false;
        }
    }

    IEnumerator ResetToPotion()
    {
        for(int i = 0; i<ChildObjects.Length;i++){
            ChildQuads[i].t = 0;
            // Each reset starts from that quad's last bend.
            ChildQuads[i].offset = ChildQuads[i]._exitOffset;
        }

        // The loop is timed by entry 0, but every entry advances by the same delta, so all of them
        // reach 1 together after about one second.
        while (ChildQuads[0].t < 1){
            //reset to original position
            for(int i = 0; i < ChildObjects.Length;i++){
                ChildQuads[i].t += Time.deltaTime;
            
                // At t = 0.5, a stored bend of 0.4 eases to 0.2.
                ChildQuads[i]._exitOffset = Mathf.Lerp(ChildQuads[i].offset, 0, ChildQuads[i].t);
                setVertHorizontalOffset(ChildObjects[i], ChildQuads[i]._exitOffset);
            }
            yield return 0;
        }
        
        // After the ease, clears all bend state so the next entry starts fresh.
        ResetKids();
    }
}
