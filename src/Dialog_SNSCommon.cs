/*
 * Invites the player to post to Twitter or Facebook for a bonus item, and carries out the post.
 * InitTwitter or InitFacebook sets up the shared buttons and creates the matching SNS helper on
 * this object. It then looks up the active bonus of type 1 or 2 in the bonus template list and
 * shows that bonus's icon and name. Tapping next either starts a login, whose success event comes
 * back through DidLogin into the same tap path, or opens the Dialog_SNS child. After a successful
 * post request and scene request, the dialog calls the callback and destroys itself.
 */
using UnityEngine;
using System;
using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;

/// <summary>
/// TwitterまたはFacebookへの投稿でボーナスを受け取れることを案内するダイアログ
/// </summary>
public class Dialog_SNSCommon : MCView
{
    public GameObject Dialog_SNS;
	private Action m_didSNS;
	private SNSBase m_loginSNS;
	private MIRORIATwitter	m_twitter;
	private MIRORIAFacebook	m_facebook;

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	public void InitTwitter (Action didSNS = null)
	{
		m_didSNS = didSNS;

		Init ();

		m_twitter = MIRORIATwitter.Create (gameObject);
		m_twitter.DidLoginSuccessEvent += DidLogin;

		Buttons ["NextButton"].target = gameObject;
		Buttons ["NextButton"].functionName = "DidTapTW";

		// data can be null when no bonus is active; SetupItem allows that, and the text formatting
		// below allows it too.
		MIRORIA.ItemData data = GetBonus (1);
		SetupItem (data);

		SysFontLabels ["PGM_NaviTxt"].Text = Localization.Localize("SNS_DIALOG_COMMON_NAVI_TWITTER");
		SysFontLabels ["PGM_TextBody1"].Text = string.Format(Localization.Localize("SNS_DIALOG_COMMON_ITEM_TWITTER"),data == null ? string.Empty : data.NameWithCount);
	}

	public void InitFacebook (Action didSNS = null)
	{
		m_didSNS = didSNS;

		Init ();

		m_facebook = MIRORIAFacebook.Create (gameObject);
		m_facebook.DidLoginSuccessEvent += DidLogin;

		Buttons ["NextButton"].target = gameObject;
		Buttons ["NextButton"].functionName = "DidTapFB";

		MIRORIA.ItemData data = GetBonus (2);
		SetupItem (data);

		SysFontLabels ["PGM_NaviTxt"].Text = Localization.Localize("SNS_DIALOG_COMMON_NAVI_Facebook");
		SysFontLabels ["PGM_TextBody1"].Text = string.Format(Localization.Localize("SNS_DIALOG_COMMON_ITEM_Facebook"),data == null ? string.Empty : data.NameWithCount);
	}

	private void Init ()
	{
		InitInternalButton ();
		InitInternalSprite ();
		InitInternalSysFontLabel ();

		Buttons ["BugReportButton"].target = gameObject;
		Buttons ["BugReportButton"].functionName = "DidTapBugReportButton";

		Buttons ["CloseButton"].target = gameObject;
		Buttons ["CloseButton"].functionName = "DidTapCloseButton";
	}
	
	/// <summary>
	/// The rarity icon is set at once, while the item icon is set only after the atlas bundle
	/// loads; a null item leaves both sprites unchanged.
	/// </summary>
	private void SetupItem (MIRORIA.ItemData data)
	{
		if (data == null) { return; }

		MIRORIAApp.IconAssetManager.Load (
			data.AtlasName,
			(bundle, isError) => {
				if ( isError || null == bundle) { return; }
				if ( this == null ) { return; }	// なんか死亡後に戻ってくる時がある。
				
				var atlas = (bundle as GameObject).GetComponent<UIAtlas>();
				Sprites["ItemIcon"].atlas = atlas;
				Sprites["ItemIcon"].spriteName = data.SpriteName;
			});
		
		Sprites["RarityIcon"].spriteName = data.RaritySpriteName;
	}
	
	/// <summary>
	/// Scans every bonus template and returns an item for the last entry of the given type whose
	/// date window contains the server time, or null if none does. A start_date or end_date of 0
	/// leaves that side open; for example, start 100, end 0 and server time 150 match, while an end
	/// of 120 would skip the entry.
	/// </summary>
	private MIRORIA.ItemData GetBonus (int type)
	{
		MIRORIA.ItemData data = null;

		foreach (var item in MIRORIAApp.ItemTemplateManager.Get<Tm_other_bonus_list>().items) {
			if( item.type != type ) { continue; }
			if( item.start_date != 0 ) {
				if( MCSystem.GetUnixServerTime() < item.start_date ) { continue; }
			}
			if( item.end_date != 0 ) {
				if( MCSystem.GetUnixServerTime() > item.end_date ) { continue; }
			}
			data = new MIRORIA.ItemData(item.gain_item_template_id,item.gain_item_count);
		}

		return data;
	}
	
	private void DidTapTW ()
	{
		DidTap (m_twitter);
	}

	private void DidTapFB ()
	{
		DidTap (m_facebook);
	}

	private void DidTap (SNSBase sns)
	{
		//オフラインならスルー
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}

		// When the account is not logged in, the helper is kept in m_loginSNS so that DidLogin,
		// fired by the login success event, can call DidTap again and reach the posting branch.
		if (!sns.IsLogin) {
			m_loginSNS = sns;
			m_loginSNS.Login ();
		} else {
			// The post dialog's callback sends the typed text, and only a response without an
			// error leads on to Scene_SNS.SceneRequest; only that request's success closes this
			// dialog.
			var obj = MCUIManager.CreateChild(gameObject, Dialog_SNS);
			obj.GetComponent<Dialog_SNS>().Init (
			                                     sns,
			                                     sns.DefaultTweetMessage,
			                                     (msg) => {
				var req = sns.TweetRequest (msg);
				req.Connect ((res) => {
					if (res.IsError) {
						// 失敗
						return;
					}

					// 登録完了
					Scene_SNS.SceneRequest(bSuccess => {
						if (bSuccess == false) { return; }
						DidTapCloseButton();
					});
				});
			});
		}
	}

	private void DidTapTWRemove ()
	{
		DidTapRemove (m_twitter);
	}

	private void DidTapFBRemove ()
	{
		DidTapRemove (m_facebook);
	}

	/// <summary>
	/// Asks for confirmation first; the first button logs the given SNS out and the second does
	/// nothing.
	/// </summary>
	private void DidTapRemove (SNSBase sns)
	{
		DialogFactory.Create2Button (
			Localization.Localize("SNS_DIALOG_REMOVE_TITLE"),
			Localization.Localize("SNS_DIALOG_REMOVE_BODY"),
			Localization.Localize("DIALOG_BUTTON_000"),
			() => {
				sns.Logout (); 
			},
			Localization.Localize("DIALOG_BUTTON_001"),
			() => { },
			true);
	}

	private void DidLogin ()
	{
		DidTap (m_loginSNS);
	}

	private void DidTapBugReportButton ()
	{
		BridaFenWrapper.getInstance().openContact();
	}

	private void DidTapCloseButton ()
	{
		// The caller's callback runs before the object is destroyed, on every close, including the
		// one after a successful post.
		if (m_didSNS != null) { m_didSNS (); }
		Destroy (gameObject);
	}
}
