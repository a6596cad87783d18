// Stand-in for NGUI's UIDragPanelContents (NGUI 3.0): put on the items of a draggable panel so that
// touching them drags the panel. Finds its panel above it when none is set.

using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void Start ()
	{
		if (draggablePanel == null) draggablePanel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
	}
}
