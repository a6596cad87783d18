// Stand-in for NGUI's UILabel (NGUI 3.0): a widget showing text with a bitmap font.
// It stores and reports its text; nothing is drawn.

using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			if (mText == value) return;
			mText = value;
			mChanged = true;
		}
	}
}
