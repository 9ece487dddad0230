// Stand-in for UnityEngine.UI's graphics: Graphic and MaskableGraphic (colour, material and the RectTransform
// of the object), Image and Text. They hold what the scripts set.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		Color m_Color = Color.white;
		Material m_Material;
		public virtual Color color { get => m_Color; set => m_Color = value; }
		/// <summary>
		/// Unity returns one shared default canvas material here; this stub makes a separate
		/// material for each graphic on first read.
		/// </summary>
		public virtual Material material { get => m_Material ??= new Material((Shader)null) { name = "Default UI Material" }; set => m_Material = value; }
		public RectTransform rectTransform
		{
			get
			{
				if (!(transform is RectTransform)) gameObject.AddComponent(typeof(RectTransform));
				return (RectTransform)transform;
			}
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite { get; set; }
		public Type type { get; set; }
		float m_FillAmount = 1;
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
		public bool preserveAspect { get; set; }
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
