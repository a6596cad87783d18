/*
 * Small NGUI view holders. QuestPlateData groups the icons and labels of one quest plate so they
 * can be hidden or faded together. QuestPlate carries an array of them with two interval settings.
 * RouteSetButtons toggles start, cancel and time objects and forwards clicks to assignable
 * callbacks.
 */
using UnityEngine;

using System;


[Serializable]
public class QuestPlateData {
	[SerializeField] public UISprite	spriteClearIcon;
	[SerializeField] public UISprite	spriteTargetIcon;
	[SerializeField] public UISprite	spriteRarityIcon;
	[SerializeField] public UISysFontLabel	labelQuestAttain;
	[SerializeField] public UISysFontLabel	labelQuestTarget;


	public void Disable()
	{
			spriteClearIcon.enabled					= false;
			spriteTargetIcon.enabled				= false;
			spriteRarityIcon.enabled				= false;
			labelQuestAttain.enabled				= false;
			labelQuestTarget.enabled				= false;
	}

	public void SetAlpha(float a)
	{
			spriteClearIcon.alpha					= a;
			spriteTargetIcon.alpha					= a;
			spriteRarityIcon.alpha					= a;
			labelQuestAttain.alpha					= a;
			labelQuestTarget.alpha					= a;
	}
}


public class QuestPlate : MonoBehaviour {

	[SerializeField] public QuestPlateData[] plates;

	public float enableInterval = 10.0f;
	public float changeInterval = 5.0f;
}


public class RouteSetButtons : MonoBehaviour {
	public GameObject goStart;
	public GameObject goCancel;
	public GameObject goTime;

	/// <summary>
	/// True only when both the start and cancel objects are active; the time object is not
	/// considered.
	/// </summary>
	public bool IsDisplay {
		get { return goStart.activeSelf && goCancel.activeSelf; }
	}

	public void SetDisplayStart(bool flag) {
		goStart.SetActive(flag);
	}

	public void SetDisplayCancel(bool flag) {
		goCancel.SetActive(flag);
	}

	public void SetDisplayTime(bool flag) {
		goTime.SetActive(flag);
	}

	public Action OnStart;
	/// <summary>
	/// Does nothing while OnStart is unassigned; OnClickCancel treats OnCancel the same way.
	/// </summary>
	void OnClickStart() {
		if(OnStart!=null) OnStart();
	}

	public Action OnCancel;
	void OnClickCancel() {
		if(OnCancel!=null) OnCancel();
	}
}
