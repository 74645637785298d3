// Stand-in for TextMesh Pro (TMPro): TextMeshProUGUI keeps its text, colour and materials; its
// preferred width is the same plain estimate as the engine stand-in's Text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : MaskableGraphic
	{
		string m_text = string.Empty;

		public virtual string text
		{
			get { return m_text; }
			set { m_text = value ?? string.Empty; SharedText.Set(this, m_text); }
		}

		internal void SetShared(string value)
		{
			m_text = value;
		}

		public float fontSize { get; set; } = 36f;

		public Material fontMaterial { get; set; }

		public override Material materialForRendering
		{
			get { return fontMaterial ?? material; }
		}

		public float preferredWidth
		{
			get { return TextSize.Width(m_text, fontSize); }
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}
