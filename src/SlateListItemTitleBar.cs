/*
 * Title bar row whose label text is set by the view controller.
 */
using UnityEngine;

public class SlateListItemTitleBar : MonoBehaviour {
	public UISysFontLabel label;
}
