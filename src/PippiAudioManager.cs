/*
 * Turns SFX requests into sounds: most pick a random clip from the matching array and play it once
 * on the shared source at a per-sound volume. The jetpack loop and idle tunes use a second source,
 * jetpackSource, and mixer snapshot transitions change the overall mix around them. StopSFX fades
 * to the quiet snapshot, stops both sources half a second later and restores the normal snapshot.
 * Every public entry first checks the needed sources, except PlayFlute.
 */
using UnityEngine.Audio;
using UnityEngine;

public class PippiAudioManager : MonoBehaviour {
    public SoundsCatalog catalog;


    /// <summary>
    /// Every value has a case in Play_SFX; a new value needs its own case there, or it reaches
    /// default and stays silent.
    /// </summary>
    public enum SFX {
        UI_Click,
        JetpackOn, JetpackOff,
        dash,
        collectablePickup, collectableEffect, collectableFlyAway,
        chainStart, MushroomBounce,
        Landing,
        HitObstacle, HitObstacle_Empty,
        TipPickup, DeliverCollectable,
        UnlockCollectable,
        Idle_Tune,
        Idle_Tune_Stop,
        RobotVoice,
        RobotActivate,
        RobotActivedLoop,
        Switch_ButtonPress,
        Switch_DoorOpen,
        Switch_Reactivate,
        Switch_Timer,

        LevelEnd

    }
    

    [Header("Sources")]
    public AudioSource sfxSource;
    /// <summary>
    /// Private alias of sfxSource set in Awake; all one-shots go through it, and Play_SFX does
    /// nothing until it is set.
    /// </summary>
    AudioSource source;
    /// <summary>
    /// Shared by the jetpack loop and idle tunes, so starting or stopping one affects the other.
    /// </summary>
    public AudioSource jetpackSource;

    [Header("Snapshots")]
    public AudioMixerSnapshot jetpack_onMix;
    public AudioMixerSnapshot jetpack_offMix;
    public AudioMixerSnapshot quietAllMix;
    public AudioMixerSnapshot normalAllMix;

    [Header("SFX UI")]
    public AudioClip[] UI_Click;

    [Header("SFX Player")]
    public AudioClip[] SFX_Jetpack_on;
    public AudioClip[] SFX_Jetpack_loop;
    public AudioClip[] SFX_Jetpack_stopped;
    public AudioClip[] SFX_Dash;
    public AudioClip[] SFX_Landing;
    public AudioClip[] SFX_HitObstacle;
    public AudioClip[] SFX_HitObstacle_Empty;
    public AudioClip[] SFX_IdleTunes;

    [Header("SFX World")]
    public AudioClip[] SFX_pickup;
    public AudioClip[] SFX_pickupEffect;
    public AudioClip[] SFX_pickupFlyAway;
    public AudioClip[] SFX_ChainStart;
    public AudioClip[] SFX_MushroomBounce;
    public AudioClip[] SFX_TipPickup;
    public AudioClip[] SFX_DeliverCollectable;
    public AudioClip[] SFX_UnlockCollectable;
    public AudioClip[] SFX_LevelEnd;
    public AudioClip[] SFX_RobotVoice;
    public AudioClip[] SFX_RobotActivate;
    public AudioClip[] SFX_RobotActivatedLoop;
    public AudioClip[] SFX_SwitchButtonOpen;
    public AudioClip[] SFX_SwitchDoorOpen;
    public AudioClip[] SFX_SwitchReactivate;
    public AudioClip[] SFX_Timer;


    /// <summary>
    /// Snapshot transition times in seconds: jetpackOn for switching to the on mix, jetpackOff for
    /// the off mix and for the quiet fade in StopSFX.
    /// </summary>
    public float jetpackOn = .1f;
	public float jetpackLoop = 0.5f;
	public float jetpackOff = 0.5f;

	/// <summary>
	/// Volumes for the start one-shot, the looping clip and the stop one-shot.
	/// </summary>
	public float jetpackOnVolume = 0.4f;
	public float jetpackLoopVolume = 1f;
	public float jetpackOffVolume = 0.4f;



    void FindCatalog()
    {
    }
    void Awake()
	{
        source = sfxSource;
    }

	bool CanPlayHitSFX = true;

    /// <summary>
    /// Volume is chosen per sound; the jetpack and idle-tune cases go to their own handlers instead
    /// of PlaySound.
    /// </summary>
    public void Play_SFX(SFX sfx)
	{
        if (!source)
            return;
        switch (sfx)
		{
			case SFX.collectablePickup:
				PlaySound(SFX_pickup, 0.8f ,false);
				break;
			case SFX.collectableEffect:
				PlaySound(SFX_pickupEffect, 0.8f ,false);
				break;
			case SFX.collectableFlyAway:
				PlaySound(SFX_pickupFlyAway, 1f ,false);
				break;
			case SFX.chainStart:
				PlaySound(SFX_ChainStart, 1f, false);
				break;
			case SFX.dash:
				PlaySound(SFX_Dash, 0.75f, false);
				break;

			case SFX.JetpackOn:
				EnableJetpack();
				break;

			case SFX.JetpackOff:
				DisableJetpack();
				break;

			case SFX.MushroomBounce:
				PlaySound(SFX_MushroomBounce, 1f, false);
				break;

			case SFX.Landing:
				PlaySound(SFX_Landing, 1f, false);
				break;

			case SFX.HitObstacle:
				PlaySound(SFX_HitObstacle, 0.5f, false);
				break;
			case SFX.HitObstacle_Empty:
				PlaySound(SFX_HitObstacle_Empty, 0.5f, false);
				break;

			case SFX.TipPickup:
				PlaySound(SFX_TipPickup, 1f, false);
				break;
			case SFX.DeliverCollectable:
				PlaySound(SFX_DeliverCollectable, 1f, false);
				break;
			case SFX.UnlockCollectable:
				PlaySound(SFX_UnlockCollectable, 1f, false);
				break;
			
			case SFX.UI_Click:
				PlaySound(UI_Click, 1f, false);
				break;
			case SFX.LevelEnd:
				PlaySound(SFX_LevelEnd, 1f, false);
				break;
			case SFX.Idle_Tune:
				PlayFlute(true);
				break;
			case SFX.Idle_Tune_Stop:
				PlayFlute(false);
				break;

			// SWITCH
			case SFX.Switch_ButtonPress:
				PlaySound(SFX_SwitchButtonOpen, 1f, false);
				break;
			case SFX.Switch_DoorOpen:
				PlaySound(SFX_SwitchDoorOpen, 1f, false);
				break;
			case SFX.Switch_Reactivate:
				PlaySound(SFX_SwitchReactivate, 1f, false);
				break;
			
			case SFX.Switch_Timer:
				PlaySound(SFX_Timer, 1f, false);
				break;

			// ROBOT
			case SFX.RobotVoice:
				PlaySound(SFX_RobotVoice, 1f, false);
				break;
			case SFX.RobotActivedLoop:
				PlaySound(SFX_RobotActivatedLoop, 1f, false);
				break;
			case SFX.RobotActivate:
				PlaySound(SFX_RobotActivate, 1f, false);
				break;

			default:
				break;
		}
	}

    /// <summary>
    /// Random.Range with int bounds excludes the maximum, so any index can be picked; null or empty
    /// arrays give null.
    /// </summary>
    public AudioClip ReturnAudioClip(AudioClip[] clipList) {
        if (clipList != null && clipList.Length > 0) {
            return clipList[Random.Range(0, clipList.Length)];
        }
        return null;
    }
	/// <summary>
	/// A volume of 0 is raised to 1, so a sound cannot be muted this way; with _loop true nothing
	/// is played.
	/// </summary>
	void PlaySound(AudioClip[] clipList, float vol =1 , bool _loop = false)
	{
		if(vol ==0)
		vol = 1f;	

		if (!_loop && clipList != null &&clipList.Length > 0)
			source.PlayOneShot(clipList[Random.Range(0, clipList.Length)], vol);
	}

	/// <summary>
	/// Stops every one-shot on the main source but leaves jetpackSource running.
	/// </summary>
	public void StopOneShot()
	{
		source.Stop();	
	}

	void EnableHitSFX()
	{
		CanPlayHitSFX = true;
	}


	public void Pause_SFX()
	{
        if (!source)
            return;
        source.Pause();
	}
	public void Continue_SFX()
	{
        if (!source)
            return;
        source.UnPause();
	}

	

	/// <summary>
	/// Plays the start sound, moves to the jetpack mix and starts the loop.
	/// </summary>
	void EnableJetpack()
	{
         if (!source || !jetpackSource)
            return;

        if (SFX_Jetpack_on != null && SFX_Jetpack_on.Length > 0) {
            PlaySound(SFX_Jetpack_on, jetpackOnVolume, false);
        }
        jetpack_onMix.TransitionTo(jetpackOn);
        // The isPlaying check keeps repeated calls from restarting the loop; it also keeps the
        // loop from starting while an idle tune occupies jetpackSource.
        if (SFX_Jetpack_loop != null && SFX_Jetpack_loop.Length > 0 && jetpackSource.isPlaying == false) {
            jetpackSource.clip = SFX_Jetpack_loop[Random.Range(0, SFX_Jetpack_loop.Length)];
            jetpackSource.volume = jetpackLoopVolume;

            jetpackSource.loop = true;
            jetpackSource.Play();
        }
	}
	/// <summary>
	/// Plays the stop one-shot, halts jetpackSource (idle tunes included) and moves to the off mix.
	/// </summary>
	public void DisableJetpack()
	{
        if (!source || !jetpackSource)
            return;

        if (SFX_Jetpack_stopped != null && SFX_Jetpack_stopped.Length > 0) {
            PlaySound(SFX_Jetpack_stopped, jetpackOffVolume, false);
        }

        jetpackSource.Stop();
        jetpack_offMix.TransitionTo(jetpackOff);
    }

	/// <summary>
	/// A tune replaces whatever clip jetpackSource held; an empty tune array leaves the clip null.
	/// </summary>
	public void PlayFlute(bool _play)
	{
		if(_play == true)
		{
                        jetpack_onMix.TransitionTo(0.1f);
			jetpackSource.clip = ReturnAudioClip(SFX_IdleTunes);
			jetpackSource.volume = 0.8f;
			jetpackSource.Play();
		}
		else
		{
			jetpack_onMix.TransitionTo(0f);
			jetpackSource.Stop();
		}
	}

	/// <summary>
	/// Fades to quiet only when a one-shot is playing, stops the jetpack if it runs, and schedules
	/// a hard stop.
	/// </summary>
	public void StopSFX()
	{
		if (!source || !jetpackSource)
            return;
		

		if (source.isPlaying == true)
		{
			quietAllMix.TransitionTo(jetpackOff);
		}
		
        if (jetpackSource.isPlaying == true)
        { 
			DisableJetpack(); 
		}
			
		// Invoked by method name, so renaming TurnOffSFX breaks this call.
		Invoke("TurnOffSFX", .5f);
	}

	/// <summary>
	/// Restores the normal mix almost at once, so later sounds are audible again.
	/// </summary>
	void TurnOffSFX()
	{
		source.Stop();
		jetpackSource.Stop();
		normalAllMix.TransitionTo(0.01f);
	}

}
