/*
 * Shows the player's units as a paged, sorted and filtered list, from which the base unit and
 * skill for a skill mix are picked. Init stores the chosen base and sacrifice, builds the header
 * item and the page control, then calls UpdateList. UpdateList rebuilds m_list with usable units
 * first and units rejected by SelectErrorCheck after them, and DidChangePage fills the visible
 * page from that list. The sort and filter dialogs change the shared UnitList settings and call
 * UpdateList again. Tapping a unit opens a skill dialog, and DidSelect gets the unit and skill
 * index only after that dialog's checks pass.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;

public class Screen_SkillMixBaseSelect : MCView
{
	/// <summary>
	/// Static, so the chosen mode carries over to later instances; ChangeDispMode writes it and
	/// DidChangePage reads it when building items.
	/// </summary>
	private static UnitListDispMode g_dispMode = UnitListDispMode.Rank;
	
	/// <summary>
	/// Raised only when the skill callback in DidTapUnitBase passes both its checks, with the unit
	/// and the chosen skill index.
	/// </summary>
	public Action<OwnUnitData, int> DidSelect;
	public System.Action DidClose;

	public GameObject ListItem_PageSkip;
	public GameObject ListItem_UnitList;
	public GameObject Dialog_SortList;
	public GameObject Dialog_SkillMixSkillSelect;
	
	public UIList UIListRoot;
	
	public GameObject ListItem_BaseAndSacri;
	public GameObject BaseAndSacriAnchor;
	
	/// <summary>
	/// Set in Awake to the newest instance.
	/// </summary>
	public static Screen_SkillMixBaseSelect SharedInstance;
	private OwnUnitData m_baseUnit;
	private int m_baseSkillIndex;
	/// <summary>
	/// May be null when no sacrifice is chosen yet; UpdateList then excludes no unit as the
	/// sacrifice, and the price label shows a placeholder.
	/// </summary>
	private OwnUnitData m_sacriUnit;
	private int m_sacriSkillIndex;
	
	/// <summary>
	/// Rebuilt by UpdateList; DidChangePage indexes into it by page position, so it must be filled
	/// before any page is drawn.
	/// </summary>
	private List<OwnUnitData> m_list;
	private ListItem_PageSkip m_pageSkip;
	
	private enum SelectErrorType {
		None,
		Pioneer,
	}
	
	protected override void OnDestroy ()
	{
		DidSelect = null;
		DidClose = null;
		// Unsubscribe before destroying, so the page control stops calling back into this screen.
		if( m_pageSkip != null ) {
			m_pageSkip.DidChangeEvent -= DidChangePage;
			GameObject.Destroy(m_pageSkip.gameObject);
		}
		base.OnDestroy ();
	}
	
	private void Awake()
	{
		// Only the newest screen stays in SharedInstance; the component of the older one is
		// destroyed.
		if( SharedInstance != null ) {
			Destroy(SharedInstance);
		}
		SharedInstance = this;
	}
	
	public void Init(OwnUnitData baseUnit, int baseSkillIndex, OwnUnitData sacriUnit, int sacriSkillIndex )
	{
		m_baseUnit = baseUnit;
		m_baseSkillIndex = baseSkillIndex;
		m_sacriUnit = sacriUnit;
		m_sacriSkillIndex = sacriSkillIndex;

		InitInternalLabel();
		InitInternalButton();
		InitInternalSysFontLabel();
		
		// The header shows base and sacrifice; tapping the sacrifice slot hands over to the
		// scene's sacrifice selection.
		ListItem_BaseAndSacri itemBaseAndSacri = MCUIManager.CreateChild(BaseAndSacriAnchor, ListItem_BaseAndSacri).GetComponent<ListItem_BaseAndSacri>();
		itemBaseAndSacri.Init(m_baseUnit, m_baseSkillIndex, m_sacriUnit, m_sacriSkillIndex);
		itemBaseAndSacri.BaseSelect();
		itemBaseAndSacri.DidTapSacri = () => {
			Scene_SkillMix.SharedInstance.ScreenSkillMixSacriSelect();
		};

		Labels["PGM_TotalMoney"].text = PlayerData.Money.ToString();

		// これからモザイクする素材
		if( sacriUnit != null ) {
			Labels["PGM_ExpenseMoney"].text = sacriUnit.SkillMixPrice(sacriSkillIndex).ToString();
		} else {
			Labels["PGM_ExpenseMoney"].text = "－－－";
		}
		
		// ユニット一覧
		m_pageSkip = MCUIManager.CreateChild(gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
		m_pageSkip.DidChangeEvent += DidChangePage;
		// 一覧表示の初期化
		UpdateList();
		// UpdateList has already drawn the first page with the previous g_dispMode; this switches
		// every item to skill view and sets the mode buttons.
		ChangeDispMode(UnitListDispMode.Skill);
		
		// ソートと絞り込みボタン
		// システムイベント
		Buttons["SortButton"].target = this.gameObject;
		Buttons["SortButton"].functionName = "DidTapSort";
		Buttons["FilterButton"].target = this.gameObject;
		Buttons["FilterButton"].functionName = "DidTapFilter";
		// 一覧表示モード
		Buttons["ChangeRankButton"].target = this.gameObject;
		Buttons["ChangeRankButton"].functionName = "DidTapChangeRank";
		Buttons["ChangeSkillButton"].target = this.gameObject;
		Buttons["ChangeSkillButton"].functionName = "DidTapChangeSkill";
		Buttons["ChangeEquipButton"].target = this.gameObject;
		Buttons["ChangeEquipButton"].functionName = "DidTapChangeEquip";
		Buttons["ChangeDetailButton"].target = this.gameObject;
		Buttons["ChangeDetailButton"].functionName = "DidTapChangeDetail";

		Buttons["CloseButton"].target = gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		AnimationFade.SharedInstance.In(() => {
		});
		
		TutorialController.UpdatePoint(TutorialController.Point.SkillMixBaseUnitSelect, this.gameObject);
	}
	
	public void UpdateList()
	{
		SysFontLabels["Label_Sort"].Text = UnitList.SkillMixBaseSelectSort.Name;
		SysFontLabels["Label_Filter"].Text = UnitList.SkillMixBaseSelectFilter.Name;

		// Counts every owned unit, not only the filtered ones.
		SysFontLabels["PGM_UnitNum"].Text = string.Format("{0}/{1}", UnitList.List.Count, PlayerData.UnitMax);
		
		m_list = new List<OwnUnitData>();
		
		List<OwnUnitData> unitUsableList = new List<OwnUnitData>();
		List<OwnUnitData> unitUnusableList = new List<OwnUnitData>();
		
		foreach( OwnUnitData unit in UnitList.List ) {
			
			// During the tutorial only units with this fixed status ID and this first skill ID are
			// listed.
			if( TutorialController.IsPlayingTutorial ) {
				if( unit.StatusID != 1114111 ) {
					continue;
				}
				if( unit.SkillId0 != 3211263 ) {
					continue;
				}
			}
				
			if( !UnitList.SkillMixBaseSelectFilter.Filter( unit ) ) {
				continue;
			}
			
			// The unit already chosen as sacrifice cannot also be the base.
			if( unit == m_sacriUnit ) {
				continue;
			}
			
			// Rejected units stay in the list but go after the usable ones and are shown dimmed.
			SelectErrorType result = SelectErrorCheck( unit );
			if( result == SelectErrorType.None ) {
				unitUsableList.Add( unit );
			} else {
				unitUnusableList.Add( unit );
			}
		}
		
		// Each group is sorted on its own with the same comparer, so usable units always come
		// first. For example, usable A and C and rejected B give A and C in sort order, then B.
		unitUsableList.Sort( (OwnUnitData i, OwnUnitData j) => {
			return UnitList.SkillMixBaseSelectSort.Sort(i, j);
		});

		unitUnusableList.Sort( (OwnUnitData i, OwnUnitData j) => {
			return UnitList.SkillMixBaseSelectSort.Sort(i, j);
		});
		
		m_list.AddRange(unitUsableList);
		m_list.AddRange(unitUnusableList);
		
		// Ten items per page; every rebuild resets the view to the first page.
		m_pageSkip.Init( m_list.Count, 10 );
		m_pageSkip.SetPageIndex(0);
		DidChangePage(m_pageSkip);
		
		// An empty result shows the NoItem_BG placeholder instead of the list.
		if( m_list.Count <= 0 ) {
			transform.Find("NoItem_BG").gameObject.SetActive(true);
		} else {
			transform.Find("NoItem_BG").gameObject.SetActive(false);
		}
		
	}
	
	private void DidChangePage( ListItem_PageSkip pageSkip )
	{
		// The page control's own item is taken out of Items before ClearItems so it isn't cleared
		// with the unit items, and AddListItem adds it back after them.
		UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
		UIListRoot.ClearItems(true);
		
		int index = pageSkip.GetNowPageTopIndex();
		// With a top index of 10 and a page length of 10, items 10 to 19 of m_list are built.
		for( int i = index; i < index+pageSkip.GetNowPageItemLength(); ++i ) {
			UIListItem listItemObject = UIListRoot.CreateItem(ListItem_UnitList);
			ListItem_UnitList itemObject = listItemObject.gameObject.GetComponent<ListItem_UnitList>();
			itemObject.Init( m_list[i], g_dispMode, 0);
			// An icon tap opens the unit detail, and a tap elsewhere on the item starts base
			// selection.
			itemObject.DidTapIcon += DidTapUnitIcon;
			itemObject.DidTapEvent += DidTapUnitBase;

			// Rejected units stay tappable; DidTapUnitBase shows their error.
			if( SelectErrorCheck( m_list[i] ) != SelectErrorType.None ) {
				itemObject.BlackoutSetActive(true);
			}
		}
		pageSkip.AddListItem(UIListRoot);
		UIListRoot.Reposition(true, true);
	}
	
	/////////////////////////////// タップイベント /////////////////////////////
	public void DidTapUnitIcon( ListItem_UnitList item )
	{
		Scene_SkillMix.SharedInstance.OpenUnitDetail(item.UnitData);
	}
	
	public void DidTapUnitBase( ListItem_UnitList item )
	{
		// A pioneer unit stops here with an error dialog, and no skill dialog opens.
		SelectErrorType error = SelectErrorCheck(item.UnitData);
		switch( error ) {
		case SelectErrorType.Pioneer:
			DialogFactory.CreateOk(
				string.Empty,
				Localization.Localize("SKILL_MIX_ERROR_000"),
				Localization.Localize("DIALOG_BUTTON_002"),
				() => {
				}, true
			);
			return;
		}
		GameObject target = MCUIManager.CreateChild(this.gameObject, Dialog_SkillMixSkillSelect);
		// The callback gets the chosen skill index. It rejects a skill equal to the sacrifice's
		// skill, then a locked skill, and only then raises DidSelect.
		target.GetComponent<Dialog_SkillMixSkillSelect>().Init(item.UnitData, (int index) => {
			Tm_skill_info_list skillInfo1 = item.UnitData.GetSkillInfo(index);
			if( m_sacriUnit != null ) {
				Tm_skill_info_list skillInfo2 = m_sacriUnit.GetSkillInfo(m_sacriSkillIndex);
				// If either skill info is null, the same-skill check is skipped.
				if( skillInfo1 != null && skillInfo2 != null ) {
					if( skillInfo1.skill_id == skillInfo2.skill_id ) {
						// 進化先も進化ベースも同じスキルだとエラー
						DialogFactory.CreateOk(
							string.Empty,
							Localization.Localize("SKILL_MIX_ERROR_010"),
							Localization.Localize("DIALOG_BUTTON_002"),
							() => {
						}, true);
						return;
					}
				}
			}
			
			if( !item.UnitData.IsSkillOpen(index) ) {
				// ロックされているスキルは進化出来ない
				DialogFactory.CreateOk(
					string.Empty,
					Localization.Localize("SKILL_MIX_ERROR_002"),
					Localization.Localize("DIALOG_BUTTON_002"),
					() => {
				}, true);
				return;
			}

			// ここから先は正常処理
			if( DidSelect != null ) {
				DidSelect( item.UnitData, index );
			}
		}, false);
		
		TutorialController.UpdatePoint(TutorialController.Point.SkillMixBaseSkillSelect, target);
	}
	
	private void DidTapSort()
	{
		// 一発選択式なので、要素を見えるようにしない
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
		
		// Marks the current sort in the dialog; it stays 0 when the current type is not in the
		// array.
		int dispIndex = 0;
		List<string> texts = new List<string>();
		foreach( UnitListSortType type in types ) {
			if( UnitList.SkillMixBaseSelectSort.Type == (int)type ) {
				dispIndex = texts.Count;
			}
			// The text key is built from the enum name, so each type needs a matching localisation
			// entry.
			texts.Add(Localization.Localize("UNIT_LIST_SORT_TYPE_" + type.ToString()));
		}
		
		GameObject target = MCUIManager.CreateChild(this.gameObject, Dialog_SortList);
		target.GetComponent<Dialog_SortList>().Init( texts.ToArray(), Localization.Localize("UNIT_LIST_SORT_TITLE"), (int index) => {
			// -1 means the dialog closed without a choice, so the sort stays as it was.
			if( index == -1 ) {
				return;
			}
			// The index maps back into types, so texts and types must keep the same order.
			UnitList.SkillMixBaseSelectSort.UpdateType((int)types[index]);
			UpdateList();
		}, dispIndex );
	}
	
	private void DidTapFilter()
	{
		UnitListFilterType[] types = {
			UnitListFilterType.ALL,
			UnitListFilterType.TEAM1,
			UnitListFilterType.TEAM2,
			UnitListFilterType.TEAM3,
		};
		
		int dispIndex = 0;
		List<string> texts = new List<string>();
		foreach( UnitListFilterType type in types ) {
			// Same scheme as the sort dialog: preselect the current filter, or the first entry if
			// it isn't listed.
			if( UnitList.SkillMixBaseSelectFilter.Type == (int)type ) {
				dispIndex = texts.Count;
			}
			texts.Add(Localization.Localize("UNIT_LIST_FILTER_TYPE_" + type.ToString()));
		}
		
		GameObject target = MCUIManager.CreateChild(this.gameObject, Dialog_SortList);
		target.GetComponent<Dialog_SortList>().Init( texts.ToArray(), Localization.Localize("UNIT_LIST_FILTER_TITLE"), (int index) => {
			if( index == -1 ) {
				return;
			}
			// A -1 index has already returned above, so this runs only for a real choice.
			UnitList.SkillMixBaseSelectFilter.UpdateType((int)types[index]);
			UpdateList();
		}, dispIndex );
	}
	
	/////////////////////////////// スキルミックス関連 /////////////////////////
	private SelectErrorType SelectErrorCheck( OwnUnitData unit )
	{
		// Pioneer is the only rejection; every other unit passes.
		if( unit.IsPioneer ) {
			return SelectErrorType.Pioneer;
		}
		return SelectErrorType.None;
	}
	
	/////////////////////////////// 一覧フォーマット切り替え ///////////////////
	#region switch view input format
	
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

	public void ChangeDispMode( UnitListDispMode mode )
	{
		g_dispMode = mode;
		// Includes inactive children, so items that are hidden at the moment are updated too.
		ListItem_UnitList[] target = this.gameObject.GetComponentsInChildren<ListItem_UnitList>(true);
		foreach (ListItem_UnitList itemObject in target)
		{
			itemObject.UpdateDisp( mode );
		}
		
		// The button for the current mode is disabled and the other three are enabled.
		Buttons["ChangeRankButton"].gameObject.GetComponent<UIImageButton>().isEnabled = (mode != UnitListDispMode.Rank);
		Buttons["ChangeSkillButton"].gameObject.GetComponent<UIImageButton>().isEnabled = (mode != UnitListDispMode.Skill);
		Buttons["ChangeEquipButton"].gameObject.GetComponent<UIImageButton>().isEnabled = (mode != UnitListDispMode.Equip);
		Buttons["ChangeDetailButton"].gameObject.GetComponent<UIImageButton>().isEnabled = (mode != UnitListDispMode.Detail);
	}
	#endregion
	
	private void DidTapCloseButton()
	{
		// Only notifies the listener; the screen is not destroyed here.
		if( DidClose != null ) {
			DidClose();
		}
	}
}
