// Stand-in for NGUI's UIWidget (NGUI 3.0): the base of everything drawn on a panel.
// Nothing is rendered here: a widget keeps its colour, size, pivot, depth and panel, and works out
// its corners from its transform.

using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	protected UIPanel mPanel;
	protected bool mChanged = true;
	Texture mTex;

	public Color color { get { return mColor; } set { mColor = value; mChanged = true; } }

	public float alpha { get { return mColor.a; } set { Color c = mColor; c.a = value; color = c; } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; mChanged = true; } }

	public int width { get { return mWidth; } set { mWidth = value; mChanged = true; } }

	public int height { get { return mHeight; } set { mHeight = value; mChanged = true; } }

	public int depth { get { return mDepth; } set { mDepth = value; mChanged = true; } }

	/// <summary>
	/// The panel drawing this widget: the nearest UIPanel at or above it, unless one was set.
	/// </summary>

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = UIPanel.Find(transform);
			return mPanel;
		}
		set { mPanel = value; }
	}

	public virtual Texture mainTexture { get { return mTex; } set { mTex = value; mChanged = true; } }

	public void MarkAsChanged () { mChanged = true; }

	/// <summary>
	/// The widget was moved under another parent: its panel is looked up again.
	/// </summary>

	public void ParentHasChanged ()
	{
		mPanel = null;
		mChanged = true;
	}

	/// <summary>
	/// Corners in local space, bottom-left first and clockwise, placed by the pivot.
	/// </summary>

	public Vector3[] localCorners
	{
		get
		{
			float x0 = -pivotX * mWidth;
			float y0 = -pivotY * mHeight;
			float x1 = x0 + mWidth;
			float y1 = y0 + mHeight;
			return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
		}
	}

	public Vector3[] worldCorners
	{
		get
		{
			Vector3[] corners = localCorners;
			for (int i = 0; i < 4; ++i) corners[i] = transform.TransformPoint(corners[i]);
			return corners;
		}
	}

	float pivotX { get { return (mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft) ? 0f :
		(mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight) ? 1f : 0.5f; } }

	float pivotY { get { return (mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight) ? 0f :
		(mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight) ? 1f : 0.5f; } }

	/// <summary>
	/// Adds the widget's geometry to the buffers (only called by a renderer, which the stand-in has not).
	/// </summary>

	public virtual void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols) { }
}
