// Stand-in for UnityEngine.EventSystems: UIBehaviour (the base of the UI components) and EventSystem
// (the selected object; which pointers are over the UI is set by example/).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem s_Current;
		public static EventSystem current { get => s_Current ? s_Current : (s_Current = FindObjectOfType<EventSystem>()); set => s_Current = value; }
		/// <summary>For example/: the pointer (finger) ids that are over a UI element now.</summary>
		public readonly HashSet<int> PointersOverUI = new HashSet<int>();
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
		public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);
		public bool IsPointerOverGameObject(int pointerId) => PointersOverUI.Contains(pointerId);
	}
}
