// Stand-in for DOTween's UI shortcuts: fades and colours of UI graphics (Image, Text, TextMeshProUGUI)
// and canvas groups.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ModuleUI
	{
		public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
			DOTween.Fade(target, () => target.color, c => target.color = c, endValue, duration);
		public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
			DOTween.Make(target, () => target.color, c => target.color = c, endValue, duration);
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
			DOTween.Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
	}
}
