/*
 * Lets the player pick the unit to sacrifice in a skill mix, and which of its skills to give up.
 * Init stores the base and current sacrifice picks, shows them in a header row with the cost and
 * money, creates the page-skip control and calls UpdateList. UpdateList filters and sorts the
 * owned units into m_list with selectable units first, and DidChangePage rebuilds the visible rows
 * for the current page, greying those that SelectErrorCheck rejects. Tapping a row opens a skill
 * dialog whose callback runs further checks before raising DidSelect. Sort choices call UpdateList
 * again, and the display mode is kept in a static field that outlives each instance.
 */
using System.Collections.Generic;
using UnityEngine;
using MIRORIA;

//===============================================================
/// <summary>
/// 生贄戦士選択画面
/// </summary>
//===============================================================
public class Screen_SkillMixSacriSelect : MCView
{
	/// <summary>
	/// Result of SelectErrorCheck. None means selectable. Any other value both blacks out the row
	/// and picks the error dialog shown on tap.
	/// </summary>
	private enum SelectErrorType
	{
		None,
		TeamBelong,
		SkillNoting,
	}

	//---------------------------------------------------
	// Action
	//---------------------------------------------------
	public System.Action<MIRORIA.OwnUnitData,int> DidSelect;
	/// <summary>
	/// Raised by the close button. DidSelect carries the chosen unit and skill slot out of the
	/// skill dialog. Both are cleared in OnDestroy.
	/// </summary>
	public System.Action DidClose;


	//===============================================================
	/// <summary>
	/// Component
	/// </summary>
	//===============================================================
	public GameObject ListItem_PageSkip;
	public GameObject ListItem_UnitList;
	public GameObject Dialog_SortList;
	public GameObject Dialog_SkillMixSkillSelect;

	//-------------------------------
	/// <summary>
	/// シーリング付きリスト
	/// </summary>
	//-------------------------------
	public UIList UIListRoot;
	public GameObject ListItem_BaseAndSacri;
	public GameObject BaseAndSacriAnchor;


	//===============================================================
	/// <summary>
	/// Member
	/// </summary>
	//===============================================================
	static MIRORIA.UnitListDispMode g_dispMode = UnitListDispMode.Rank;
	/// <summary>
	/// The base unit is left out of the list, and its skill at m_baseSkillIndex is compared with
	/// the chosen skill. The sacrifice fields only feed the header row.
	/// </summary>
	MIRORIA.OwnUnitData m_baseUnit;
	int m_baseSkillIndex;
	MIRORIA.OwnUnitData m_sacriUnit;
	int m_sacriSkillIndex;

	//ソートしてるリスト
	List<MIRORIA.OwnUnitData> m_list;
	//リストの最初にページスキップがあるか
	ListItem_PageSkip m_pageSkip;

	//逐次保存用
	public static Screen_SkillMixSacriSelect SharedInstance;


	//---------------------------------------------------
	// Method
	//---------------------------------------------------
	protected override void OnDestroy()
	{
		// Handlers are dropped, and the page-skip control created as a child in Init is
		// unsubscribed and destroyed before the base cleanup.
		DidSelect = null;
		DidClose = null;
        if (m_pageSkip != null)
        {
            m_pageSkip.DidChangeEvent -= new System.Action<ListItem_PageSkip>(DidChangePage);
            Destroy(m_pageSkip.gameObject);
        }
		base.OnDestroy();
	}

	//---------------------------------------------------
	//② Awake()
	//---------------------------------------------------
	void Awake()
	{		
		// すでにInstanceが作成されていた場合，今回作成したものを削除
		if( SharedInstance != null ){
			// The earlier instance's component is destroyed, so SharedInstance only reaches this
			// newest screen.
			Destroy( SharedInstance );
		}
		
		// Instanceの更新
		SharedInstance = this;
	}

    //---------------------------------------
    // Init
    //---------------------------------------
	public void Init(MIRORIA.OwnUnitData baseUnit,int baseSkillIndex,MIRORIA.OwnUnitData sacriUnit,int sacriSkillIndex)
	{
		m_baseUnit = baseUnit;
		m_baseSkillIndex = baseSkillIndex;
		m_sacriUnit = sacriUnit;
		m_sacriSkillIndex = sacriSkillIndex;

		InitInternalLabel();
		InitInternalButton();
		InitInternalSysFontLabel();
		// The header row shows the base and sacrifice picks. Tapping its base side sends the scene
		// back to base selection.
		ListItem_BaseAndSacri baseList = MCUIManager.CreateChild(BaseAndSacriAnchor, ListItem_BaseAndSacri).GetComponent<ListItem_BaseAndSacri>();
		baseList.Init(m_baseUnit,m_baseSkillIndex,m_sacriUnit,m_sacriSkillIndex);
		baseList.SacriSelect();
		baseList.DidTapBase = ()=>{
			Scene_SkillMix.SharedInstance.ScreenSkillMixBaseSelect();
		};

		Labels["PGM_TotalMoney"].text = MIRORIA.PlayerData.Money.ToString();
		if (sacriUnit != null) {
			// The cost is the price of the current sacrifice skill, or dashes while no sacrifice
			// has been chosen.
			Labels["PGM_ExpenseMoney"].text = sacriUnit.SkillMixPrice(sacriSkillIndex).ToString();
		} else {
			Labels["PGM_ExpenseMoney"].text = "－－－";
		}

		// リスト作成
		m_pageSkip = MCUIManager.CreateChild(this.gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
		m_pageSkip.DidChangeEvent += DidChangePage;

		// リスト作成
		UpdateList();

		// 表示切り替えモード適用
		ChangeDispMode(MIRORIA.UnitListDispMode.Skill);

		//ソートボタン
		Buttons["SortButton"].target = gameObject;
		Buttons["SortButton"].functionName = "DidTapSort";
		//表示切り替え
		Buttons["ChangeRankButton"].target = gameObject;
		Buttons["ChangeRankButton"].functionName = "DidTapChangeRank";
		Buttons["ChangeSkillButton"].target = gameObject;
		Buttons["ChangeSkillButton"].functionName = "DidTapChangeSkill";
		Buttons["ChangeEquipButton"].target = gameObject;
		Buttons["ChangeEquipButton"].functionName = "DidTapChangeEquip";
		Buttons["ChangeDetailButton"].target = gameObject;
		Buttons["ChangeDetailButton"].functionName = "DidTapChangeDetail";
		//戻る
		Buttons["CloseButton"].target = gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";



		// After the fade-in, the top tip is shown once per Scene_SkillMix, guarded by its bTips
		// flag, and never during the tutorial.
		AnimationFade.SharedInstance.In(()=>{
			if (TutorialController.IsPlayingTutorial) {
				return;
			}
			if( !Scene_SkillMix.SharedInstance.bTips ){
				TutorialController.Tips(Localization.Localize("SKILL_MIX_TIPS_TOP"),null);
				Scene_SkillMix.SharedInstance.bTips = true;
			}



		});

		TutorialController.UpdatePoint(TutorialController.Point.SkillMixSacriUnitSelect,this.gameObject);
	}

	//---------------------------------------
	/// <summary>
	/// 所持キャラクターリストを絞り込み併せて表示
	/// </summary>
	//---------------------------------------
	public void UpdateList()
	{
		//ソートとフィルター
		SysFontLabels["Label_Sort"].Text 		= MIRORIA.UnitList.SkillMixSacriSelectSort.Name;
		SysFontLabels["Label_Filter"].Text 		= MIRORIA.UnitList.SkillMixSacriSelectFilter.Name;
		// The count shows all owned units over the cap, not the filtered number.
		SysFontLabels["PGM_UnitNum"].Text 		= string.Format("{0}/{1}",MIRORIA.UnitList.List.Count,MIRORIA.PlayerData.UnitMax);

		//データの取得
		m_list = new List<MIRORIA.OwnUnitData>();
		// Units are split into selectable ones (sortList) and blocked ones (dummyList), each list
		// is sorted with the same comparer, and m_list takes the selectable ones first. For
		// example, A ok, B in a team and C ok become A and C in sort order, then B.
		List<MIRORIA.OwnUnitData> sortList = new List<MIRORIA.OwnUnitData>();
		List<MIRORIA.OwnUnitData> dummyList = new List<MIRORIA.OwnUnitData>();
		//ソート&表示除外
		foreach (var item in MIRORIA.UnitList.List) {
			// During the tutorial only units with one given status ID and first-skill ID pass. The
			// checks after this still apply to them.
			if (TutorialController.IsPlayingTutorial) {
				if (item.StatusID != 1114110) {
					continue;
				}
				if ((int)item.SkillId0 != 3145728) {
					continue;
				}
			}
			//ベースキャラは除外
			if( item == m_baseUnit ){
				// The base unit is never offered as a sacrifice. The comparison is by reference.
				continue;
			}
			//フィルター済み
			if (!MIRORIA.UnitList.SkillMixSacriSelectFilter.Filter(item)) {
				continue;
			}
			//選択不可の場合ダミーリストへ
			if( SelectErrorCheck(item) == Screen_SkillMixSacriSelect.SelectErrorType.None ){
				sortList.Add(item);
			}else{
				dummyList.Add(item);
			}
		}
		//有効無効それぞれでソート
		sortList.Sort( (MIRORIA.OwnUnitData i, MIRORIA.OwnUnitData j) => { return MIRORIA.UnitList.SkillMixSacriSelectSort.Sort(i, j); } );
		dummyList.Sort( (MIRORIA.OwnUnitData i, MIRORIA.OwnUnitData j) => { return MIRORIA.UnitList.SkillMixSacriSelectSort.Sort(i, j); } );

		m_list.AddRange(sortList);
		m_list.AddRange(dummyList);

		// The page control gets the full count and 10 and is reset to page 0. The first page is
		// then drawn by calling DidChangePage directly.
		m_pageSkip.Init(m_list.Count,10);
		m_pageSkip.SetPageIndex(0);
		//デフォルトの表示
		DidChangePage(m_pageSkip);

		//NoItemチェック
		transform.Find("NoItem_BG").gameObject.SetActive(( m_list.Count <= 0 ));
	}

	//---------------------------------------
	/// <summary>
	/// ページが変わった時の処理
	/// </summary>
	//---------------------------------------
	void DidChangePage(ListItem_PageSkip pageSkip)
	{
		// The page-skip row is taken out of the list's items before the clear, and AddListItem
		// puts it back after the unit rows.
		UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
		UIListRoot.ClearItems(true);

		//ページをスキップして表示する要素数
		int topIndex = pageSkip.GetNowPageTopIndex();
		// Rows are built only from the page's top index for the page's item length. Each row
		// subscribes to both icon taps and body taps.
		for (int i = topIndex; i < (topIndex + pageSkip.GetNowPageItemLength()); i++)
		{
			ListItem_UnitList item = UIListRoot.CreateItem(ListItem_UnitList).gameObject.GetComponent<ListItem_UnitList>();
			item.Init(m_list[i],g_dispMode,0);
			item.DidTapIcon += DidTapUnitIcon;
			item.DidTapEvent += DidTapUnitBase;

			// Blocked rows are blacked out but stay tappable, so a tap shows the reason.
			if( SelectErrorCheck(m_list[i]) != Screen_SkillMixSacriSelect.SelectErrorType.None){
				item.BlackoutSetActive(true);
			}
		}
		//前, 後ろページ
		pageSkip.AddListItem(UIListRoot);
		UIListRoot.Reposition(true,true);
	}


	//-------------------------------
	/// <summary>
	/// ユニットをタップした時の処理
	/// </summary>
	/// <param name="item">Item.</param>
	//-------------------------------
	public void DidTapUnitIcon(ListItem_UnitList item)
	{
		Scene_SkillMix.SharedInstance.OpenUnitDetail(item.UnitData);
	}

	//-------------------------------
	/// <summary>
	/// ユニットをタップした時の処理
	/// </summary>
	/// <param name="item">Item.</param>
	//-------------------------------
	public void DidTapUnitBase(ListItem_UnitList item)
	{
		//選択できないエラーが発生したら
		switch( SelectErrorCheck(item.UnitData) )
		{
		//編成済み
		case SelectErrorType.TeamBelong:
			// Team members and units without a usable slot get an explanatory dialog and nothing
			// else.
			MIRORIA.DialogFactory.CreateOk(string.Empty, Localization.Localize("SKILL_MIX_ERROR_004"), Localization.Localize("DIALOG_BUTTON_002"), ()=>{});
			return;
			//スキル未解放
		case SelectErrorType.SkillNoting:
			MIRORIA.DialogFactory.CreateOk(string.Empty, Localization.Localize("SKILL_MIX_ERROR_007"), Localization.Localize("DIALOG_BUTTON_002"), ()=>{});
			return;
			//----
			//リスト上のタップ時に行う処理
			//----
		default:
			//今回選ばれるスキルの選択
			GameObject selectObj = MCUIManager.CreateChild(gameObject, Dialog_SkillMixSkillSelect);
			// The callback receives the slot index picked for the tapped unit.
			selectObj.GetComponent<Dialog_SkillMixSkillSelect>().Init(item.UnitData,(int index)=>{
				TutorialController.UpdatePointPop();
				//選択したキャラのスキルを取得
				MIRORIA.Net.Tm_skill_info_list baseSkill = item.UnitData.GetSkillInfo(index);
				if( m_baseUnit == null ){
				}else{
					MIRORIA.Net.Tm_skill_info_list sacriSkill = m_baseUnit.GetSkillInfo(m_baseSkillIndex);
					if( baseSkill != null  && sacriSkill != null ){
						if( baseSkill.skill_id == sacriSkill.skill_id ){
							MIRORIA.DialogFactory.CreateOk(string.Empty, Localization.Localize("SKILL_MIX_ERROR_010"), Localization.Localize("DIALOG_BUTTON_002"), ()=>{});
							return;
						}
					}
				}
				//お金が足りていなければ
				if( item.UnitData.SkillMixPrice(index) > MIRORIA.PlayerData.Money ){
					MIRORIA.DialogFactory.CreateOk(string.Empty, Localization.Localize("SKILL_MIX_ERROR_001"), Localization.Localize("DIALOG_BUTTON_002"), ()=>{});
					return;
				//スキル未解放
				}else if( !item.UnitData.IsSkillOpen(index) ){
					MIRORIA.DialogFactory.CreateOk(string.Empty, Localization.Localize("SKILL_MIX_ERROR_002"), Localization.Localize("DIALOG_BUTTON_002"), ()=>{});
					return;
				//もうすでに習得済み
				}else if( item.UnitData.IsSkillMix(index) ){
					MIRORIA.DialogFactory.CreateOk(string.Empty, Localization.Localize("SKILL_MIX_ERROR_005"), Localization.Localize("DIALOG_BUTTON_002"), ()=>{});
					return;
				}else if( baseSkill != null ){
					if(baseSkill.IsEmpty){
						MIRORIA.DialogFactory.CreateOk(string.Empty, Localization.Localize("SKILL_MIX_ERROR_009"), Localization.Localize("DIALOG_BUTTON_002"), ()=>{});
						return;
					}
				}

				// ベースキャラ選択画面に戻る
				if( DidSelect != null ){
					DidSelect(item.UnitData,index);
				}
			});



			// Tutorial tracking points at the dialog, and the discount tips below are skipped
			// during the tutorial.
			TutorialController.UpdatePoint(TutorialController.Point.SkillMixSacriSkillSelect,selectObj);

			if (TutorialController.IsPlayingTutorial) {
				return;
			}
			// The tip is chosen by the first threshold reached from the top. A discount of 1000 or
			// more shows none, 900 down to 400 map to tips 00 to 05, and anything lower gets 06.
			// For example, 850 fails the 1000 and 900 tests and shows tip 01 with the unit's
			// level.
			const int MAXDIS = 1000;
			if (item.UnitData.SkillMixDiscount() >= MAXDIS) {
			} else if (item.UnitData.SkillMixDiscount() >= 900) {
				TutorialController.Tips(string.Format(Localization.Localize("SKILL_MIX_TIPS_DISCOUNT_00"),item.UnitData.Level.ToString()),null);
			} else if (item.UnitData.SkillMixDiscount() >= 800) {
				TutorialController.Tips(string.Format(Localization.Localize("SKILL_MIX_TIPS_DISCOUNT_01"),item.UnitData.Level.ToString()),null);
			} else if (item.UnitData.SkillMixDiscount() >= 700) {
				TutorialController.Tips(string.Format(Localization.Localize("SKILL_MIX_TIPS_DISCOUNT_02"),item.UnitData.Level.ToString()),null);
			} else if (item.UnitData.SkillMixDiscount() >= 600) {
				TutorialController.Tips(string.Format(Localization.Localize("SKILL_MIX_TIPS_DISCOUNT_03"),item.UnitData.Level.ToString()),null);
			} else if (item.UnitData.SkillMixDiscount() >= 500) {
				TutorialController.Tips(string.Format(Localization.Localize("SKILL_MIX_TIPS_DISCOUNT_04"),item.UnitData.Level.ToString()),null);
			} else if (item.UnitData.SkillMixDiscount() >= 400) {
				TutorialController.Tips(string.Format(Localization.Localize("SKILL_MIX_TIPS_DISCOUNT_05"),item.UnitData.Level.ToString()),null);
			} else {
				TutorialController.Tips(string.Format(Localization.Localize("SKILL_MIX_TIPS_DISCOUNT_06"),item.UnitData.Level.ToString()),null);
			}
			break;
		}
	}


	//---------------------------------------
	/// <summary>
	/// ソートボタンタップ
	/// </summary>
	//---------------------------------------
	void DidTapSort()
	{
		//ソート
		UnitListSortType[] types = {
			UnitListSortType.SKILL_MIX_DEFAULT,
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
		
		// nowSelect becomes the list position of the current sort type, so the dialog opens on it.
		// It stays 0 if the current type is not in the table.
		int nowSelect = 0;
		var list = new List<string>();
		for (int i = 0; i < types.Length; ++i)
		{
			if (UnitList.SkillMixSacriSelectSort.Type == (int)types[i])
			{
				nowSelect = list.Count;
			}
			list.Add(Localization.Localize("UNIT_LIST_SORT_TYPE_" + types[i].ToString()));
		}
		
		GameObject obj = MCUIManager.CreateChild(gameObject, Dialog_SortList);
		obj.GetComponent<Dialog_SortList>().Init(list.ToArray(),  Localization.Localize("UNIT_LIST_SORT_TITLE"), (int index) =>
		{
			// An index of -1 leaves the sort unchanged. Otherwise the new type is stored on the
			// shared sort and the list is rebuilt from page 0.
			if (index == -1) { return; }
			UnitList.SkillMixSacriSelectSort.UpdateType((int)types[index]);
			UpdateList();
		},
		nowSelect);
	}
	
	//---------------------------------------
	/// <summary>
	/// タップした時の処理
	/// </summary>
	//---------------------------------------
	void DidTapFilter()
	{
		//フィルター
		UnitListFilterType[] types = {
			UnitListFilterType.ALL,
			UnitListFilterType.TEAM1,
			UnitListFilterType.TEAM2,
			UnitListFilterType.TEAM3,
		};
		
		// Same pattern as the sort dialog, over four filter types. A pick rebuilds the list, which
		// then also drops any unit the filter rejects.
		int nowSelect = 0;
		var list = new List<string>();
		for (int i = 0; i < types.Length; ++i)
		{
			if (UnitList.SkillMixSacriSelectFilter.Type == (int)types[i])
			{
				nowSelect = list.Count;
			}
			list.Add(Localization.Localize("UNIT_LIST_FILTER_TYPE_" + types[i].ToString()));
		}
		
		GameObject obj = MCUIManager.CreateChild(gameObject, Dialog_SortList);
		obj.GetComponent<Dialog_SortList>().Init(list.ToArray(), Localization.Localize("UNIT_LIST_FILTER_TITLE"), (int index) =>
		                                         {
			if (index == -1) { return; }
			UnitList.SkillMixSacriSelectFilter.UpdateType((int)types[index]);
			UpdateList();
		},
		nowSelect);
	}


	/// <summary>
	/// These four are bound by name to the display buttons in Init.
	/// </summary>
	public void DidTapChangeRank()
	{
		ChangeDispMode(UnitListDispMode.Rank);
	}
	public void DidTapChangeSkill()
	{
		ChangeDispMode(UnitListDispMode.Skill);
	}
	public void DidTapChangeDetail()
	{
		ChangeDispMode(UnitListDispMode.Detail);
	}
	public void DidTapChangeEquip()
	{
		ChangeDispMode(UnitListDispMode.Equip);
	}

	public void ChangeDispMode(UnitListDispMode mode)
	{
		// The mode is stored in a static field, so the next instance's rows start with it. Every
		// row under this object is updated, inactive ones included, and the button for the active
		// mode is disabled.
		g_dispMode = mode;
		// リストに表示モード適用
		foreach (ListItem_UnitList item in gameObject.GetComponentsInChildren<ListItem_UnitList>(true))
		{
			item.UpdateDisp(mode);
		}
		
		Buttons["ChangeRankButton"].gameObject.GetComponent<UIImageButton>().isEnabled = (mode != UnitListDispMode.Rank);
		Buttons["ChangeSkillButton"].gameObject.GetComponent<UIImageButton>().isEnabled = (mode != UnitListDispMode.Skill);
		Buttons["ChangeEquipButton"].gameObject.GetComponent<UIImageButton>().isEnabled = (mode != UnitListDispMode.Equip);
		Buttons["ChangeDetailButton"].gameObject.GetComponent<UIImageButton>().isEnabled = (mode != UnitListDispMode.Detail);
	}

	//---------------------------------------
	// 戻る
	//---------------------------------------
	void DidTapCloseButton()
	{
		// With no handler assigned, the button does nothing.
		if( DidClose != null ){
			DidClose();
		}
	}

	//---------------------------------------
	// 選択時のエラーチェック
	//---------------------------------------
	SelectErrorType SelectErrorCheck(MIRORIA.OwnUnitData unit){
		//編成済み
		if (unit.TeamNumber != -1) {
			// Team membership is checked first, so a unit in a team reports TeamBelong even if it
			// also lacks a usable skill.
			return SelectErrorType.TeamBelong;
		}
		//スキルチェック
		int i = 0;
		// Only slots 0 and 1 are scanned. The loop breaks at the first slot that has skill info,
		// is open, is not yet mixed and is not empty, and if neither slot qualifies i ends at 2.
		// For example, slot 0 already mixed and slot 1 closed gives SkillNoting.
		for (; i < 2; i++) {
			if( unit.GetSkillInfo(i) == null ){
				continue;
			}
			if( !unit.IsSkillOpen(i) ){
				continue;
			}
			if( unit.IsSkillMix(i) ){
				continue;
			}
			if( unit.GetSkillInfo(i).IsEmpty ){
				continue;
			}
			break;
		}
		if (i >= 2) {
			return SelectErrorType.SkillNoting;
		}
		return SelectErrorType.None;
	}
}
