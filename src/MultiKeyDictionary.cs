/*
 * A two-level dictionary in which each outer key maps to an inner dictionary, so values are looked
 * up by two keys.
 */
using System.Collections.Generic;
using UnityEngine;


public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
	/// <summary>
	/// Reading a missing outer key adds an empty inner dictionary and returns it, so this read
	/// never fails for that key; the indexer has no setter.
	/// </summary>
	public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!ContainsKey(key))
                Add(key, new Dictionary<T2, T3>());

            Dictionary<T2, T3> dictionary;
            TryGetValue(key, out dictionary);

            return dictionary;
        }
    }

    /// <summary>
    /// Unlike the indexer, this check adds nothing: on a miss TryGetValue leaves the inner
    /// dictionary null, and the method returns false.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> dictionary;
        TryGetValue(key1, out dictionary);

        if (dictionary == null) return false;

        return dictionary.ContainsKey(key2);
    }
}
