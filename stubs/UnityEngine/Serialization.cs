// Stand-in for Unity's serializer where scripts can see it: serialized fields of [Serializable]
// class, array, List or string type are never null once a component or asset exists, and
// Instantiate copies serialized fields, pointing references inside the copy at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialization
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly s_Engine = typeof(Object).Assembly;

		/// <summary>The fields Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
		public static FieldInfo[] SerializedFields(Type type)
		{
			if (s_Fields.TryGetValue(type, out var f)) return f;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				foreach (FieldInfo fi in t.GetFields(Flags))
					if ((fi.IsPublic || fi.IsDefined(typeof(SerializeField), false)) && !fi.IsInitOnly && !fi.IsNotSerialized && !fi.IsLiteral)
						list.Add(fi);
			return s_Fields[type] = list.ToArray();
		}

		static bool IsSerializableClass(Type t) =>
			t.IsClass && !t.IsAbstract && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
			&& t.Assembly != typeof(object).Assembly && t.GetConstructor(Type.EmptyTypes) != null;

		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		public static void InitDefaults(object obj) => InitDefaults(obj, 0);
		static void InitDefaults(object obj, int depth)
		{
			// Nested serializable classes are filled only while depth is 6 or less here, so a
			// seventh nested level stays null, while Unity's serializer goes on to a depth limit
			// of 10.
			if (depth > 6) return;
			foreach (FieldInfo fi in SerializedFields(obj.GetType()))
			{
				Type t = fi.FieldType;
				object v = fi.GetValue(obj);
				if (v == null)
				{
					if (t == typeof(string)) v = "";
					else if (t.IsArray && t.GetArrayRank() == 1) v = Array.CreateInstance(t.GetElementType(), 0);
					else if (IsList(t)) v = Activator.CreateInstance(t);
					else if (IsSerializableClass(t)) v = Activator.CreateInstance(t, true);
					else continue;
					fi.SetValue(obj, v);
				}
				if (IsSerializableClass(t)) InitDefaults(v, depth + 1);
			}
		}

		/// <summary>Copies the fields of one object into another of the same type. Engine stand-ins copy
		/// all their fields; game scripts copy their serialized fields, as Unity does.</summary>
		public static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			Type type = from.GetType();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool all = t.Assembly == s_Engine;
				foreach (FieldInfo fi in t.GetFields(Flags))
				{
					if (fi.IsLiteral || fi.IsStatic) continue;
					if (!all && !((fi.IsPublic || fi.IsDefined(typeof(SerializeField), false)) && !fi.IsNotSerialized)) continue;
					if (t == typeof(Component) || t == typeof(GameObject) || t == typeof(Transform) || (t == typeof(MonoBehaviour) && fi.Name != "useGUILayout")) continue;
					fi.SetValue(to, CloneValue(fi.GetValue(from), map, 0));
				}
			}
		}

		static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || depth > 8) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || v is Delegate) return v;
			if (v is Array a)
			{
				var copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (IsList(t))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) copy.Add(CloneValue(e, map, depth + 1));
				return copy;
			}
			// Here every field of a nested serializable class that is not [NonSerialized] is
			// copied, including private fields without [SerializeField] and readonly ones, while
			// Unity's Instantiate carries over only the fields it serializes.
			if (t.IsSerializable && t.Assembly != typeof(object).Assembly && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy = Activator.CreateInstance(t, true);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo fi in bt.GetFields(Flags))
						if (!fi.IsStatic && !fi.IsLiteral && !fi.IsNotSerialized) fi.SetValue(copy, CloneValue(fi.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}

		public static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldSpace)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is ScriptableObject so)
			{
				var copy = ScriptableObject.CreateInstance(so.GetType());
				CopyFields(so, copy, new Dictionary<Object, Object>());
				copy.name = so.name + "(Clone)";
				return copy;
			}
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var map = new Dictionary<Object, Object>();
			var pairs = new List<(Component from, Component to)>();
			var before = new List<GameObject>();
			GameObject root = CloneTree(source, parent, map, pairs);
			foreach (var (from, to) in pairs) CopyFields(from, to, map);
			root.name = source.name + "(Clone)";
			if (parent != null && !worldSpace && position == null)
			{
				root.transform.localPosition = source.transform.localPosition;
				root.transform.localRotation = source.transform.localRotation;
			}
			else
			{
				root.transform.position = position ?? source.transform.position;
				root.transform.rotation = rotation ?? source.transform.rotation;
			}
			root.transform.localScale = source.transform.localScale;
			// Awake and OnEnable run inside the call, as in Unity.
			foreach (GameObject g in root.SelfAndDescendants(true).ToList())
				foreach (Component c in g.m_Components.ToArray())
					if (!(c is Transform)) EngineLoop.ComponentAdded(c);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.tag = src.tag; go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			if (src.transform is RectTransform rs) pairs.Add((rs, go.transform));
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = go;
				go.m_Components.Add(copy);
				map[c] = copy;
				pairs.Add((c, copy));
			}
			foreach (Transform child in src.transform.m_Children.ToArray())
				CloneTree(child.gameObject, go.transform, map, pairs);
			return go;
		}
	}
}
