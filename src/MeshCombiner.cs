/*
 * At Start, merges the meshes of this object and its children into one new mesh on this object's
 * MeshFilter, then deactivates the source objects. Objects in ExclusionList and objects tagged
 * Draggable are skipped. The combined flag keeps the merge from running twice.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class MeshCombiner  : MonoBehaviour
{
    public List<GameObject> ExclusionList;
    private bool combined = false;

    void Start()
    {
        combineMeshes();
    }

    void combineMeshes() {
        GameObject parent = this.gameObject;
        if(!combined){
            Vector3 parentPosition = parent.transform.position;
            // The parent is moved to the origin while the world matrices are read, so the merged
            // vertices take no offset from its position. It is put back afterwards.
            parent.transform.position = Vector3.zero;
            MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>(); 
            List<MeshFilter> Filters = new List<MeshFilter>();
            for(int i = 0; i < meshFilters.Length;i++){
                // ExclusionList must be assigned, or Contains cannot be called on it.
                if(!ExclusionList.Contains(meshFilters[i].gameObject) && meshFilters[i].gameObject.tag != "Draggable"){
                    Filters.Add(meshFilters[i]);
                }
            }

            CombineInstance[] combine = new CombineInstance[Filters.Count];
            for (int i = 0; i < Filters.Count; i++){
                combine[i].mesh = Filters[i].sharedMesh;
                // Each part's matrix relative to the parent places its vertices in the combined
                // mesh, which the parent's own transform then places in the world.
                combine[i].transform = parent.transform.worldToLocalMatrix * Filters[i].transform.localToWorldMatrix;
                Filters[i].gameObject.SetActive(false);
            }
            parent.transform.GetComponent<MeshFilter>().mesh = new Mesh();
            parent.transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine, true);
            // This object's own MeshFilter is also collected unless it is excluded, and the loop
            // above would then have deactivated it, so it is switched back on here.
            parent.transform.gameObject.SetActive(true);
            parent.transform.position = parentPosition;
            combined = true;
        }
    }   
}
