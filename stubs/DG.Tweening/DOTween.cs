// Stand-in for DOTween's core (DG.Tweening): tweens and sequences that a hidden runner object moves
// each frame (linear easing), their settings and callbacks, and the DOTween static class.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum Ease { Unset, Linear, InOutQuad, InCirc, OutCirc, InOutCirc, OutElastic, OutBack, InOutBack, OutBounce, InOutBounce }
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { Fast, FastBeyond360 }

	public abstract class Tween
	{
		internal object m_Target;
		internal float m_Delay, m_Duration, m_Elapsed;
		internal int m_Loops = 1;
		internal LoopType m_LoopType;
		internal bool m_Started, m_Completed, m_Active = true, m_Unscaled;
		internal TweenCallback m_OnComplete;

		internal float FullDuration => m_Loops < 0 ? float.PositiveInfinity : m_Delay + m_Duration * Math.Max(m_Loops, 1);
		internal bool TargetGone => m_Target is UnityEngine.Object o && o == null;
		internal abstract void Startup();
		internal abstract void Render(float time, int loop);

		/// <summary>Puts the tween at the given time since it began (delay included); toEnd jumps to its end
		/// (an endless loop to the end of one loop). Returns true once it has reached its end.</summary>
		internal bool Goto(float time, bool toEnd)
		{
			if (!toEnd && time < m_Delay) return false;
			if (!m_Started) { m_Started = true; Startup(); }
			float t = time - m_Delay;
			int n = m_Loops < 0 ? (toEnd ? 1 : int.MaxValue) : Math.Max(m_Loops, 1);
			bool end = toEnd || m_Duration <= 0 || t >= m_Duration * n;
			int loop = end ? n - 1 : (int)(t / m_Duration);
			float lt = end ? m_Duration : t - loop * m_Duration;
			if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) lt = m_Duration - lt;
			Render(lt, loop);
			if (end && !m_Completed) { m_Completed = true; m_OnComplete?.Invoke(); }
			return end;
		}
	}

	/// <summary>Moves one value (held as a Vector4) from the target's value at start to the end value.</summary>
	public class Tweener : Tween
	{
		internal Func<Vector4> m_Get;
		internal Action<Vector4> m_Set;
		internal Vector4 m_Start, m_End;
		internal Func<Vector4, Vector4, float, Vector4> m_Curve = Lerp;

		internal static Vector4 Lerp(Vector4 a, Vector4 b, float f) => a * (1 - f) + b * f;
		internal override void Startup() => m_Start = m_Get();
		internal override void Render(float time, int loop)
		{
			if (TargetGone) return;
			Vector4 v = m_Curve(m_Start, m_End, m_Duration > 0 ? time / m_Duration : 1);
			if (m_LoopType == LoopType.Incremental) v = v + (m_End + m_Start * -1) * loop;
			m_Set(v);
		}
	}

	/// <summary>Plays its tweens at their places on one timeline.</summary>
	public sealed class Sequence : Tween
	{
		internal readonly List<(float at, Tween tween)> m_Items = new List<(float, Tween)>();
		internal override void Startup() { }
		internal override void Render(float time, int loop)
		{
			foreach (var (at, tween) in m_Items.ToArray())
				if (time >= at && !tween.m_Completed) tween.Goto(time - at, false);
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> s_Tweens = new List<Tween>();
		static GameObject s_Runner;

		static DOTween() => EngineLoop.OnReset(() => { s_Tweens.Clear(); s_Runner = null; });

		public static void Init() { }
		public static Sequence Sequence() => Add(new Sequence());

		/// <summary>Kills the tweens of a target (completing them first when asked); returns how many.</summary>
		public static int Kill(object target, bool complete = false)
		{
			int n = 0;
			foreach (Tween t in s_Tweens.ToArray())
			{
				if (!t.m_Active || !ReferenceEquals(t.m_Target, target)) continue;
				n++;
				Remove(t);
				if (complete) Run(t, float.PositiveInfinity, true);
			}
			return n;
		}

		internal static T Add<T>(T t) where T : Tween
		{
			s_Tweens.Add(t);
			if (s_Runner == null)
			{
				s_Runner = new GameObject("[DOTween]") { hideFlags = HideFlags.HideAndDontSave };
				s_Runner.AddComponent<TweenRunner>();
				UnityEngine.Object.DontDestroyOnLoad(s_Runner);
			}
			return t;
		}

		internal static void Remove(Tween t) { t.m_Active = false; s_Tweens.Remove(t); }

		internal static Tweener Make(object target, Func<Vector4> get, Action<Vector4> set, Vector4 end, float duration) =>
			Add(new Tweener { m_Target = target, m_Get = get, m_Set = set, m_End = end, m_Duration = duration });

		/// <summary>A tween of one float, kept in x.</summary>
		internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration) =>
			Make(target, () => new Vector4(get(), 0, 0, 0), v => set(v.x), new Vector4(end, 0, 0, 0), duration);

		internal static Tweener Fade(object target, Func<Color> get, Action<Color> set, float end, float duration) =>
			Float(target, () => get().a, a => { Color c = get(); c.a = a; set(c); }, end, duration);

		static bool Run(Tween t, float time, bool toEnd)
		{
			try { return t.Goto(time, toEnd); }
			catch (Exception e) { EngineLoop.ReportException(e); return true; }
		}

		internal static void Step()
		{
			foreach (Tween t in s_Tweens.ToArray())
			{
				if (!t.m_Active) continue;
				if (t.TargetGone) { Remove(t); continue; }
				t.m_Elapsed += t.m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
				if (Run(t, t.m_Elapsed, false)) Remove(t);
			}
		}
	}

	/// <summary>The hidden object that moves every tween once a frame.</summary>
	sealed class TweenRunner : MonoBehaviour
	{
		void Update() => DOTween.Step();
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
		/// <summary>True: the tween runs on unscaled time, so it goes on while timeScale is 0.</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.m_Unscaled = isIndependentUpdate; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.m_Loops = loops; t.m_LoopType = loopType; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }

		/// <summary>Sets the target to the given value now and tweens it back to the value it had.</summary>
		public static Tweener From(this Tweener t)
		{
			Vector4 current = t.m_Get();
			t.m_Set(t.m_End);
			t.m_End = current;
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			DOTween.Remove(t);
			t.m_Active = true;
			s.m_Items.Add((s.m_Duration, t));
			s.m_Duration += t.FullDuration;
			return s;
		}

		public static Sequence PrependInterval(this Sequence s, float interval)
		{
			for (int i = 0; i < s.m_Items.Count; i++) s.m_Items[i] = (s.m_Items[i].at + interval, s.m_Items[i].tween);
			s.m_Duration += interval;
			return s;
		}
	}

	public static class TweenExtensions
	{
		/// <summary>Tweens play as soon as they are made, so this has nothing left to start.</summary>
		public static T Play<T>(this T t) where T : Tween => t;
	}
}
