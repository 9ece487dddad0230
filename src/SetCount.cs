/*
 * Writes a given string into the TextMesh on the same GameObject. Awake caches that TextMesh, so
 * SetAmount must not be called before Awake runs.
 */
using UnityEngine;

public class SetCount : MonoBehaviour {

    TextMesh _text;

	void Awake ()
    {
        _text = GetComponent<TextMesh>();
	}

    public void SetAmount(string _count)
    {
        _text.text = _count;
    }

    
}
