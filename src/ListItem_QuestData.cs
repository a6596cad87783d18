using UnityEngine;
using MIRORIA;
using MIRORIA.Net;
using OleUtil;

/// <summary>
/// Quest表示
/// </summary>
public class ListItem_QuestData : ListItem_QuestCommon {
}
