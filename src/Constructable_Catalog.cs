/*
 * Asset holding the ordered list of constructable objects, with a lookup from an object to its
 * position in that list.
 */
using System.Collections.Generic;
using UnityEngine;


 [CreateAssetMenu]
public class Constructable_Catalog : ScriptableObject
{
    [SerializeField]
    List<ConstructableObject> _constructionCatalog;

    public List<ConstructableObject> ConstructionCatalog
    {
        get { return this._constructionCatalog; }
    }

    /// <summary>
    /// Linear search by reference equality; an absent object or an empty list also yields 0.
    /// </summary>
    public int GetIndexFromObject(ConstructableObject _object)
    {
        for (int i = 0; i < ConstructionCatalog.Count; i++)
        {
            if (ConstructionCatalog[i] == _object)
            {
                return i;
            }
        }
        return 0;
    }

}
