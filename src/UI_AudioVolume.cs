/*
 * Loads the saved SFX and music volumes, shows them on two sliders, applies them to audio mixer
 * parameters, and writes them back through ES2. Each level change resets a shared timer, and a
 * coroutine saves both values once a full second passes without another change. Closing the panel
 * saves at once. Start reads the stored values immediately but applies them to the sliders and
 * mixers half a second later through Invoke.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;


public class UI_AudioVolume : MonoBehaviour
{
    public AudioMixer MusicMixer;
    public AudioMixer JetpackMixer;

    public Slider MusicSlider;
    public Slider SFXSlider;

    /// <summary>
    /// Both levels stay 0 when no saved value exists, and 0 is then what SetSliders applies.
    /// </summary>
    private float sfxLevels;
    private float musicLevels;


    #region SAVE-SCHEME
    private float _timerSinceChange = 0;
    private bool _changed = false;
    private Coroutine _saveAfterchange;
    #endregion


    void Start ()
    {
        LoadVolumeLevels();
    }

    public void LoadVolumeLevels()
    {
        LoadMusic();
        LoadSFX();

        // Invoke finds SetSliders by its name, so renaming that method means changing this string
        // too.
        Invoke("SetSliders", 0.5f);
    }

    void LoadSFX()
    {
        string sfxVolumePath = SaveLoad.GetPath() + "?tag=sfxVolume";

        if (ES2.Exists(sfxVolumePath))
        {
            sfxLevels = ES2.Load<float>(sfxVolumePath);
        }
    }

    void LoadMusic()
    {
        string musicVolumePath = SaveLoad.GetPath() + "?tag=musicVolume";

        if (ES2.Exists(musicVolumePath))
        {
            musicLevels = ES2.Load<float>(musicVolumePath);
        }
    }

    void SetSliders()
    {
        MusicSlider.value = this.musicLevels;
        SFXSlider.value = this.sfxLevels;

        SetSfxLevel(sfxLevels);
        SetMusicLevel(musicLevels);
    }

    public void SetSfxLevel(float sfxLvl)
    {
        JetpackMixer.SetFloat("jetpackVol", sfxLvl);
        MusicMixer.SetFloat("sfxVol", sfxLvl);
        sfxLevels = sfxLvl;

        // Every running SaveAfterTime loop reads this shared timer, so resetting it delays the
        // save until a full second passes with no further change.
        _timerSinceChange = 0;
        _changed = true;
        if (_saveAfterchange == null)
        {
            StartCoroutine(SaveAfterTime());
        }
    }

    public void SetMusicLevel(float musicLvl)
    {
        MusicMixer.SetFloat("musicVol", musicLvl);
        MusicMixer.SetFloat("ambientVol", musicLvl);
        musicLevels = musicLvl;

        _timerSinceChange = 0;
        _changed = true;
        if (_saveAfterchange == null)
        {
            StartCoroutine(SaveAfterTime());
        }
    }

    public void ClosePanel()
    {
        SaveVolumeLevels();
    }


    public void SaveVolumeLevels()
    {
        // save settings
        string sfxVolumePath = SaveLoad.GetPath() + "?tag=sfxVolume";
        ES2.Save(sfxLevels, sfxVolumePath);

        string musicVolumePath = SaveLoad.GetPath() + "?tag=musicVolume";
        ES2.Save(musicLevels, musicVolumePath);
    }

    #region SAVE SCHEME
    IEnumerator SaveAfterTime()
    {
        // Time.deltaTime is added once per frame, so at 60 frames per second the loop ends after
        // about 60 frames.
        while (_timerSinceChange < 1)
        {
            _timerSinceChange += Time.deltaTime;
            yield return null;
        }

        SaveVolumeLevels();
    }
    #endregion


}
