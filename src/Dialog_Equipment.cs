/*
 * Three-button popup that forwards each tap to a callback supplied by the caller. Init stores the
 * callbacks and routes Button1, Button2 and Button3 to the handlers below, so it has to run before
 * any tap can reach them.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// 装備作成選択ポップアップ
/// </summary>
public class Dialog_Equipment : MCView {

	System.Action m_didNext;

	System.Action m_didBack;

	System.Action m_didButton3;

	/// <summary>
	/// インスタンス破棄時呼び出し
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(
		System.Action didNext,
		System.Action didBack,
		System.Action didButton3)
	{
		m_didNext = didNext;
		m_didBack = didBack;
		m_didButton3 = didButton3;


		InitInternalButton();
        InitInternalSysFontLabel();

		// Taps are routed by method name, so these strings must change along with DidTapNext,
		// DidTapBack or DidTapButton3 if any of them is renamed.
		Buttons["Button1"].target = this.gameObject;
		Buttons["Button1"].functionName = "DidTapNext";

		Buttons["Button2"].target = this.gameObject;
		Buttons["Button2"].functionName = "DidTapBack";
		
		Buttons["Button3"].target = this.gameObject;
		Buttons["Button3"].functionName = "DidTapButton3";
	}

	public void DidTapNext()
	{
		// A null callback passed to Init turns the tap into a no-op.
		if (m_didNext != null) {
			m_didNext();
		}
	}

	public void DidTapBack()
	{
		if (m_didBack != null) {
			m_didBack();
		}
	}

	public void DidTapButton3()
	{
		if (m_didButton3 != null) {
			m_didButton3();
		}
	}
}
