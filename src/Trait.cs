/*
 * Holds one trait as an asset: a name, a free-form data string, an integer range and an icon. Each
 * value is set in the inspector and read through a read-only property.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PIP Games/Trait")]
public class Trait : ScriptableObject
{
    //STATE
    [SerializeField] private string _name;
    [SerializeField] private string _data;
    [SerializeField] private int _range;
    [SerializeField] private Sprite _icon;

    //PUBLIC
    public string Name
    {
        get { return _name; }
    }


    public string Data
    {
        get { return _data; }
    }


    public int Range
    {
        get { return _range; }
    }


    public Sprite Icon
    {
        get { return _icon; }
    }
}
