/*
 * Holds the scene's prefab references for the quest screens and the clear dialog, plus a static
 * SharedInstance field.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// Questシーン
/// </summary>
public class Scene_Quest : IScene {
	public GameObject Screen_Quest;
	public GameObject Screen_QuestData;
	public GameObject Dialog_QuestCrear;
	public static Scene_Quest SharedInstance;
}
