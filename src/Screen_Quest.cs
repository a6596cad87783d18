/*
 * Holds the accepted quest screen's references: tab objects, list item prefabs for quests, sort
 * titles and page skipping, a sort dialog, the list root and a dialog root.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// 受注中Quest表示
/// </summary>
public class Screen_Quest : MCView {
	public GameObject Tab;
	public GameObject TabAnchor;
	public GameObject ListItem_PageSkip;
	public GameObject ListItem_Quest;
	public GameObject ListItem_QuestSortTitlePlay;
	public GameObject ListItem_QuestSortTitleWait;
	public GameObject ListItem_QuestData;
	public GameObject Dialog_SortList;
	public UIList   UIListRoot;
    public GameObject DialogRoot;
}
