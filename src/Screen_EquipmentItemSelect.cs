/*
 * Lets the player pick an owned piece of equipment and attach it to one unit through a server
 * request. Init stores the unit and a close callback, shows that unit as a row, builds the
 * page-skip control and fills the list. The sort and filter dialogs store an index and rebuild
 * through UpdateList, which filters, sorts and has DidChangePage create the current page's rows.
 * Tapping a row runs DidTapSelect, which confirms, sends the change, then offers closing, the
 * create scene or my page. The mode buttons only change how the unit row is drawn.
 */
using UnityEngine;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;

public class Screen_EquipmentItemSelect : MCView
{
	//--------------------------------------------------------------------
	//	member.
	//--------------------------------------------------------------------
	public GameObject			ListItem_PageSkip;					//!< 一覧リストアイテムページジャンプオブジェクト.
	public GameObject			ListItem_UnitList;					//!< 一覧リストアイテムオブジェクト.
	public GameObject			ListItem_EquipmentList;				//!< 一覧リストアイテムオブジェクト.
	public GameObject			Dialog_SortList;					//!< ソートリストダイアログオブジェクト.
	public GameObject			Dialog_Equipment;					//!< 装備ダイアログオブジェクト.
	public GameObject			ItemAnchor;							//!< 装備一を選択するユニットのアンカー.
	public UIList               UIListRoot;                         //!< リストのルートオブジェクト.

	//--------------------------------------------------------------------
	//	static member.
	//--------------------------------------------------------------------
	public static Screen_EquipmentItemSelect	SharedInstance;
	/// <summary>
	/// Static, so the last display mode outlives this screen. Init builds the unit row with it,
	/// then resets it to Equip.
	/// </summary>
	private static MIRORIA.UnitListDispMode g_dispMode = MIRORIA.UnitListDispMode.Equip;

	//--------------------------------------------------------------------
	//	definition.
	//--------------------------------------------------------------------
	public enum EquipmentListSortType
	{
		/// <summary>
		/// Declaration order fixes the indexes DEFAULT 0, RARITY_DW 1 and RARITY_UP 2, which must
		/// match the dialog index kept in m_sortType and the cases in ListSort.
		/// </summary>
		DEFAULT,										//!< 初期.
		RARITY_DW,										//!< 星 下から.
		RARITY_UP,										//!< 星 上から.
	}

	public enum EquipmentListFilterType
	{
		/// <summary>
		/// Indexes are ALL 0, TYPE0 1, TYPE2 2, TYPE3 3 and TYPE4 4. ListFilter compares EquipType
		/// with the number in each name, not with the index.
		/// </summary>
		ALL,											//!< 全て.
		TYPE0,											//!< タイプ0.
		TYPE2,											//!< タイプ2.
		TYPE3,											//!< タイプ3.
		TYPE4,											//!< タイプ4.
	}

	//--------------------------------------------------------------------
	//	member.
	//--------------------------------------------------------------------
	int					m_sortType		= 0;			//!< ソートタイプ.
	/// <summary>
	/// Like m_sortType, holds the raw dialog index, cast to the enum only for labels; 0 means
	/// DEFAULT and ALL.
	/// </summary>
	int					m_filterType	= 0;			//!< フィルタタイプ.

	/// <summary>
	/// Filtered, sorted copy rebuilt by each UpdateList. DidChangePage indexes into it, so it must
	/// be filled before a page is built.
	/// </summary>
	List<MIRORIA.ItemData>	m_list			= null;			//!< リスト.
	ListItem_PageSkip	m_pageSkip		= null;			//!< ページジャンプ.

	MIRORIA.OwnUnitData		m_data			= null;			//!< データ.
	System.Action		m_didEnd		= null;			//!< 終了コールバック.

	#region MC.View function
	/// <summary>
	/// Unhooks DidChangePage before destroying the page-skip object so its event no longer calls
	/// back into this screen.
	/// </summary>
	protected override void OnDestroy()
	{
		if (m_pageSkip != null)
		{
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
			// Destroys the older instance's component so SharedInstance names only the newest
			// screen.
			GameObject.Destroy(SharedInstance);
		}

		SharedInstance = this;
	}
	#endregion

	public void Init(MIRORIA.OwnUnitData data, System.Action didEnd)
	{
		m_data = data;
		m_didEnd = didEnd;

		// ボタン初期化処理.
		InitInternalButton();
		InitInternalSysFontLabel();

		// ユニット一覧リストアイテム作成処理.
		if (m_data != null)
		{
			// Built under ItemAnchor with the stored display mode; when m_data is null no unit row
			// exists.
			ListItem_UnitList listItem = MCUIManager.CreateChild(ItemAnchor, ListItem_UnitList).gameObject.GetComponent<ListItem_UnitList>();
			listItem.Init(m_data, g_dispMode, 0);
		}

		// ページスキップリストアイテム作成.
		m_pageSkip = MCUIManager.CreateChild(gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
		// OnDestroy removes this handler again.
		m_pageSkip.DidChangeEvent += DidChangePage;

		// リスト更新処理.
		UpdateList();

		// 表示切り替え処理.
		ChangeDispMode(MIRORIA.UnitListDispMode.Equip);
		
		//リスナー登録	
		// 並び替え.
		Buttons["SortButton"].target		= this.gameObject;
		// Buttons reach their target by method name, so each string must match a method below
		// exactly.
		Buttons["SortButton"].functionName	= "DidTapSort";
		// フィルタ.
		Buttons["FilterButton"].target		= this.gameObject;
		Buttons["FilterButton"].functionName= "DidTapFilter";
		// ランク.
		Buttons["ChangeRankButton"].target = this.gameObject;
		Buttons["ChangeRankButton"].functionName = "DidTapChangeRank";
		// スキル.
		Buttons["ChangeSkillButton"].target = this.gameObject;
		Buttons["ChangeSkillButton"].functionName = "DidTapChangeSkill";
		// 装備.
		Buttons["ChangeEquipButton"].target = this.gameObject;
		Buttons["ChangeEquipButton"].functionName = "DidTapChangeEquip";
		// 詳細.
		Buttons["ChangeDetailButton"].target = this.gameObject;
		Buttons["ChangeDetailButton"].functionName = "DidTapChangeDetail";
		// 閉じるボタン.
		Buttons["CloseButton"].target		= this.gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";
		// 戻るボタン.
		Buttons["CloseButton"].target		= this.gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";
		
		//入場演出.
		AnimationFade.SharedInstance.In(() => { });
	}

	//--------------------------------------------------------------------
	//	メソッド.
	//--------------------------------------------------------------------
	public void UpdateList()
	{
		// ソートとフィルタのラベル表示更新.
		SysFontLabels["Label_Sort"].Text	= SortName((EquipmentListSortType)m_sortType);
		SysFontLabels["Label_Filter"].Text	= FilterName((EquipmentListFilterType)m_filterType);

		// リスト取得処理.
		List<MIRORIA.ItemData>  itemList	= MIRORIA.EquipmentList.List;	// リスト.
		// Starts from MIRORIA.EquipmentList.List each time and keeps only the items ListFilter
		// accepts.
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
		// Each rebuild returns to the first page, so a new sort or filter always shows the top of
		// the new order. DidChangePage is then called directly to build that page.
		m_pageSkip.SetPageIndex(0);
		DidChangePage(m_pageSkip);

		// リストが0の場合はユニットなし表示.
		if (m_list.Count <= 0)
		{
			// An empty result still gets page setup and then shows the NoItem_BG child instead of
			// rows.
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
		// The page-skip row is taken out of Items before the clear and given back through
		// AddListItem after the new rows, so it is handled apart from the rows.
		UIListRoot.ClearItems(true);

		// リストを設定.
		var index = pageSkip.GetNowPageTopIndex();
		// One row per item from the page's top index for the page's length; a top index of 10 with
		// length 10 covers m_list[10] to m_list[19]. Taps go to DidTapSelect.
		for (var i = index; i < index + pageSkip.GetNowPageItemLength(); i++)
		{
			ListItem_EquipmentList listItem = UIListRoot.CreateItem(ListItem_EquipmentList).gameObject.GetComponent<ListItem_EquipmentList>();
			listItem.Init(m_list[i]);
			listItem.DidTapBase += DidTapSelect;
		}

		pageSkip.AddListItem(UIListRoot);
		UIListRoot.Reposition(true, true);
	}

	//--------------------------------------------------------------------
	//	メソッド：ソート.
	//--------------------------------------------------------------------
	// ソート作成.
	private void DidTapSort()
	{
		// ソートの一覧を取得.
		List<string>	list = new List<string>();
		// Enum.GetValues yields declaration order, so the dialog index equals the enum value.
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
			// A -1 index has returned above and keeps the current sort; any other index is stored
			// and the list is rebuilt from page one.
			UpdateList();
		}, m_sortType);
	}

	// ソート処理.
	public int ListSort(MIRORIA.ItemData i, MIRORIA.ItemData j)
	{
		// Negative puts i first. DEFAULT sorts ViewPriority ascending, RARITY_DW Rarity ascending
		// (2 before 5) and RARITY_UP Rarity descending. On a tie, ViewPriority decides: priorities
		// 3 and 7 give -4, so 3 comes first.
		int ret = 0;
		
		// 種類ごとのソート.
		switch (m_sortType)
		{
			case (int)EquipmentListSortType.DEFAULT:
				ret = i.ViewPriority - j.ViewPriority;
				break;
			case (int)EquipmentListSortType.RARITY_DW:
				ret = i.Rarity - j.Rarity;
				break;
			case (int)EquipmentListSortType.RARITY_UP:
				ret = j.Rarity - i.Rarity;
				break;
		}
		
		// 同値処理.
		// 表示優先度でソート.
		if (ret == 0)							{ ret = i.ViewPriority - j.ViewPriority; }
		
		return ret;
	}
	
	// 装備名作成.
	private string SortName(EquipmentListSortType type)
	{
		// Uses the same key prefix as the dialog entries, so the label shows the chosen entry's
		// text.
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
		// Same order rule as the sort list: the dialog index equals the filter enum value.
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
			// As with sorting, -1 keeps the filter; other indexes rebuild from page one.
			UpdateList();
		}, m_filterType);
	}

	// フィルタ処理.
	public bool ListFilter(MIRORIA.ItemData i)
	{
		// タイプ毎のソート.
		switch (m_filterType)
		{
			// Index 2 keeps items with EquipType 2 and index 1 keeps EquipType 0. An index outside
			// these cases keeps every item.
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
		return Localization.Localize("EQUIPMENT_LIST_FILTER_TYPE_" + type.ToString());
	}

	//--------------------------------------------------------------------
	//	表示切替処理.
	//--------------------------------------------------------------------
	// ランク表示切替.
	public void DidTapChangeRank()
	{
		ChangeDispMode(MIRORIA.UnitListDispMode.Rank);
	}

	// スキル表示切替.
	public void DidTapChangeSkill()
	{
		ChangeDispMode(MIRORIA.UnitListDispMode.Skill);
	}

	// 詳細表示切替.
	public void DidTapChangeDetail()
	{
		ChangeDispMode(MIRORIA.UnitListDispMode.Detail);
	}

	// 装備表示切替.
	public void DidTapChangeEquip()
	{
		ChangeDispMode(MIRORIA.UnitListDispMode.Equip);
	}

	// 表示切替.
	public void ChangeDispMode(MIRORIA.UnitListDispMode mode)
	{
		// Applied to every ListItem_UnitList below this object, inactive ones included.
		g_dispMode = mode;
		// アイテムが持っているListItem_UnitListに対して、mode変更.
		ListItem_UnitList[] items = this.gameObject.GetComponentsInChildren<ListItem_UnitList>(true);
		foreach (ListItem_UnitList unit in items)
		{
			unit.UpdateDisp(mode);
		}

		// ボタン有効設定.
		Buttons["ChangeRankButton"].gameObject.GetComponent<UIImageButton>().isEnabled = !(mode == MIRORIA.UnitListDispMode.Rank);
		Buttons["ChangeSkillButton"].gameObject.GetComponent<UIImageButton>().isEnabled = !(mode == MIRORIA.UnitListDispMode.Skill);
		Buttons["ChangeEquipButton"].gameObject.GetComponent<UIImageButton>().isEnabled = !(mode == MIRORIA.UnitListDispMode.Equip);
		Buttons["ChangeDetailButton"].gameObject.GetComponent<UIImageButton>().isEnabled = !(mode == MIRORIA.UnitListDispMode.Detail);
	}

	//--------------------------------------------------------------------
	//	メソッド：コールバック.
	//--------------------------------------------------------------------
	private void DidTapSelect(ListItem_EquipmentList data)
	{
		// 装備を変更する.
		MIRORIA.OwnUnitData unit = m_data;
		// The unit comes from Init; the tapped row supplies the new item.
		MIRORIA.ItemData item = data.ItemData;

		// 同じ装備の場合は装着できない.
		if (unit.EquipmentID == item.ID)
		{
			// An item with the same ID as the unit's current equipment brings up a one-button
			// error, and nothing is sent.
			MIRORIA.DialogFactory.CreateOk(string.Empty, Localization.Localize("EQUIPMENT_LIST_ERROR_001"), Localization.Localize("DIALOG_BUTTON_002"), () => { }, true);
			return;
		}

		MIRORIA.DialogFactory.Create2ButtonLocalize(
			string.Empty,
			"EQUIPMENT_LIST_DIALOG_CHECK_BODY",
			"DIALOG_BUTTON_000", () =>
			{
				// ユニットに装備を装着通信.
				MIRORIA.Net.ReqApiUnitChengWeapon req = MIRORIA.Net.NetCommand.REQ_API_UNIT_CHENG_WEAPON.ToRequest() as MIRORIA.Net.ReqApiUnitChengWeapon;
				// Places the chosen item in slot 0 and names the unit's current equipment as the
				// one to remove.
				req.unit_index							= unit.UnitIndex;
				req.set_weapon_pos						= 0;
				req.set_weapon_id						= item.ID;
				req.delete_weapon_id					= unit.EquipmentID;
				// Input stays off until the response, and it is restored before the error check,
				// so a failed request leaves input on and does nothing more.
				UICamera.allowInput = false;
				req.Connect((MIRORIA.Net.NetResponse res) =>
				{
					UICamera.allowInput = true;
					if (res.IsError)		{ return; }

					// 装備完了通知.
					var dialog = MCUIManager.CreateChild(gameObject, Dialog_Equipment).AddComponent<Dialog_Equipment>();
					dialog.Init(() =>				// 閉じる.
					{
						// Ends this screen through the callback given to Init.
						DidTapCloseButton();
					}, () =>						// つくる.
					{
						// 装備クリエイト画面に遷移する.
						UICamera.allowInput = false;

						// Input is off while the create scene is asked; a false answer keeps the
						// player here.
						Scene_EquipmentCreate.SceneRequest((bool bSuccess) =>
						{
							UICamera.allowInput = true;
							if (!bSuccess) { return; }

							SceneManager.SharedInstance.GoToScene("Scene_EquipmentCreate", null, false);
						});
					}, () =>						// マイページに戻る.
					{
						// マイページに戻るボタンを押したときの処理.
						if (Screen_Dock.SharedInstance != null)
						{
							Screen_Dock.SharedInstance.GoToSceneMyPage(null);
						}
					});
				});
			}, "DIALOG_BUTTON_001", () => { }, true
		);
	}

	// 一覧を選択した場合.
	public void DidTapUnitList(ListItem_UnitList item)
	{
		// Opens the unit as the scene's overlay screen, replacing any overlay already open.
		Scene_EquipmentList.SharedInstance.OpenUnitDetail(item.UnitData);
	}

	private void DidTapCloseButton()
	{
		// Does nothing when Init was given no callback.
		if (m_didEnd != null)	{ m_didEnd(); }
	}
}
