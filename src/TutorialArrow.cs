/*
 * Tutorial arrow view that sets up its sprites, can remove the UIPanel components under it, and
 * toggles its "text" sprite.
 */
using UnityEngine;

public class TutorialArrow : MCView {
	public TutorialArrow()
	{
	}
	
	/// <summary>
	/// 矢印の初期化
	/// </summary>
	public void Init()
	{
		InitInternalSprite();
	}
	
	public void DeletePanel()
	{
		UIPanel[] panels = gameObject.GetComponentsInChildren<UIPanel>(true);
		foreach(UIPanel p in panels)
		{
			GameObject.Destroy(p);
		}
	}

	public void TapActive( bool bFlag )
	{
		Sprites["text"].gameObject.SetActive(bFlag);
	}
}
