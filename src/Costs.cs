/*
 * Holds inspector-assigned lists of element collections and of per-element costs, each cost
 * pairing an Element with an integer Amount.
 */
using System.Collections.Generic;
using UnityEngine;

public class Costs : MonoBehaviour
{
    public List<ElementCollection> costs;

    public List<ElementCosts> elementCosts;
}

[System.Serializable]
public class ElementCosts
{
    public Element element;
    public int Amount;
}
