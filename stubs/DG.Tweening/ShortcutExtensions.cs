// Stand-in for DOTween's shortcut methods on Transform and RectTransform (move, rotate, scale, punch,
// shake, jump, anchors) and DOKill/DOComplete on any component.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static Tweener V3(Component target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
			DOTween.Make(target, () => get(), v => set(v), end, duration);
		static Tweener Axis(Component target, Func<Vector3> get, Action<Vector3> set, int axis, float end, float duration) =>
			DOTween.Float(target, () => get()[axis], f => { Vector3 v = get(); v[axis] = f; set(v); }, end, duration);

		public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
		public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.Kill(target, true);

		/// <summary>
		/// In this stub the snapping argument of these shortcuts is ignored, so values are never
		/// rounded to whole numbers as DOTween does when it is true.
		/// </summary>
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => V3(t, () => t.position, v => t.position = v, endValue, duration);
		public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) => Axis(t, () => t.position, v => t.position = v, 0, endValue, duration);
		public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) => Axis(t, () => t.position, v => t.position = v, 1, endValue, duration);
		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) => Axis(t, () => t.localPosition, v => t.localPosition = v, 0, endValue, duration);
		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) => Axis(t, () => t.localPosition, v => t.localPosition = v, 1, endValue, duration);

		public static Tweener DOScale(this Transform t, float endValue, float duration) => DOScale(t, Vector3.one * endValue, duration);
		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) => V3(t, () => t.localScale, v => t.localScale = v, endValue, duration);
		public static Tweener DOScaleX(this Transform t, float endValue, float duration) => Axis(t, () => t.localScale, v => t.localScale = v, 0, endValue, duration);
		public static Tweener DOScaleY(this Transform t, float endValue, float duration) => Axis(t, () => t.localScale, v => t.localScale = v, 1, endValue, duration);

		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			Rotate(V3(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration), mode);
		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			Rotate(V3(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration), mode);

		/// <summary>Fast turns each angle the short way round; FastBeyond360 goes through every degree between.</summary>
		static Tweener Rotate(Tweener tw, RotateMode mode)
		{
			if (mode == RotateMode.Fast)
				tw.m_Curve = (a, b, f) =>
				{
					Vector3 d = b + a * -1;
					for (int i = 0; i < 3; i++) d[i] = ((d[i] % 360 + 540) % 360) - 180;
					return a + (Vector4)d * f;
				};
			return tw;
		}

		/// <summary>Swings the scale out by punch and back, vibrato times, ending at the start scale.</summary>
		public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
		{
			Tweener tw = V3(t, () => t.localScale, v => t.localScale = v, Vector3.zero, duration);
			Vector4 p = punch;
			tw.m_Curve = (a, b, f) =>
			{
				float k = (float)Math.Sin(f * Math.PI * 2 * Math.Max(vibrato, 1)) * (1 - f);
				return f >= 1 ? a : a + p * (k < 0 ? k * elasticity : k);
			};
			return tw;
		}

		/// <summary>Shakes the scale by up to strength, ending at the start scale.</summary>
		public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
		{
			Tweener tw = V3(t, () => t.localScale, v => t.localScale = v, Vector3.zero, duration);
			tw.m_Curve = (a, b, f) =>
			{
				// randomness is ignored in this stub: every axis gets the same sine offset, so
				// each shake repeats exactly, unlike DOTween's random shake.
				float k = strength * (float)Math.Sin(f * Math.PI * 2 * Math.Max(vibrato, 1)) * (fadeOut ? 1 - f : 1);
				return f >= 1 ? a : a + new Vector4(k, k, k, 0);
			};
			return tw;
		}

		public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) =>
			Jump(V3(t, () => t.position, v => t.position = v, endValue, duration), jumpPower, numJumps);
		public static Tweener DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) =>
			Jump(V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration), jumpPower, numJumps);

		/// <summary>Moves to the end while hopping numJumps times, jumpPower high.</summary>
		static Tweener Jump(Tweener tw, float jumpPower, int numJumps)
		{
			tw.m_Curve = (a, b, f) => f >= 1 ? b : Tweener.Lerp(a, b, f) + new Vector4(0, jumpPower * Math.Abs((float)Math.Sin(Math.PI * numJumps * f)), 0, 0);
			return tw;
		}

		public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false) =>
			DOTween.Float(t, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), endValue, duration);
		public static Tweener DOAnchorMax(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) =>
			DOTween.Make(t, () => t.anchorMax, v => t.anchorMax = v, endValue, duration);
		public static Tweener DOAnchorMin(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) =>
			DOTween.Make(t, () => t.anchorMin, v => t.anchorMin = v, endValue, duration);
	}
}
