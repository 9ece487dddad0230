// Stand-in for UnityEngine.Audio: a mixer keeps the floats set on it and its snapshots, and records
// the snapshot last transitioned to. Nothing is heard.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		readonly Dictionary<string, AudioMixerSnapshot> m_Snapshots = new Dictionary<string, AudioMixerSnapshot>();
		/// <summary>The snapshot last transitioned to (for tests; Unity keeps it hidden).</summary>
		public AudioMixerSnapshot currentSnapshot { get; internal set; }

		public bool SetFloat(string name, float value) { m_Floats[name] = value; return true; }
		public bool GetFloat(string name, out float value) => m_Floats.TryGetValue(name, out value);
		/// <summary>The snapshot of that name, made on first use (example/ builds a scene's snapshots so).</summary>
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			if (!m_Snapshots.TryGetValue(name, out var s)) m_Snapshots[name] = s = new AudioMixerSnapshot { name = name, audioMixer = this };
			return s;
		}
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer { get; internal set; }
		public void TransitionTo(float timeToReach) { if (audioMixer != null) audioMixer.currentSnapshot = this; }
	}
}
