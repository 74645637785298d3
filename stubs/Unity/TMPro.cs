// Stand-in for TextMesh Pro (TMPro): TextMeshProUGUI keeps its text, colour and materials; its
// preferred width is the same plain estimate as the engine stand-in's Text.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public abstract class TMP_Text : TextGraphic
	{
		public float fontSize { get; set; } = 36f;

		internal override float Size
		{
			get { return fontSize; }
		}

		public Material fontMaterial { get; set; }

		public override Material materialForRendering
		{
			get { return fontMaterial ?? material; }
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}
}
