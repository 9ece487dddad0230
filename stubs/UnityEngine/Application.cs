// Stand-in for UnityEngine.Application and Screen: the phone is an Android device; the save folder
// comes from the PERSISTENT_DATA_PATH environment variable. Sent to the background (Android's
// moveTaskToBack), the app pauses and loses focus until example/ brings it back.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public static class Application
	{
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static bool isPlaying => true;
		public static bool isFocused { get; internal set; } = true;
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>Set once Quit has been called; example/ ends its loop on it.</summary>
		public static bool QuitRequested { get; internal set; }
		public static event Action quitting;
		static bool s_InBackground;

		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "game-save");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static void Quit()
		{
			if (QuitRequested) return;
			QuitRequested = true;
			EngineLoop.SendToAll("OnApplicationQuit");
			quitting?.Invoke();
		}
		internal static void Background()
		{
			s_InBackground = true; isFocused = false;
			EngineLoop.SendToAll("OnApplicationPause", true);
			EngineLoop.SendToAll("OnApplicationFocus", false);
		}
		/// <summary>For example/: brings the app back from the background (its next command does).</summary>
		public static void Foreground()
		{
			if (!s_InBackground) return;
			s_InBackground = false; isFocused = true;
			EngineLoop.SendToAll("OnApplicationFocus", true);
			EngineLoop.SendToAll("OnApplicationPause", false);
		}
		public static void OpenURL(string url) => Debug.Log("[Application] OpenURL " + url);
		public static void CaptureScreenshot(string filename, int superSize = 0) => Debug.Log("[Application] CaptureScreenshot " + filename);

		internal static void Reset() { QuitRequested = s_InBackground = false; isFocused = true; targetFrameRate = -1; }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;
		public static Resolution currentResolution { get; private set; } = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
		public static void SetResolution(int w, int h, bool full)
		{
			width = w; height = h; fullScreen = full;
		}
		public static void SetResolution(int w, int h, bool full, int refreshRate) => SetResolution(w, h, full);
		internal static void Reset() => SetResolution(1920, 1080, true);
	}
}
