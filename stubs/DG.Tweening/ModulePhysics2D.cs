// Stand-in for DOTween's 2D physics shortcut: moving a Rigidbody2D.
using UnityEngine;

namespace DG.Tweening
{
	public static class ModulePhysics2D
	{
		public static Tweener DOMove(this Rigidbody2D target, Vector2 endValue, float duration, bool snapping = false) =>
			DOTween.Make(target, () => target.position, v => target.position = v, endValue, duration);
	}
}
