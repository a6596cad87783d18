/*
 * Lets the player edit a post message for an SNS account, starting from a default text. The send
 * button passes the typed text to the callback given to Init and then closes the dialog. The close
 * button closes it without calling back. Init has to run before any tap, because it wires the
 * buttons and fills the field.
 */
using UnityEngine;
using System;
using System.Collections;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// 呟くダイアログ
/// </summary>
public class Dialog_SNS : MCView
{
	public UISysFontInput SysFontInput;

	SNSBase		m_sns;
	System.Action<string>	m_didEnd;
	string		m_defaultMessage;

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	public void Init (SNSBase sns, string defaultMessage, System.Action<string> didEnd)
	{
		m_sns = sns;
		m_defaultMessage = defaultMessage;
		m_didEnd = didEnd;

		InitInternalButton ();
		InitInternalSysFontLabel ();

		SysFontInput.text = m_defaultMessage;

		Buttons ["Button1"].target = gameObject;
		Buttons ["Button1"].functionName = "DidTapSend";

		Buttons ["CloseButton"].target = gameObject;
		Buttons ["CloseButton"].functionName = "DidTapCancel";
	}

	void DidTapSend ()
	{
		if (string.IsNullOrEmpty (SysFontInput.text)) {
			return;
		}

		if (m_didEnd != null) {
			m_didEnd (SysFontInput.text);
		}

		Destroy (gameObject);
	}

	IEnumerator Relogin ()
	{
		m_sns.Logout ();
		yield return new WaitForSeconds (0.6f);
		m_sns.Login ();
		yield return new WaitForSeconds (1f);

		Destroy (gameObject);
	}

	void DidTapCancel ()
	{
		Destroy (gameObject);
	}

	/// <summary>
	/// When the field is submitted empty, the default message is put back so the send button has
	/// text to pass on again.
	/// </summary>
	void OnSubmit ()
	{
		if (string.IsNullOrEmpty (SysFontInput.text)) {
			SysFontInput.text = m_defaultMessage;
		}
	}
}
