using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// クエストクリアDialog
/// </summary>
public class Dialog_QuestCrear : MCView {
}
