/*
 * Dialog that takes a present code for one event and sends an event entry request for it. Init
 * stores the event id and routes Button1 and the close button. OnSubmit copies the input field's
 * text into m_text, and DidTapSelect sends the request only once that text is non-empty. Success
 * and each listed error end in an OK message whose button destroys the dialog.
 */
using UnityEngine;
using MIRORIA.Net;

public class Dialog_EventPresentCode : MCView {

	public UISysFontInput SysFontInput = null;
	/// <summary>
	/// Null until OnSubmit runs, so taps on the select button do nothing before text has been
	/// submitted.
	/// </summary>
	private string m_text;
	private int m_eventID;
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public void Init(int eventID)
	{
		m_eventID = eventID;
		InitInternalButton ();
		Buttons["Button1"].target = gameObject;
		Buttons["Button1"].functionName = "DidTapSelect";
		Buttons["CloseButton"].target = gameObject;
		Buttons["CloseButton"].functionName = "DidTapClose";
	}
	
	/// <summary>
	/// ダイアログを破棄する
	/// </summary>
	public void DidTapClose()
	{
		Destroy( gameObject );
	}

	public void DidTapSelect()
	{
		if( m_text == null || m_text.Length <= 0 ){
			return;
		}
		MIRORIA.Net.ReqApiEventEntry req = MIRORIA.Net.NetCommand.REQ_API_EVENT_ENTRY.ToRequest() as MIRORIA.Net.ReqApiEventEntry;
		req.event_id = m_eventID;
		// Touch input is blocked while the request is in flight and restored first thing in the
		// callback, for both error and success.
		UICamera.allowInput = false;
		req.Connect( delegate( MIRORIA.Net.NetResponse res ){
			UICamera.allowInput = true;
			if( res.IsError ){
				// Each of the six present-code error codes maps to its own localized message; an
				// error code not listed here shows nothing and leaves the dialog open.
				switch( res.ResultCode ){
                case MIRORIA.Net.ServerResultCode.ERR_GET_PRESENT_CODE_INSERT:
						MIRORIA.DialogFactory.CreateOk (string.Empty, Localization.Localize ("OPTION_PRESENT_CODE_ERROR_INSERT"), Localization.Localize ("DIALOG_BUTTON_002"), () => {
							Destroy( this.gameObject );
						}, true);
						break;
                    case MIRORIA.Net.ServerResultCode.ERR_GET_PRESENT_CODE_GET:
						MIRORIA.DialogFactory.CreateOk (string.Empty, Localization.Localize ("OPTION_PRESENT_CODE_ERROR_GET"), Localization.Localize ("DIALOG_BUTTON_002"), () => {
							Destroy( this.gameObject );
						}, true);
						break;
                    case MIRORIA.Net.ServerResultCode.ERR_GET_PRESENT_CODE_UPDATE:
						MIRORIA.DialogFactory.CreateOk (string.Empty, Localization.Localize ("OPTION_PRESENT_CODE_ERROR_UPDATE"), Localization.Localize ("DIALOG_BUTTON_002"), () => {
							Destroy( this.gameObject );
						}, true);
						break;
                    case MIRORIA.Net.ServerResultCode.ERR_GET_PRESENT_CODE_00:
						MIRORIA.DialogFactory.CreateOk (string.Empty, Localization.Localize ("OPTION_PRESENT_CODE_ERROR_00"), Localization.Localize ("DIALOG_BUTTON_002"), () => {
							Destroy( this.gameObject );
						}, true);
						break;
                    case MIRORIA.Net.ServerResultCode.ERR_GET_PRESENT_CODE_01:
						MIRORIA.DialogFactory.CreateOk (string.Empty, Localization.Localize ("OPTION_PRESENT_CODE_ERROR_01"), Localization.Localize ("DIALOG_BUTTON_002"), () => {
							Destroy( this.gameObject );
						}, true);
						break;
                    case MIRORIA.Net.ServerResultCode.ERR_GET_PRESENT_CODE_02:
						MIRORIA.DialogFactory.CreateOk (string.Empty, Localization.Localize ("OPTION_PRESENT_CODE_ERROR_02"), Localization.Localize ("DIALOG_BUTTON_002"), () => {
							Destroy( this.gameObject );
						}, true);
						break;
				}
				return;
			}

			MIRORIA.DialogFactory.CreateOk (string.Empty, Localization.Localize ("EVENT_PRESENT_CODE_SUCCESS"), Localization.Localize ("DIALOG_BUTTON_002"), () => {
				Destroy( this.gameObject );
			}, true);

		} );
	}

	/// <summary>
	/// Copies the input text into m_text, the value DidTapSelect checks.
	/// </summary>
	private void OnSubmit(){
		m_text = SysFontInput.text;
	}
}
