/*
 * Picks music and ambient clips by enum and keeps the music repeating. SetMusicType and
 * SetAmbientType map an enum value to one of the assigned clips and load it into its AudioSource,
 * optionally starting playback. PlayMusic starts the loop: it moves the mixer to the normal
 * snapshot, plays the clip, and starts CheckAudioLoop. That coroutine waits one clip length plus a
 * minute of silence and then calls PlayMusic again. StopAllCoroutines is the one way the pending
 * replay is cancelled, so StopMusic and StopMusicSource both call it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class MusicManager : MonoBehaviour
{
    [Header("Sources")]
    public AudioSource musicSource;
    public AudioSource ambientSource;
    [Header("Snapshots")]
    public AudioMixerSnapshot normalVolumeMix;
    public AudioMixerSnapshot quietMusicMix;
    public AudioMixerSnapshot quietAllMix;

    [Header("Clips")]
    public AudioClip Music_Forest;
    public AudioClip Music_Mechanical;
    public AudioClip Music_Town;
    public AudioClip Ambient_Forest;
    AudioClip activeMusic;
    AudioClip activeAmbient;

    /// <summary>
    /// Set true when music starts and false when StopMusic fades it out.
    /// </summary>
    public bool _playMusic;
    /// <summary>
    /// Cached clip length, read by CheckAudioLoop to time the next replay.
    /// </summary>
    float _musicDuration;

    MusicType activeMusicType;
    AmbientType activeAmbientType;

    public enum AmbientType
    {
        Forest = 0,
    }

    public enum MusicType
    {
        Forest = 0,
        Mechanical = 1,
        Town = 2,
    }


    void Start()
    {
        SetupAudio();
    }

    /// <summary>
    /// Forest is the default for both sources. Neither call passes _play, so nothing starts playing
    /// here.
    /// </summary>
    void SetupAudio()
    {
        SetAmbientType(AmbientType.Forest);
        SetMusicType(MusicType.Forest);
    }

    /// <summary>
    /// An enum value with no case leaves activeMusic as it was, so the source gets the previous
    /// clip again.
    /// </summary>
    public void SetMusicType(MusicType _type, bool _play = false, float _delay = 0f)
    {
        if (!musicSource)
            return;

        switch (_type)
        {
            case MusicType.Forest:
                activeMusic = Music_Forest;
                break;
            case MusicType.Mechanical:
                activeMusic = Music_Mechanical;
                break;
            case MusicType.Town:
                activeMusic = Music_Town;
                break;
            default:
                break;
        }

        musicSource.clip = activeMusic;
        if (_play)
            PlayMusic(_delay);
    }

    public void SetAmbientType(AmbientType _type, bool _play = false, float _delay = 0f)
    {
        if (!ambientSource)
            return;

        activeAmbientType = _type;
        switch (_type)
        {
            case AmbientType.Forest:
                activeAmbient = Ambient_Forest;
                break;
            default:
                break;
        }

        ambientSource.clip = activeAmbient;
        if (_play)
            PlayAmbient(_delay);
    }

    /// <summary>
    /// delay only postpones the start of the sound. The replay timer in CheckAudioLoop starts at
    /// once and does not include it.
    /// </summary>
    public void PlayMusic(float delay)
    {
        if (!musicSource)
            return;

        // With no clip loaded, this loads the Forest clips first so clip.length below has a clip
        // to read.
        if (!musicSource.clip)
            SetupAudio();

        // Clears any pending replay so that only one CheckAudioLoop is ever waiting.
        StopAllCoroutines();

        _musicDuration = musicSource.clip.length;
        _playMusic = true;
        normalVolumeMix.TransitionTo(musicTransitionTime);
        musicSource.PlayDelayed(delay);
        StartCoroutine(CheckAudioLoop());
    }

    /// <summary>
    /// Does not call AudioSource.Stop. It fades through the quietMusicMix snapshot over half a
    /// second and cancels the replay loop, so the current clip keeps playing under that mix.
    /// </summary>
    public void StopMusic()
    {
        if (!musicSource)
            return;

        StopAllCoroutines();

        if (musicSource.isPlaying)
        {
            quietMusicMix.TransitionTo(0.5f);
            _playMusic = false;
        }
    }

    /// <summary>
    /// Hard stop with no mixer fade, unlike StopMusic.
    /// </summary>
    public void StopMusicSource()
    {
        musicSource.Stop();
        StopAllCoroutines();
    }

    public void PlayAmbient(float delay)
    {
        if (!ambientSource)
            return;

        ambientSource.PlayDelayed(delay);
    }

    WaitForSeconds waitTime1s = new WaitForSeconds(1);
    WaitForSeconds waitTime60s = new WaitForSeconds(60);

    public float musicTransitionTime = 0.5f;

    /// <summary>
    /// With a 120 s clip, the wait is 60 + 120 = 180 s, so a minute of silence follows each play.
    /// PlayMusic then starts a new instance of this coroutine.
    /// </summary>
    IEnumerator CheckAudioLoop()
    {
        yield return new WaitForSeconds(60 + _musicDuration);
        PlayMusic(0);
    }

}
