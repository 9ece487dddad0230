// Stand-in for UnityEngine.ParticleSystem: no particles, only its play state (a non-looping system
// plays for main.duration after Play or after emission is switched on), emission settings and
// a count of what Emit was asked for.
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		bool m_Playing = true, m_Emitting = true, m_Loop = true;
		float m_Start = Time.time, m_Duration = 5f, m_SimulationSpeed = 1f;
		MinMaxCurve m_RateOverTime = new MinMaxCurve(10), m_RateOverDistance;

		public bool isPlaying => m_Playing && gameObject.activeInHierarchy && (m_Loop || Time.time < m_Start + m_Duration);
		public int particleCount { get; private set; }
		public EmissionModule emission => new EmissionModule { m_System = this };
		public MainModule main => new MainModule { m_System = this };
		public bool enableEmission
		{
			get => m_Emitting;
			set { m_Emitting = value; if (value) { m_Playing = true; m_Start = Time.time; } }
		}

		/// <summary>
		/// Play, Stop and Clear ignore withChildren here, while Unity applies them to child systems
		/// too. particleCount only grows through Emit and never falls the way Unity's does as
		/// particles die.
		/// </summary>
		public void Play() => Play(true);
		public void Play(bool withChildren) { m_Playing = true; m_Start = Time.time; }
		public void Stop() => Stop(true);
		public void Stop(bool withChildren) => m_Playing = false;
		public void Clear() => Clear(true);
		public void Clear(bool withChildren) => particleCount = 0;
		public void Emit(int count) => particleCount += count;

		public struct MinMaxCurve
		{
			public float constant { get; set; }
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
		}

		public struct EmissionModule
		{
			internal ParticleSystem m_System;
			public bool enabled { get => m_System.m_Emitting; set => m_System.enableEmission = value; }
			public MinMaxCurve rateOverTime { get => m_System.m_RateOverTime; set => m_System.m_RateOverTime = value; }
			public MinMaxCurve rateOverDistance { get => m_System.m_RateOverDistance; set => m_System.m_RateOverDistance = value; }
		}

		public struct MainModule
		{
			internal ParticleSystem m_System;
			public float duration { get => m_System.m_Duration; set => m_System.m_Duration = value; }
			public bool loop { get => m_System.m_Loop; set => m_System.m_Loop = value; }
			public float simulationSpeed { get => m_System.m_SimulationSpeed; set => m_System.m_SimulationSpeed = value; }
		}
	}
}
