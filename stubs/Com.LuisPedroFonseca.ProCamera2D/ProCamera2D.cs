// Stand-in for ProCamera2D and its extensions (namespace Com.LuisPedroFonseca.ProCamera2D): the camera keeps
// its targets and follows their influence-weighted centre each LateUpdate; moves, zoom and shakes are
// applied (zoom at once) or recorded (shake); rooms move the camera to a room over its transition time and then raise their
// finished-transition event; transitions raise their ended events after their duration.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	[Serializable]
	public class CameraTarget
	{
		public Transform TargetTransform;
		public float TargetInfluence = 1f;
	}

	public class ProCamera2D : MonoBehaviour
	{
		static ProCamera2D s_Instance;
		public static ProCamera2D Instance => s_Instance != null ? s_Instance : (s_Instance = FindObjectOfType<ProCamera2D>());

		public List<CameraTarget> CameraTargets = new List<CameraTarget>();
		public bool FollowHorizontal = true, FollowVertical = true, DisableTriggers;
		/// <summary>The sum of the zoom amounts asked for.</summary>
		public float ZoomAmount;

		public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluence = 1f)
		{
			var t = new CameraTarget { TargetTransform = targetTransform, TargetInfluence = targetInfluence };
			CameraTargets.Add(t);
			return t;
		}
		public void RemoveAllCameraTargets(float duration = 0f) => CameraTargets.Clear();

		public void MoveCameraInstantlyToPosition(Vector2 cameraPos) => transform.position = new Vector3(cameraPos.x, cameraPos.y, transform.position.z);
		/// <summary>Adds the amount to the camera's size (orthographic) or field of view, at once.</summary>
		public void Zoom(float zoomAmount, float duration = 1f)
		{
			ZoomAmount += zoomAmount;
			Camera cam = GetComponent<Camera>();
			if (cam == null) return;
			if (cam.orthographic) cam.orthographicSize += zoomAmount;
			else cam.fieldOfView += zoomAmount;
		}

		bool TargetsCenter(out Vector2 center)
		{
			center = Vector2.zero;
			float sum = 0;
			foreach (CameraTarget t in CameraTargets)
			{
				if (t.TargetTransform == null || t.TargetInfluence <= 0) continue;
				center += (Vector2)t.TargetTransform.position * t.TargetInfluence;
				sum += t.TargetInfluence;
			}
			if (sum <= 0) return false;
			center /= sum;
			return true;
		}

		void LateUpdate()
		{
			if (!TargetsCenter(out Vector2 c)) return;
			Vector3 p = transform.position;
			transform.position = new Vector3(FollowHorizontal ? c.x : p.x, FollowVertical ? c.y : p.y, p.z);
		}
	}

	public class ProCamera2DShake : MonoBehaviour
	{
		static ProCamera2DShake s_Instance;
		public static ProCamera2DShake Instance => s_Instance != null ? s_Instance
			: (s_Instance = FindObjectOfType<ProCamera2DShake>() ?? ProCamera2D.Instance.gameObject.AddComponent<ProCamera2DShake>());

		public int ShakeCount;
		public Vector2 LastStrength;

		public void Shake(float duration, Vector2 strength, int vibrato = 10, float randomness = .1f, float initialAngle = -1f, Vector3 rotation = default, float smoothness = .1f, bool ignoreTimeScale = false)
		{
			ShakeCount++;
			LastStrength = strength;
		}
	}

	[Serializable]
	public class Room
	{
		public string ID = "";
		public Rect Dimensions;
		public float TransitionDuration = 1f;
	}

	public class ProCamera2DRooms : MonoBehaviour
	{
		public List<Room> Rooms = new List<Room>();
		public UnityEvent OnStartedTransition = new UnityEvent(), OnFinishedTransition = new UnityEvent();
		public int CurrentRoomIndex { get; private set; } = -1;
		public int PreviousRoomIndex { get; private set; } = -1;

		/// <summary>Moves the camera to the room's centre over its transition time (1 s for a room not listed), then raises OnFinishedTransition.</summary>
		public void EnterRoom(int roomIndex, bool useTransition = true)
		{
			if (roomIndex == CurrentRoomIndex) return;
			PreviousRoomIndex = CurrentRoomIndex;
			CurrentRoomIndex = roomIndex;
			Room room = roomIndex >= 0 && roomIndex < Rooms.Count ? Rooms[roomIndex] : null;
			StopAllCoroutines();
			OnStartedTransition.Invoke();
			StartCoroutine(Transition(room, useTransition ? room?.TransitionDuration ?? 1f : 0f));
		}

		IEnumerator Transition(Room room, float duration)
		{
			Vector3 from = transform.position;
			for (float t = 0; t < duration; t += Time.deltaTime)
			{
				if (room != null) transform.position = Vector3.Lerp(from, new Vector3(room.Dimensions.center.x, room.Dimensions.center.y, from.z), t / duration);
				yield return null;
			}
			if (room != null) transform.position = new Vector3(room.Dimensions.center.x, room.Dimensions.center.y, from.z);
			OnFinishedTransition.Invoke();
		}
	}

	public class ProCamera2DTransitionsFX : MonoBehaviour
	{
		public float DurationEnter = .5f, DurationExit = .5f;
		public event Action OnTransitionEnterStarted, OnTransitionEnterEnded, OnTransitionExitStarted, OnTransitionExitEnded;

		public void TransitionEnter()
		{
			StopAllCoroutines();
			OnTransitionEnterStarted?.Invoke();
			StartCoroutine(After(DurationEnter, () => OnTransitionEnterEnded?.Invoke()));
		}

		public void TransitionExit()
		{
			StopAllCoroutines();
			OnTransitionExitStarted?.Invoke();
			StartCoroutine(After(DurationExit, () => OnTransitionExitEnded?.Invoke()));
		}

		IEnumerator After(float seconds, Action done)
		{
			yield return new WaitForSecondsRealtime(seconds);
			done();
		}
	}

	public class ProCamera2DPanAndZoom : MonoBehaviour
	{
		Transform m_PanTarget;
		/// <summary>The point that panning moves (created at the camera's position on first use).</summary>
		public Transform PanTarget
		{
			get
			{
				if (m_PanTarget == null) { m_PanTarget = new GameObject("PC2DPanTarget").transform; m_PanTarget.position = transform.position; }
				return m_PanTarget;
			}
		}
	}

	public static class Utils
	{
		/// <summary>The width and height the camera sees, in world units, at the given distance (perspective).</summary>
		public static Vector2 GetScreenSizeInWorldCoords(Camera gameCamera, float distance = 10f)
		{
			float h = gameCamera.orthographic ? 2f * gameCamera.orthographicSize : 2f * distance * Mathf.Tan(gameCamera.fieldOfView * .5f * Mathf.Deg2Rad);
			return new Vector2(h * gameCamera.aspect, h);
		}
	}

	[Serializable]
	public class NumericBoundariesSettings
	{
		public bool UseNumericBoundaries, UseTopBoundary, UseBottomBoundary, UseLeftBoundary, UseRightBoundary;
		public float TopBoundary, BottomBoundary, LeftBoundary, RightBoundary;
	}

	public class ProCamera2DNumericBoundaries : MonoBehaviour
	{
		public NumericBoundariesSettings Settings = new NumericBoundariesSettings();
	}
}
