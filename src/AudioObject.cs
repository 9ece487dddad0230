/*
 * Lazily creates one shared copy of the "AudioObjectPrefab" resource and hands out its
 * MusicManager and PippiAudioManager components. Each property returns its cached component, or
 * calls GetObject when it is null. GetObject instantiates the prefab at most once, parents it
 * under this object and caches both components through SetRef. If the copy already exists but
 * lacks a component, GetObject returns early and the property returns null.
 */
using UnityEngine;

public class AudioObject : Singleton<AudioObject>
{

    MusicManager music;
    PippiAudioManager audio;
    public GameObject thisInstance;

    void Start()
    {
        DontDestroyOnLoad(this);
    }

    public MusicManager Music
    {
        get
        {
            if (music != null)
            {
                return music;
            }
            else
            {
                GetObject();
                return music;
            }
        }
    }

    public PippiAudioManager Audio
    {
        get
        {
            if (audio != null)
            {
                return audio;
            }
            else
            {
                GetObject();
                return audio;
            }
        }
    }

    public void GetObject()
    {
        // return if there is an instance already    
        if (thisInstance != null) return;

        // Instantiate our own copy of the Prefab object
        thisInstance = Instantiate(Resources.Load("AudioObjectPrefab", typeof(GameObject))) as GameObject;
        // Parenting the copy under this object lets it persist with this object across scene loads
        // once Start has called DontDestroyOnLoad.
        thisInstance.transform.parent = transform;

        // Set Variables
        SetRef();
    }


    void SetRef()
    {
        if (thisInstance != null)
        {
            music = thisInstance.GetComponent<MusicManager>();
            audio = thisInstance.GetComponent<PippiAudioManager>();
        }
    }
}
