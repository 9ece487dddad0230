// Stand-in for UnityEngine.Object: identity, destroyed-means-null, Destroy at the end of the frame,
// Instantiate (a copy of the object with its children and components) and the Find calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int s_NextId;
		internal readonly int m_InstanceID = ++s_NextId;
		internal bool m_Destroyed;
		internal bool m_DestroyQueued;
		string m_Name = "";
		public HideFlags hideFlags { get; set; }

		public virtual string name { get => m_Name; set => m_Name = value ?? ""; }
		public int GetInstanceID() => m_InstanceID;
		/// <summary>
		/// The type is shown by its short name here. Unity prints the full name with its namespace.
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";

		internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
		public override int GetHashCode() => m_InstanceID;

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t <= 0f) EngineLoop.QueueDestroy(obj);
			else EngineLoop.QueueDestroyAfter(obj, t);
		}
		[Obsolete] public static void DestroyObject(Object obj) => Destroy(obj);
		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) EngineLoop.DestroyNow(obj); }
		/// <summary>
		/// allowAssets is ignored here; Unity refuses to destroy an asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowAssets) => DestroyImmediate(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) SceneManagement.SceneManager.MoveToDontDestroy(go.transform.root.gameObject);
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Serialization.Instantiate(original, null, null, null, false);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Serialization.Instantiate(original, position, rotation, null, false);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Serialization.Instantiate(original, position, rotation, parent, false);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Serialization.Instantiate(original, null, null, parent, false);
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Serialization.Instantiate(original, null, null, parent, instantiateInWorldSpace);
		public static Object Instantiate(Object original) => Serialization.Instantiate(original, null, null, null, false);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Serialization.Instantiate(original, position, rotation, null, false);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Serialization.Instantiate(original, position, rotation, parent, false);
		public static Object Instantiate(Object original, Transform parent) => Serialization.Instantiate(original, null, null, parent, false);

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => Find(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Find(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type) => Find(type).ToArray();

		static IEnumerable<Object> Find(Type type)
		{
			if (typeof(GameObject).IsAssignableFrom(type))
			{
				foreach (GameObject go in EngineLoop.AllGameObjects()) if (go.activeInHierarchy) yield return go;
				yield break;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				foreach (ScriptableObject so in ScriptableObject.s_All.ToArray()) if (!so.m_Destroyed && type.IsInstanceOfType(so)) yield return so;
				yield break;
			}
			foreach (GameObject go in EngineLoop.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}
	}
}
