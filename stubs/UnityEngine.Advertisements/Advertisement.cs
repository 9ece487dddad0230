// Stand-in for UnityEngine.Advertisements: every placement is ready and an ad shows at once, reporting
// Finished to the callback; FailNext makes the next ad report Failed (for tests and example/), and the
// environment variable ADS_FAIL=1 makes every ad report Failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>Set by tests or example/: the next ad shown reports Failed (the switch then goes back).</summary>
		public static bool FailNext;
		public static int ShownCount { get; private set; }
		static Advertisement() { EngineLoop.OnReset(() => { FailNext = false; ShownCount = 0; }); }

		public static bool isInitialized => true;
		public static void Initialize(string gameId, bool testMode = false) { }
		public static bool IsReady() => true;
		public static bool IsReady(string placementId) => true;
		public static void Show() => Show(null, null);
		public static void Show(ShowOptions showOptions) => Show(null, showOptions);
		public static void Show(string placementId) => Show(placementId, null);
		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = FailNext || Environment.GetEnvironmentVariable("ADS_FAIL") == "1" ? ShowResult.Failed : ShowResult.Finished;
			FailNext = false;
			ShownCount++;
			Debug.Log("Advertisement: showed '" + placementId + "': " + result);
			showOptions?.resultCallback?.Invoke(result);
		}
	}
}
