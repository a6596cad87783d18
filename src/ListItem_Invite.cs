/*
 * Fills an invite-and-rewards panel and binds its buttons. Init reads the bonus and
 * invitation-tier templates and the cached total info, then fills the invite, review and next-tier
 * reward slots. It then creates the Twitter and Facebook helpers, binds each button to a handler
 * by name, and calls UpdateDisp to set button states and counters from the cached info. Icons load
 * asynchronously, so names, counts and rarity sprites appear before each icon atlas is swapped in.
 * The LINE, mail and review actions send a server request first and continue only if it succeeds.
 */
using System;
using System.Linq;
using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;
using UnityEngine;

public class ListItem_Invite : MCView
{
	public GameObject Dialog_SNS;
	public UISysFontInput SysFontInput;
	/// <summary>
	/// Created in Init and passed to the shared invite screen when the Twitter button is tapped;
	/// stays null until Init runs.
	/// </summary>
	private MIRORIATwitter m_twitter;
	private MIRORIAFacebook m_facebook;
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public void Init()
	{
		InitInternalButton();
		InitInternalSprite();
		InitInternalSysFontLabel();
		
		// Fills the invite and review slots from the type 0 and type 3 bonuses; when no entry is
		// active, GetBonus returns null and SetupItem leaves that slot as it was.
		SetupItem(
			GetBonus(0),
			SysFontLabels["PGM_ItemNameInvite"],
			SysFontLabels["PGM_ItemNumInvite"],
			Sprites["ItemIconInvite"],
			Sprites["RarityIconInvite"]
		);
		SetupItem(
			GetBonus(3),
			SysFontLabels["PGM_ItemNameReview"],
			SysFontLabels["PGM_ItemNumReview"],
			Sprites["ItemIconReview"],
			Sprites["RarityIconReview"]
		);
		
		RocTotalInfo info = NetCache.SharedInstance.Get(ServerClassCode.RocTotalInfo) as RocTotalInfo;
		Tm_invitation_bonus_list_list resultData = null;
		var tbl = MIRORIAApp.ItemTemplateManager.Get<Tm_invitation_bonus_list>();
		var arr = tbl.items;
		// Sorts the template's own array in place by count, descending, so the loop below walks
		// from the highest tier down and the shared table keeps this order afterwards.
		Array.Sort(arr, (a, b)=>(b.count - a.count));
		// Keeps the smallest tier not yet reached; e.g. counts 10, 5, 1 with 4 invites gives 5.
		// If every tier is reached, the top tier is kept, and an empty table leaves resultData
		// null.
		foreach (var item in arr)
		{
			if (resultData != null && item.count <= info.InvitationCount)
			{
				break;
			}
			resultData = item;
		}
		
		if (resultData != null)
		{
			// Only one reward kind is shown per tier, checked in this order: money, plain item,
			// then present item; a tier with all three at zero leaves the next slot untouched but
			// still sets the remaining-count text.
			if (resultData.money != 0)
			{
				// Money is shown as an item built from a fixed template id, with the money amount
				// as its count.
				ItemData nextData = new ItemData(15728640, resultData.money);
				SetupItem(
					nextData,
					SysFontLabels["PGM_ItemNameNext"],
					SysFontLabels["PGM_ItemNumNext"],
					Sprites["ItemIconNext"],
					Sprites["RarityIconNext"]
				);
			}
			else if (resultData.item_template_id != 0)
			{
				ItemData nextData = new ItemData(resultData.item_template_id, resultData.item_count);
				
				SetupItem(
					nextData,
					SysFontLabels["PGM_ItemNameNext"],
					SysFontLabels["PGM_ItemNumNext"],
					Sprites["ItemIconNext"],
					Sprites["RarityIconNext"]
				);
			}
			else if (resultData.present_item_template_id != 0)
			{
				// The present id is masked with a fixed constant, and one masked value sends the
				// tier to SetupUnit instead of the item path.
				long type = resultData.present_item_template_id & 4294901760L;
				if (type == 1048576L)
				{
					//　ユニット
					SetupUnit(resultData);
				}
				else
				{
					// アイテムとして
					ItemData nextData = new ItemData(resultData.present_item_template_id, resultData.present_item_count);
					SetupItem(
						nextData,
						SysFontLabels["PGM_ItemNameNext"],
						SysFontLabels["PGM_ItemNumNext"],
						Sprites["ItemIconNext"],
						Sprites["RarityIconNext"]
					);
				}
			}
			// Shows at least 1 even after the top tier is passed: with tiers 10, 5, 1 and 12
			// invites the kept tier is 10, and 10 - 12 = -2 is raised to 1.
			SysFontLabels["PGM_NextInviteCount"].Text = string.Format("もう{0}人招待でもらえる！", Math.Max(resultData.count - info.InvitationCount, 1));
		}
		
		// Both helpers are attached to this panel's GameObject, and their login events go to
		// DidLogin.
		m_twitter = MIRORIATwitter.Create(this.gameObject);
		m_twitter.DidLoginSuccessEvent += this.DidLogin;
		
		m_facebook = MIRORIAFacebook.Create(this.gameObject);
		m_facebook.DidLoginSuccessEvent += this.DidLogin;
		
		// Each button calls its handler by method-name string on this GameObject, so renaming a
		// DidTap method also means updating the matching string here.
		Buttons["TwitterButton"].target = this.gameObject;
		Buttons["TwitterButton"].functionName = "DidTapTW";
		
		Buttons["FacebookButton"].target = this.gameObject;
		Buttons["FacebookButton"].functionName = "DidTapFB";
		
		Buttons["LINEButton"].target = this.gameObject;
		Buttons["LINEButton"].functionName = "DidTapLine";
		
		Buttons["MailButton"].target = this.gameObject;
		Buttons["MailButton"].functionName = "DidTapMail";
		
		// The same invite code is later copied to the clipboard and formatted into the LINE and
		// mail texts.
		SysFontLabels["PGM_InviteCode"].Text = MIRORIA.PlayerData.InviteCode;
		Buttons["InviteCopyButton"].target = this.gameObject;
		Buttons["InviteCopyButton"].functionName = "DidTapInviteCopyButton";
		
		Buttons["RegisterButton"].target = this.gameObject;
		Buttons["RegisterButton"].functionName = "DidTapRegisterButton";
		
		Buttons["ReviewButton"].target = this.gameObject;
		Buttons["ReviewButton"].functionName = "DidTapReviewButton";
		
		Buttons["RewardButton"].target = this.gameObject;
		Buttons["RewardButton"].functionName = "DidTapRewardButton";
		
		Buttons["InviteDataButton"].target = this.gameObject;
		Buttons["InviteDataButton"].functionName = "DidTapInviteDataButton";
		
		// Runs last and reads the cached system info to toggle the register and review buttons and
		// the acquired icons.
		UpdateDisp();
	}
	/// <summary>
	/// Unit version of SetupItem for the next-tier slot: the name comes from the unit data, the
	/// count text is cleared, the rarity sprite is set at once, and the fixed avt sprite is applied
	/// once the unit's atlas loads.
	/// </summary>
	public void SetupUnit(Tm_invitation_bonus_list_list info)
	{
		OwnUnitData itemData = new OwnUnitData(info);
		SysFontLabels["PGM_ItemNameNext"].Text = itemData.LooksName;
		SysFontLabels["PGM_ItemNumNext"].Text = String.Empty;
		MIRORIAApp.UnitAssetManager.Load(itemData.AtlasName, (bundle, isError)=>{
			if(isError || bundle == null){ return; }
			// Unity's overloaded null check is true once this component has been destroyed, so a
			// late asset callback does nothing after the panel closes.
			if(this == null){ return; }
			var atlasPrefab = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["ItemIconNext"].atlas = atlasPrefab;
			Sprites["ItemIconNext"].spriteName = "avt";
		});
		Sprites["RarityIconNext"].spriteName = itemData.RaritySpriteName;
	}
	
	/// <summary>
	/// A null item leaves all four widgets unchanged; otherwise the name, count and rarity are set
	/// at once and the icon is set when its atlas bundle loads.
	/// </summary>
	private void SetupItem(ItemData data, UISysFontLabel name, UISysFontLabel count, UISprite icon, UISprite rarity)
	{
		if(data == null)
		{
			return;
		}
		
		name.Text = data.Name;
		count.Text = data.CountName;
		
		MIRORIAApp.IconAssetManager.Load(data.AtlasName, (bundle, isError)=>{
			if(isError || bundle == null){ return; }
			if(this == null){ return; }
			var atlasPrefab = (bundle as GameObject).GetComponent<UIAtlas>();
			icon.atlas = atlasPrefab;
			icon.spriteName = data.SpriteName;
		});
		rarity.spriteName = data.RaritySpriteName;
	}
	
	/// <summary>
	/// Scans every other-bonus entry of the given type and keeps the last one active at server
	/// time; a zero start or end date leaves that side unbounded. An entry whose end date has
	/// already passed is skipped, and null is returned when no entry matches.
	/// </summary>
	private ItemData GetBonus(int type)
	{
		ItemData result = null;
		
		foreach(Tm_other_bonus_list_list item in MIRORIAApp.ItemTemplateManager.Get<Tm_other_bonus_list>().items)
		{
			if(item.type != type)
			{
				continue;
			}
			
			if(item.start_date != 0)
			{
				if(MCSystem.GetUnixServerTime() < item.start_date)
				{
					continue;
				}
			}
			
			if(item.end_date != 0)
			{
				if(MCSystem.GetUnixServerTime() > item.end_date)
				{
					continue;
				}
			}
			
			result = new ItemData(item.gain_item_template_id, item.gain_item_count);
		}
		
		return result;
	}
	
	private void UpdateDisp()
	{
		RocTotalInfo info = NetCache.SharedInstance.Get(ServerClassCode.RocTotalInfo) as RocTotalInfo;
		RocSystemInfo system = NetCache.SharedInstance.Get(ServerClassCode.RocSystemInfo) as RocSystemInfo;
		
		// Registering an inviter is possible only while no inviter id is stored; UpdateColor
		// refreshes the button's look to match its enabled state.
		Buttons["RegisterButton"].GetComponent<UIButton>().isEnabled = (system.InvitePlayerId == 0);
		Buttons["RegisterButton"].GetComponent<UIButton>().UpdateColor(Buttons["RegisterButton"].GetComponent<UIButton>().isEnabled, true);
		
		// A nonzero review flag disables the review button and shows its acquired icon.
		if(system.Review != 0)
		{
			Buttons["ReviewButton"].GetComponent<UIButton>().isEnabled = false;
			Buttons["ReviewButton"].GetComponent<UIButton>().UpdateColor(Buttons["ReviewButton"].GetComponent<UIButton>().isEnabled, true);
			
			Sprites["PGM_AcquiredIcon"].gameObject.SetActive(true);
		}
		else
		{
			Sprites["PGM_AcquiredIcon"].gameObject.SetActive(false);
		}
		
		if(system.InvitePlayerId != 0)
		{
			Sprites["PGM_AcquiredIconInvite"].gameObject.SetActive(true);
		}
		else
		{
			Sprites["PGM_AcquiredIconInvite"].gameObject.SetActive(false);
		}
		// Caps the displayed count at 99, so 150 invites show as 99人.
		SysFontLabels["PGM_Invite2"].Text = string.Format("{0}人", info.InvitationCount > 99 ? 99 : info.InvitationCount);
	}
	
	private void DidTapTW()
	{
		DidTap(m_twitter);
	}
	
	private void DidTapFB()
	{
		DidTap(m_facebook);
	}
	
	// ライン招待
	private void DidTapLine()
	{
		// The server request goes first, and LINE opens with the invite code only if the request
		// succeeds.
		var req = NetCommand.REQ_API_SNS_WRITE_LINE.ToRequest() as ReqApiSnsWriteLine;
		req.Connect((res)=>{
			if(res.IsError)
			{
				return;
			}
			Line.SendText(string.Format(Localization.Localize("SNS_DEFUALT_INVITE_LINE_Android"), MIRORIA.PlayerData.InviteCode));
		});
	}
	
	// メール招待
	private void DidTapMail()
	{
		var req = NetCommand.REQ_API_SNS_SEND_MAIL.ToRequest() as ReqApiSnsSendMail;
		req.Connect((res)=>{
			if(res.IsError)
			{
				return;
			}
			// Opens the mail dialog with an empty recipient and the invite code formatted into the
			// localized body.
			MailClient.showPopUpMailDialog(string.Empty, string.Format(Localization.Localize("SNS_DEFUALT_INVITE_E_MAIL_BODY_Android"), MIRORIA.PlayerData.InviteCode), Localization.Localize("SNS_DEFUALT_INVITE_E_MAIL_TITLE_Android"), null);
		});
	}
	
	private void DidTapRegisterButton()
	{
		Scene_Invite.SharedInstance.ScreenCodeInput();
	}
	
	private void DidTap(SNSBase sns)
	{
		// Posting to Twitter or Facebook is handed to the invite screen's shared instance,
		// together with the helper created in Init.
		Screen_Invite.SharedInstance.DidTap(sns);
	}
	
	private void DidTapInviteDataButton()
	{
		Screen_WebView.Open(MIRORIAApp.VersionManager.GetCdnServer() + "/site/webview/invite_help_detail.php", null);
	}
	
	private void DidTapCloseButton()
	{
		SceneManager.SharedInstance.GoToScene("Scene_Option", null, false);
	}
	
	private void DidLogin()
	{
		
	}
	
	#region 招待コードシステム
	private void DidTapInviteCopyButton()
	{
		// Copies the code to the clipboard and confirms with a dialog whose button does nothing
		// more.
		PasteBoardPlugin.Set(MIRORIA.PlayerData.InviteCode);
		DialogFactory.CreateOk(string.Empty, Localization.Localize("OPTION_INVITE_CODE_COPY"), Localization.Localize("DIALOG_BUTTON_002"), ()=>{ return; }, true);
	}
	
	private void DidTapReviewButton()
	{
		DialogFactory.Create2Button(
		                Localization.Localize("OPTION_DIALOG_APP_REVIEW_TITLE"),
		                Localization.Localize("OPTION_DIALOG_APP_REVIEW_ANDROID"),
		                Localization.Localize("DIALOG_BUTTON_000"),
		                ()=>
		                {
			var req = NetCommand.REQ_API_SNS_WRITE_REVIEW.ToRequest() as ReqApiSnsWriteReview;
			// Input stays blocked until the server answers, whether with success or an error.
			UICamera.allowInput = false;
			req.Connect((res)=>{
				UICamera.allowInput = true;
				if(res.IsError)
				{
					return;
				}
				Application.OpenURL(Localization.Localize("URL_APPLICATION_REVIEW_ANDROID"));
				// Refetches the player system and total info, then rebuilds the SNS screen whether
				// or not the refetch succeeded.
				Scene_Invite.SceneRequest((bSuccess)=>{
					Scene_Invite.SharedInstance.ScreenSNS();
				});
			});
		},
		                Localization.Localize("DIALOG_BUTTON_001"),
		                ()=>
		                {
		},
		                true
		);
	}
	
	private void DidTapRewardButton()
	{
		Screen_WebView.Open(MIRORIAApp.VersionManager.GetCdnServer() + "/site/webview/invite_reward_list.php", null);
	}
	#endregion
}
