/*
 * Picks a random entry from a list of names filled in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
[CreateAssetMenu(menuName = "PIP Games/Pip Names")]
public class PipNames : ScriptableObject
{
    [SerializeField] private List<string> _nameList;

    public List<string> NameList
    {
        get { return _nameList; }
    }

    public string GetName()
    {
        int count = _nameList.Count;
        // The int overload of Random.Range excludes its maximum, so any index from 0 to Count-1
        // can come back. An empty list makes the indexer throw.
        int randomNumber = Random.Range(0 , count);
        return _nameList[randomNumber];
    }
}
