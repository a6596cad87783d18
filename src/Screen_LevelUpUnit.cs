/*
 * Lists owned units to choose one for leveling up. Init creates the page-skip control, builds the
 * list, applies the stored display mode and binds buttons to handler names. UpdateList filters the
 * units through the shared filter, drops units at max level and pioneer units, sorts the rest with
 * the shared sort, and returns to page 0. DidChangePage then rebuilds the rows for the current
 * page. The display mode is static, so it carries over when the screen is created again. The sort
 * and filter dialogs update the shared UnitList settings and then call UpdateList again.
 */
using UnityEngine;
using System.Collections.Generic;
using MIRORIA;

public class Screen_LevelUpUnit : MCView
{
	public GameObject ListItem_PageSkip;
	public GameObject ListItem_UnitList;
	public GameObject Dialog_SortList;
	
	public UIList UIListRoot;

	public static Screen_LevelUpUnit SharedInstance = null;
	List<OwnUnitData> m_list;
	ListItem_PageSkip m_pageSkip;

	/// <summary>
	/// Static, so the chosen mode persists across screen instances; it starts as Rank.
	/// </summary>
	private static MIRORIA.UnitListDispMode g_dispMode = MIRORIA.UnitListDispMode.Rank;

	protected override void OnDestroy()
	{
		if (m_pageSkip != null)
		{
			// m_pageSkip is null if Init never ran. Otherwise the handler added in Init is
			// detached before the page-skip object is destroyed.
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}

		base.OnDestroy();
	}
	
	void Awake()
	{
		if (SharedInstance != null)
		{
			// This destroys the old component, not its GameObject, so SharedInstance always refers
			// to the newest screen.
			Destroy(SharedInstance);
		}
		
		SharedInstance = this;
	}
	
	public void Init()
	{
		InitInternalSysFontLabel();
		InitInternalButton();
		
		// The page-skip control must exist before UpdateList, which initializes it and reads pages
		// from it.
		m_pageSkip = MCUIManager.CreateChild(gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
		m_pageSkip.DidChangeEvent += DidChangePage;

		UpdateList();
		// This runs after the rows exist, so they take the stored mode, and it sets which mode
		// buttons are enabled.
		ChangeDispMode(g_dispMode);
		
		// Buttons call handlers by method name, so renaming a handler breaks its button without a
		// compile error.
		Buttons["SortButton"].target = gameObject; Buttons["SortButton"].functionName = "DidTapSort";
		Buttons["FilterButton"].target = gameObject; Buttons["FilterButton"].functionName = "DidTapFilter";
		
		Buttons["ChangeRankButton"].target = gameObject; Buttons["ChangeRankButton"].functionName = "DidTapChangeRank";
		Buttons["ChangeSkillButton"].target = gameObject; Buttons["ChangeSkillButton"].functionName = "DidTapChangeSkill";
		Buttons["ChangeEquipButton"].target = gameObject; Buttons["ChangeEquipButton"].functionName = "DidTapChangeEquip";
		Buttons["ChangeDetailButton"].target = gameObject; Buttons["ChangeDetailButton"].functionName = "DidTapChangeDetail";

		Buttons["CloseButton"].target = gameObject; 
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		AnimationFade.SharedInstance.In(()=>{
			// 途中でアプリを落としたときの為
			TutorialController.FirstTimeExp(gameObject, FirstTimeExpType.UNIT_LIST_LEVEL_UP);
		});
		TutorialController.UpdatePoint(TutorialController.Point.UnitList, this.gameObject);
	}

	public void UpdateList()
	{

		SysFontLabels["Label_Sort"].Text = UnitList.UnitListSort.Name;
		SysFontLabels["Label_Filter"].Text = UnitList.UnitListFilter.Name;

		// The counter shows all owned units against the maximum, not the filtered count; for
		// example, "45/100".
		SysFontLabels["PGM_UnitNum"].Text = string.Format("{0}/{1}", MIRORIA.UnitList.List.Count, PlayerData.UnitMax);
		
		m_list = new List<MIRORIA.OwnUnitData>();
		foreach( MIRORIA.OwnUnitData Info in MIRORIA.UnitList.List )
		{
			if( ! UnitList.UnitListFilter.Filter( Info ) ) { continue; }

			//レベルが最大の場合、表示しない
			if( Info.IsLevelMax() ) {
				continue;
			}

			//開拓ユニットの場合、表示しない
			if( Info.IsPioneer ) {
				continue;
			}

			m_list.Add( Info );
		}
		
		m_list.Sort( (i,j) => UnitList.UnitListSort.Sort(i,j) );

		// ソート後にページスキップ実行
		m_pageSkip.Init(m_list.Count, 10);
		m_pageSkip.SetPageIndex(0);
		DidChangePage(m_pageSkip);

		if(m_list.Count <= 0) {
			// Finding NoItem_BG requires a direct child with that name.
			transform.Find("NoItem_BG").gameObject.SetActive(true);
		} else {
			transform.Find("NoItem_BG").gameObject.SetActive(false);
		}
	}

	void DidChangePage(ListItem_PageSkip pageSkip)
	{
		// The page-skip item is taken out of Items before clearing and appended again after the
		// unit rows, so it always ends up last.
		UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
		UIListRoot.ClearItems(true);

		int top_index = pageSkip.GetNowPageTopIndex();
		// Rows are built from the page's top index for the page length; for example, a top index
		// of 10 with length 10 creates rows for m_list[10] through m_list[19].
		for(var i = top_index; i < top_index+pageSkip.GetNowPageItemLength(); i ++) {
			var obj = UIListRoot.CreateItem(ListItem_UnitList);
			var script = obj.gameObject.GetComponent<ListItem_UnitList>();
			script.Init(m_list[i], g_dispMode);
			script.DidTapIcon += DidTapUnitList;
			script.DidTapEvent += DidTapUnitBase;
		}

		pageSkip.AddListItem(UIListRoot);
		UIListRoot.Reposition(true,true);
	}

	public void DidTapUnitList (ListItem_UnitList item)
	{
		Scene_LevelUpUnit.SharedInstance.OpenUnitDetail(item.UnitData);
	}

	public void DidTapUnitBase (ListItem_UnitList item)
	{
		// UpdateList already drops max-level units, but the check is repeated here before the
		// level-up screen opens.
		if(item.UnitData.IsLevelMax()) {
			DialogFactory.CreateOk("", Localization.Localize("UNIT_LIST_DIALOG_ERROR_LEVEL_MAX"), Localization.Localize("DIALOG_BUTTON_002"), ()=>{});
			return;
		}

		Scene_LevelUpUnit.SharedInstance.UpdateScreenLevelup(item.UnitData);
	}

	void DidTapSort()
	{
		var types = new UnitListSortType[]{
			UnitListSortType.RARITY_DW, UnitListSortType.RARITY_UP, 
			UnitListSortType.LEVEL_DW, UnitListSortType.LEVEL_UP,
			UnitListSortType.BP_DW, UnitListSortType.BP_UP,
			UnitListSortType.SP_DW, UnitListSortType.SP_UP,
			UnitListSortType.MP_DW, UnitListSortType.MP_UP,
			UnitListSortType.LIFE_DW, UnitListSortType.LIFE_UP,
			UnitListSortType.STAMINA_DW, UnitListSortType.STAMINA_UP,
			UnitListSortType.GET_DW, UnitListSortType.GET_UP
		};

		var selectIndex = 0;
		var selects = new List<string>();
		foreach( var type in types )
		{
			// The current sort type is preselected in the dialog; if it is not in the array, the
			// first entry is used.
			if( UnitList.UnitListSort.Type == (int)type ) { selectIndex = selects.Count; }
			// Label keys come from the enum name; for example, RARITY_DW gives
			// "UNIT_LIST_SORT_TYPE_RARITY_DW".
			selects.Add(Localization.Localize("UNIT_LIST_SORT_TYPE_" + type));
		}

		var dialogList = MCUIManager.CreateChild(gameObject, Dialog_SortList);
		dialogList.GetComponent<Dialog_SortList>().Init(selects.ToArray(), Localization.Localize("UNIT_LIST_SORT_TITLE"), (index)=>{
			// An index of -1 means the dialog was cancelled, and the settings stay as they were.
			if(index == -1) { return; }
		
			// The chosen index maps back through types, so the labels and types must stay in the
			// same order.
			UnitList.UnitListSort.UpdateType((int)types[index]);
			UpdateList();
		}, selectIndex);
	}

	void DidTapFilter()
	{
		var types = new UnitListFilterType[]{
			UnitListFilterType.ALL, UnitListFilterType.TEAM1, UnitListFilterType.TEAM2, UnitListFilterType.TEAM3
		};

		var selectIndex = 0;
		var selects = new List<string>();
		foreach( var type in types )
		{
			if( UnitList.UnitListFilter.Type == (int)type ) { selectIndex = selects.Count; }
			selects.Add(Localization.Localize("UNIT_LIST_FILTER_TYPE_" + type));
		}

		var dialogList = MCUIManager.CreateChild(gameObject, Dialog_SortList);
		dialogList.GetComponent<Dialog_SortList>().Init(selects.ToArray(), Localization.Localize("UNIT_LIST_FILTER_TITLE"), (index)=>{
			if(index == -1) { return; }
		
			UnitList.UnitListFilter.UpdateType((int)types[index]);
			UpdateList();
		}, selectIndex);
	}

	public void DidTapEventButton2 (ListItem_UnitList item)
	{
		if(item.UnitData.IsLevelMax()) {
			DialogFactory.CreateOk("", Localization.Localize("UNIT_LIST_DIALOG_ERROR_LEVEL_MAX"), Localization.Localize("DIALOG_BUTTON_002"), ()=>{});
			return;
		}

		// Unlike DidTapUnitBase, this handler routes through Scene_UnitList's shared instance.
		Scene_UnitList.SharedInstance.UpdateScreenLevelup(item.UnitData);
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

	public void ChangeDispMode (UnitListDispMode mode)
	{
		g_dispMode = mode;

		// Inactive rows are included so that every row, visible or not, takes the new mode.
		var units = gameObject.GetComponentsInChildren<ListItem_UnitList>(true);
		foreach( var item in units ) {
			item.UpdateDisp( mode );
		}

		// The button for the current mode is disabled and the other three are enabled.
		Buttons["ChangeRankButton"].gameObject.GetComponent<UIImageButton>().isEnabled = (mode != UnitListDispMode.Rank);
		Buttons["ChangeSkillButton"].gameObject.GetComponent<UIImageButton>().isEnabled = (mode != UnitListDispMode.Skill);
		Buttons["ChangeEquipButton"].gameObject.GetComponent<UIImageButton>().isEnabled = (mode != UnitListDispMode.Equip);
		Buttons["ChangeDetailButton"].gameObject.GetComponent<UIImageButton>().isEnabled = (mode != UnitListDispMode.Detail);
	}

	void DidTapCloseButton()
	{
		if (Screen_Dock.SharedInstance != null) {
			// Without a dock, tapping close does nothing.
			Screen_Dock.SharedInstance.GoToSceneTop();
		}
	}
}
