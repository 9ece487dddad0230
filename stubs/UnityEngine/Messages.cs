// Stand-in for Unity's message dispatch: finds a method by name on a script (private ones and
// those of base classes too) and calls it; an IEnumerator result runs as a coroutine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Finds methods by name on a type and its base classes, keeping only those with at most one
	/// parameter, and caches the result per type and name. Send and Call pick the method whose
	/// parameter accepts the argument, otherwise a parameterless one, and pass exceptions to
	/// EngineLoop.ReportException. Invokes holds timed calls, checked against Time.time in Step and
	/// made by name through Messages.Call. Coroutines keep a stack of nested enumerators, run to
	/// the first yield on Start, and then resume in the Step phase that matches the yielded wait.
	/// </summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static MethodInfo[] Find(Type type, string name)
		{
			if (s_Cache.TryGetValue((type, name), out var m)) return m;
			var found = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(Flags))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition
						&& !found.Exists(f => f.GetBaseDefinition() == mi.GetBaseDefinition())) found.Add(mi);
			return s_Cache[(type, name)] = found.ToArray();
		}

		public static bool Has(object target, string name) => Find(target.GetType(), name).Length > 0;

		/// <summary>Calls the method if it exists; returns whether it did.</summary>
		public static bool Send(object target, string name, object arg, bool withArg)
		{
			var methods = Find(target.GetType(), name);
			if (methods.Length == 0) return false;
			Invoke(target, Pick(methods, arg, withArg), arg);
			return true;
		}

		public static object Call(object target, string name, object arg)
		{
			var methods = Find(target.GetType(), name);
			if (methods.Length == 0) { Debug.LogError("Trying to call " + name + " on " + target + ", which has no such method."); return null; }
			MethodInfo mi = Pick(methods, arg, true);
			try { return mi.Invoke(target, mi.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { EngineLoop.ReportException(e.InnerException); return null; }
		}

		static MethodInfo Pick(MethodInfo[] methods, object arg, bool withArg)
		{
			foreach (MethodInfo mi in methods)
			{
				var ps = mi.GetParameters();
				if (withArg && arg != null && ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg)) return mi;
			}
			foreach (MethodInfo mi in methods) if (mi.GetParameters().Length == 0) return mi;
			return methods[0];
		}

		static void Invoke(object target, MethodInfo mi, object arg)
		{
			var ps = mi.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			object result;
			try { result = mi.Invoke(target, args); }
			catch (TargetInvocationException e) { EngineLoop.ReportException(e.InnerException); return; }
			catch (ArgumentException e) { EngineLoop.ReportException(e); return; }
			if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
		}
	}

	internal static class Invokes
	{
		class Item { public MonoBehaviour owner; public string name; public float due; public float repeat; }
		static readonly List<Item> s_Items = new List<Item>();

		public static void Reset() => s_Items.Clear();
		public static void Add(MonoBehaviour owner, string name, float time, float repeat) =>
			s_Items.Add(new Item { owner = owner, name = name, due = Time.time + Math.Max(0, time), repeat = repeat });
		public static void Cancel(MonoBehaviour owner, string name) => s_Items.RemoveAll(i => i.owner == (object)owner && (name == null || i.name == name));
		public static bool IsInvoking(MonoBehaviour owner, string name) => s_Items.Exists(i => i.owner == (object)owner && (name == null || i.name == name));

		public static void Step()
		{
			foreach (Item i in s_Items.ToArray())
			{
				if (i.owner.m_Destroyed) { s_Items.Remove(i); continue; }
				if (Time.time < i.due || !s_Items.Contains(i)) continue;
				if (i.repeat > 0) i.due += i.repeat; else s_Items.Remove(i);
				Messages.Call(i.owner, i.name, null);
			}
		}
	}

	internal static class Coroutines
	{
		public enum Phase { Update, EndOfFrame, Fixed }
		static readonly List<Coroutine> s_All = new List<Coroutine>();

		public static void Reset() => s_All.Clear();

		public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = name };
			c.m_Stack.Push(routine);
			s_All.Add(c);
			Advance(c);
			return c;
		}

		public static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_All.ToArray())
				if (c.m_Owner == (object)owner && which(c)) { c.m_Done = true; s_All.Remove(c); }
		}

		public static void Step(Phase phase)
		{
			foreach (Coroutine c in s_All.ToArray())
			{
				if (c.m_Done || !s_All.Contains(c)) continue;
				if (c.m_Owner.m_Destroyed) { c.m_Done = true; s_All.Remove(c); continue; }
				if (Ready(c, phase)) Advance(c);
			}
		}

		static bool Ready(Coroutine c, Phase phase)
		{
			object w = c.m_Wait;
			switch (w)
			{
				case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
				case WaitForFixedUpdate _: return phase == Phase.Fixed;
			}
			if (phase != Phase.Update || c.m_Frame == Time.frameCount) return false;
			switch (w)
			{
				case WaitForSeconds s: return Time.time >= c.m_Until;
				case WaitForSecondsRealtime r: return Time.realtimeSinceStartup >= c.m_Until;
				case Coroutine other: return other.m_Done;
				case CustomYieldInstruction y: return !y.keepWaiting;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		static void Advance(Coroutine c)
		{
			while (true)
			{
				if (c.m_Done) return;
				IEnumerator top = c.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { EngineLoop.ReportException(e); Finish(c); return; }
				if (c.m_Done) return;
				if (!moved)
				{
					c.m_Stack.Pop();
					if (c.m_Stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object w = top.Current;
				if (w is IEnumerator nested && !(w is CustomYieldInstruction)) { c.m_Stack.Push(nested); continue; }
				c.m_Wait = w;
				c.m_Frame = Time.frameCount;
				if (w is WaitForSeconds s) c.m_Until = Time.time + s.m_Seconds;
				else if (w is WaitForSecondsRealtime r) c.m_Until = Time.realtimeSinceStartup + r.waitTime;
				return;
			}
		}

		static void Finish(Coroutine c) { c.m_Done = true; s_All.Remove(c); }
	}
}
