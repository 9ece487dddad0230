/*
 * One pilot of the catalogue (CharacterInfoCatalog): its name and texts, price and whether it
 * starts unlocked, the model prefab with its skins, its flight settings, its icon and the 0..5
 * ratings the character sheet shows as sliders.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PIP Games/Character Info")]
public class CharacterInfo : ScriptableObject
{
    [Header("Description")]
    public string CharacterName;
    [TextArea]
    public string Description;
    [TextArea]
    public string Special;
    public Sprite Icon;

    [Header("Unlock")]
    public int Cost;
    public bool DefaultUnlocked;

    [Header("Model")]
    public GameObject _model;
    public CharacterSkin[] skins;

    [Header("Flight")]
    public FlightSettings FlightSettings;
    [Range(0, 5)]
    public float Speed;
    [Range(0, 5)]
    public float Agility;
    [Range(0, 5)]
    public float Weight;
}
