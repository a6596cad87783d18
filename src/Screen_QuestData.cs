/*
 * Holds the quest list root and its quest and replay list item prefabs.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// Quest表示
/// </summary>
public class Screen_QuestData : MCView {
	public GameObject ListItem_QuestData;
	public GameObject ListItem_QuestReplay;
	public UIList   UIListRoot;
}
