/*
 * Invites the player to write an app review for the active type 3 bonus item. Init wires the next,
 * bug report and close buttons, then picks the bonus and shows its icon, rarity and name. Tapping
 * next blocks UI input while a review request runs. On success it opens the review URL taken from
 * localization and closes the dialog; on error the dialog stays open.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

public class Dialog_SNSReview : MCView
{
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	public void Init ()
	{
		InitInternalButton ();
		InitInternalSprite ();
		InitInternalSysFontLabel ();

		Buttons ["NextButton"].target = gameObject;
		Buttons ["NextButton"].functionName = "DidTapNext";

		Buttons ["BugReportButton"].target = gameObject;
		Buttons ["BugReportButton"].functionName = "DidTapBugReportButton";

		Buttons ["CloseButton"].target = gameObject;
		Buttons ["CloseButton"].functionName = "DidTapCloseButton";

		// Bonus type 3 is the review bonus; as with the SNS dialogs, when none is active data is
		// null and the item text below allows that.
		MIRORIA.ItemData data = GetBonus (3);
		SetupItem (data);

		SysFontLabels ["PGM_NaviTxt"].Text = Localization.Localize("SNS_DIALOG_COMMON_NAVI_REVIEW");
		SysFontLabels ["PGM_TextBody1"].Text = string.Format(Localization.Localize("SNS_DIALOG_COMMON_ITEM_REVIEW"),data == null ? string.Empty : data.NameWithCount);
	}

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
	/// Uses the same lookup as the SNS dialog: the last entry of the type whose start and end
	/// window holds the server time wins, 0 means no bound on that side, and null is returned when
	/// none match.
	/// </summary>
	private MIRORIA.ItemData GetBonus (int type)
	{
		MIRORIA.ItemData data = null;
		
		foreach (var item in MIRORIAApp.ItemTemplateManager.Get<Tm_other_bonus_list>().items) {
			if( item.type != type ) { continue; }
			if( item.start_date != 0 ) {
				if( ElbeRix.Unity.MCSystem.GetUnixServerTime() < item.start_date ) { continue; }
			}
			if( item.end_date != 0 ) {
				if( ElbeRix.Unity.MCSystem.GetUnixServerTime() > item.end_date ) { continue; }
			}
			data = new MIRORIA.ItemData(item.gain_item_template_id,item.gain_item_count);
		}
		
		return data;
	}
	
	private void DidTapNext ()
	{
		var req = NetCommand.REQ_API_SNS_WRITE_REVIEW.ToRequest () as ReqApiSnsWriteReview;

		// Input is turned back on before the error check, so a failed request leaves the dialog
		// usable.
		UICamera.allowInput = false;
		req.Connect ((res) => {
			UICamera.allowInput = true;
			if (res.IsError) { return; }
			
			Application.OpenURL (Localization.Localize("URL_APPLICATION_REVIEW_ANDROID"));
			DidTapCloseButton ();
		});
	}

	private void DidTapBugReportButton ()
	{
		BridaFenWrapper.getInstance().openContact();
	}

	private void DidTapCloseButton ()
	{
		Destroy (gameObject);
	}
}
