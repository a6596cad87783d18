using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// 受注中Quest表示
/// </summary>
public class ListItem_Quest : ListItem_QuestCommon{
}
