// Stand-in for Unity's audio: AudioClip, AudioSource (which records its play state; a clip plays
// for its length on the frame clock unless it loops) and AudioListener. Nothing is heard.
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public int channels { get; private set; }
		/// <summary>As Unity's: a clip of lengthSamples / frequency seconds (example/ makes placeholders with it).</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
	}

	public class AudioSource : Behaviour
	{
		bool m_Playing, m_Paused;
		float m_End, m_PausedLeft, m_OneShotEnd;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying => !m_Paused && ((m_Playing && (loop || Time.realtimeSinceStartup < m_End)) || Time.realtimeSinceStartup < m_OneShotEnd);

		/// <summary>The delay in seconds of the last Play or PlayDelayed (Play's delay counts samples at 44100 Hz).</summary>
		public float PlayedDelay { get; private set; }
		public void Play() => Play(0UL);
		public void PlayDelayed(float delay) { Play(); PlayedDelay = delay; }
		public void Play(ulong delay)
		{
			PlayedDelay = delay / 44100f;
			m_Playing = clip != null; m_Paused = false;
			m_End = Time.realtimeSinceStartup + (clip != null ? clip.length / System.Math.Max(0.01f, System.Math.Abs(pitch)) : 0);
		}
		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null) m_OneShotEnd = System.Math.Max(m_OneShotEnd, Time.realtimeSinceStartup + clip.length);
		}
		public void Stop() { m_Playing = m_Paused = false; m_OneShotEnd = 0; }
		public void Pause() { if (!isPlaying) return; m_Paused = true; m_PausedLeft = m_End - Time.realtimeSinceStartup; }
		public void UnPause() { if (!m_Paused) return; m_Paused = false; m_End = Time.realtimeSinceStartup + m_PausedLeft; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
