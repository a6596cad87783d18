// Stand-in for the system-font label plugin's UISysFontLabel: an NGUI widget whose text the device
// font renders into a texture. Here it stores and reports its text; the "redraw" that the plugin
// does on the frame after a change only measures the text (plain metrics, no font).

using UnityEngine;

public class UISysFontLabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] int mFontSize = 20;

	bool mNeedRedraw = true;
	int mTextWidth;

	public string Text
	{
		get { return mText; }
		set
		{
			if (mText == value) return;
			mText = value;
			mNeedRedraw = true;
		}
	}

	/// <summary>
	/// True from a change of the text until the next frame has redrawn it.
	/// </summary>

	public bool IsNeedRedraw { get { return mNeedRedraw; } }

	/// <summary>
	/// Width of the drawn text: the widest line, half the font size for each narrow (single-byte)
	/// character and the whole size for each wide one.
	/// </summary>

	public int TextWidthPixels { get { return mTextWidth; } }

	void Update ()
	{
		if (!mNeedRedraw) return;
		mNeedRedraw = false;

		mTextWidth = 0;
		string[] lines = (mText ?? "").Split('\n');
		foreach (string line in lines)
		{
			int w = 0;
			foreach (char c in line) w += (c < 0x100) ? mFontSize / 2 : mFontSize;
			if (w > mTextWidth) mTextWidth = w;
		}
		width = mTextWidth;
		height = lines.Length * mFontSize;
	}
}
