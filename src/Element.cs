/*
 * Holds one element type as an asset: a display name, an icon and a drop rate. Each value is set
 * in the inspector and read through a read-only property.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PIP Games/Element")]
public class Element : ScriptableObject
{
    //STATE
    [SerializeField] private string _name;
    [SerializeField] private Sprite _icon;
    [SerializeField] private float _dropRate;

    //PUBLIC
    public string Name
    {
        get { return _name; }
    }


    public Sprite Icon
    {
        get { return _icon; }
    }


    public float DropRate
    {
        get { return _dropRate; }
    }
}
