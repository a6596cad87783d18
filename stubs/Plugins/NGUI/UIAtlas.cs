// Stand-in for NGUI's UIAtlas and UISpriteData (NGUI 3.0): a texture with named sprite rectangles,
// kept on a prefab (the game loads atlases from asset bundles). A blank atlas has no sprites.

using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int x = 0;
	public int y = 0;
	public int width = 0;
	public int height = 0;

	public int borderLeft = 0;
	public int borderRight = 0;
	public int borderTop = 0;
	public int borderBottom = 0;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] Texture mTexture;
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public List<UISpriteData> spriteList { get { return mSprites; } }

	public Texture texture { get { return mTexture; } }

	public UISpriteData GetSprite (string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		return mSprites.Find(s => s.name == name);
	}
}
