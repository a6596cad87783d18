/*
 * Row with one input button whose tap runs the callback given to Init; UpdateDisp only writes a
 * debug log.
 */
using System;
using UnityEngine;

public class ListItem_EventPresentCode : MCView {

	private Action m_didTap;

	public void Init( Action didTap ){
		m_didTap = didTap;

		InitInternalSprite();
		InitInternalButton();
		InitInternalSysFontLabel ();

		Buttons["InputButton"].target = gameObject;
		Buttons["InputButton"].functionName = "DidTapButton";
	}

	private void UpdateDisp(){
		Debug.Log ("*** UpdateDisp ListItem_PresentCode");
	}

	private void DidTapButton(){
		if (m_didTap != null) {
			m_didTap();
		}
	}
}
