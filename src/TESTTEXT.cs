/*
 * Declares a component holding a text field, a string and a quest catalog, without behaviour.
 */
using UnityEngine;
using TMPro;
public class TESTTEXT : MonoBehaviour
{
    private TextMeshProUGUI testField;
    public string testString;
    public QuestCatalog cat;
    
    // Use this for initialization
	void Start ()
    {
        
    }
}
