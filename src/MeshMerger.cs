/*
 * At Start, merges meshes into one skinned mesh on this object. Each source transform becomes a
 * bone, so the pieces are drawn by one renderer but still follow their own transforms. It uses
 * meshFilters when that array is filled, or else every MeshFilter in the children. When no
 * material is given it takes the first source's material. Each source's MeshRenderer is disabled
 * afterwards.
 */
using UnityEngine;

public class MeshMerger : MonoBehaviour {
    public MeshFilter[] meshFilters;
         
    public Material material;
 
    void Start() {
        // For GameObjects that include child objects
        if (meshFilters.Length == 0) { 
            Component[] trueMeshFilters = GetComponentsInChildren(typeof(MeshFilter));
            meshFilters = new MeshFilter[trueMeshFilters.Length];
            int i = 0;
            foreach (Component mf in trueMeshFilters) { 
                meshFilters[i++] = (MeshFilter) mf;
            }
        }
 
        // The first pass only sums the array sizes, so each combined array can be allocated once.
        int VertexCount = 0;
        int normalCount = 0;
        int triangleCount = 0;
        int uvCount = 0;
        foreach (MeshFilter mf in meshFilters) {
            VertexCount += mf.mesh.vertices.Length;
            normalCount += mf.mesh.normals.Length;
            triangleCount += mf.mesh.triangles.Length;
            uvCount += mf.mesh.uv.Length;
 
            if (material == null) { 
                material = mf.gameObject.GetComponent<Renderer>().material;
            }
        }
 
        Vector3[] newVerts = new Vector3[VertexCount];
        Vector3[] newNormals = new Vector3[normalCount];
        Transform[] newBones = new Transform[meshFilters.Length];
        Matrix4x4[] BindPoses = new Matrix4x4[meshFilters.Length];
        BoneWeight [] boneWeights = new BoneWeight[VertexCount];
        int[] newTris = new int[triangleCount];
        Vector2[] newUvs = new Vector2[uvCount];
        int VertexOffset = 0;
        int normalOffset = 0;
        int triOffset = 0;
        int uvOffset = 0;
        int index = 0;
        foreach (MeshFilter mf  in meshFilters) {
            // Triangle indices are shifted by the vertices already written: if the first mesh has
            // 4 vertices, index 0 of the second becomes 4. That is why this mesh's triangles are
            // copied before its vertices advance VertexOffset.
            foreach (int tri in mf.mesh.triangles) newTris[triOffset++] = tri+VertexOffset;
            newBones[index] = mf.transform;
            // An identity bind pose with full weight on a single bone means each vertex stays in
            // its source mesh's local space and is placed by that source's transform.
            BindPoses[index] = Matrix4x4.identity;
            foreach (Vector3 vert in mf.mesh.vertices) {
                boneWeights[VertexOffset].weight0 = 1.0f;
                // Every vertex of the current mesh points at the bone for its own source
                // transform.
                boneWeights[VertexOffset].boneIndex0 = index;
                newVerts[VertexOffset++] = vert;
            }
            foreach (Vector3 normal in mf.mesh.normals) newNormals[normalOffset++] = normal;
            foreach (Vector2 uv in mf.mesh.uv) newUvs[uvOffset++] = uv;
            index += 1;
            //After finished disable the mesh renderer
            MeshRenderer mr = mf.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
            // Only the renderer is disabled; the source objects stay active, so their transforms
            // keep driving the bones.
            if (mr) mr.enabled = false;
        }
 
        Mesh newMesh = new Mesh();
        newMesh.name = gameObject.name;
        newMesh.vertices = newVerts;
        newMesh.normals = newNormals;
        newMesh.boneWeights = boneWeights;
        newMesh.uv = newUvs;
        newMesh.triangles = newTris;
        // The triangles are assigned after the vertices, so every shifted index refers to an
        // existing vertex.
        newMesh.bindposes = BindPoses;
 
        // Manually add a skinned mesh renderer.
        SkinnedMeshRenderer smr = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
        smr.sharedMesh = newMesh;
        smr.bones = newBones;

        // Applies the chosen material to this object's renderer.
        GetComponent<Renderer>().material = material;
    }
}
