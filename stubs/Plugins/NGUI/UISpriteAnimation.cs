// Stand-in for NGUI's UISpriteAnimation (NGUI 3.0): plays the atlas sprites whose names start with
// a prefix on the sprite of its object, one after another at a frame rate, in frame time.

using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] int mFPS = 30;
	[SerializeField] string mPrefix = "";
	[SerializeField] bool mLoop = true;

	UISprite mSprite;
	float mDelta = 0f;
	int mIndex = 0;
	List<string> mSpriteNames = new List<string>();

	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

	/// <summary>
	/// Start of the names of the frames; changing it collects the frames again.
	/// </summary>

	public string namePrefix
	{
		get { return mPrefix; }
		set
		{
			if (mPrefix == value) return;
			mPrefix = value;
			RebuildSpriteList();
		}
	}

	void Start () { RebuildSpriteList(); }

	void Update ()
	{
		if (mSpriteNames.Count < 2 || mFPS <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / mFPS;
		if (mDelta < rate) return;
		mDelta -= rate;
		if (++mIndex >= mSpriteNames.Count)
		{
			if (!mLoop)
			{
				mIndex = mSpriteNames.Count - 1;
				return;
			}
			mIndex = 0;
		}
		mSprite.spriteName = mSpriteNames[mIndex];
	}

	/// <summary>
	/// Collects the frames again from the sprite's atlas (after the atlas changed), sorted by name.
	/// </summary>

	public void RebuildSpriteList ()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();
		mIndex = 0;

		if (mSprite == null || mSprite.atlas == null) return;
		foreach (UISpriteData sd in mSprite.atlas.spriteList)
			if (string.IsNullOrEmpty(mPrefix) || sd.name.StartsWith(mPrefix)) mSpriteNames.Add(sd.name);
		mSpriteNames.Sort(string.CompareOrdinal);
	}
}
