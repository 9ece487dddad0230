/*
 * Asset listing sound entries, each tagged with an SFX value and holding clip variants and a
 * volume.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PIP Games/Sounds Catalog")]
public class SoundsCatalog : ScriptableObject 
{
    [Header("SFX Sources")]
    public PIPAudioSource[] Sources;

    /// <summary>
    /// Serialized Tag fields store these numbers, so changing a value remaps the entries that
    /// already exist.
    /// </summary>
    public enum SFX
    {
        UI_Click = 0,
        JetpackOn = 1,
        JetpackOff = 2,
        dash = 3,
        collectablePickup = 4,
        collectableEffect = 5,
        collectableFlyAway = 6,
        chainStart = 7,
        MushroomBounce = 8,
        Landing = 9,
        HitObstacle = 10,
        TipPickup = 11,
        DeliverCollectable = 12,
        UnlockCollectable = 13,
        LevelEnd = 14,
        None = 15
    }
}

[System.Serializable]
public class PIPAudioSource
{
    public string name;
    public SoundsCatalog.SFX Tag;
    public AudioClip[] Sources;
    public float Volume;

    /// <summary>
    /// Tag still holds its default here, so name starts as "UI_Click", the member with value 0, and
    /// Volume starts at 1.
    /// </summary>
    public PIPAudioSource() {
        name = Tag.ToString();
        Volume = 1;
    }

}
