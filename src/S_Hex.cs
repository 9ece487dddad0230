/*
 * Serializable hex tile with three integer coordinates and free, buildable and in-development
 * flags.
 */
using UnityEngine;

[System.Serializable]
public class S_Hex {
    public int hexIDx;
    public int hexIDy;
    public int hexIDz;
    public bool isFree,isBuildable,currentlyInDevelopment;

    public S_Hex(Vector3 _id, bool _isFree, bool _isBuildable, bool _inDevelopment) {
        // The cast truncates toward zero, so 2.7 becomes 2 and -1.5 becomes -1.
        hexIDx = (int)_id.x;
        hexIDy = (int)_id.y;
        hexIDz = (int)_id.z;
        isFree = _isFree;
        isBuildable = _isBuildable;
        currentlyInDevelopment = _inDevelopment;
    }
}
