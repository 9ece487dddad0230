/*
 * Keeps Element assets in a serialized list and builds ElementCollection values that refer to an
 * element by its list index plus an amount. Conversions from ElementCosts go through the element's
 * Name and GetIndexFromName, not through the asset reference, so two elements with the same name
 * resolve to the same index.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "PIP Games/Element Catalog")]
public class ElementCatalog : ScriptableObject
{
    //STATE
    [SerializeField] private List<Element> _elementList;

    //PUBLIC
    public List<Element> ElementList
    {
        get { return _elementList; }
    }


    /// <summary>
    /// Linear search by Name where the first match wins. An unknown or null name returns 0, so it
    /// resolves to the first list entry rather than failing.
    /// </summary>
    public int GetIndexFromName(string _name)
    {
        for (int i = 0; i < _elementList.Count; i++)
        {
            if (_elementList[i].Name == _name)
            {
                return i;
            }
        }
        return 0;
    }

    public ElementCollection CreateElement(string name)
    {
        ElementCollection element = new ElementCollection();
        element.Init(GetIndexFromName(name) , 1);
        return element;
    }

    /// <summary>
    /// Builds through the name overload, which starts Amount at 1, then overwrites it; for example
    /// ("x", 5) ends with Amount 5.
    /// </summary>
    public ElementCollection CreateElement(string name , int _amount)
    {
        ElementCollection element = CreateElement(name);
        element.Amount = _amount;
        return element;
    }

    /// <summary>
    /// Takes the index as given, without checking it against the list.
    /// </summary>
    public ElementCollection CreateElement(int _index , int _amount)
    {
        return new ElementCollection
        {
            Amount = _amount ,
            Index = _index
        };
    }

    public List<ElementCollection> ConvertCostsToElements(List<ElementCosts> toConvert)
    {
        List<ElementCollection> result = new List<ElementCollection>();

        for (int i = 0; i < toConvert.Count; i++)
        {
            result.Add(CreateElement(toConvert[i].element.Name , toConvert[i].Amount));
        }
        return result;
    }


    public ElementCollection ConvertCostsToElements(ElementCosts toConvert)
    {

        return CreateElement(toConvert.element.Name, toConvert.Amount);
    }
}
