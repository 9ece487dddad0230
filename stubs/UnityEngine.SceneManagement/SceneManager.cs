// Stand-in for UnityEngine.SceneManagement: a load takes effect at the end of the frame; a single
// load destroys everything not kept by DontDestroyOnLoad; the scene's content comes from the
// builder that example/ sets (SceneManager.Builder), built before Awake runs, as a loaded scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal int m_Handle;
		public int handle => m_Handle;
		public string name => SceneManager.Data(m_Handle)?.name;
		/// <summary>
		/// Unity gives the asset path of the scene file here, such as one under Assets ending in
		/// .unity; this stub gives the bare scene name.
		/// </summary>
		public string path => name;
		public int buildIndex => SceneManager.Data(m_Handle)?.buildIndex ?? -1;
		public GameObject[] GetRootGameObjects() { int h = m_Handle; return EngineLoop.AllGameObjects().Where(g => g.transform.parent == null && g.m_SceneHandle == h).ToArray(); }
		public static bool operator ==(Scene a, Scene b) => a.m_Handle == b.m_Handle;
		public static bool operator !=(Scene a, Scene b) => a.m_Handle != b.m_Handle;
		public override bool Equals(object o) => o is Scene s && s == this;
		public override int GetHashCode() => m_Handle;
	}

	public static class SceneManager
	{
		internal class SceneData { public int handle; public string name; public int buildIndex; }
		const int DontDestroyHandle = -1;
		static readonly List<SceneData> s_Scenes = new List<SceneData>();
		static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> s_Pending = new List<(string, LoadSceneMode, AsyncOperation)>();
		static int s_NextHandle = 1, s_Active, s_Building;

		/// <summary>For example/: builds the named scene's objects (the stand-in for the scene file).</summary>
		public static Action<string> Builder;
		/// <summary>For example/: the scene names in build order, for buildIndex and LoadScene(int).</summary>
		public static string[] BuildScenes = new string[0];

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;

		internal static SceneData Data(int handle) => handle == DontDestroyHandle ? new SceneData { handle = handle, name = "DontDestroyOnLoad", buildIndex = -1 } : s_Scenes.Find(s => s.handle == handle);
		internal static Scene FromHandle(int h) => new Scene { m_Handle = h };
		internal static int CurrentHandleForNewObjects() => s_Building != 0 ? s_Building : s_Active;
		internal static void MoveToDontDestroy(GameObject root) { foreach (GameObject g in root.SelfAndDescendants(true)) g.m_SceneHandle = DontDestroyHandle; }

		internal static void Reset()
		{
			s_Scenes.Clear(); s_Pending.Clear(); sceneLoaded = null; sceneUnloaded = null;
			s_Building = 0;
			s_Active = NewScene("Untitled").handle;
		}

		static SceneData NewScene(string name)
		{
			// Unity refuses to load a scene missing from the build settings and logs an error;
			// this stub loads any name and gives it buildIndex -1.
			var d = new SceneData { handle = s_NextHandle++, name = name, buildIndex = Array.IndexOf(BuildScenes, name) };
			s_Scenes.Add(d);
			return d;
		}

		public static int sceneCount => s_Scenes.Count;
		public static Scene GetActiveScene() => FromHandle(s_Active);
		public static Scene GetSceneAt(int i) => FromHandle(s_Scenes[i].handle);
		public static Scene GetSceneByName(string name) => FromHandle(s_Scenes.Find(s => s.name == name)?.handle ?? 0);

		public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
		public static void LoadScene(int index) => LoadScene(BuildScenes[index], LoadSceneMode.Single);
		public static void LoadScene(int index, LoadSceneMode mode) => LoadScene(BuildScenes[index], mode);
		public static void LoadScene(string name, LoadSceneMode mode) => s_Pending.Add((name, mode, null));
		public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(int index) => LoadSceneAsync(BuildScenes[index], LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			s_Pending.Add((name, mode, op));
			return op;
		}
		public static AsyncOperation UnloadSceneAsync(string name) => UnloadSceneAsync(GetSceneByName(name));
		/// <summary>
		/// Unity unloads over later frames, completing the operation then, and will not unload the
		/// only loaded scene; this stub unloads at once, whatever remains, and returns an operation
		/// already complete.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			var op = new AsyncOperation();
			Unload(scene.handle);
			op.Complete();
			return op;
		}

		static void Unload(int handle)
		{
			SceneData d = s_Scenes.Find(s => s.handle == handle);
			if (d == null) return;
			foreach (GameObject g in FromHandle(handle).GetRootGameObjects()) EngineLoop.DestroyNow(g);
			s_Scenes.Remove(d);
			if (s_Active == handle && s_Scenes.Count > 0) s_Active = s_Scenes[0].handle;
			sceneUnloaded?.Invoke(FromHandle(handle));
		}

		internal static void ProcessPending()
		{
			while (s_Pending.Count > 0)
			{
				var (name, mode, op) = s_Pending[0];
				s_Pending.RemoveAt(0);
				if (mode == LoadSceneMode.Single)
					foreach (SceneData d in s_Scenes.ToArray()) Unload(d.handle);
				SceneData scene = NewScene(name);
				if (mode == LoadSceneMode.Single) s_Active = scene.handle;
				s_Building = scene.handle;
				EngineLoop.BeginDefer();
				try { Builder?.Invoke(name); }
				finally { s_Building = 0; EngineLoop.EndDefer(); }
				op?.Complete();
				sceneLoaded?.Invoke(FromHandle(scene.handle), mode);
			}
		}
	}
}
