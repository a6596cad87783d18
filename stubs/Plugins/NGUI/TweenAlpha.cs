// Stand-in for NGUI's TweenAlpha (NGUI 3.0): fades the panel on its object, or else the widget on
// it or under it, from one alpha to another.

using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIPanel mPanel;
	UIWidget mWidget;
	bool mCached = false;

	void Cache ()
	{
		if (mCached) return;
		mCached = true;
		UIPanel[] panels = GetComponents<UIPanel>();
		if (panels.Length > 0) mPanel = panels[0];
		else mWidget = GetComponentInChildren<UIWidget>();
	}

	float alpha
	{
		get
		{
			Cache();
			if (mPanel != null) return mPanel.alpha;
			return (mWidget != null) ? mWidget.alpha : 0f;
		}
		set
		{
			Cache();
			if (mPanel != null) mPanel.alpha = value;
			else if (mWidget != null) mWidget.alpha = value;
		}
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		alpha = from * (1f - factor) + to * factor;
	}
}
