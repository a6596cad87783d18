// Stand-in for NGUI's UIButton (NGUI 3.0): a button's enabled state and colours. As in NGUI, where a
// disabled button turns its collider off so no touch hits it, a disabled button (or image button,
// or collider) on an object swallows the clicks sent to that object.

using UnityEngine;

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color disabledColor = Color.grey;

	[SerializeField] bool mIsEnabled = true;

	public bool isEnabled
	{
		get { return mIsEnabled; }
		set
		{
			mIsEnabled = value;
			Collider col = collider;
			if (col != null) col.enabled = value;
			UpdateColor(value, false);
		}
	}

	/// <summary>
	/// Colours the button's widget for its state: defaultColor, or disabledColor when disabled.
	/// </summary>

	public void UpdateColor (bool shouldBeEnabled, bool immediate = false)
	{
		UIWidget w = GetComponentInChildren<UIWidget>();
		if (w != null) w.color = shouldBeEnabled ? defaultColor : disabledColor;
	}

	/// <summary>
	/// True when a click sent to go must be dropped.
	/// </summary>

	static internal bool Swallows (GameObject go)
	{
		foreach (UIButton b in go.GetComponents<UIButton>())
			if (!b.isEnabled) return true;
		foreach (UIImageButton b in go.GetComponents<UIImageButton>())
			if (!b.isEnabled) return true;
		foreach (Collider c in go.GetComponents<Collider>())
			if (!c.enabled) return true;
		return false;
	}
}
