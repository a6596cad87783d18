using UnityEngine;
using MIRORIA.Net;

/// <summary>
/// 受注Quest, Quest共通処理
/// </summary>
public class ListItem_QuestCommon : MCView {
}
