/*
 * Yes/no confirmation dialog. Init stores two optional callbacks and routes Button1 and Button2
 * taps to handlers. Each handler runs its callback, if one was given, and then destroys the
 * dialog, so each dialog answers only once.
 */
using System;
using UnityEngine;

public class Dialog_ShopCheck : MCView 
{
	Action m_didTapYes;
	Action m_didTapNo;

	protected override void OnDestroy() 
	{
		m_didTapYes = null;
		m_didTapNo = null;
		base.OnDestroy();
	}

	public void Init(Action didTapYes, Action didTapNo)
	{
		m_didTapYes = didTapYes;
		m_didTapNo = didTapNo;

		this.InitInternalButton();

		Buttons["Button1"].target = this.gameObject;
		Buttons["Button1"].functionName = "DidTapButton1";
		Buttons["Button2"].target = this.gameObject;
		Buttons["Button2"].functionName = "DidTapButton2";
	}

	public void DidTapButton1()
	{
		if (m_didTapYes != null) {
			m_didTapYes();
		}
		Destroy (this.gameObject);
	}

	public void DidTapButton2()
	{
		if (m_didTapNo != null) {
			m_didTapNo();
		}
		Destroy (this.gameObject);
	}
}
