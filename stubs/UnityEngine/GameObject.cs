// Stand-in for UnityEngine.GameObject: components, activation (Awake/OnEnable/OnDisable), tags,
// layers, Find, and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal int m_SceneHandle;
		string m_Tag = "Untagged";

		public Transform transform { get; private set; }
		public int layer { get; set; }
		public bool isStatic { get; set; }
		/// <summary>
		/// Any string is accepted and null becomes Untagged, while Unity throws a UnityException
		/// when a tag that is not defined in the tag manager is set.
		/// </summary>
		public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
		public GameObject gameObject => this;
		public Scene scene => SceneManager.FromHandle(m_SceneHandle);

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Type.EmptyTypes) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_SceneHandle = SceneManager.CurrentHandleForNewObjects();
			EngineLoop.Register(this);
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			transform.m_GameObject = this;
			m_Components.Add(transform);
			foreach (Type t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		internal bool m_PrefabHolder;
		/// <summary>For example/: marks the inactive object that holds the prefabs. Objects under it are
		/// assets: they never run, yet component searches on them see them as active, as on Unity's prefabs.</summary>
		public void MarkAsPrefabHolder() => m_PrefabHolder = true;
		bool SearchActive => activeInHierarchy || (m_ActiveSelf && transform.parent != null && (transform.parent.gameObject.m_PrefabHolder || transform.parent.gameObject.SearchActive));

		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => !m_Destroyed && m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		[Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			var before = EngineLoop.Snapshot(this);
			m_ActiveSelf = value;
			EngineLoop.ApplyActivation(before);
		}

		public bool CompareTag(string t) => m_Tag == t;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(transform is RectTransform)) ReplaceTransform(new RectTransform());
				return transform;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			Serialization.InitDefaults(c);
			m_Components.Add(c);
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			EngineLoop.ComponentAdded(c);
			return c;
		}

		void ReplaceTransform(Transform t)
		{
			Transform old = transform;
			t.m_GameObject = this;
			t.CopyFrom(old);
			m_Components[m_Components.IndexOf(old)] = t;
			transform = t;
		}

		public T GetComponent<T>() { foreach (Component c in m_Components) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) { foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c; return null; }
		public Component GetComponent(string type) { foreach (Component c in m_Components) if (c.GetType().Name == type) return c; return null; }
		public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
		public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(m_Components.OfType<T>()); }
		public Component[] GetComponents(Type type) => m_Components.Where(type.IsInstanceOfType).ToArray();

		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !SearchActive) yield break;
			yield return this;
			foreach (Transform child in transform.m_Children.ToArray())
				foreach (GameObject g in child.gameObject.SelfAndDescendants(includeInactive)) yield return g;
		}

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			foreach (GameObject g in SelfAndDescendants(includeInactive)) { T t = g.GetComponent<T>(); if (t != null) return t; }
			return default;
		}
		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive) => SelfAndDescendants(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();

		internal IEnumerable<GameObject> SelfAndAncestors()
		{
			for (Transform t = transform; t != null; t = t.parent) yield return t.gameObject;
		}
		public T GetComponentInParent<T>() { foreach (GameObject g in SelfAndAncestors()) { if (!g.SearchActive) continue; T t = g.GetComponent<T>(); if (t != null) return t; } return default; }
		public Component GetComponentInParent(Type type) => SelfAndAncestors().Where(g => g.SearchActive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => SelfAndAncestors().Where(g => includeInactive || g.SearchActive).SelectMany(g => g.GetComponents<T>()).ToArray();

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (Component c in m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Destroyed) found |= Messages.Send(mb, methodName, value, true);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored, and every object gets the message with
			// DontRequireReceiver. So no error is logged when nothing receives it, unlike Unity,
			// which logs one under RequireReceiver.
			foreach (GameObject g in SelfAndAncestors().ToArray()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// As in SendMessageUpwards, options is ignored here, so a message that no object
			// receives is never reported.
			foreach (GameObject g in SelfAndDescendants(false).ToArray()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in EngineLoop.AllGameObjects().Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]))
				{
					Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (parts.Length == 1) return root;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return EngineLoop.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject FindGameObjectWithTag(string tag) => EngineLoop.AllGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.AllGameObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();

		/// <summary>
		/// Only a bare object named after the primitive type is made, with no other components;
		/// Unity's CreatePrimitive also adds a mesh filter, a renderer and a collider.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());
	}

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
