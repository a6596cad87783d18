/*
 * MCView subclass that only exposes prefab and list fields for the inspector.
 */
using UnityEngine;

public class Screen_MaterialList : MCView {

	public GameObject ListItem_PageSkip;
	public GameObject ListItem_MaterialList;
	public GameObject Dialog_SortList;
	
	public UIList UIListRoot;
}
