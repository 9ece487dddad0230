// Stand-in for UnityEngine.UI's graphics: Graphic and MaskableGraphic (colour, alpha, material and the
// RectTransform of the object), Image, RawImage and Text. They hold what the scripts set.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = Color.white;
		Material m_Material;
		public virtual Color color { get => m_Color; set => m_Color = value; }
		public bool raycastTarget { get; set; } = true;
		public virtual Material material { get => m_Material ??= new Material((Shader)null) { name = "Default UI Material" }; set => m_Material = value; }
		public RectTransform rectTransform
		{
			get
			{
				if (!(transform is RectTransform)) gameObject.AddComponent(typeof(RectTransform));
				return (RectTransform)transform;
			}
		}
		/// <summary>Fades at once: the stand-in draws nothing, so only the end value matters.</summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => color = new Color(m_Color.r, m_Color.g, m_Color.b, alpha);
		public void CrossFadeColor(Color target, float duration, bool ignoreTimeScale, bool useAlpha) => color = useAlpha ? target : new Color(target.r, target.g, target.b, m_Color.a);
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite { get; set; }
		public Sprite overrideSprite { get => m_OverrideSprite ?? sprite; set => m_OverrideSprite = value; }
		Sprite m_OverrideSprite;
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		float m_FillAmount = 1;
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
		public bool preserveAspect { get; set; }
		public void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height); }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
	}

	public class Text : MaskableGraphic
	{
		string m_Text = "";
		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public TextAnchor alignment { get; set; }
	}
}
