// Stand-in for NGUI's NGUIMath (NGUI 3.0): widget bounds and texture-coordinate maths.

using UnityEngine;

static public class NGUIMath
{
	/// <summary>
	/// World-space bounds of the enabled widgets at and under trans (a point at trans when none).
	/// </summary>

	static public Bounds CalculateAbsoluteWidgetBounds (Transform trans)
	{
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		bool any = false;

		foreach (UIWidget w in widgets)
		{
			if (!w.enabled) continue;
			any = true;
			foreach (Vector3 v in w.worldCorners)
			{
				vMax = Vector3.Max(v, vMax);
				vMin = Vector3.Min(v, vMin);
			}
		}
		if (!any) return new Bounds(trans.position, Vector3.zero);
		return new Bounds((vMin + vMax) * 0.5f, vMax - vMin);
	}

	/// <summary>
	/// Bounds of the widgets under trans (inactive ones too when considerInactive), in trans's space.
	/// </summary>

	static public Bounds CalculateRelativeWidgetBounds (Transform trans, bool considerInactive)
	{
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>(considerInactive);
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);

		Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (UIWidget w in widgets)
		{
			foreach (Vector3 corner in w.worldCorners)
			{
				Vector3 v = trans.InverseTransformPoint(corner);
				vMax = Vector3.Max(v, vMax);
				vMin = Vector3.Min(v, vMin);
			}
		}
		return new Bounds((vMin + vMax) * 0.5f, vMax - vMin);
	}

	/// <summary>
	/// A rectangle in pixels of a width x height texture as texture coordinates (0 to 1, y up).
	/// </summary>

	static public Rect ConvertToTexCoords (Rect rect, int width, int height)
	{
		if (width == 0 || height == 0) return rect;
		return new Rect(rect.xMin / width, 1f - rect.yMax / height, rect.width / width, rect.height / height);
	}
}
