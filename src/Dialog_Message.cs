using System;
using UnityEngine;

/// <summary>
/// The modal message box of DialogFactory: a title, a body and one or two buttons. A button runs
/// its action, then the dialog closes. A cancelable dialog also closes on a tap of its background,
/// running the last button's action, which is the cancel choice.
/// While any of these dialogs is open the UI takes input, so a dialog shown while the screen
/// behind it has input turned off can still be answered. When the last one closes, input is set
/// back to what it was when the first one opened; that happens before the action runs, so an
/// action may turn input on or off again.
/// </summary>
public class Dialog_Message : MCView
{
	// 開いているダイアログの数と、最初のダイアログが開いた時の入力の状態
	static int s_openCount = 0;
	static bool s_allowInput = true;

	Action m_didTapButton1;
	Action m_didTapButton2;
	bool m_bCancel;
	bool m_bTwoButton;
	// Initで開き、ボタンか破棄で閉じる
	bool m_bOpen;

	protected override void OnDestroy()
	{
		// Destroyed without a tap (e.g. with its parent): input is still given back.
		if (m_bOpen) {
			m_bOpen = false;
			ReleaseInput();
		}
		m_didTapButton1 = null;
		m_didTapButton2 = null;
		base.OnDestroy();
	}

	/// <summary>
	/// button2 null makes a one-button dialog.
	/// </summary>
	public void Init(string title, string body, string button1, Action didTapButton1, string button2, Action didTapButton2, bool bCancel)
	{
		m_didTapButton1 = didTapButton1;
		m_didTapButton2 = didTapButton2;
		m_bCancel = bCancel;
		m_bTwoButton = (button2 != null);

		InitInternalButton();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_Title"].Text = title;
		SysFontLabels["PGM_Body"].Text = body;
		SysFontLabels["PGM_Button1"].Text = button1;

		Buttons["Button1"].target = this.gameObject;
		Buttons["Button1"].functionName = "DidTapButton1";
		Buttons["Background"].target = this.gameObject;
		Buttons["Background"].functionName = "DidTapBackground";
		if (m_bTwoButton) {
			SysFontLabels["PGM_Button2"].Text = button2;
			Buttons["Button2"].target = this.gameObject;
			Buttons["Button2"].functionName = "DidTapButton2";
		} else {
			Buttons["Button2"].gameObject.SetActive(false);
		}

		if (s_openCount == 0) {
			s_allowInput = UICamera.allowInput;
		}
		s_openCount++;
		m_bOpen = true;
		UICamera.allowInput = true;
	}

	public void DidTapButton1()
	{
		Close(m_didTapButton1);
	}

	public void DidTapButton2()
	{
		Close(m_didTapButton2);
	}

	public void DidTapBackground()
	{
		if (!m_bCancel) {
			return;
		}
		Close(m_bTwoButton ? m_didTapButton2 : m_didTapButton1);
	}

	/// <summary>
	/// Runs the action once and closes; later taps before the destroy takes effect do nothing.
	/// </summary>
	void Close(Action action)
	{
		if (!m_bOpen) {
			return;
		}
		m_bOpen = false;
		ReleaseInput();

		if (action != null) {
			action();
		}
		Destroy(this.gameObject);
	}

	static void ReleaseInput()
	{
		s_openCount--;
		if (s_openCount == 0) {
			UICamera.allowInput = s_allowInput;
		}
	}
}
