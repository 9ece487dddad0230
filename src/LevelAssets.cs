/*
 * Serializable per-level configuration holding a name, an end distance, two piece counts that
 * default to 10 and 4, and two lists of PoolObject pieces.
 */
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

[Serializable]
public class LevelAssets
{
    public string Name = "Default";
    public float levelEnd_Distance;
    public int InitialAmount = 10;
    public int AmountOnScreen = 4;
    public List<PoolObject> AvailableLevelObjects = new List<PoolObject>();
    public List<PoolObject> LevelObjects;
}
