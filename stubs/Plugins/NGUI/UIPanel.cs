// Stand-in for NGUI's UIPanel (NGUI 3.0): the node that draws the widgets under it, in depth order
// and within its clip rectangle. Nothing is drawn here: a panel keeps its depth, alpha and clip range.

using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] int mDepth = 0;
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector4 mClipRange = Vector4.zero;

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	/// <summary>
	/// Clip rectangle in the panel's local space: centre x, y, then width, height.
	/// </summary>

	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }

	/// <summary>
	/// The nearest panel at or above trans. With none, createIfMissing adds one to trans itself.
	/// </summary>

	static public UIPanel Find (Transform trans, bool createIfMissing)
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			UIPanel[] panels = t.GetComponents<UIPanel>();
			if (panels.Length > 0) return panels[0];
		}
		return (createIfMissing && trans != null) ? trans.gameObject.AddComponent<UIPanel>() : null;
	}

	static public UIPanel Find (Transform trans) { return Find(trans, false); }
}
