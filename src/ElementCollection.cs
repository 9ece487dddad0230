/*
 * An amount of one element: Index is the element's place in the ElementCatalog list.
 */
using System;

[Serializable]
public class ElementCollection
{
    public int Index;
    public int Amount;

    public void Init(int _index, int _amount)
    {
        Index = _index;
        Amount = _amount;
    }
}
