/*
 * Builds the option menu. It shows the app version and invite code, then adds one button per menu
 * entry to a grid, each wired by method name to a handler on this object. The PlayerData hide
 * flags, checked once in Init, decide which optional entries appear, and the grid is repositioned
 * after all entries are added. Handlers open a web page or URL, call the platform wrapper, switch
 * scenes, or pass the request to the Screen_OptionTop and Scene_Option singletons. Scene switches
 * first ask the target scene to prepare and block input until it answers.
 */
using UnityEngine;

public class ListItem_OptionTop : MCView {
	public GameObject ListItem_OptionTopButton;
	public UIGrid UIGridRoot ;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init()
	{
		InitInternalButton();
		InitInternalSysFontLabel();

		// TITLE_000 is a format string that receives the current version string.
		SysFontLabels["PGM_AppVer"].Text = string.Format( Localization.Localize("TITLE_000"),MIRORIAApp.VersionManager.CurrentVersionString);
		SysFontLabels["Label_code"].Text = MIRORIA.PlayerData.InviteCode;

		Buttons["InviteCopyButton"].target = this.gameObject;
		Buttons["InviteCopyButton"].functionName = "DidTapInviteCopyButton";

		// Buttons appear in the grid in the order they are added here.
		AddButton(Localization.Localize("OPTION_BUTTON_PICTURE_BOOK"),"DidTapPictureBookButton");
		AddButton(Localization.Localize("OPTION_BUTTON_SETUP"),"DidTapSetupButton");
		AddButton(Localization.Localize("OPTION_BUTTON_LICENSE"),"DidTapLicenseButton");
		if( MIRORIA.PlayerData.IsHideSNS() == false)
		{
			AddButton(Localization.Localize("OPTION_BUTTON_SNS"),"DidTapSNSButton");
		}

		if( MIRORIA.PlayerData.IsHidePresentCode() == false)
		{
			AddButton(Localization.Localize("OPTION_BUTTON_PRESENT_CODE"),"DidTapPresentCodeButton");
		}

		if( MIRORIA.PlayerData.IsHideInvite() == false)
		{
			AddButton(Localization.Localize("OPTION_BUTTON_INVITE_CODE"),"DidTapInviteCodeButton");
		}
		AddButton(Localization.Localize("OPTION_BUTTON_GOTO_TITLE"),"DidTapGoToTitleButton");
		AddButton(Localization.Localize("OPTION_BUTTON_INQUIRY"),"DidTapInquiryButton");
		AddButton(Localization.Localize("OPTION_BUTTON_PPOLICY"),"DidTapPPolicyButton");
		if( MIRORIA.PlayerData.IsHideCross() == false)
		{
			AddButton(Localization.Localize("OPTION_BUTTON_CROSS"),"DidTapAppReviewButton");
		}
		// Set after every AddButton so the grid lays out the full list once.
		this.UIGridRoot.repositionNow = true;

		// The copy button is hidden by the same flag that drops the invite entry.
		if( MIRORIA.PlayerData.IsHideInvite() == true)
		{
			Buttons["InviteCopyButton"].gameObject.SetActive(false);
		}
	}

	private void AddButton( string buttonName, string functionName)
	{
		// Each button is a fresh copy of the template under the grid. An MCSimpleView is added to
		// it to collect its buttons and labels by name.
		MCSimpleView child = MCUIManager.CreateChild( this.UIGridRoot.gameObject, this.ListItem_OptionTopButton).gameObject.AddComponent<MCSimpleView>();	
		child.InitButton();
		child.InitSysFontLabel();
		child.SysFontLabels["PGM_LabelName"].Text = buttonName;
		// The key is the clone's own name, so the template's root must carry the button and keep
		// its default instantiated name.
		child.Buttons["ListItem_OptionTopButton(Clone)"].target = this.gameObject;
		// The handler is invoked by name on this object, so functionName must match a method here
		// exactly.
		child.Buttons["ListItem_OptionTopButton(Clone)"].functionName = functionName;
	}

	private void DidTapPictureBookButton()
	{
		// Input stays blocked until SceneRequest calls back; on failure input is restored and the
		// current scene stays.
		UICamera.allowInput = false;
		Scene_PictureBook.SceneRequest( (bool bSuccess)=>{
			UICamera.allowInput = true;
			if( !bSuccess)
			{
				return;
			}
			SceneManager.SharedInstance.GoToScene("Scene_PictureBook");
		});
	}

	private void DidTapNewsButton()
	{
		// Web view pages are built from the CDN server base plus a fixed path.
		Screen_WebView.Open( MIRORIAApp.VersionManager.GetCdnServer()+"/site/webview/index.php");
	}

	private void DidTapHelpButton()
	{
		Screen_WebView.Open( MIRORIAApp.VersionManager.GetCdnServer()+"/site/webview/help_top.php");
	}

	private void DidTapLicenseButton()
	{
		Screen_WebView.Open( MIRORIAApp.VersionManager.GetCdnServer()+"/site/webview/license_top.php");
	}

	private void DidTapPresentCodeButton()
	{
		// Relies on Screen_OptionTop.SharedInstance having been set by its Awake.
		Screen_OptionTop.SharedInstance.OpenDialogPresentCode();
	}

	private void DidTapSNSButton()
	{
		UICamera.allowInput = false;
		Scene_SNS.SceneRequest( (bool bSuccess)=>{
			UICamera.allowInput = true;
			if( !bSuccess)
			{
				return;
			}
			SceneManager.SharedInstance.GoToScene("Scene_SNS");
		});
	}

	private void DidTapInviteCodeButton()
	{
		UICamera.allowInput = false;
		Scene_Invite.SceneRequest( (bool bSuccess)=>{
			UICamera.allowInput = true;
			if( !bSuccess)
			{
				return;
			}
			SceneManager.SharedInstance.GoToScene("Scene_Invite");
		});
	}

	private void DidTapInviteCopyButton()
	{
		// Copies the invite code to the clipboard, then confirms with an OK dialog whose callback
		// does nothing.
		PasteBoardPlugin.Set(MIRORIA.PlayerData.InviteCode);

		MIRORIA.DialogFactory.CreateOk(string.Empty,Localization.Localize("OPTION_INVITE_CODE_COPY"),Localization.Localize("DIALOG_BUTTON_002"),()=>{
		}, true);		
	}

	private void DidTapSetupButton()
	{
		Scene_Option.SharedInstance.ScreenOptionSetup();
	}

	private void DidTapMobageButton()
	{
		BridaFenWrapper.getInstance().openPortal();
	}

	private void DidTapInquiryButton()
	{
		BridaFenWrapper.getInstance().openContact();
	}

	private void DidTapAppReviewButton()
	{
		BridaFenWrapper.getInstance().showAdOfferwallC();
	}

	private void DidTapPPolicyButton()
	{
		// The privacy policy URL comes from localization, so it can differ by language.
		Application.OpenURL(Localization.Localize("URL_PRIVACY_POLICY"));
	}

	private void DidTapGoToTitleButton()
	{
		SceneManager.SharedInstance.GoToScene("Scene_Title");
	}
}
