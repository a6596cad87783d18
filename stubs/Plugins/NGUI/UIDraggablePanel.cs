// Stand-in for NGUI's UIDraggablePanel (NGUI 3.0): a clipped panel whose contents are scrolled by
// moving the panel's transform and shifting its clip range the other way. Dragging itself needs
// touches the start does not send; moving, resetting and restricting work as in NGUI.

using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIDraggablePanel : MonoBehaviour
{
	/// <summary>
	/// How much a drag moves the contents on each axis (0 locks the axis).
	/// </summary>

	public Vector3 scale = Vector3.one;

	/// <summary>
	/// When set, the clip range is put back on the contents' top-left at the end of the frame.
	/// </summary>

	public bool repositionClipping = false;

	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
			return mPanel;
		}
	}

	/// <summary>
	/// Bounds of the widgets under the panel, in the panel's space.
	/// </summary>

	Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, false); } }

	/// <summary>
	/// Moves the contents by the given amount; the clip range moves back so it stays on screen.
	/// </summary>

	public void MoveRelative (Vector3 relative)
	{
		transform.localPosition += relative;
		Vector4 cr = panel.clipRange;
		cr.x -= relative.x;
		cr.y -= relative.y;
		panel.clipRange = cr;
	}

	/// <summary>
	/// The stand-in draws no scroll bars and caches no bounds, so there is nothing to bring up to date.
	/// </summary>

	public void UpdateScrollbars (bool recalculateBounds) { }

	/// <summary>
	/// Shows the contents from their top-left.
	/// </summary>

	public void ResetPosition ()
	{
		SetDragAmount(0f, 0f, false);
	}

	/// <summary>
	/// Moves the contents back inside the clip range when they were dragged past it.
	/// Returns whether they moved.
	/// </summary>

	public bool RestrictWithinBounds (bool instant)
	{
		Bounds b = bounds;
		Vector4 cr = panel.clipRange;
		Vector2 offset = Constrain(b.min.x, b.max.x, cr.x, cr.z, b.min.y, b.max.y, cr.y, cr.w);
		if (scale.x == 0f) offset.x = 0f;
		if (scale.y == 0f) offset.y = 0f;
		if (offset.x * offset.x + offset.y * offset.y < 0.000001f) return false;
		MoveRelative(new Vector3(offset.x, offset.y, 0f));
		return true;
	}

	/// <summary>
	/// A finger went down (true) or up on the contents; on release they spring back within bounds.
	/// </summary>

	public void Press (bool pressed)
	{
		if (!pressed) RestrictWithinBounds(false);
	}

	void LateUpdate ()
	{
		if (repositionClipping)
		{
			repositionClipping = false;
			SetDragAmount(0f, 0f, true);
		}
	}

	/// <summary>
	/// Scrolls to a point of the contents, 0 to 1 from the left and from the top. With
	/// clipOnly, only the clip range moves.
	/// </summary>

	void SetDragAmount (float x, float y, bool clipOnly)
	{
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;

		Vector4 cr = panel.clipRange;
		float hx = cr.z * 0.5f;
		float hy = cr.w * 0.5f;
		float left = b.min.x + hx;
		float right = b.max.x - hx;
		float bottom = b.min.y + hy;
		float top = b.max.y - hy;

		float ox = left + (right - left) * x;
		float oy = top + (bottom - top) * y;

		if (!clipOnly)
		{
			Vector3 pos = transform.localPosition;
			if (scale.x != 0f) pos.x += cr.x - ox;
			if (scale.y != 0f) pos.y += cr.y - oy;
			transform.localPosition = pos;
		}
		cr.x = ox;
		cr.y = oy;
		panel.clipRange = cr;
	}

	/// <summary>
	/// Offset that brings the contents [min, max] into the clip area (centre, size) on each axis;
	/// contents bigger than the area only have to cover it.
	/// </summary>

	static Vector2 Constrain (float minX, float maxX, float cx, float w, float minY, float maxY, float cy, float h)
	{
		return new Vector2(ConstrainAxis(minX, maxX, cx - w * 0.5f, cx + w * 0.5f),
			ConstrainAxis(minY, maxY, cy - h * 0.5f, cy + h * 0.5f));
	}

	static float ConstrainAxis (float min, float max, float areaMin, float areaMax)
	{
		float over = (max - min) - (areaMax - areaMin);
		if (over > 0f)
		{
			areaMin -= over;
			areaMax += over;
		}
		float offset = 0f;
		if (min < areaMin) offset += areaMin - min;
		if (max > areaMax) offset -= max - areaMax;
		return offset;
	}
}
