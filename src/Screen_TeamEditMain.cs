/*
 * Builds the edit screen for one team and applies the player's changes to it. Init loads the
 * team's info and slot array, shows a header item, and adds one list row per slot: a placeholder
 * for an empty slot, or a unit row with a two-button submenu. Taps on rows and submenu buttons
 * call Scene_TeamEdit to open unit detail or unit selection, or change the units' team fields and
 * rebuild this screen through OpenTeamEditMain. OK sends the slots to the server in a
 * ReqApiTeamCheng request, and Close can throw away pending edits with ResetTeam. The recommend
 * callback only sets flags (bRedisp, m_errorType), which Update handles on a later frame.
 */
using UnityEngine;
using System.Collections.Generic;
using MIRORIA.Net;

public class Screen_TeamEditMain : MCView
{
	//============================================================
	// publicメンバ
	//============================================================
	public GameObject ListItem_UnitList;
	public GameObject ListItem_UnitListSubMenu;
	public GameObject ListItem_UnitList_NoUnit;
	public GameObject Dialog_TeamNameChange;
	public GameObject Dialog_SortList;
	public GameObject[] ListItem_TeamSelect;
	public GameObject ListItem_TeamChange1;
	public GameObject ListItem_TeamSelect_NoTeam;
	public UIList UIListRoot;
	/// <summary>
	/// Parent object for the header item that Init creates: either the no-team item or the team
	/// summary.
	/// </summary>
	public GameObject BaseTeamAnchor;
	//============================================================
	// staticメンバ
	//============================================================
	public static Screen_TeamEditMain SharedInstance;
	//============================================================
	// 定数
	//============================================================
	private enum ErrorType {
		NONE,
		/// <summary>
		/// Set when the recommendation callback gets a null member array. Update then shows
		/// TEAM_EDIT_ERROR_NOBODY once and sets the value back to NONE.
		/// </summary>
		NOBODY,
	}
	//============================================================
	// privateメンバ
	//============================================================
	private ErrorType m_errorType = ErrorType.NONE;
	/// <summary>
	/// Set by the recommendation callback. When it is set, Update calls OpenTeamEditMain so the
	/// screen is rebuilt from the new assignments.
	/// </summary>
	private bool bRedisp = false;
	private int m_teamNumber = 0;
	/// <summary>
	/// Slot array from GetTeamUnitList, where null means an empty slot. Index 0 is the leader slot,
	/// and DidTapOkButton reads indices 0 to 4, so the array must hold at least five entries.
	/// </summary>
	private MIRORIA.OwnUnitData[] m_teamUnitList;
	private MIRORIA.TeamEditData m_teamEditData;
	private MIRORIA.TeamInfo m_teamInfo;

	//============================================================
	// override
	//============================================================
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}
	// Awake
	void Awake ()
	{		
		// The newest instance replaces the static reference, and the component held by the old
		// reference is destroyed.
		if (SharedInstance != null) {
			Destroy (SharedInstance);
		}
		SharedInstance = this;
	}

	//============================================================
	// publicメソッド
	//============================================================
	public void Init (int teamNumber, System.Action<int> didTap = null, System.Action didEnd = null)
	{
		this.m_teamNumber = teamNumber;
		this.m_teamInfo = MIRORIA.TeamList.Get (this.m_teamNumber);
		// Must be loaded before the TeamEditData on the next line is built, because that object is
		// built from this array.
		this.m_teamUnitList = MIRORIA.UnitList.GetTeamUnitList (this.m_teamNumber);
		this.m_teamEditData = new MIRORIA.TeamEditData (this.m_teamNumber, this.m_teamUnitList);
		
		InitInternalButton ();
		
		// 編集パーティ
		if (this.m_teamUnitList [0] == null) {
			ListItem_TeamSelect_NoTeam item = MCUIManager.CreateChild (BaseTeamAnchor, this.ListItem_TeamSelect_NoTeam).GetComponent<ListItem_TeamSelect_NoTeam> ();
			item.Init (this.m_teamNumber);
		} else {
			ListItem_TeamChange1 item = MCUIManager.CreateChild (BaseTeamAnchor, this.ListItem_TeamChange1).GetComponent<ListItem_TeamChange1> ();
			item.Init (this.m_teamEditData);
		}
		// パーティリスト
		MIRORIA.OwnUnitData leader = MIRORIA.UnitList.GetTeamLeaderUnit (teamNumber);
		for (int index = 0; index < this.m_teamUnitList.Length; index++) {
			var data = this.m_teamUnitList [index];
			if (data == null) {
				// 空
				var item = this.UIListRoot.CreateItem (this.ListItem_UnitList_NoUnit).GetComponent<ListItem_UnitList_NoUnit> ();
				// Empty slot 0 gets the TEAM_EDIT_COLLECTION_000 text, and the other empty slots
				// get TEAM_EDIT_COLLECTION_001.
				if (index == 0) {
					item.Init (Localization.Localize ("TEAM_EDIT_COLLECTION_000"), index);
				} else {
					item.Init (Localization.Localize ("TEAM_EDIT_COLLECTION_001"), index);
				}
				item.DidTapEvent += this.DidTapUnitList_NoUnit;
			} else {
				var item = this.UIListRoot.CreateItem (this.ListItem_UnitList).GetComponent<ListItem_UnitList> ();
				item.Init (data, MIRORIA.UnitListDispMode.Rank, index);
				// The row shows a 1-based position, so slot 0 shows 1 and slot 4 shows 5.
				item.SetTeamIndex (index + 1);
				item.SetPersonBonusColor (leader);
				item.DidTapIcon += this.DidTapUnitList;
				// サブメニュー
				ListItem_UnitListSubMenu sub = item.AddSubMenu (this.ListItem_UnitListSubMenu, 
					Localization.Localize ("TEAM_EDIT_SUB_MENU_BUTTON_1"), 
					Localization.Localize ("TEAM_EDIT_SUB_MENU_BUTTON_2"), 
					string.Empty);
				// Button 1 reopens unit selection to swap this unit, and button 2 removes the unit
				// from the team.
				sub.DidTapEventButton1 += this.DidTapEventButton1;
				sub.DidTapEventButton2 += this.DidTapEventButton2;
			}
		}
		this.UIListRoot.Reposition (true, true);
		
		// ボタン
		Buttons ["OKButton"].target = this.gameObject;
		Buttons ["OKButton"].functionName = "DidTapOkButton";
		Buttons ["CloseButton"].target = this.gameObject;
		Buttons ["CloseButton"].functionName = "DidTapCloseButton";
		Buttons ["BreakButton"].target = this.gameObject;
		Buttons ["BreakButton"].functionName = "DidTapBreakButton";
		Buttons ["RecommendButton"].target = this.gameObject;
		Buttons ["RecommendButton"].functionName = "DidTapRecommendButton";
		
		// 変更が一つもなければ[OKボタン]を押せない
		if (!MIRORIA.UnitList.IsChangeTeam ()) {
			Buttons ["OKButton"].gameObject.GetComponent<UIButton> ().isEnabled = false;
			Buttons ["OKButton"].gameObject.GetComponent<UIButton> ().UpdateColor (false, false);
		}
		
		// シーン開始
		AnimationFade.SharedInstance.In (() => {
		});
		
		TutorialController.UpdatePoint (TutorialController.Point.TeamEditMain, this.gameObject);
	}
	// リストアイテム_ユニット_タップイベント
	public void DidTapUnitList (ListItem_UnitList item)
	{
		Scene_TeamEdit.SharedInstance.OpenUnitDetail (item.UnitData);
	}
	// リストアイテム_ユニット_タップイベント
	public void DidTapUnitList_NoUnit (ListItem_UnitList_NoUnit item)
	{
		// When Info.State is 2 or 3, the edit is refused with the TEAM_EDIT_ERROR_PIONEER dialog.
		// Most handlers here use the same check.
		if (this.m_teamInfo != null && (this.m_teamInfo.Info.State == 2 || this.m_teamInfo.Info.State == 3)) {
			MIRORIA.DialogFactory.CreateOk (string.Empty, 
				Localization.Localize ("TEAM_EDIT_ERROR_PIONEER"), 
				Localization.Localize ("DIALOG_BUTTON_002"), 
				null, true);
			return;
		}
		// A null base unit tells the selection screen that it is filling the empty slot at
		// item.ItemIndex.
		Scene_TeamEdit.SharedInstance.OpenTeamEditUnit (null, this.m_teamNumber, item.ItemIndex);
	}
	// OKボタン
	public void DidTapOkButton ()
	{
		if (this.m_teamInfo != null && (this.m_teamInfo.Info.State == 2 || this.m_teamInfo.Info.State == 3)) {
			MIRORIA.DialogFactory.CreateOk (string.Empty, 
				Localization.Localize ("TEAM_EDIT_ERROR_PIONEER"), 
				Localization.Localize ("DIALOG_BUTTON_002"), 
				null, true);
			return;
		}
		// Team 0 must always have a leader. Another team may be saved without a leader only if all
		// its slots are empty. For example, team 1 with slot 0 empty and slot 2 filled gets the
		// leader error.
		if (this.m_teamUnitList [0] == null) {
			// リーダーなしチェック
			if (this.m_teamNumber == 0) {
				MIRORIA.DialogFactory.CreateOk (string.Empty, 
					Localization.Localize ("TEAM_EDIT_ERROR_LEADER"), 
					Localization.Localize ("DIALOG_BUTTON_002"), 
					null, true);
				return;
			}
			// リーダー不在でメンバーがいるのはだめ
			foreach(var unit in this.m_teamUnitList) {
				if (unit != null) {
					MIRORIA.DialogFactory.CreateOk (string.Empty, 
						Localization.Localize ("TEAM_EDIT_ERROR_LEADER"), 
						Localization.Localize ("DIALOG_BUTTON_002"), 
						null, true);
					return;
				}
			}
		}
		// パーティ決定API
		MIRORIA.Net.ReqApiTeamCheng req = MIRORIA.Net.NetCommand.REQ_API_TEAM_CHENG.ToRequest () as MIRORIA.Net.ReqApiTeamCheng;
		req.team_no = this.m_teamNumber;
		// Each empty slot is sent as -1. Input stays blocked until the response arrives.
		req.unit_index_0 = (this.m_teamUnitList [0] != null) ? this.m_teamUnitList [0].UnitIndex : -1;
		req.unit_index_1 = (this.m_teamUnitList [1] != null) ? this.m_teamUnitList [1].UnitIndex : -1;
		req.unit_index_2 = (this.m_teamUnitList [2] != null) ? this.m_teamUnitList [2].UnitIndex : -1;
		req.unit_index_3 = (this.m_teamUnitList [3] != null) ? this.m_teamUnitList [3].UnitIndex : -1;
		req.unit_index_4 = (this.m_teamUnitList [4] != null) ? this.m_teamUnitList [4].UnitIndex : -1;
		UICamera.allowInput = false;
		req.Connect ((res) => {
			// Input is turned back on for both outcomes. On error nothing else happens, so the
			// edits stay pending on screen.
			UICamera.allowInput = true;
			if (res.IsError) {
				return;
			}
			// On success the team is committed with DecisionTeam, and the screen goes back to team
			// selection. The team is then saved as the chosen tab in local data and written to the
			// file.
			MIRORIA.UnitList.DecisionTeam ();
			Scene_TeamEdit.SharedInstance.OpenTeamSelect ();
			MIRORIAApp.LocalData.MypageTeamTabData.SetTab (this.m_teamNumber);
			MIRORIAApp.LocalData.WriteToFile ();
		});
	}
	// 閉じるボタン
	public void DidTapCloseButton ()
	{
		// 未保存アリ
		if (MIRORIA.UnitList.IsChangeTeam ()) {
			// When there are unsaved changes, the player is asked first. Confirming resets the
			// team and leaves, and cancelling stays on this screen.
			MIRORIA.DialogFactory.Create2Button (string.Empty, 
				Localization.Localize ("TEAM_EDIT_DIALOG_CANCEL_BODY"), 
				Localization.Localize ("DIALOG_BUTTON_000"), () => {
				// 変更を破棄して出る
				MIRORIA.UnitList.ResetTeam ();
				Scene_TeamEdit.SharedInstance.OpenTeamSelect ();
			}, 
				Localization.Localize ("DIALOG_BUTTON_001"), () => {}, false);
		} else {
			// そのまま抜けます
			Scene_TeamEdit.SharedInstance.OpenTeamSelect ();
		}
	}
	// 解散ボタン
	public void DidTapBreakButton ()
	{
		// Uses the same State guard as the other handlers, but passes an empty callback and false
		// as the final argument.
		if (this.m_teamInfo != null && (this.m_teamInfo.Info.State == 2 || this.m_teamInfo.Info.State == 3)) {
			MIRORIA.DialogFactory.CreateOk (string.Empty, 
				Localization.Localize ("TEAM_EDIT_ERROR_PIONEER"), 
				Localization.Localize ("DIALOG_BUTTON_002"), 
				() => {}, false);
			return;
		}
		MIRORIA.DialogFactory.Create2Button (string.Empty, 
			Localization.Localize ("TEAM_EDIT_DIALOG_REMOVE_BODY"), 
			Localization.Localize ("DIALOG_BUTTON_000"), () => {
			// パーティから外す
			foreach (var data in this.m_teamUnitList) {
				if (data == null) {
					continue;
				}
				data.UpdateFromTeamLeader (-1);
				data.UpdateFromTeamNumber (-1, -1);
			}
			Scene_TeamEdit.SharedInstance.OpenTeamEditMain ();
		}, 
			Localization.Localize ("DIALOG_BUTTON_001"), () => {}, false);
	}
	// おすすめボタン
	public void DidTapRecommendButton ()
	{
		if (this.m_teamInfo != null && (this.m_teamInfo.Info.State == 2 || this.m_teamInfo.Info.State == 3)) {
			MIRORIA.DialogFactory.CreateOk (string.Empty, 
				Localization.Localize ("TEAM_EDIT_ERROR_PIONEER"), 
				Localization.Localize ("DIALOG_BUTTON_002"), 
				null, true);
			return;
		}
		var ary = new List<string> ();
		// One option is made for each RecommendTeamEditType value. The chosen index is cast back
		// to the enum, so this works only while the enum values run 0, 1, 2… in declaration order.
		foreach (var type in System.Enum.GetValues(typeof(MIRORIA.RecommendTeamEditType))) {
			ary.Add(Localization.Localize("TEAM_EDIT_RECOMMEND_TYPE_"+type.ToString()));
		}
		var item = MCUIManager.CreateChild (gameObject, Dialog_SortList);
		item.GetComponent<Dialog_SortList>().Init(ary.ToArray(),Localization.Localize("TEAM_EDIT_RECOMMEND_TITLE"), (index) => {
			// -1 means the dialog was closed without a choice.
			if (index == -1) {
				return;
			}
			new MIRORIA.RecommendTeamEdit().TeamEdit(this.m_teamNumber,(MIRORIA.RecommendTeamEditType)index, (member)=>{
				TutorialController.UpdatePointPop ();
				if (member == null) {
					this.m_errorType = ErrorType.NOBODY;
					return;
				}
				// The current members are cleared first. Then member[i] is put into slot i, with
				// slot 0 as leader, and null entries are skipped.
				foreach (var unit in this.m_teamUnitList) {
					if (unit == null) { continue; }
					unit.UpdateFromTeamLeader (-1);
					unit.UpdateFromTeamNumber (-1, -1);
				}
				for (int i=0; i<member.Length; i++) {
					if (member [i] == null) {
						continue;
					}
					if (i == 0) {
						member [i].UpdateFromTeamLeader (this.m_teamNumber);
					} else {
						member [i].UpdateFromTeamLeader (-1);
					}
					member [i].UpdateFromTeamNumber (this.m_teamNumber, i); 
				}
				// The screen is not rebuilt inside the callback. Setting the flag lets Update
				// rebuild it.
				this.bRedisp = true;
			});
		}, 0);
		
		TutorialController.UpdatePoint (TutorialController.Point.TeamEditDialog, item);
	}
	// UPDATE
	void Update ()
	{
		// Checks each frame for the flags set by the recommendation callback.
		if (this.bRedisp) {
			Scene_TeamEdit.SharedInstance.OpenTeamEditMain ();
		}
		if (this.m_errorType == ErrorType.NOBODY) {
			MIRORIA.DialogFactory.CreateOk (string.Empty, 
				Localization.Localize ("TEAM_EDIT_ERROR_NOBODY"), 
				Localization.Localize ("DIALOG_BUTTON_002"), 
				null, true);
		}
		// Always reset here, so the NOBODY dialog appears only once for each failed
		// recommendation.
		this.m_errorType = ErrorType.NONE;
	}
	// サブメニューボタン
	public void DidTapEventButton1 (ListItem_UnitList item)
	{
		if (this.m_teamInfo != null && (this.m_teamInfo.Info.State == 2 || this.m_teamInfo.Info.State == 3)) {
			MIRORIA.DialogFactory.CreateOk (string.Empty, 
				Localization.Localize ("TEAM_EDIT_ERROR_PIONEER"), 
				Localization.Localize ("DIALOG_BUTTON_002"), 
				null, true);
			return;
		}
		// Opens unit selection with this unit as the base, so the new pick replaces it in the same
		// slot.
		Scene_TeamEdit.SharedInstance.OpenTeamEditUnit (item.UnitData, this.m_teamNumber, item.ItemIndex);
	}
	// サブメニューボタン
	public void DidTapEventButton2 (ListItem_UnitList item)
	{
		if (this.m_teamInfo != null && (this.m_teamInfo.Info.State == 2 || this.m_teamInfo.Info.State == 3)) {
			MIRORIA.DialogFactory.CreateOk (string.Empty, 
				Localization.Localize ("TEAM_EDIT_ERROR_PIONEER"), 
				Localization.Localize ("DIALOG_BUTTON_002"), 
				null, true);
			return;
		}
		// Setting -1 takes the unit out of the team, and the screen is then rebuilt without it.
		item.UnitData.UpdateFromTeamLeader (-1);
		item.UnitData.UpdateFromTeamNumber (-1, -1);
		Scene_TeamEdit.SharedInstance.OpenTeamEditMain ();
	}
}
