/*
 * Asset listing the game's levels in order, plus a separate tutorial level, looked up by
 * zero-based index.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class LevelData_Catalogus : ScriptableObject 
{
    public LevelData _tutorialLevel;
    [SerializeField] List<LevelData> _Levels;

    /// <summary>
    /// True when currentLevel is at most the list count: with 5 levels, 5 gives true and 6 gives
    /// false.
    /// </summary>
    public bool HaveLevel(int currentLevel)
    {
        if (_Levels.Count >= currentLevel)
        {
            return true;
        }
        else
            return false;
    }
    /// <summary>
    /// True only if index currentLevel + 1 exists: with 5 levels, 3 gives true and 4 gives false.
    /// </summary>
    public bool HaveNextLevel(int currentLevel)
    {
        if (currentLevel + 1 < _Levels.Count)
        {
            return true;
        }
        else
            return false;
    }
    /// <summary>
    /// An index at or past the end returns null; a negative index reaches the list indexer and
    /// throws.
    /// </summary>
    public LevelData GetLevelData(int level)
    {
        if(level < _Levels.Count)
        {
            return _Levels[level];
        }
        else
        return null;
    }
    /// <summary>
    /// Returns the asset's own list rather than a copy, so a caller's changes alter the catalog.
    /// </summary>
    public List<LevelData> GetLevelDataList()
    {
        return _Levels;
    }
}
