/*
 * Toolbar for one day of a daily event. It shows the day's total points from the cached point list
 * and a day label, and its get, back and next buttons forward taps to the callbacks given to Init.
 * Init leaves all three buttons disabled, and the caller enables each one through
 * GainButtonActive, PrevButtonActive and NextButtonActive.
 */
using System;
using UnityEngine;

public class ListItem_EventDailyToolSet : MCView {

	private Action m_didGain = null;
	private Action m_didNext = null;
	private Action m_didPrev = null;

	public void Init( int eventID, int eventDay, Action didGain, Action didPrev, Action didNext ){
		m_didGain = didGain;
		m_didPrev = didPrev;
		m_didNext = didNext;
	
		InitInternalSprite();
		InitInternalButton();
		InitInternalSysFontLabel ();

		MIRORIA.Net.RocEventPointList pointList = MIRORIA.Net.NetCache.SharedInstance.Get(MIRORIA.Net.ServerClassCode.RocEventPointList) as MIRORIA.Net.RocEventPointList;
		// With no cached point list, the total label keeps whatever text it already had.
		if( pointList != null ){
			SysFontLabels["PGM_TotalPoint"].Text = pointList.GetDailyEventPoint(eventID, eventDay).ToString();
		}
		// eventDay is zero-based here, so a value of 0 is shown as day 1.
		SysFontLabels["RGM_Days"].Text = string.Format("{0}日目", eventDay + 1);

		Buttons["GetButton"].target = gameObject;
		Buttons["GetButton"].functionName = "DidTapGainButton";
		Buttons ["BackButton"].target = gameObject;
		Buttons ["BackButton"].functionName = "DidTapPrevButton";
		Buttons ["NextButton"].target = gameObject;
		Buttons ["NextButton"].functionName = "DidTapNextButton";

		// Buttons start disabled so that none can fire before the caller decides which ones apply.
		GainButtonActive (false);
		PrevButtonActive (false);
		NextButtonActive (false);
	}

	private void DidTapGainButton(){
		if (m_didGain != null) {
			m_didGain();
		}
	}

	private void DidTapPrevButton(){
		if (m_didPrev != null) {
			m_didPrev();
		}
	}

	private void DidTapNextButton(){
		if (m_didNext != null) {
			m_didNext();
		}
	}

	/// <summary>
	/// ボタンの有効無効を設定する
	/// </summary>
	public void GainButtonActive(bool bFlag){
		// UpdateColor is called with the same flag so the button's look matches its enabled state.
		Buttons["GetButton"].GetComponent<UIButton>().isEnabled = bFlag;
		Buttons["GetButton"].GetComponent<UIButton>().UpdateColor( bFlag, true );
	}
	
	/// <summary>
	/// 前に戻るボタンの有効無効を設定する
	/// </summary>
	/// <param name="bFlag">If set to <c>true</c> b flag.</param>
	public void PrevButtonActive(bool bFlag){
		Buttons ["BackButton"].GetComponent<UIButton> ().isEnabled = bFlag;
		Buttons ["BackButton"].GetComponent<UIButton> ().UpdateColor (bFlag, true);
	}

	/// <summary>
	/// 次に進むボタンの有効無効を設定する
	/// </summary>
	/// <param name="bFlag">If set to <c>true</c> b flag.</param>
	public void NextButtonActive(bool bFlag){
		Buttons ["NextButton"].GetComponent<UIButton> ().isEnabled = bFlag;
		Buttons ["NextButton"].GetComponent<UIButton> ().UpdateColor (bFlag, true);
	}
}
