// Stand-in for UnityEngine.Time: a clock that only the frame loop moves, following timeScale.
namespace UnityEngine
{
	public static class Time
	{
		internal static bool s_InFixed;
		static float s_DeltaTime;
		public static float time { get; private set; }
		public static float deltaTime => s_InFixed ? fixedDeltaTime : s_DeltaTime;
		public static float unscaledDeltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// This advances only by the frame steps given to BeginFrame, not by the real clock as in
		/// Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			realtimeSinceStartup += dt;
			s_DeltaTime = dt * timeScale;
			time += s_DeltaTime;
		}
		internal static void Reset()
		{
			time = 0; s_DeltaTime = 0; unscaledDeltaTime = 0; unscaledTime = 0; realtimeSinceStartup = 0;
			frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; s_InFixed = false;
		}
	}
}
