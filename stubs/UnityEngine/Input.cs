// Stand-in for UnityEngine.Input: touches and keys that example/ sets between frames.
// Down/Up states and the Began phase last one frame; an Ended or Canceled touch is gone the frame after.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		static List<Touch> s_Touches = new List<Touch>();
		static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();

		static Input()
		{
			EngineLoop.OnEndFrame(EndFrame);
			EngineLoop.OnReset(() => { s_Touches.Clear(); s_Held.Clear(); s_Up.Clear(); });
		}

		public static int touchCount => s_Touches.Count;
		public static Touch[] touches => s_Touches.ToArray();
		public static bool GetKey(KeyCode key) => s_Held.Contains(key);
		public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);

		/// <summary>For example/: the touches the next frame sees. They stay (Began turns Stationary)
		/// until set again; Ended/Canceled ones drop out after one frame.</summary>
		public static void SetTouches(params Touch[] touches) => s_Touches = touches.ToList();
		/// <summary>For example/: a touch with the given finger, screen position and phase.</summary>
		public static Touch MakeTouch(int fingerId, Vector2 position, TouchPhase phase) =>
			new Touch { fingerId = fingerId, position = position, phase = phase, tapCount = phase == TouchPhase.Began ? 1 : 0 };
		public static void PressKey(KeyCode key) => s_Held.Add(key);
		public static void ReleaseKey(KeyCode key) { if (s_Held.Remove(key)) s_Up.Add(key); }

		static void EndFrame()
		{
			s_Up.Clear();
			s_Touches = s_Touches.Where(t => t.phase < TouchPhase.Ended)
				.Select(t => { t.deltaPosition = Vector2.zero; t.phase = TouchPhase.Stationary; return t; }).ToList();
		}
	}
}
