// Stand-in for NGUI's UISprite (NGUI 3.0): a widget showing one named sprite of an atlas.
// It keeps the atlas, the sprite name and the fill amount; nothing is drawn.

using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] float mFillAmount = 1.0f;

	protected UISpriteData mSprite;
	protected Rect mInnerUV = new Rect();

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set
		{
			if (mAtlas == value) return;
			mAtlas = value;
			mSprite = null;
			mChanged = true;
		}
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			if (mSpriteName == value) return;
			mSpriteName = value;
			mSprite = null;
			mChanged = true;
		}
	}

	/// <summary>
	/// Share of the sprite drawn, 0 to 1.
	/// </summary>

	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mFillAmount == val) return;
			mFillAmount = val;
			mChanged = true;
		}
	}

	public override Texture mainTexture { get { return (mAtlas != null) ? mAtlas.texture : null; } }

	/// <summary>
	/// Gives the widget the size of its sprite in the atlas, when the atlas has it.
	/// </summary>

	public void MakePixelPerfect ()
	{
		if (mSprite == null && mAtlas != null) mSprite = mAtlas.GetSprite(mSpriteName);
		if (mSprite == null) return;
		width = mSprite.width;
		height = mSprite.height;
	}
}
