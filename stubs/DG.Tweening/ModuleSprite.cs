// Stand-in for DOTween's sprite shortcut: fading a SpriteRenderer.
using UnityEngine;

namespace DG.Tweening
{
	public static class ModuleSprite
	{
		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
			DOTween.Fade(target, () => target.color, c => target.color = c, endValue, duration);
	}
}
