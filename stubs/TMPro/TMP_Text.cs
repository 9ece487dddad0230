// Stand-in for TextMeshPro's text components: TMP_Text, TextMeshProUGUI (on a canvas) and TextMeshPro
// (in the world) hold what the scripts set.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public enum TextAlignmentOptions { TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516, BottomLeft = 1025, Bottom = 1026, BottomRight = 1028 }

	public class TMP_Text : MaskableGraphic
	{
		string m_Text = "";
		public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
		public float fontSize { get; set; } = 36;
		public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
		public void SetText(string text) => this.text = text;
	}

	public class TextMeshProUGUI : TMP_Text { }
	public class TextMeshPro : TMP_Text { }
}
