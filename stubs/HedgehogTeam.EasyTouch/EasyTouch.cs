// Stand-in for EasyTouch (namespace HedgehogTeam.EasyTouch): a Gesture record and the static tap event;
// example/ raises a tap on a picked object with RaiseSimpleTap (an exception in a handler is logged).
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	[Serializable]
	public class Gesture
	{
		public int touchCount;
		public Vector2 position, startPosition;
		public GameObject pickedObject;
		/// <summary>The touch point in the world, at distance z from the main camera.</summary>
		public Vector3 GetTouchToWorldPoint(float z) => Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
	}

	public class EasyTouch : MonoBehaviour
	{
		public delegate void SimpleTapHandler(Gesture gesture);
		public static event SimpleTapHandler On_SimpleTap;
		static EasyTouch() { EngineLoop.OnReset(() => On_SimpleTap = null); }

		/// <summary>For example/: a one-finger tap at a screen point on the given object (null for none).</summary>
		public static void RaiseSimpleTap(Vector2 screenPos, GameObject picked)
		{
			var g = new Gesture { touchCount = 1, position = screenPos, startPosition = screenPos, pickedObject = picked };
			try { On_SimpleTap?.Invoke(g); }
			catch (Exception e) { EngineLoop.ReportException(e); }
		}
	}
}
