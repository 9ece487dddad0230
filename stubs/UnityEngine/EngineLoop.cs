// Stand-in for the Unity player loop: one Step runs one frame (Start, Update, coroutines, Invoke
// timers, LateUpdate, end-of-frame coroutines, fixed steps with physics, destroys, scene loads).
// It also keeps every live object and sends the lifecycle messages (Awake, OnEnable, OnDisable,
// OnDestroy). Step and Reset are here for example/ and the tests, which play the engine's part.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<(Object obj, float time)> s_TimedDestroys = new List<(Object, float)>();
		static int s_Defer;
		static readonly List<Component> s_Deferred = new List<Component>();
		static float s_FixedAccumulator;

		/// <summary>Seconds one Step advances the clock (before timeScale).</summary>
		public static float FrameTime = 1f / 30f;
		/// <summary>Exceptions thrown by game code during messages; Unity logs them and goes on.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		internal static event Action s_BeginFrame, s_EndFrame, s_OnReset;
		internal static event Action<float> s_PhysicsStep;
		internal static void OnBeginFrame(Action a) => s_BeginFrame += a;
		internal static void OnEndFrame(Action a) => s_EndFrame += a;
		internal static void OnReset(Action a) => s_OnReset += a;
		internal static void OnPhysicsStep(Action<float> a) => s_PhysicsStep += a;

		internal static void Register(GameObject go) => s_GameObjects.Add(go);
		internal static IEnumerable<GameObject> AllGameObjects() => s_GameObjects.ToArray().Where(g => !g.m_Destroyed);

		/// <summary>Destroys everything and sets the clock back, so a test starts from nothing.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_GameObjects) { go.m_Destroyed = true; foreach (Component c in go.m_Components) c.m_Destroyed = true; }
			s_GameObjects.Clear(); s_Behaviours.Clear(); s_DestroyQueue.Clear(); s_TimedDestroys.Clear(); s_Deferred.Clear();
			s_Defer = 0; s_FixedAccumulator = 0;
			Exceptions.Clear();
			Coroutines.Reset(); Invokes.Reset();
			Time.Reset();
			ScriptableObject.s_All.Clear();
			SceneManagement.SceneManager.Reset();
			Resources.Reset();
			Application.Reset(); Screen.Reset();
			s_OnReset?.Invoke();
		}

		public static void Step() => Step(FrameTime);
		public static void Step(float dt)
		{
			Time.BeginFrame(dt);
			s_BeginFrame?.Invoke();
			RunStarts();
			foreach (MonoBehaviour mb in Live()) if (mb.m_Started) Messages.Send(mb, "Update", null, false);
			Coroutines.Step(Coroutines.Phase.Update);
			Invokes.Step();
			RunStarts();
			foreach (MonoBehaviour mb in Live()) if (mb.m_Started) Messages.Send(mb, "LateUpdate", null, false);
			// End-of-frame coroutines run here, before the fixed steps and the destroys that
			// follow, while Unity resumes WaitForEndOfFrame only after the frame is rendered, at
			// the end of the frame.
			Coroutines.Step(Coroutines.Phase.EndOfFrame);
			// Fixed steps and the physics callback run after Update and LateUpdate in this loop,
			// while Unity runs FixedUpdate and physics before Update in each frame.
			s_FixedAccumulator += Time.deltaTime;
			while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				s_FixedAccumulator -= Time.fixedDeltaTime;
				Time.s_InFixed = true;
				try
				{
					foreach (MonoBehaviour mb in Live()) if (mb.m_Started) Messages.Send(mb, "FixedUpdate", null, false);
					s_PhysicsStep?.Invoke(Time.fixedDeltaTime);
					Coroutines.Step(Coroutines.Phase.Fixed);
				}
				finally { Time.s_InFixed = false; }
			}
			foreach (var t in s_TimedDestroys.ToArray())
				if (Time.time >= t.time) { s_TimedDestroys.Remove(t); QueueDestroy(t.obj); }
			ProcessDestroys();
			s_EndFrame?.Invoke();
			SceneManagement.SceneManager.ProcessPending();
		}

		/// <summary>Runs frames until the given game time (seconds, unscaled) has passed.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames; i++) Step();
		}

		static List<MonoBehaviour> Live() => s_Behaviours.Where(mb => mb.isActiveAndEnabled).ToList();

		static void RunStarts()
		{
			for (int guard = 0; guard < 10; guard++)
			{
				var pending = s_Behaviours.Where(mb => !mb.m_Started && mb.m_Awoken && mb.isActiveAndEnabled).ToList();
				if (pending.Count == 0) return;
				foreach (MonoBehaviour mb in pending)
				{
					if (mb.m_Started || !mb.isActiveAndEnabled) continue;
					mb.m_Started = true;
					Messages.Send(mb, "Start", null, false);
				}
			}
		}

		internal static void ReportException(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// Activation ---------------------------------------------------------------------------

		internal static List<(GameObject go, bool active)> Snapshot(GameObject root) =>
			root.SelfAndDescendants(true).Select(g => (g, g.activeInHierarchy)).ToList();

		internal static void ApplyActivation(List<(GameObject go, bool active)> before)
		{
			foreach (var (go, was) in before)
			{
				bool now = go.activeInHierarchy;
				if (was == now || go.m_Destroyed) continue;
				foreach (Component c in go.m_Components.ToArray())
				{
					if (now) Activated(c);
					else Deactivated(c);
				}
			}
		}

		/// <summary>Holds back Awake/OnEnable while a scene is built, as Unity does while it loads one.</summary>
		internal static void BeginDefer() => s_Defer++;
		internal static void EndDefer()
		{
			if (--s_Defer > 0) return;
			var list = s_Deferred.ToList();
			s_Deferred.Clear();
			foreach (Component c in list)
				if (!c.m_Destroyed && c.gameObject.activeInHierarchy) Activated(c);
		}

		static void Activated(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.m_Destroyed) return;
			if (s_Defer > 0) { if (!s_Deferred.Contains(c)) s_Deferred.Add(c); return; }
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Messages.Send(mb, "Awake", null, false);
				if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy) return;
			}
			if (mb.m_Enabled) Messages.Send(mb, "OnEnable", null, false);
		}

		static void Deactivated(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			if (s_Defer > 0 && s_Deferred.Remove(c)) return;
			if (mb.m_Awoken && mb.m_Enabled) Messages.Send(mb, "OnDisable", null, false);
			Coroutines.Stop(mb, co => true);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
			if (c.gameObject.activeInHierarchy) Activated(c);
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			if (!(b is MonoBehaviour mb)) return;
			if (s_Defer > 0) return;
			if (value) { if (!mb.m_Awoken) Activated(mb); else Messages.Send(mb, "OnEnable", null, false); }
			else if (mb.m_Awoken) Messages.Send(mb, "OnDisable", null, false);
		}

		// Destroy ------------------------------------------------------------------------------

		internal static void QueueDestroy(Object obj)
		{
			if (obj.m_DestroyQueued || obj.m_Destroyed) return;
			obj.m_DestroyQueued = true;
			s_DestroyQueue.Add(obj);
		}
		internal static void QueueDestroyAfter(Object obj, float t) => s_TimedDestroys.Add((obj, Time.time + t));

		static void ProcessDestroys()
		{
			while (s_DestroyQueue.Count > 0)
			{
				var list = s_DestroyQueue.ToList();
				s_DestroyQueue.Clear();
				foreach (Object o in list) if (!o.m_Destroyed) DestroyNow(o);
			}
		}

		/// <summary>
		/// A Transform passed here destroys its whole GameObject, while Unity refuses to destroy a
		/// Transform and logs an error instead.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				var all = go.SelfAndDescendants(true).ToList();
				foreach (GameObject g in all)
					if (g.activeInHierarchy)
						foreach (Component c in g.m_Components.ToArray())
							if (c is MonoBehaviour mb && mb.m_Awoken && mb.m_Enabled) Messages.Send(mb, "OnDisable", null, false);
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray()) FinishComponent(c);
				go.transform.m_Parent?.m_Children.Remove(go.transform);
				foreach (GameObject g in all) { g.m_Destroyed = true; s_GameObjects.Remove(g); }
			}
			else if (obj is Transform) { DestroyNow(((Transform)obj).gameObject); }
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && mb.m_Awoken && mb.isActiveAndEnabled) Messages.Send(mb, "OnDisable", null, false);
				FinishComponent(c);
				c.gameObject?.m_Components.Remove(c);
			}
			else if (obj is ScriptableObject so)
			{
				Messages.Send(so, "OnDisable", null, false);
				Messages.Send(so, "OnDestroy", null, false);
				so.m_Destroyed = true;
				ScriptableObject.s_All.Remove(so);
			}
			else obj.m_Destroyed = true;
		}

		static void FinishComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.m_Awoken) Messages.Send(mb, "OnDestroy", null, false);
				Coroutines.Stop(mb, co => true);
				Invokes.Cancel(mb, null);
				s_Behaviours.Remove(mb);
			}
			c.m_Destroyed = true;
		}

		/// <summary>Sends an application message (OnApplicationPause, OnApplicationFocus, OnApplicationQuit) to every script.</summary>
		public static void SendToAll(string message, object value = null)
		{
			foreach (MonoBehaviour mb in Live()) Messages.Send(mb, message, value, true);
		}
	}
}
