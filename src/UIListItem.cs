/*
 * A list cell for UIList. It has a nominal size scaled by its own local scale, and it records
 * whether it is being pressed, passing presses on to its draggable panel.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/ListItem (Drag Panel Contents)")]
[ExecuteInEditMode]
[RequireComponent(typeof(BoxCollider))]
public class UIListItem : UIDragPanelContents
{
	/// <summary>
	/// セルの幅
	/// </summary>
	public float CellWidth = 200;

	/// <summary>
	/// セルの高さ
	/// </summary>
	public float CellHeight = 200;
	
	/// <summary>
	/// ローカルスケールを考慮したセルの幅
	/// </summary>
	public float LocalCellWidth
	{
		get {
			// For example, a CellWidth of 200 at a scale of 0.5 gives 100, which is the value
			// UIList uses for spacing.
			return CellWidth * transform.localScale.x;
		}
	}

	/// <summary>
	/// ローカルスケールを考慮したセルの高さ
	/// </summary>
	public float LocalCellHeight
	{
		get {
			return CellHeight * transform.localScale.y;
		}
	}
	
	public bool IsTapping { get; private set; }
	
	// 押せた時の処理
	void OnPress(bool pressed)
	{
		// Presses are ignored while the component is disabled or inactive, so IsTapping keeps its
		// last value.
		if ( !enabled || !NGUITools.GetActive(gameObject) ) return;

		IsTapping = pressed;

		// DrabPanelにも押せたことを伝える
		if ( draggablePanel != null ) {
			draggablePanel.Press(pressed);
		}
	}
}
