/*
 * Shows all owned equipment as a sorted, filtered, paged list and sends a tapped item on to the
 * scene's unit-select screen. Init builds the page-skip control, fills the list and wires the
 * sort, filter and back buttons, then fades in and updates the tutorial point. The dialogs store
 * an index and call UpdateList, which filters MIRORIA.EquipmentList.List, sorts it, resets to page
 * one and lets DidChangePage create that page's rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class Screen_EquipmentList : MCView
{
	//--------------------------------------------------------------------
	//	member.
	//--------------------------------------------------------------------
	public GameObject			ListItem_PageSkip;			//!< 一覧リストアイテムページジャンプオブジェクト.
	public GameObject			ListItem_EquipmentList;		//!< 一覧リストアイテムオブジェクト.
	public GameObject			Dialog_SortList;			//!< ソートリストダイアログオブジェクト.
	public UIList               UIListRoot;                 //!< リストのルートオブジェクト.

	//--------------------------------------------------------------------
	//	static member.
	//--------------------------------------------------------------------
	public static Screen_EquipmentList	SharedInstance;

	//--------------------------------------------------------------------
	//	definition.
	//--------------------------------------------------------------------
	public enum EquipmentListSortType
	{
		/// <summary>
		/// Order fixes the indexes DEFAULT 0, RARITY_DW 1 and RARITY_UP 2, matched by m_sortType
		/// and ListSort.
		/// </summary>
		DEFAULT,									//!< 初期.
		RARITY_DW,									//!< 星 下から.
		RARITY_UP,									//!< 星 上から.
	}

	//--------------------------------------------------------------------
	//	definition.
	//--------------------------------------------------------------------
	public enum EquipmentListFilterType
	{
		/// <summary>
		/// Indexes run ALL 0 to TYPE4 4. ListFilter compares EquipType with the number in each
		/// name, not with the index.
		/// </summary>
		ALL,										//!< 全て.
		TYPE0,										//!< タイプ0.
		TYPE2,										//!< タイプ2.
		TYPE3,										//!< タイプ3.
		TYPE4,										//!< タイプ4.
	}
	
	//--------------------------------------------------------------------
	//	member.
	//--------------------------------------------------------------------
	int					m_sortType			= 0;			//!< ソートタイプ.
	/// <summary>
	/// Both this and m_sortType hold the raw dialog index; 0 means DEFAULT and ALL.
	/// </summary>
	int					m_filterType		= 0;			//!< フィルタタイプ.

	/// <summary>
	/// Rebuilt by each UpdateList; DidChangePage reads rows from it by index.
	/// </summary>
	List<MIRORIA.ItemData>	m_list				= null;			//!< リスト.
	ListItem_PageSkip	m_pageSkip			= null;			//!< ページジャンプ.

	int[]				m_pageList			= null;			//!< ページスキップの表示ログ.

	#region MC.View function
	protected override void OnDestroy()
	{
		if (m_pageSkip != null)
		{
			// Unhooked before the destroy so the event no longer calls into this screen.
			m_pageSkip.DidChangeEvent -= DidChangePage;
			GameObject.Destroy(m_pageSkip.gameObject);
		}

		base.OnDestroy();
	}
	#endregion

	#region Unity function.
	void Awake()
	{
		// 再入チェック.
		if (SharedInstance != null)
		{
			// Destroys the older component so SharedInstance names only the newest list.
			GameObject.Destroy(SharedInstance);
		}

		SharedInstance = this;
	}
	#endregion

	public void Init()
	{
		// ボタン初期化処理.
		InitInternalButton();
		InitInternalSysFontLabel();

		// ページスキップリストアイテム作成.
		m_pageSkip = MCUIManager.CreateChild(gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
		// Hooked before UpdateList builds the first page; OnDestroy removes it.
		m_pageSkip.DidChangeEvent += DidChangePage;

		// リスト更新処理.
		UpdateList();

		// 並び替え.
		Buttons["SortButton"].target		= this.gameObject;
		Buttons["SortButton"].functionName	= "DidTapSort";

		// フィルタ.
		Buttons["FilterButton"].target		= this.gameObject;
		Buttons["FilterButton"].functionName= "DidTapFilter";

		// 戻るボタン.
		Buttons["BackButton"].target = this.gameObject;
		// Wired by method name, so the string must match DidTapCloseButton.
		Buttons["BackButton"].functionName = "DidTapCloseButton";
		
		//入場演出.
		AnimationFade.SharedInstance.In(() => { });

		// チュートリアル.
		TutorialController.UpdatePoint(TutorialController.Point.EquipmentList, this.gameObject);
	}

	//--------------------------------------------------------------------
	//	メソッド
	//--------------------------------------------------------------------
	public void UpdateList()
	{
		// ソートとフィルタのラベル表示更新.
		SysFontLabels["Label_Sort"].Text	= SortName((EquipmentListSortType)m_sortType);
		SysFontLabels["Label_Filter"].Text	= FilterName((EquipmentListFilterType)m_filterType);

		// リスト取得処理.
		List<MIRORIA.ItemData>  itemList	= MIRORIA.EquipmentList.List;	// リスト.
		// Only items ListFilter accepts are copied from the shared equipment list.
		m_list = new List<MIRORIA.ItemData>();

		foreach (MIRORIA.ItemData item in itemList)
		{
			if (!ListFilter(item))
			{
				// フィルタ外.
				continue;
			}
			
			m_list.Add(item);
		}
		m_list.Sort((MIRORIA.ItemData i, MIRORIA.ItemData j) => { return ListSort(i, j); });
	
		// ページ情報初期化.
		m_pageSkip.Init(m_list.Count, 10);
		// A rebuild always shows page one; DidChangePage is called directly to build it.
		m_pageSkip.SetPageIndex(0);
		DidChangePage(m_pageSkip);

		// リストが0の場合はユニットなし表示.
		if (m_list.Count <= 0)
		{
			// With no items, the NoItem_BG child is shown instead of rows.
			this.transform.Find("NoItem_BG").gameObject.SetActive(true);
		}
		else
		{
			this.transform.Find("NoItem_BG").gameObject.SetActive(false);
		}
	}

	// ページ変更.
	private void DidChangePage(ListItem_PageSkip pageSkip)
	{
		// 一度クリア.
		UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
		// The page-skip row leaves Items before the clear and comes back through AddListItem after
		// the new rows.
		UIListRoot.ClearItems(true);

		// リストを設定.
		var index = pageSkip.GetNowPageTopIndex();
		for (var i = index; i < index + pageSkip.GetNowPageItemLength(); i++)
		{
			ListItem_EquipmentList listItem = UIListRoot.CreateItem(ListItem_EquipmentList).gameObject.GetComponent<ListItem_EquipmentList>();
			listItem.Init(m_list[i]);
			// These rows show their equip button and report taps to DidTapListItem, which opens
			// the scene's unit-select screen for that item.
			listItem.EquipButtonSetActive(true);
			listItem.DidTapBase += DidTapListItem;
		}

		pageSkip.AddListItem(UIListRoot);
		UIListRoot.Reposition(true, true);
	}

	//--------------------------------------------------------------------
	//	メソッド：コールバック.
	//--------------------------------------------------------------------
	// リストアイテムを選択したときの処理.
	private void DidTapListItem(ListItem_EquipmentList data)
	{
		// 装備を変更する.
		Scene_EquipmentList.SharedInstance.ScreenEquipmentUnitSelect(data.ItemData);
	}
	
	// 閉じるボタンを押したときの処理.
	private void DidTapCloseButton()
	{
		// マイページに戻るボタンを押したときの処理.
		if (Screen_Dock.SharedInstance != null)
		{
			// Goes to the top scene through the dock; with no dock, nothing happens.
			Screen_Dock.SharedInstance.GoToSceneTop(null);
		}
	}

	//--------------------------------------------------------------------
	//	メソッド：ソート.
	//--------------------------------------------------------------------
	// ソート作成.
	private void DidTapSort()
	{
		// ソートの一覧を取得.
		List<string>	list = new List<string>();
		// Enum.GetValues keeps declaration order, so the dialog index equals the enum value.
		System.Array result = System.Enum.GetValues(typeof(EquipmentListSortType));	// ソート技術リスト.
		foreach (EquipmentListSortType type in result)
		{
			list.Add(Localization.Localize("EQUIPMENT_LIST_SORT_TYPE_" + type.ToString()));
		}

		// ダイアログ生成.
		GameObject	dialog = MCUIManager.CreateChild(gameObject, Dialog_SortList);
		dialog.GetComponent<Dialog_SortList>().Init(list.ToArray(), Localization.Localize("SORT_TITLE"), (int index) => 
		{
			// ダイアログが閉じた時に呼ばれるコールバック.
			if (index == -1)		{ return; }
			
			// 並び替え.
			m_sortType	= index;
			// A -1 index returns above with no change; other indexes rebuild from page one.
			UpdateList();
		}, m_sortType);
	}
	
	// ソート処理.
	public int ListSort(MIRORIA.ItemData i, MIRORIA.ItemData j)
	{
		// Negative puts i first. RARITY_DW orders SkillInfo.rarity descending (5 before 2) and
		// RARITY_UP ascending. Ties use ViewPriority, so priorities 4 and 9 give -5 and 4 comes
		// first.
		int ret = 0;
		
		// 種類ごとのソート.
		switch (m_sortType)
		{
		case (int)EquipmentListSortType.DEFAULT:
			ret = i.ViewPriority - j.ViewPriority;
			break;
		case (int)EquipmentListSortType.RARITY_DW:
			ret = j.SkillInfo.rarity - i.SkillInfo.rarity;
			break;
		case (int)EquipmentListSortType.RARITY_UP:
			ret = i.SkillInfo.rarity - j.SkillInfo.rarity;
			break;
		}
		
		// 同値処理.
		// 表示優先度でソート.
		if (ret == 0)			{ ret = i.ViewPriority - j.ViewPriority; }
		
		return ret;
	}
	
	// 装備名作成.
	private string SortName(EquipmentListSortType type)
	{
		// Same key prefix as the dialog entries, so the label matches the chosen text.
		return Localization.Localize("EQUIPMENT_LIST_SORT_TYPE_" + type.ToString());
	}

	//--------------------------------------------------------------------
	//	メソッド：フィルタ.
	//--------------------------------------------------------------------
	// フィルタ作成.
	private void DidTapFilter()
	{
		// ソートの一覧を取得.
		List<string>	list = new List<string>();
		// Filter entries follow the same order rule as the sort entries.
		System.Array result = System.Enum.GetValues(typeof(EquipmentListFilterType));	// ソート技術リスト.
		foreach (EquipmentListFilterType type in result)
		{
			list.Add(Localization.Localize("EQUIPMENT_LIST_FILTER_TYPE_" + type.ToString()));
		}

		// ダイアログ生成.
		GameObject	dialog = MCUIManager.CreateChild(gameObject, Dialog_SortList);
		dialog.GetComponent<Dialog_SortList>().Init(list.ToArray(), Localization.Localize("FILTER_TITLE"), (int index) => 
		{
			// ダイアログが閉じた時に呼ばれるコールバック.
			if (index == -1)		{ return; }
			
			// リストのフィルタ設定.
			m_filterType	= index;
			// A -1 index keeps the filter; others rebuild from page one.
			UpdateList();
		}, m_filterType);
	}
	
	// フィルタ処理.
	public bool ListFilter(MIRORIA.ItemData i)
	{
		// タイプ毎のソート.
		switch (m_filterType)
		{
		// Index 3 keeps items with EquipType 3. An unmatched index keeps every item.
		case (int)EquipmentListFilterType.ALL:
			// 常にtrue.
			return true;
		case (int)EquipmentListFilterType.TYPE0:
			return i.EquipType == 0;
		case (int)EquipmentListFilterType.TYPE2:
			return i.EquipType == 2;
		case (int)EquipmentListFilterType.TYPE3:
			return i.EquipType == 3;
		case (int)EquipmentListFilterType.TYPE4:
			return i.EquipType == 4;
		}
		
		return true;
	}
	
	// ソート名作成.
	private string FilterName(EquipmentListFilterType type)
	{
		// The key prefix matches the dialog entries, so the label shows the chosen filter.
		return Localization.Localize("EQUIPMENT_LIST_FILTER_TYPE_" + type.ToString());
	}
}
