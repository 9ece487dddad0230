/*
 * Keeps an ordered list of Trait assets and converts between a trait and its position in that
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "PIP Games/Trait Catalog")]
public class TraitCatalog : ScriptableObject
{
    //STATE
    [SerializeField] private List<Trait> _traitCatalog;

    //PUBLIC
    public List<Trait> TraitsCatalog
    {
        get { return _traitCatalog; }
    }

    /// <summary>
    /// Compares asset references, not names. It returns -1 when the trait is absent, which
    /// GetTraitByIndex rejects by throwing, so callers must check the result.
    /// </summary>
    public int GetIndexByTrade(Trait _trait)
    {
        for (int i = 0; i < _traitCatalog.Count; i++)
        {
            if (_traitCatalog[i] == _trait)
            {
                return i;
            }
        }
        return -1;
    }

    public Trait GetTraitByIndex(int _index)
    {
        return _traitCatalog[_index];
    }
}
