/*
 * Lists units that are not in any team so one can be chosen for a single slot. Init stores the
 * target team, slot index and current unit (or null), shows that unit at BaseUnitAnchor, creates a
 * page-skip control, and then builds the list. UpdateList filters and sorts UnitList.List and
 * resets paging to 10 units per page, and DidChangePage rebuilds the rows for the current page.
 * When a row is confirmed, the base unit comes out of the slot, the chosen unit goes in, and the
 * screen returns to team edit main. The display mode is static, so the next instance of this
 * screen keeps it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Screen_TeamEditUnit : MCView
{
	//============================================================
	// publicメンバ
	//============================================================
	public GameObject ListItem_PageSkip;
	public GameObject ListItem_UnitList;
	public GameObject ListItem_UnitListSubMenu;
	public GameObject ListItem_UnitList_NoUnit;
	public GameObject Dialog_SortList;
	public UIList UIListRoot;
	public GameObject BaseUnitAnchor;
	//============================================================
	// staticメンバ
	//============================================================
	public static Screen_TeamEditUnit SharedInstance;
	//============================================================
	// privateメンバ
	//============================================================
	private List<MIRORIA.OwnUnitData> m_list;
	/// <summary>
	/// The unit now in the target slot, or null when the slot is empty. Confirming a pick removes
	/// this unit from the team.
	/// </summary>
	private MIRORIA.OwnUnitData m_baseUnit;
	private int m_teamNumber;
	/// <summary>
	/// Target slot index. Slot 0 makes the chosen unit the team leader.
	/// </summary>
	private int m_teamIndex;
	/// <summary>
	/// Static so the last chosen display mode carries over to later instances. Init applies it
	/// again after the rows are built.
	/// </summary>
	private static MIRORIA.UnitListDispMode g_dispMode = MIRORIA.UnitListDispMode.Rank;
	private int m_sortType;
	private int m_filterType;
	private ListItem_PageSkip m_pageSkip;
	
	//============================================================
	// override
	//============================================================
	protected override void OnDestroy ()
	{
		// Unhooks DidChangePage before destroying the page-skip object, so it no longer calls into
		// this screen.
		if (this.m_pageSkip != null) {
			this.m_pageSkip.DidChangeEvent -= this.DidChangePage;
			Destroy (this.m_pageSkip.gameObject);
		}
		base.OnDestroy ();
	}
	// Awake
	void Awake ()
	{		
		if (SharedInstance != null) {
			Destroy (SharedInstance);
		}
		SharedInstance = this;
	}
	
	//============================================================
	// publicメソッド
	//============================================================
	// はじめ
	public void Init (MIRORIA.OwnUnitData baseUnit, int teamNumber, int teamIndex)
	{
		this.m_baseUnit = baseUnit;
		this.m_teamNumber = teamNumber;
		this.m_teamIndex = teamIndex;
		
		InitInternalButton ();
		InitInternalSysFontLabel ();
		
		// 基準となるユニットIcon
		if (this.m_baseUnit != null) {
			ListItem_UnitList item = MCUIManager.CreateChild (BaseUnitAnchor, this.ListItem_UnitList).GetComponent<ListItem_UnitList> ();
			item.Init (baseUnit, MIRORIA.UnitListDispMode.Rank, 0);
			item.DidTapEvent += this.DidTapUnitBase;
			// 手前に表示
			foreach (UIPanel panel in item.gameObject.GetComponentsInChildren<UIPanel> (true)) {
				// Raising every panel depth by 10 draws the base unit in front of the list.
				panel.depth = panel.depth + 10;
			}
		} else {
			ListItem_UnitList_NoUnit item = MCUIManager.CreateChild (BaseUnitAnchor, this.ListItem_UnitList_NoUnit).GetComponent<ListItem_UnitList_NoUnit> ();
			item.Init (Localization.Localize ("TEAM_EDIT_UNIT_SELECT_HELP"), 0);
		}
		
		// ページスキップ
		this.m_pageSkip = MCUIManager.CreateChild (gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip> ();
		m_pageSkip.DidChangeEvent += this.DidChangePage;
		
		
		UpdateList ();
		// Runs after the rows exist, so UpdateDisp reaches them and the mode buttons are set.
		ChangeDispMode (g_dispMode);
		
		// ボタン
		Buttons ["SortButton"].target = this.gameObject;
		Buttons ["SortButton"].functionName = "DidTapSort";
		Buttons ["ChangeRankButton"].target = this.gameObject;
		Buttons ["ChangeRankButton"].functionName = "DidTapChangeRank";
		Buttons ["ChangeSkillButton"].target = this.gameObject;
		Buttons ["ChangeSkillButton"].functionName = "DidTapChangeSkill";
		Buttons ["ChangeEquipButton"].target = this.gameObject;
		Buttons ["ChangeEquipButton"].functionName = "DidTapChangeEquip";
		Buttons ["ChangeDetailButton"].target = this.gameObject;
		Buttons ["ChangeDetailButton"].functionName = "DidTapChangeDetail";
		Buttons ["CloseButton"].target = this.gameObject;
		Buttons ["CloseButton"].functionName = "DidTapCloseButton";
		
		// シーン開始
		AnimationFade.SharedInstance.In (null);
		
		TutorialController.UpdatePoint (TutorialController.Point.TeamEditUnit, this.gameObject);
	}
	
	//============================================================
	// privateメソッド
	//============================================================
	// リスト更新
	private void UpdateList ()
	{
		// ソート形式
		SysFontLabels ["Label_Sort"].Text = MIRORIA.UnitList.UnitListSort.Name;
		SysFontLabels ["Label_Filter"].Text = MIRORIA.UnitList.UnitListFilter.Name;
		
		// フィルタリング
		this.m_list = new List<MIRORIA.OwnUnitData> ();
		foreach (MIRORIA.OwnUnitData own in MIRORIA.UnitList.List) {
			// フィルタ
			if (!MIRORIA.UnitList.UnitListFilter.Filter(own)) {
				continue;
			}				
			// Units already in a team (TeamNumber not -1) are skipped, including the base unit
			// itself.
			if (own.TeamNumber != -1) {
				continue;
			}

			this.m_list.Add (own);
		}
		
		// ソート
		this.m_list.Sort ((i, j) => {
			return MIRORIA.UnitList.UnitListSort.Sort(i,j);
		});
		
		// ページスキップ初期化
		this.m_pageSkip.Init (this.m_list.Count, 10);
		this.m_pageSkip.SetPageIndex (0);
		
		DidChangePage (this.m_pageSkip);
		
		// 該当なし表示
		if (this.m_list.Count <= 0) {
			this.transform.Find ("NoItem_BG").gameObject.SetActive (true);
		} else {
			this.transform.Find ("NoItem_BG").gameObject.SetActive (false);
		}
	}
	
	// ページ更新
	private void DidChangePage (ListItem_PageSkip pageSkip)
	{
		var item_s = UIListRoot.Items;
		// The page-skip item is taken out of the item list before ClearItems so it is not cleared
		// with the unit rows. AddListItem puts it back after the new rows.
		item_s.Remove (pageSkip.GetComponent<UIListItem> ());
		UIListRoot.ClearItems (true);
		
		var leader = MIRORIA.UnitList.GetTeamLeaderUnit (this.m_teamNumber);
		
		int topIndex = pageSkip.GetNowPageTopIndex ();
		// Builds rows from topIndex for the page length. For example, a top index of 10 with
		// length 10 shows m_list[10] through m_list[19].
		for (int i = topIndex; i< (topIndex + pageSkip.GetNowPageItemLength ()); i++) {
			var item = UIListRoot.CreateItem (this.ListItem_UnitList).GetComponent<ListItem_UnitList> ();
			item.Init (this.m_list [i], g_dispMode, 0);
			item.SetPersonBonusColor (leader);
			item.DidTapIcon += this.DidTapUnitIcon;
			item.DidTapEvent += this.DidTapUnitList;
		}
		pageSkip.AddListItem (UIListRoot);
		
		UIListRoot.Reposition (true, true);
	}
	
	// リストアイテム_ユニット_タップイベント
	public void DidTapUnitBase (ListItem_UnitList item)
	{
		Scene_TeamEdit.SharedInstance.OpenUnitDetail (item.UnitData);
	}
	// リストアイテム_ユニット_アイコンタップイベント
	public void DidTapUnitIcon (ListItem_UnitList item)
	{
		Scene_TeamEdit.SharedInstance.OpenUnitDetail (item.UnitData);
	}
	// リストアイテム_ユニット_タップイベント
	public void DidTapUnitList (ListItem_UnitList item)
	{
		// Confirming takes the base unit out of the team and puts the tapped unit in the target
		// slot, as leader only when the slot index is 0. The screen then goes back to the team
		// edit screen.
		var dialog = MIRORIA.DialogFactory.Create2Button (string.Empty, 
			Localization.Localize("TEAM_EDIT_DIALOG_UNIT_CHANGE_BODY"), 
			Localization.Localize ("DIALOG_BUTTON_000"), () => {
				// 戻ったらunitEditにいる奴から削除して
				if(this.m_baseUnit != null) {
					this.m_baseUnit.UpdateFromTeamLeader(-1);
					this.m_baseUnit.UpdateFromTeamNumber(-1, -1);
				} 
				// 新しい情報をつけるどー
				if (this.m_teamIndex == 0) {
					item.UnitData.UpdateFromTeamLeader (this.m_teamNumber);
				} else {
					item.UnitData.UpdateFromTeamLeader (-1);
				}
				item.UnitData.UpdateFromTeamNumber (this.m_teamNumber, this.m_teamIndex);
				Scene_TeamEdit.SharedInstance.OpenTeamEditMain ();
				
			}, 
			Localization.Localize ("DIALOG_BUTTON_001"), () => {
			}, true);
		
		// Points the tutorial at the confirmation dialog instead of the screen.
		TutorialController.UpdatePoint (TutorialController.Point.TeamEditDialog, dialog.gameObject);
	}
	// CLOSEボタン
	public void DidTapCloseButton ()
	{
		Scene_TeamEdit.SharedInstance.OpenTeamEditMain ();
	}
	// ソートボタン
	private void DidTapSort ()
	{
		// This array sets both the order of the options and how the chosen index maps back to a
		// sort type. The current type is preselected, and index 0 is used if nothing matches.
		MIRORIA.UnitListSortType[] types = new MIRORIA.UnitListSortType[] {
			MIRORIA.UnitListSortType.RARITY_DW,
			MIRORIA.UnitListSortType.RARITY_UP,
			MIRORIA.UnitListSortType.LEVEL_DW,
			MIRORIA.UnitListSortType.LEVEL_UP,
			MIRORIA.UnitListSortType.BP_DW,
			MIRORIA.UnitListSortType.BP_UP,
			MIRORIA.UnitListSortType.SP_DW,
			MIRORIA.UnitListSortType.SP_UP,
			MIRORIA.UnitListSortType.MP_DW,
			MIRORIA.UnitListSortType.MP_UP,
			MIRORIA.UnitListSortType.LIFE_DW,
			MIRORIA.UnitListSortType.LIFE_UP,
			MIRORIA.UnitListSortType.STAMINA_DW,
			MIRORIA.UnitListSortType.STAMINA_UP,
			MIRORIA.UnitListSortType.GET_DW,
			MIRORIA.UnitListSortType.GET_UP,
		};
		int currentTypeIndex = 0;
		var currentName = new List<string> ();
		foreach (var type in types) {
			if (MIRORIA.UnitList.UnitListSort.Type == (int)type) {
				currentTypeIndex = currentName.Count;
			}
			currentName.Add (Localization.Localize ("UNIT_LIST_SORT_TYPE_" + type.ToString ()));
		}
		
		var item = MCUIManager.CreateChild (this.gameObject, Dialog_SortList);
		item.GetComponent<Dialog_SortList> ().Init (currentName.ToArray (), Localization.Localize ("UNIT_LIST_SORT_TITLE"), (index) => {
			if (index == -1) {
				return;
			}
			// The chosen position is looked up in types, then the list is filtered, sorted and
			// paged again.
			MIRORIA.UnitList.UnitListSort.UpdateType ((int)types [index]);
			this.UpdateList ();
		}, currentTypeIndex);
	}
	// フィルタボタン
	private void DidTapFilter ()
	{
		// Same index-to-type scheme as DidTapSort, but for UnitListFilter.
		MIRORIA.UnitListFilterType[] types = new MIRORIA.UnitListFilterType[] {
			MIRORIA.UnitListFilterType.ALL,
			MIRORIA.UnitListFilterType.TEAM1,
			MIRORIA.UnitListFilterType.TEAM2,
			MIRORIA.UnitListFilterType.TEAM3,
		};
		int currentTypeIndex = 0;
		var currentName = new List<string> ();
		foreach (var type in types) {
			if (MIRORIA.UnitList.UnitListFilter.Type == (int)type) {
				currentTypeIndex = currentName.Count;
			}
			currentName.Add (Localization.Localize ("UNIT_LIST_FILTER_TYPE_" + type.ToString ()));
		}
		
		var item = MCUIManager.CreateChild (this.gameObject, Dialog_SortList);
		item.GetComponent<Dialog_SortList> ().Init (currentName.ToArray (), Localization.Localize ("UNIT_LIST_FILTER_TITLE"), (index) => {
			if (index == -1) {
				return;
			}
			MIRORIA.UnitList.UnitListFilter.UpdateType ((int)types [index]);
			this.UpdateList ();
		}, currentTypeIndex);
	}
	// ・ボタンクリックイベント
	public void DidTapChangeRank ()
	{
		ChangeDispMode (MIRORIA.UnitListDispMode.Rank);
	}
	// ・ボタンクリックイベント
	public void DidTapChangeSkill ()
	{
		ChangeDispMode (MIRORIA.UnitListDispMode.Skill);
	}
	// ・ボタンクリックイベント
	public void DidTapChangeDetail ()
	{
		ChangeDispMode (MIRORIA.UnitListDispMode.Detail);
	}
	// ・ボタンクリックイベント
	public void DidTapChangeEquip ()
	{
		ChangeDispMode (MIRORIA.UnitListDispMode.Equip);
	}
	// モード切替
	public void ChangeDispMode (MIRORIA.UnitListDispMode mode)
	{
		// Updates every ListItem_UnitList in this object's hierarchy, inactive ones included, and
		// stores the mode for later pages and instances.
		g_dispMode = mode;
		// 表示更新
		foreach (ListItem_UnitList item in this.gameObject.GetComponentsInChildren<ListItem_UnitList>(true)) {
			item.UpdateDisp (mode);
		}
		// ボタン表示切替
		Buttons ["ChangeRankButton"].gameObject.GetComponent<UIImageButton> ().isEnabled = (mode != MIRORIA.UnitListDispMode.Rank);
		Buttons ["ChangeSkillButton"].gameObject.GetComponent<UIImageButton> ().isEnabled = (mode != MIRORIA.UnitListDispMode.Skill);
		Buttons ["ChangeEquipButton"].gameObject.GetComponent<UIImageButton> ().isEnabled = (mode != MIRORIA.UnitListDispMode.Equip);
		Buttons ["ChangeDetailButton"].gameObject.GetComponent<UIImageButton> ().isEnabled = (mode != MIRORIA.UnitListDispMode.Detail);
	}
}
