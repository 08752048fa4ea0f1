// Stand-in for TextMesh Pro (TMPro): the text of a TextMeshProUGUI as plain state.
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_Text : MaskableGraphic
	{
		private string mText = "";

		public virtual string text { get => mText; set => mText = value; }
	}

	public class TextMeshProUGUI : TMP_Text { }
}
