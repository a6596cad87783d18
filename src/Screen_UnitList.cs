/*
 * Shows the player's owned units as a filtered, sorted list split into pages of ten. UpdateList
 * rebuilds m_list from UnitList.List using the shared filter and sort settings and then rebuilds
 * the visible page. The page-skip control's change event drives DidChangePage, which creates rows
 * only for the current page and wires their tap, equip and sub-menu handlers. The sort and filter
 * dialogs change the shared UnitList settings and call UpdateList again, and a dismissal does the
 * same after the server confirms. Init must run before UpdateList, because only Init creates
 * m_pageSkip.
 */
using UnityEngine;
using System.Collections.Generic;
using MIRORIA;
using Net = MIRORIA.Net;
using MIRORIA.Net;

public class Screen_UnitList : MCView
{
	public GameObject ListItem_PageSkip;

	public GameObject ListItem_UnitList;
	public GameObject ListItem_UnitListSubMenu;
	public GameObject ListItem_UnitListSubMenuPioneer;

	public GameObject Dialog_SortList;
	public GameObject Dialog_UnitDismissCheck;

	public UIList UIListRoot;

	/// <summary>
	/// Awake points this at the newest screen. Destroy receives the previous component, so Unity
	/// removes that component but not its GameObject.
	/// </summary>
	public static Screen_UnitList SharedInstance;

	/// <summary>
	/// Snapshot of the filtered and sorted units. DidChangePage indexes into it, so it must be
	/// rebuilt whenever UnitList.List or the sort or filter changes.
	/// </summary>
	List<OwnUnitData> m_list;
	ListItem_PageSkip m_pageSkip;

	/// <summary>
	/// Static, so the chosen display mode carries over to the next instance of this screen. Init
	/// applies it again.
	/// </summary>
	static UnitListDispMode g_dispMode = UnitListDispMode.Rank;

	protected override void OnDestroy ()
	{
		// m_pageSkip is assigned only in Init, so it is null if the screen is destroyed before
		// Init runs. The handler is detached before the object is destroyed.
		if(m_pageSkip != null)
		{
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}
		base.OnDestroy ();
	}

	void Awake ()
	{
		if(SharedInstance != null) Destroy(SharedInstance);
		SharedInstance = this;
	}

	public void Init ()
	{
		InitInternalSysFontLabel();
		InitInternalButton();

		// The page-skip control has to exist before UpdateList, which initialises it and reads its
		// page indices.
		m_pageSkip = MCUIManager.CreateChild(gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
		m_pageSkip.DidChangeEvent += DidChangePage;

		UpdateList();
		// Runs after UpdateList, so the rows already exist and the mode buttons are set for the
		// stored mode.
		ChangeDispMode(g_dispMode);

		// The buttons call methods by name string. Renaming a DidTap method without changing these
		// strings breaks that button.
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

		// The first-time tutorial explanation appears only after the fade-in completes.
		AnimationFade.SharedInstance.In(() =>
		{
			TutorialController.FirstTimeExp(gameObject, FirstTimeExpType.UNIT_LIST_TOP);
		});
		TutorialController.UpdatePoint(TutorialController.Point.UnitList, gameObject);
	}

	public void UpdateList ()
	{
		SysFontLabels["Label_Sort"].Text = UnitList.UnitListSort.Name;
		SysFontLabels["Label_Filter"].Text = UnitList.UnitListFilter.Name;

		// Counts every owned unit, not only the filtered ones. For example, with 25 owned, 8 shown
		// and a limit of 100, the label reads "25/100".
		SysFontLabels["PGM_UnitNum"].Text = string.Format ("{0}/{1}", UnitList.List.Count, PlayerData.UnitMax);

		m_list = new List<OwnUnitData> ();
		foreach (var unitData in UnitList.List) {
			// A unit is dropped when the current filter returns false for it.
			if (false == UnitList.UnitListFilter.Filter (unitData)) continue;
			m_list.Add (unitData);
		}
		m_list.Sort ((OwnUnitData i, OwnUnitData j) => { return UnitList.UnitListSort.Sort(i, j); });

		// Ten rows per page. Every refresh goes back to the first page, including after a sort, a
		// filter change or a dismissal. DidChangePage is then called directly to build that page.
		m_pageSkip.Init (m_list.Count, 10);
		m_pageSkip.SetPageIndex (0);
		DidChangePage (m_pageSkip);

		// Shows the empty-state background when the filter leaves nothing to show.
		if (m_list.Count <= 0) {
			transform.Find ("NoItem_BG").gameObject.SetActive (true);
		
		} else {
			transform.Find ("NoItem_BG").gameObject.SetActive (false);
		}
	}

	void DidChangePage (ListItem_PageSkip pageSkip)
	{
		// The page-skip row is taken out of Items before the list is cleared, so clearing the unit
		// rows does not remove it. It is appended again after the new rows.
		UIListRoot.Items.Remove (pageSkip.GetComponent<UIListItem>());
		UIListRoot.ClearItems(true);

		var nowPageTop = pageSkip.GetNowPageTopIndex();
		// Walks only the current page's slice of m_list. For example, 25 units on the third page
		// give a top of 20 and a length of 5, so indices 20 to 24.
		for (int page = nowPageTop; page < nowPageTop + pageSkip.GetNowPageItemLength(); ++page) {
			var item = UIListRoot.CreateItem(ListItem_UnitList).gameObject.GetComponent<ListItem_UnitList>();
			item.Init (m_list[page], g_dispMode);
			item.DidTapIcon += DidTapUnitList;
			item.EquipChange((ListItem_UnitList data) =>
			 {
				// 装備
				var unitData = data.UnitData;
				// Pioneer units cannot open the equipment screen and get an error dialog instead.
				if (unitData.IsPioneer) {
					DialogFactory.CreateOk(string.Empty, Localization.Localize("EQUIPMENT_LIST_ERROR_000"), Localization.Localize("DIALOG_BUTTON_002"), () => {}, true);
					return;
				}
				Scene_UnitList.SharedInstance.ScreenEquipmentItemSelect(data.UnitData);
			});

			// Ordinary units get a sub-menu whose first button goes to level-up and whose second
			// goes to dismissal. Pioneer units get a separate prefab with no handlers attached.
			if (false == m_list[page].IsPioneer) {
				var subMenu = item.AddSubMenu(ListItem_UnitListSubMenu, Localization.Localize("UNIT_LIST_SUB_MENU_BUTTON_2"), Localization.Localize("UNIT_LIST_SUB_MENU_BUTTON_3"), string.Empty);
				subMenu.DidTapEventButton1 += DidTapEventButton2;
				subMenu.DidTapEventButton2 += DidTapEventButton3;	
			} else {
				item.AddSubMenu (ListItem_UnitListSubMenuPioneer, string.Empty, string.Empty, string.Empty);
			}
		}

		// The page-skip control goes back in as the last item, and Reposition then lays out the
		// rebuilt list.
		pageSkip.AddListItem (UIListRoot);
		UIListRoot.Reposition ();
	}

	public void DidTapUnitList (ListItem_UnitList item)
	{
		Scene_UnitList.SharedInstance.OpenUnitDetail(item.UnitData);
	}

	void DidTapSort ()
	{
		var types = new UnitListSortType[] {
			UnitListSortType.RARITY_DW,
			UnitListSortType.RARITY_UP,
			UnitListSortType.LEVEL_DW,
			UnitListSortType.LEVEL_UP,
			UnitListSortType.BP_DW,
			UnitListSortType.BP_UP,
			UnitListSortType.SP_DW,
			UnitListSortType.SP_UP,
			UnitListSortType.MP_DW,
			UnitListSortType.MP_UP,
			UnitListSortType.LIFE_DW,
			UnitListSortType.LIFE_UP,
			UnitListSortType.STAMINA_DW,
			UnitListSortType.STAMINA_UP,
			UnitListSortType.GET_DW,
			UnitListSortType.GET_UP,
		};
		// decide is the position of the current sort type in the options, so the dialog opens with
		// it preselected. If the current type is not in the array, it stays 0.
		int decide = 0;
		var strs = new List<string>();
		for(int i = 0; i < types.Length; ++i) {
			if(UnitList.UnitListSort.Type == (int)types[i]) {
				decide = strs.Count;
			}
			// The localisation key is built from the enum name, for example
			// "UNIT_LIST_SORT_TYPE_LEVEL_DW".
			strs.Add(Localization.Localize("UNIT_LIST_SORT_TYPE_" + types[i].ToString()));
		}
		var dialog = MCUIManager.CreateChild(gameObject, Dialog_SortList);
		var component = dialog.GetComponent<Dialog_SortList>();
		component.Init(strs.ToArray(), Localization.Localize("UNIT_LIST_SORT_TITLE"), (int index) =>
		{
			// An index of -1 means the dialog was dismissed without a choice. Any other index maps
			// back through the same types array.
			if(index == -1) {
				return;
			}
			UnitList.UnitListSort.UpdateType((int)types[index]);
			UpdateList();
		}, decide);
	}

	void DidTapFilter ()
	{ 
		var types = new UnitListFilterType[] {
			UnitListFilterType.ALL,
			UnitListFilterType.TEAM1,
			UnitListFilterType.TEAM2,
			UnitListFilterType.TEAM3,
		};
		int decide = 0;
		var strs = new List<string>();
		for(int i = 0; i < types.Length; ++i) {
			if(UnitList.UnitListFilter.Type == (int)types[i]) {
				decide = strs.Count;
			}
			strs.Add(Localization.Localize("UNIT_LIST_FILTER_TYPE_" + types[i].ToString()));
		}
		// The filter choice reuses the sort dialog prefab and follows the same preselect and -1
		// cancel rules.
		var dialog = MCUIManager.CreateChild(gameObject, Dialog_SortList);
		var component = dialog.GetComponent<Dialog_SortList>();
		component.Init(strs.ToArray(), Localization.Localize("UNIT_LIST_FILTER_TITLE"), (int index) =>
		{
			if(index == -1) {
				return;
			}
			UnitList.UnitListFilter.UpdateType((int)types[index]);
			UpdateList();
		}, decide);
	}

	public void DidTapEventButton1 (ListItem_UnitList item)
	{
		Scene_UnitList.SharedInstance.UpdateScreenEvolution(item.UnitData);
	}

	public void DidTapEventButton2 (ListItem_UnitList item)
	{
		// Units already at maximum level are stopped with a dialog and never reach the level-up
		// screen.
		if (item.UnitData.IsLevelMax()) {
			DialogFactory.CreateOk(string.Empty, Localization.Localize("UNIT_LIST_DIALOG_ERROR_LEVEL_MAX"), Localization.Localize("DIALOG_BUTTON_002"), () => {}, true);
			return;
		}
		Scene_UnitList.SharedInstance.UpdateScreenLevelup(item.UnitData);
	}

	public void DidTapEventButton3 (ListItem_UnitList item)
	{
		var unit = item.UnitData;
		// Only units outside every team (TeamNumber -1) can be dismissed.
		if(unit.TeamNumber != -1) {
			DialogFactory.CreateOk(string.Empty, Localization.Localize("UNIT_LIST_DIALOG_ERROR_SALE_BODY"), Localization.Localize("DIALOG_BUTTON_002"), () => {}, true);
			return;
		}
		var dialog = MCUIManager.CreateChild(gameObject, Dialog_UnitDismissCheck);
		var component = dialog.GetComponent<Dialog_UnitDismissCheck>();
		component.Init(unit, () => {
			var req = Net.NetCommand.REQ_API_UNIT_DELETE.ToRequest() as Net.ReqApiUnitDelete;
			req.unit_index = unit.UnitIndex;
			req.unit_status_id = unit.StatusID;
			// Input stays blocked until the delete response arrives, and it is turned back on
			// whether or not the request failed.
			UICamera.allowInput = false;
			req.Connect((Net.NetResponse res) => {
				UICamera.allowInput = true;
				// When the request fails, the local list is left unchanged.
				if(res.IsError) {
					return;
				}
				QuestClear.IsPlayReq(() => {
					DialogFactory.CreateOk(string.Empty, Localization.Localize("UNIT_LIST_DIALOG_SALE_BODY"), Localization.Localize("DIALOG_BUTTON_002"), () => {
						// The unit is removed locally and the list rebuilt only after the player
						// closes the success dialog.
						UnitList.Remove(unit);
						UpdateList();
					}, true);
				});
			});
		}, () => {
		});
	}

	public void DidTapChangeRank ()
	{
		ChangeDispMode(UnitListDispMode.Rank);
	}

	public void DidTapChangeSkill ()
	{
		ChangeDispMode(UnitListDispMode.Skill);
	}


	public void DidTapChangeDetail ()
	{
		ChangeDispMode(UnitListDispMode.Detail);
	}


	public void DidTapChangeEquip ()
	{
		ChangeDispMode(UnitListDispMode.Equip);
	}
		
	public  void ChangeDispMode (UnitListDispMode mode)
	{
		g_dispMode = mode;

		//--Unit情報表示の仕分け--
		foreach (var item in gameObject.GetComponentsInChildren<ListItem_UnitList>(true)) {
			item.UpdateDisp (mode);
		}

		// The button for the current mode is disabled so that it appears selected, and the other
		// three stay enabled.
		Buttons["ChangeRankButton"].gameObject.GetComponent<UIImageButton>().isEnabled = mode != UnitListDispMode.Rank;
		Buttons["ChangeSkillButton"].gameObject.GetComponent<UIImageButton>().isEnabled = mode != UnitListDispMode.Skill;
		Buttons["ChangeEquipButton"].gameObject.GetComponent<UIImageButton>().isEnabled = mode != UnitListDispMode.Equip;
		Buttons["ChangeDetailButton"].gameObject.GetComponent<UIImageButton>().isEnabled = mode != UnitListDispMode.Detail;
	}

	void DidTapCloseButton ()
	{
		// Does nothing when no dock screen exists.
		if (Screen_Dock.SharedInstance != null) Screen_Dock.SharedInstance.GoToSceneTop ();
	}
}
