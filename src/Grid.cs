/*
 * Serializable list of S_Hex tiles; the constructor keeps the caller's list reference, so later
 * changes to that list show in Hex.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[System.Serializable]
public class Grid{
    public List<S_Hex> Hex;

    public Grid(List<S_Hex> _Hex){
        Hex = _Hex;
    }
}
