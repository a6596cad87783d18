/*
 * List screen of units that can be dismissed. Init creates the page-skip control, builds the
 * filtered and sorted list, applies the remembered display mode and wires the buttons by method
 * name. UpdateList rebuilds the whole list, and DidChangePage refills the visible rows for the
 * current page. Each row's icon tap opens the unit detail and its body tap starts the dismissal
 * flow. The display mode is held in a static field, so it carries over to the next instance of
 * this screen.
 */
using System;
using System.Collections.Generic;
using ElbeRix.Unity;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

public class Screen_DismissUnit : MCView
{
	public GameObject ListItem_PageSkip;
	public GameObject ListItem_UnitList;
	public GameObject Dialog_SortList;
	public GameObject Dialog_UnitDismissCheck;

	public UIList UIListRoot;

	public static Screen_DismissUnit SharedInstance;

	static UnitListDispMode g_dispMode = UnitListDispMode.Rank;

	List<MIRORIA.OwnUnitData> m_list;
	ListItem_PageSkip m_pageSkip;

	protected override void OnDestroy()
	{
		if( m_pageSkip != null )
		{
			// Unsubscribing before destroying the page-skip control keeps it from calling back
			// into this destroyed screen.
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}
		base.OnDestroy ();
	}

	private void Awake()
	{
		// Only the previous instance's component is destroyed, not its GameObject, before this one
		// takes the static reference.
		if( SharedInstance != null ) Destroy( SharedInstance );
		SharedInstance = this;
	}
	
	public void Init()
	{

		InitInternalSysFontLabel();
		InitInternalButton();

		m_pageSkip = MCUIManager.CreateChild(gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
		m_pageSkip.DidChangeEvent += DidChangePage;

		UpdateList();
		// Applying the mode after UpdateList lets it reach the rows the list has just created, and
		// it also sets the enabled state of the mode buttons.
		ChangeDispMode(g_dispMode);

		Buttons["SortButton"].target = gameObject;
		Buttons["SortButton"].functionName = "DidTapSort";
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

		AnimationFade.SharedInstance.In(delegate() {
			
		});
	}
	
	public void UpdateList()
	{
		SysFontLabels["Label_Sort"].Text = UnitList.UnitListSort.Name;
		SysFontLabels["Label_Filter"].Text = UnitList.UnitListFilter.Name;
		// Shows the total number of owned units over the player's cap, counted before filtering.
		SysFontLabels["PGM_UnitNum"].Text = string.Format("{0}/{1}",UnitList.List.Count,PlayerData.UnitMax);

		m_list = new  List<MIRORIA.OwnUnitData>();
		foreach( MIRORIA.OwnUnitData i in UnitList.List ) 
		{
			// A unit is left out if it fails the active filter, sits in a team (TeamNumber other
			// than -1) or is a pioneer.
			if( UnitList.UnitListFilter.Filter( i ) == false ) continue;
			if( i.TeamNumber != -1 )continue;
			if( i.IsPioneer )continue;

			m_list.Add( i );
		}

		m_list.Sort(delegate (MIRORIA.OwnUnitData i, MIRORIA.OwnUnitData j) {
			return UnitList.UnitListSort.Sort( i, j );
		});

		// Every rebuild returns to the first page, even if the user had paged further.
		m_pageSkip.Init( m_list.Count, 10 );
		m_pageSkip.SetPageIndex(0);

		DidChangePage(m_pageSkip);

		// NoItem_BG is shown only when no unit passes the checks above.
		if( m_list.Count <= 0 )
		{
			transform.Find("NoItem_BG").gameObject.SetActive(true);
		}
		else
		{
			transform.Find("NoItem_BG").gameObject.SetActive(false);
		}

	}

	void DidChangePage(ListItem_PageSkip pageSkip)
	{
		// The page-skip row is taken out of the list's items before clearing, then added back
		// after the new unit rows so it stays at the end.
		UIListRoot.Items.Remove( pageSkip.GetComponent<UIListItem>() );
		UIListRoot.ClearItems(true);
		
		int nTopIndex = pageSkip.GetNowPageTopIndex();

		// Rows run from the current page's top index for the page's item length, indexing into the
		// sorted m_list.
		for( int i = nTopIndex; i < nTopIndex + pageSkip.GetNowPageItemLength();i ++)
		{
			UIListItem obj = UIListRoot.CreateItem( ListItem_UnitList );
			ListItem_UnitList item = obj.gameObject.GetComponent<ListItem_UnitList>();
			item.Init( m_list[i], g_dispMode , 0);
			item.DidTapIcon += DidTapUnitList;
			item.DidTapEvent += DidTapUnitBase;
		}

		pageSkip.AddListItem(UIListRoot);
		UIListRoot.Reposition(true,true);
	}

	public void DidTapUnitList(ListItem_UnitList item)
	{
		Scene_DismissUnit.SharedInstance.OpenUnitDetail( item.UnitData );
	}

	public void DidTapUnitBase(ListItem_UnitList item)
	{
		OwnUnitData unit = item.UnitData;

		//編成中ユニットは売却不可
		if ( unit.TeamNumber != -1 )
		{
			DialogFactory.CreateOk(
				string.Empty,
				Localization.Localize("UNIT_LIST_DIALOG_ERROR_SALE_BODY"),
				Localization.Localize("DIALOG_BUTTON_002"),
				delegate() {},
				true);
			return;
		}


		GameObject dialog = MCUIManager.CreateChild(gameObject, Dialog_UnitDismissCheck);
		dialog.GetComponent<Dialog_UnitDismissCheck>().Init( 
			unit,
			delegate(){
				MIRORIA.Net.ReqApiUnitDelete req = (MIRORIA.Net.NetCommand.REQ_API_UNIT_DELETE).ToRequest() as MIRORIA.Net.ReqApiUnitDelete;
				req.unit_index = unit.UnitIndex;
				req.unit_status_id = unit.StatusID;
				
				UICamera.allowInput = false;
				req.Connect( delegate(MIRORIA.Net.NetResponse res){

					UICamera.allowInput = true;

					if( res.IsError ) return;

					// The success dialog waits for QuestClear.IsPlayReq to call back, and the
					// local removal and rebuild wait until that dialog is closed.
					QuestClear.IsPlayReq(delegate() {
						DialogFactory.CreateOk( string.Empty, Localization.Localize("UNIT_LIST_DIALOG_SALE_BODY"), Localization.Localize("DIALOG_BUTTON_002"), delegate(){
							
							UnitList.Remove( unit );
							UpdateList();

						} , true);
					});
				});


			},
			delegate(){});
	}

	void DidTapSort()
	{
		MIRORIA.UnitListSortType[] types = {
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
		
		int nIndex = 0;
		List<string> list = new List<string>();
		foreach( MIRORIA.UnitListSortType i in types )
		{
			// nIndex is the position of the current sort type in types, so the dialog opens on
			// that entry; with LEVEL_DW active it is 2. If the current type is not in the array,
			// it stays 0.
			if( UnitList.UnitListSort.Type == (int)i )nIndex = list.Count;
			list.Add( Localization.Localize( "UNIT_LIST_SORT_TYPE_"+i.ToString() )  );
		}

		GameObject dialog = MCUIManager.CreateChild(gameObject, Dialog_SortList);
		dialog.GetComponent<Dialog_SortList>().Init(
			list.ToArray(),
			Localization.Localize("UNIT_LIST_SORT_TITLE"),
			delegate(int index) {
				
				// An index of -1 leaves the sort and the list untouched. Any other index maps back
				// through the same types array that built the labels.
				if( index == -1 ) return;
				UnitList.UnitListSort.UpdateType( (int)types[index] );
				UpdateList();
			},
			nIndex
			);
	}

	void DidTapFilter()
	{
		MIRORIA.UnitListFilterType[] types = 
		{
			UnitListFilterType.ALL,
			UnitListFilterType.TEAM1,
			UnitListFilterType.TEAM2,
			UnitListFilterType.TEAM3,
		};
		
		int nIndex = 0;
		List<string> list = new List<string>();
		foreach( MIRORIA.UnitListFilterType i in types )
		{
			// This uses the same preselection as DidTapSort; with TEAM2 active, the dialog opens
			// on index 2.
			if( UnitList.UnitListFilter.Type == (int)i )nIndex = list.Count;
			list.Add( Localization.Localize( "UNIT_LIST_FILTER_TYPE_"+i.ToString() )  );
		}

		GameObject dialog = MCUIManager.CreateChild(gameObject, Dialog_SortList);
		dialog.GetComponent<Dialog_SortList>().Init(
			list.ToArray(),
			Localization.Localize("UNIT_LIST_FILTER_TITLE"),
			delegate(int index) {
				
				if( index == -1 ) return;
				UnitList.UnitListFilter.UpdateType( (int)types[index] );
				UpdateList();
			},
			nIndex
			);
	}

	public void DidTapEventButton2(ListItem_UnitList item)
	{
		// A unit already at maximum level gets an error dialog instead of the unit list scene's
		// level-up screen.
		if( item.UnitData.IsLevelMax() )
		{
			DialogFactory.CreateOk(
				string.Empty,
				Localization.Localize("UNIT_LIST_DIALOG_ERROR_LEVEL_MAX"),
				Localization.Localize("DIALOG_BUTTON_002"),
				delegate() {},
				true);
			return;
		}
		
		Scene_UnitList.SharedInstance.UpdateScreenLevelup( item.UnitData );
	}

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
		g_dispMode = mode;

		// Passing true includes inactive rows, so hidden rows also switch mode.
		foreach( ListItem_UnitList i in gameObject.GetComponentsInChildren<ListItem_UnitList>(true) )
		{
			i.UpdateDisp( mode );
		}

		// The active mode's button is disabled and the other three are enabled, so only a
		// different mode can be picked.
		Buttons["ChangeRankButton"].gameObject.GetComponent<UIImageButton>().isEnabled = !(mode==UnitListDispMode.Rank);
		Buttons["ChangeSkillButton"].gameObject.GetComponent<UIImageButton>().isEnabled = !(mode==UnitListDispMode.Skill);
		Buttons["ChangeEquipButton"].gameObject.GetComponent<UIImageButton>().isEnabled = !(mode==UnitListDispMode.Equip);
		Buttons["ChangeDetailButton"].gameObject.GetComponent<UIImageButton>().isEnabled = !(mode==UnitListDispMode.Detail);
	}
	private void DidTapCloseButton()
	{
		// Without a dock instance, the close tap does nothing.
		if(Screen_Dock.SharedInstance != null)
		{
			Screen_Dock.SharedInstance.GoToSceneTop(null);
		}
	}
}
