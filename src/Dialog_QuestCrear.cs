using UnityEngine;
using MIRORIA;
using MIRORIA.Net;
using OleUtil;

/// <summary>
/// クエストクリアDialog
/// </summary>
public class Dialog_QuestCrear : MCView {
}
