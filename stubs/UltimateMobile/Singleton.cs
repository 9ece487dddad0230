// Stand-in for Ultimate Mobile's SA.Common.Pattern.Singleton<T>: a MonoBehaviour singleton whose Instance
// finds the one in the scene or creates it on a new object kept across scene loads.
using UnityEngine;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T s_Instance;
		public static T Instance
		{
			get
			{
				if (s_Instance != null) return s_Instance;
				s_Instance = FindObjectOfType<T>();
				if (s_Instance == null)
				{
					s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
					DontDestroyOnLoad(s_Instance.gameObject);
				}
				return s_Instance;
			}
		}
	}
}
