/*
 * A dialog that sends a typed present code to the server and reports the result. Init wires the
 * two internal buttons by GameObject name to DidTapSelect and DidTapClose. OnSubmit copies the
 * input field's text into m_text, which DidTapSelect sends. UI input is blocked while the request
 * is in flight. Success and each known error code show a localized OK dialog whose button also
 * destroys this dialog.
 */
using UnityEngine;
using MIRORIA.Net;

public class Dialog_PresentCode : MCView {
	public UISysFontInput SysFontInput ;
	/// <summary>
	/// Stays null until OnSubmit runs, so tapping select before any submit does nothing.
	/// </summary>
	private string m_text;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init()
	{
		InitInternalButton();

		// Buttons is keyed by child GameObject name, so both keys must exist in the prefab or the
		// lookup throws.
		Buttons["Button1"].target = this.gameObject;
		Buttons["Button1"].functionName = "DidTapSelect";

		Buttons["CloseButton"].target = this.gameObject;
		Buttons["CloseButton"].functionName = "DidTapClose" ;
	}

	public void DidTapClose()
	{
		GameObject.Destroy( this.gameObject);
	}

	public void DidTapSelect()
	{
		// Empty or never-submitted input sends nothing and gives no feedback.
		if( m_text == null || m_text.Length <= 0)
		{
			return;
		}

		MIRORIA.Net.ReqApiPresentCodeCheck request = MIRORIA.Net.NetCommand.REQ_API_PRESENT_CODE_CHECK.ToRequest() as MIRORIA.Net.ReqApiPresentCodeCheck;
		// The code is URL-escaped before it is placed on the request.
		request.present_code = WWW.EscapeURL( m_text);

		// Blocks all UI input until the response callback runs; input is enabled again there on
		// both success and error.
		UICamera.allowInput = false;
		request.Connect((MIRORIA.Net.NetResponse res) =>
		{
			UICamera.allowInput = true;

			if( res.IsError)
			{
				// Each known error code maps to its own localization key, and every OK button also
				// closes this dialog.
				switch( res.ResultCode){
				case MIRORIA.Net.ServerResultCode.ERR_GET_PRESENT_CODE_INSERT:
					MIRORIA.DialogFactory.CreateOk(string.Empty,Localization.Localize("OPTION_PRESENT_CODE_ERROR_INSERT"),Localization.Localize("DIALOG_BUTTON_002"),()=>{
						GameObject.Destroy( this.gameObject);
					}, true);
					break;
				case MIRORIA.Net.ServerResultCode.ERR_GET_PRESENT_CODE_GET:
					MIRORIA.DialogFactory.CreateOk(string.Empty,Localization.Localize("OPTION_PRESENT_CODE_ERROR_GET"),Localization.Localize("DIALOG_BUTTON_002"),()=>{
						GameObject.Destroy( this.gameObject);
					}, true);
					break;
				case MIRORIA.Net.ServerResultCode.ERR_GET_PRESENT_CODE_UPDATE:
					MIRORIA.DialogFactory.CreateOk(string.Empty,Localization.Localize("OPTION_PRESENT_CODE_ERROR_UPDATE"),Localization.Localize("DIALOG_BUTTON_002"),()=>{
						GameObject.Destroy( this.gameObject);
					}, true);
					break;

				case MIRORIA.Net.ServerResultCode.ERR_GET_PRESENT_CODE_00:
					MIRORIA.DialogFactory.CreateOk(string.Empty,Localization.Localize("OPTION_PRESENT_CODE_ERROR_00"),Localization.Localize("DIALOG_BUTTON_002"),()=>{
						GameObject.Destroy( this.gameObject);
					}, true);
					break;
				case MIRORIA.Net.ServerResultCode.ERR_GET_PRESENT_CODE_01:
					MIRORIA.DialogFactory.CreateOk(string.Empty,Localization.Localize("OPTION_PRESENT_CODE_ERROR_01"),Localization.Localize("DIALOG_BUTTON_002"),()=>{
						GameObject.Destroy( this.gameObject);
					}, true);
					break;
				case MIRORIA.Net.ServerResultCode.ERR_GET_PRESENT_CODE_02:
					MIRORIA.DialogFactory.CreateOk(string.Empty,Localization.Localize("OPTION_PRESENT_CODE_ERROR_02"),Localization.Localize("DIALOG_BUTTON_002"),()=>{
						GameObject.Destroy( this.gameObject);
					}, true);
					break;
				// Any other error code shows nothing and leaves this dialog open for another try.
				default:
					break;
				}
				// Returning here keeps the success message from showing after an error.
				return;
			}

			MIRORIA.DialogFactory.CreateOk(string.Empty,Localization.Localize("OPTION_PRESENT_CODE_SUCCESS"),Localization.Localize("DIALOG_BUTTON_002"),()=>{
				GameObject.Destroy( this.gameObject);
			}, true);
		});
	}

	private void OnSubmit()
	{
		m_text = SysFontInput.text;
	}
}
