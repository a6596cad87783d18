/*
 * Plays a quest clear effect when the server has reported cleared quests. UpdateFrom stores the
 * list in a static field and IsPlayReq checks that the list holds entries. Play starts PlayEX on
 * the single SharedInstance and then clears the list. PlayEX waits for any earlier effect to go
 * away and spawns the effect with a large collider, so a tap anywhere closes it. It then waits
 * until the animation stops or the effect is gone, calls the callback and removes the effect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// クエストクリア
/// </summary>
public class QuestClear : MCView {
    public GameObject QuestClearEffect;
    public static RocClearQuestList QuestClearList;
    public static QuestClear SharedInstance;
    private GameObject m_object;
	/// <summary>
	/// 有効か
	/// </summary>
	public static bool IsPlay(){
		if (QuestClearList == null) { return false; }
		if (QuestClearList.ClearQuestList.Length <= 0) { return false; }
		return true;
	}
	public static void IsPlayReq(Action didEnd = null){
		if (!IsPlay()) {
            if (didEnd != null) { didEnd(); }
			return;
		}
		Play(didEnd);
	}
	public static void Play(Action didEnd = null){
		if (SharedInstance == null) {
            if (didEnd != null) { didEnd(); }
			return;
		}
		SharedInstance.StartCoroutine (SharedInstance.PlayEX(didEnd));
        QuestClearList = null;
	}
	public static void UpdateFrom(RocClearQuestList ro){
		QuestClearList = ro;
	}
	IEnumerator PlayEX(Action didEnd){
		while (m_object != null) {
			yield return null;
		}
		m_object = MCUIManager.CreateChild (gameObject, QuestClearEffect).gameObject;
        var box = m_object.AddComponent<BoxCollider>();
        box.center = Vector3.zero;
        box.size = new Vector3(2000,2000,1);

        var msg = m_object.AddComponent<UIButtonMessage>();
        msg.target = gameObject;
        msg.functionName = "DidTapScreen";

		var anime = m_object.GetComponentInChildren<Animation>();
        while (m_object != null) {
            if (anime.animation.isPlaying == false) {
                break;
            }
            yield return null;
        }
		if(didEnd != null){ didEnd(); }
		EffectClose();
	}
	void DidTapScreen(){
		EffectClose ();
	}
	void EffectClose(){
		if (m_object == null) { return; }
		Destroy(m_object);
	}
    void Awake() {
        // A newer instance replaces the shared one; Destroy here removes the old component, not
        // its GameObject.
        if (QuestClear.SharedInstance) { Destroy(QuestClear.SharedInstance); }
        QuestClear.SharedInstance = this;
    }
}
