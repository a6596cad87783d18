using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// Entry of the invite code of the player who invited this one. The code is the inviter's player
/// id in the form PlayerData.PlayerIDToInviteID writes it; the bonus request sends the id back.
/// </summary>
public class Screen_CodeInput : MCView
{
	public UISysFontInput SysFontInput;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init()
	{
		InitInternalButton();

		SysFontInput.text = string.Empty;

		Buttons["Button1"].target = gameObject;
		Buttons["Button1"].functionName = "DidTapRegister";
		Buttons["CloseButton"].target = gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		AnimationFade.SharedInstance.In();
	}

	private void DidTapRegister()
	{
		string code = SysFontInput.text;
		// Only eight hex digits can be a code; anything else is refused before a request is sent.
		if (!PlayerData.IsInviteCodeCheck(code)) {
			DialogFactory.CreateOk(string.Empty, Localization.Localize("OPTION_INVITE_CODE_ERROR"), Localization.Localize("DIALOG_BUTTON_002"), () => {}, true);
			return;
		}

		var req = NetCommand.REQ_API_INVITE_BONUS_GAIN.ToRequest() as ReqApiInviteBonusGain;
		req.target_player_id = PlayerData.InviteIDToPlayerID(code);

		// Input stays blocked until the answer, so the code cannot be sent twice.
		UICamera.allowInput = false;
		req.Connect((res) => {
			UICamera.allowInput = true;
			if (res.IsError) {
				return;
			}
			// The invite screen is rebuilt from fresh player data, which now holds the inviter.
			DialogFactory.CreateOk(string.Empty, Localization.Localize("OPTION_INVITE_CODE_SUCCESS"), Localization.Localize("DIALOG_BUTTON_002"), () => {
				Scene_Invite.SceneRequest((bSuccess) => {
					Scene_Invite.SharedInstance.ScreenSNS();
				});
			}, true);
		});
	}

	private void DidTapCloseButton()
	{
		Scene_Invite.SharedInstance.ScreenSNS();
	}
}
