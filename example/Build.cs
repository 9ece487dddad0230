// Scene-building helpers: objects with components, and Fill, which gives each empty engine field
// of a component (buttons, texts, images, child objects, art) an object of its own named after the
// field, as a scene would hold it. Art gets a blank placeholder.
using System;
using System.Reflection;
using UnityEngine;

namespace Example
{
	public static class Build
	{
		static readonly Assembly Engine = typeof(GameObject).Assembly;

		public static GameObject Obj(string name, Transform parent = null, bool ui = false)
		{
			var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		/// <summary>A child object holding one component, filled.</summary>
		public static T Add<T>(string name, Transform parent) where T : Component => Fill(Obj(name, parent, parent is RectTransform).AddComponent<T>());

		public static T Fill<T>(T component) where T : Component
		{
			for (Type t = component.GetType(); t != null && t.Assembly != Engine; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute))) continue;
					if ((f.GetValue(component) as UnityEngine.Object) != null) continue;
					object value = Make(f.FieldType, f.Name, component.transform);
					if (value != null) f.SetValue(component, value);
				}
			return component;
		}

		static object Make(Type type, string name, Transform parent)
		{
			if (type == typeof(GameObject)) return Obj(name, parent, parent is RectTransform);
			if (type.Assembly != Engine || !typeof(UnityEngine.Object).IsAssignableFrom(type) || type.IsAbstract) return null;
			if (type == typeof(Transform) || type == typeof(RectTransform)) return Obj(name, parent, parent is RectTransform).transform;
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type == typeof(Camera)) return null;
				return Fill((Component)Obj(name, parent, parent is RectTransform).AddComponent(type));
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type)) return null;
			var asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}
	}
}
