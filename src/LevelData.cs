/*
 * Asset describing one level: its area and level numbers, menu button position, display texts,
 * scene to load, cost, ambient and music types, and its robots' quest catalogs.
 */
using UnityEngine;

[CreateAssetMenu]
public class LevelData : ScriptableObject
{
    [Header("Level ID")]
    public int Area;
    public int Level;
    public int ButtonPosition;
    public bool IsDisabled = false;
    [Header("Level Description")]
    public string Name ="default";
    public string SubText = "subtext";
    public string SceneName = "default";
    public int Costs =1;

    [Header("Level Audio")]
    public MusicManager.AmbientType ambientType;
    public MusicManager.MusicType musicType;

    [Header("Level QuestCatalogs")]
    public QuestCatalog[] LevelQuestCatalogs;
}
