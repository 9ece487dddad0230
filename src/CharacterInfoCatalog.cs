/*
 * Asset created from the Create menu that stores an Inspector-edited list of CharacterInfo
 * entries.
 */
using System.Collections.Generic;
using UnityEngine;


 [CreateAssetMenu]
public class CharacterInfoCatalog : ScriptableObject
{
    [SerializeField]
    List<CharacterInfo> _characterInfos;

    public List<CharacterInfo> CharacterInfos
    {
        get { return this._characterInfos; }
    }
}
