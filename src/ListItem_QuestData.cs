using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// Quest表示
/// </summary>
public class ListItem_QuestData : ListItem_QuestCommon {
}
