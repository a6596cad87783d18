/*
 * Screen for choosing which owned unit should equip a given item. Init shows that item, creates a
 * page-skip control, builds the filtered and sorted unit list and wires the buttons. The sort and
 * filter dialogs change the global UnitList settings and rebuild the list. Choosing a unit asks
 * for confirmation and sends the weapon change request, then offers to close, go to equipment
 * creation or go to the my page. The display mode and SharedInstance are static, so both outlive a
 * single screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MIRORIA.Net;

public class Screen_EquipmentUnitSelect : MCView
{
	public GameObject ListItem_PageSkip = null;
	public GameObject ListItem_UnitList = null;
	public GameObject ListItem_EquipmentList = null;
	public GameObject Dialog_SortList = null;
	public GameObject Dialog_Equipment = null;
	public GameObject ItemAnchor = null;
	public UIList UIListRoot = null;

	/// <summary>
	/// Awake destroys the previous instance's component, not its game object, before this instance
	/// takes its place.
	/// </summary>
	public static Screen_EquipmentUnitSelect SharedInstance = null;
	private int m_sortType = 0;
	/// <summary>
	/// Filtered and sorted units; each page draws a slice of this list.
	/// </summary>
	private List<MIRORIA.OwnUnitData> m_list;
	private ListItem_PageSkip m_pageSkip;
	private MIRORIA.ItemData m_data;
	private Action m_didEnd;

	/// <summary>
	/// 表示モードをメモリに保持するために static 変数を用意
	/// </summary>
	static private MIRORIA.UnitListDispMode g_dispMode = MIRORIA.UnitListDispMode.Rank;
	
	protected override void OnDestroy()
	{
		if (m_pageSkip != null) {
			// Unsubscribing first keeps the page-skip control from calling back into this screen
			// while it is being torn down.
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}
		base.OnDestroy();
	}
	
	private	void Awake(){
		if( SharedInstance != null ){
			Destroy( SharedInstance );
		}
		SharedInstance = this;
	}
	
	public void Init(MIRORIA.ItemData data, Action didEnd)
	{
		m_data = data;
		m_didEnd = didEnd;
		InitInternalButton ();
		InitInternalSysFontLabel ();

		if (m_data != null) {
			var select = MCUIManager.CreateChild (ItemAnchor, this.ListItem_EquipmentList).gameObject.GetComponent<ListItem_EquipmentList> ();
			select.Init(m_data);
		}

		// The page-skip control must exist and be subscribed before UpdateList runs, because
		// UpdateList initialises it.
		m_pageSkip = MCUIManager.CreateChild(gameObject, this.ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
		m_pageSkip.DidChangeEvent += DidChangePage;
		UpdateList ();

		// Runs after UpdateList so the rows just built pick up the mode, and the Equip button
		// starts out disabled.
		ChangeDispMode(MIRORIA.UnitListDispMode.Equip);

		Buttons["SortButton"].target = gameObject;
		Buttons["SortButton"].functionName = "DidTapSort";
		Buttons["FilterButton"].target = gameObject;
		Buttons["FilterButton"].functionName = "DidTapFilter";
		Buttons["ChangeRankButton"].target = gameObject;
		Buttons["ChangeRankButton"].functionName = "DidTapChangeRank";
		Buttons["ChangeSkillButton"].target = gameObject;
		Buttons["ChangeSkillButton"].functionName = "DidTapChangeSkill";
		Buttons["ChangeEquipButton"].target = gameObject;
		Buttons["ChangeEquipButton"].functionName = "DidTapChangeEquip";
		Buttons["ChangeDetailButton"].target = gameObject;
		Buttons["ChangeDetailButton"].functionName = "DidTapChangeDetail";
		Buttons["CloseButton"].target = gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		AnimationFade.SharedInstance.In (() => {});

		TutorialController.UpdatePoint( TutorialController.Point.EquipmentListUnit, gameObject );
	}

	public void UpdateList ()
	{
		SysFontLabels ["Label_Sort"].Text = MIRORIA.UnitList.UnitListSort.Name;
		SysFontLabels ["Label_Filter"].Text = MIRORIA.UnitList.UnitListFilter.Name;
		// The list is rebuilt from the global unit list on each call: units that fail the current
		// filter are dropped, and the rest are sorted by the current sort.
		m_list = new List<MIRORIA.OwnUnitData> ();
		foreach (MIRORIA.OwnUnitData data in MIRORIA.UnitList.List) {
			if (!MIRORIA.UnitList.UnitListFilter.Filter(data))continue;
			m_list.Add(data);
		}
		m_list.Sort((MIRORIA.OwnUnitData i, MIRORIA.OwnUnitData j ) => {
			return MIRORIA.UnitList.UnitListSort.Sort(i,j);
		});
		
		// The page-skip control is reset for the new count and set to the first page, and then
		// DidChangePage is called directly to draw that page.
		m_pageSkip.Init(m_list.Count, 10);
		m_pageSkip.SetPageIndex(0);
		DidChangePage(m_pageSkip);
		
		if( m_list.Count <= 0 ){
			transform.Find( "NoItem_BG" ).gameObject.SetActive( true );
		}else{
			transform.Find( "NoItem_BG" ).gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// ページが変更されたらリストを描画しなおす
	/// </summary>
	/// <param name="pageSkip">Page skip.</param>
	private void DidChangePage(ListItem_PageSkip pageSkip){
		// The page-skip control sits in the list as an item. It is taken out of Items before
		// clearing so that only unit rows are cleared, and AddListItem appends it again after the
		// new rows.
		UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
		UIListRoot.ClearItems(true);
		int index = pageSkip.GetNowPageTopIndex();
		// Draws one page: with a top index of 10 and a page length of 10, rows for m_list[10]
		// through m_list[19] are built.
		for (int i = index; i < index + pageSkip.GetNowPageItemLength(); i++)
		{
			var item = UIListRoot.CreateItem(ListItem_UnitList).gameObject.GetComponent<ListItem_UnitList>();
			item.Init(m_list[i], g_dispMode, 0);
			item.DidTapIcon += DidTapUnitList;
			item.DidTapEvent += DidTapSelectButton;
		}
		pageSkip.AddListItem(UIListRoot);
		UIListRoot.Reposition(true, true);
	}

	void DidTapSort ()
	{
		var titles = new List<string> ();
		var types = new MIRORIA.UnitListSortType[] {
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
			MIRORIA.UnitListSortType.GET_UP
		};
		// sort becomes the position of the current sort type in types, so the dialog opens with
		// that type selected; for example, LEVEL_DW gives 2, and no match leaves 0.
		int sort = 0;
		foreach (MIRORIA.UnitListSortType t in types) {
			if ((int)t == MIRORIA.UnitList.UnitListSort.Type) {
				sort = titles.Count;
			}
			titles.Add (Localization.Localize ("UNIT_LIST_SORT_TYPE_" + t));
		}

		var dialog = MCUIManager.CreateChild (gameObject, Dialog_SortList);
		dialog.GetComponent<Dialog_SortList> ().Init (
			titles.ToArray (), Localization.Localize( "UNIT_LIST_SORT_TITLE" ), (index) => {
				// -1 means the dialog closed without a choice. Otherwise the index maps back into
				// types, the new sort is stored and the list is rebuilt.
				if (index == -1)return;
			MIRORIA.UnitList.UnitListSort.UpdateType ((int)types [index]);
			UpdateList ();
		}, sort);

	}

	void DidTapFilter ()
	{
		var titles = new List<string> ();
		var types = new MIRORIA.UnitListFilterType[] {
			MIRORIA.UnitListFilterType.ALL,
			MIRORIA.UnitListFilterType.TEAM1,
			MIRORIA.UnitListFilterType.TEAM2,
			MIRORIA.UnitListFilterType.TEAM3,
			MIRORIA.UnitListFilterType.EQUIPMENT_YES,
			MIRORIA.UnitListFilterType.EQUIPMENT_NO,
		};
		int sort = 0;
		foreach (MIRORIA.UnitListFilterType t in types) {
			// Same lookup as for sorting: a current filter of TEAM2 preselects index 2.
			if ((int)t == MIRORIA.UnitList.UnitListFilter.Type) {
				sort = titles.Count;
			}
			titles.Add (Localization.Localize ("UNIT_LIST_FILTER_TYPE_" + t));
		}

		var dialog = MCUIManager.CreateChild (gameObject, Dialog_SortList);
		dialog.GetComponent<Dialog_SortList> ().Init (
			titles.ToArray (), Localization.Localize( "UNIT_LIST_FILTER_TITLE" ), (index) => {
				if (index == -1)return;
			MIRORIA.UnitList.UnitListFilter.UpdateType ((int)types [index]);
			UpdateList();
		}, sort);

	}

	/// <summary>
	/// ランク表示に変更
	/// </summary>
	public void DidTapChangeRank(){
		ChangeDispMode(MIRORIA.UnitListDispMode.Rank);
	}

	/// <summary>
	/// スキル表示に変更
	/// </summary>
	public void DidTapChangeSkill(){
		ChangeDispMode(MIRORIA.UnitListDispMode.Skill);
	}

	/// <summary>
	/// ユニット詳細表示に変更
	/// </summary>
	public void DidTapChangeDetail(){
		ChangeDispMode(MIRORIA.UnitListDispMode.Detail);
	}

	/// <summary>
	/// 装備詳細表示に変更
	/// </summary>
	public void DidTapChangeEquip(){
		ChangeDispMode(MIRORIA.UnitListDispMode.Equip);
	}

	/// <summary>
	/// 表示モードを変更する
	/// </summary>
	/// <param name="mode">Mode.</param>
	public void ChangeDispMode(MIRORIA.UnitListDispMode mode){
		g_dispMode = mode;
		// Includes inactive rows, so every existing row switches; the stored mode covers rows
		// built later.
		foreach (ListItem_UnitList item in base.gameObject.GetComponentsInChildren<ListItem_UnitList> (true)) {
			item.UpdateDisp(mode);
		}

		// The button for the current mode is disabled and the other three are enabled.
		Buttons ["ChangeRankButton"].gameObject.GetComponent<UIImageButton> ().isEnabled = !(mode == MIRORIA.UnitListDispMode.Rank);
		Buttons ["ChangeSkillButton"].gameObject.GetComponent<UIImageButton> ().isEnabled = !(mode == MIRORIA.UnitListDispMode.Skill);
		Buttons ["ChangeEquipButton"].gameObject.GetComponent<UIImageButton> ().isEnabled = !(mode == MIRORIA.UnitListDispMode.Equip);
		Buttons ["ChangeDetailButton"].gameObject.GetComponent<UIImageButton> ().isEnabled = !(mode == MIRORIA.UnitListDispMode.Detail);
	}

	private void DidTapSelectButton(ListItem_UnitList data){

		var unit = data.UnitData;
		var item = m_data;
		// Pioneer units, and units already wearing this item, are turned away with a message
		// before any request is sent.
		if (unit.IsPioneer) {
			MIRORIA.DialogFactory.CreateOk (string.Empty, Localization.Localize ("EQUIPMENT_LIST_ERROR_000"), Localization.Localize ("DIALOG_BUTTON_002"), () => {
			}, true);
			return;
		}
		if (unit.EquipmentID == item.ID) {
			MIRORIA.DialogFactory.CreateOk (string.Empty, Localization.Localize ("EQUIPMENT_LIST_ERROR_001"), Localization.Localize ("DIALOG_BUTTON_002"), () => {
			}, true);
			return;
		}

		MIRORIA.DialogFactory.Create2ButtonLocalize(string.Empty, "EQUIPMENT_LIST_DIALOG_CHECK_BODY", "DIALOG_BUTTON_000", () => {
			MIRORIA.Net.ReqApiUnitChengWeapon req = MIRORIA.Net.NetCommand.REQ_API_UNIT_CHENG_WEAPON.ToRequest() as MIRORIA.Net.ReqApiUnitChengWeapon;
			req.unit_index = unit.UnitIndex;
			// Slot 0 gets the chosen item, and the unit's current equipment id is sent as the one
			// to remove.
			req.set_weapon_pos = 0;
			req.set_weapon_id = item.ID;
			req.delete_weapon_id = unit.EquipmentID;
			// Input stays blocked until the response arrives; on an error nothing more happens.
			UICamera.allowInput = false;
			req.Connect((MIRORIA.Net.NetResponse res) => {
				UICamera.allowInput = true;
				if (res.IsError) {
					return;
				}

				// On success a Dialog_Equipment is added with three actions: close this screen
				// through m_didEnd, open the equipment creation scene, or go to the my page when a
				// dock screen exists.
				var dialog = MCUIManager.CreateChild (this.gameObject, this.Dialog_Equipment).AddComponent<Dialog_Equipment> ();
				dialog.Init(() => {
					DidTapCloseButton();
				}, () => {
					UICamera.allowInput = false;
					// The scene changes only when the equipment creation request succeeds, and
					// input is blocked meanwhile.
					Scene_EquipmentCreate.SceneRequest(delegate (bool bSuccess) {
						UICamera.allowInput = true;
						if( !bSuccess ){
							return;
						}
						SceneManager.SharedInstance.GoToScene("Scene_EquipmentCreate", null, false);
					});
				}, () => {
					if( Screen_Dock.SharedInstance != null ){
						Screen_Dock.SharedInstance.GoToSceneMyPage (null);
					}
				});
			});
		}, "DIALOG_BUTTON_001", () => {
			
		}, true);

	}

	private void DidTapCloseButton()
	{
		// Only runs m_didEnd; this screen does not destroy itself here.
		if (m_didEnd != null)
		{
			m_didEnd();
		}
	}

	public void DidTapUnitList(ListItem_UnitList item)
	{
		// Scene_EquipmentList.SharedInstance must be set for the unit detail to open.
		Scene_EquipmentList.SharedInstance.OpenUnitDetail(item.UnitData);
	}
}
