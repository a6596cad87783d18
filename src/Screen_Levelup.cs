/*
 * Runs the level-up screen for one base unit. It lists every strengthening material the player
 * owns, ten per page and sorted by experience value, and lets the player spend them on the unit.
 * Init creates the base-unit row and the page control, then builds the list. UpdateList refills
 * m_list and returns to the first page, and DidChangePage rebuilds the visible rows from m_list.
 * Tapping an item checks money, caps the use count with GetLimitUseCount and sends the strengthen
 * request. On success it chains the level-up event view, the result screen and, at max level, the
 * back action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

public class Screen_Levelup : MCView
{
	public GameObject Screen_LevelUpResult;
	public GameObject View_LevelUpEvent;
	public GameObject ListItem_PageSkip;
	public GameObject ListItem_UnitList;
	public GameObject ListItem_Levelup;
	public GameObject Dialog_LevelUpItemUse;
	public GameObject Dialog_SortList;
	public GameObject Dialog_Facebook;
	public UIList UIListRoot;
	public GameObject BaseUnitAnchor;
	
	public static Screen_Levelup SharedInstance;
	
	Action m_didEnd;
	
	public bool isUpdateList = false; // フェースブックなどの余計な処理に行くとUpdateListが実行されない。なのでフラグを建てて戻ってきたときに実行する
	
	List<ItemData>   m_list;        // 今あるすべてのアイテム
	OwnUnitData      m_baseUnit;    // レベルアップさせるユニット
	
	ListItem_UnitList m_baseUnitList;
	
	
	int   m_sortType;
	int   m_filterType;
	
	ListItem_PageSkip m_pageSkip;
	
	public enum LevelUpItemSortType {
		EXP_UP = 0,
		EXP_DW = 1,
	}
	
	
	protected override void
	OnDestroy()
	{
		// The page control is a separate child created in Init, so its handler is removed and its
		// object destroyed together with this screen.
		if (m_pageSkip != null) {
			m_pageSkip.DidChangeEvent -= DidChangePage;
			GameObject.Destroy(m_pageSkip.gameObject);
		}
		base.OnDestroy();
	}
	
	
	private void
	Awake()
	{
		if (SharedInstance != null) {
			Destroy(SharedInstance);
		}
		SharedInstance = this;
	}

	public void
	Init(OwnUnitData baseUnit, Action didEnd = null)
	{
		// 外部から扱うデータ
		m_baseUnit = baseUnit;
		m_didEnd   = didEnd;
		
		InitInternalLabel();
		InitInternalButton();
		InitInternalSysFontLabel();

		m_baseUnitList = MCUIManager.CreateChild(BaseUnitAnchor, ListItem_UnitList).GetComponent<ListItem_UnitList>();
		m_baseUnitList.Init(baseUnit, UnitListDispMode.Rank);
		m_baseUnitList.DidTapEvent += DidTapUnitBase;
		
		// The page control has to exist before UpdateList runs, because UpdateList initialises it
		// and reads its page bounds.
		m_pageSkip = MCUIManager.CreateChild(gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
		m_pageSkip.DidChangeEvent += DidChangePage;
		
		// リストを作る/更新する
		UpdateList();

		Buttons["SortButton"].target = gameObject;
		Buttons["SortButton"].functionName = "DidTapSort";
		Buttons["BackButton"].target = gameObject;
		Buttons["BackButton"].functionName = "DidTapBackButton";

		// Once the fade-in finishes, first-visit guidance takes priority. Only when it has already
		// been seen and Facebook is linked is the Facebook dialog shown, after its time is updated
		// and the local data is saved.
		AnimationFade.SharedInstance.In(()=>
		{
		    if (MIRORIAApp.LocalData.FirstTimeExpData.IsFlag(FirstTimeExpType.UNIT_LIST_LEVEL_UP) == false)
		    {
		        TutorialController.FirstTimeExp(gameObject, FirstTimeExpType.UNIT_LIST_LEVEL_UP);
		    }
		    else if (MIRORIAApp.LocalData.SNSData.IsSNS(SNSType.Facebook))
		    {
		        MIRORIAApp.LocalData.SNSData.UpdateTime(SNSType.Facebook);
		        MIRORIAApp.LocalData.WriteToFile();
		        
		        var dialog = MCUIManager.CreateChild(gameObject, Dialog_Facebook).GetComponent<Dialog_SNSCommon>();
		        dialog.InitFacebook();
		    }
		});
		
		// チュートリアル - ポイントごとのアクション
		TutorialController.UpdatePoint(TutorialController.Point.LevelUp, gameObject);
	}
	
	
	void
	UpdateList()
	{
		// ﾍﾟｰｼﾞ送り以外の所を更新
		Labels["PGM_Money"].text = PlayerData.Money.ToString();
		SysFontLabels["Label_Sort"].Text = LevelUpItemSortName(m_sortType);

		// アイテム情報抜いてくる
		m_list = new List<ItemData>();
		// Only items of kind MATERIAL_STRENGTHEN are kept. An empty result still runs the paging
		// and turns on the NoItem_BG background.
		foreach (ItemData item in ItemList.List)
		{
			// 強化向けのみアイテム
			if (item.Kind != ItemKind.MATERIAL_STRENGTHEN)
			{
				continue;
			}
			m_list.Add(item);
		}
		
		// ソート
		m_list.Sort((ItemData i, ItemData j) => { return ListSort(i,j); });
		// Pages hold ten items. Resetting to page 0 means a sort change or a completed strengthen
		// always shows the first page.
		m_pageSkip.Init(m_list.Count, 10);
		m_pageSkip.SetPageIndex(0); // ページ変更時に初期化が呼ばれるのでここでUpdate
		DidChangePage(m_pageSkip);
		if (m_list.Count <= 0)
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
		// The page control's own list item is taken out of the list's items before clearing.
		// AddListItem puts it back after the page's rows, so it sits at the end of every page.
		UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
		UIListRoot.ClearItems(true);
		int top = pageSkip.GetNowPageTopIndex();
		for(int i = top; i < top + pageSkip.GetNowPageItemLength(); i++) {
			var item = UIListRoot.CreateItem(ListItem_Levelup).GetComponent<ListItem_Levelup>();
			item.Init(m_list[i]);
			item.DidTapEvent += DidTapItemList;
		}
		pageSkip.AddListItem(UIListRoot);
		UIListRoot.Reposition(true, true);
	}
	
	/// <summary>
	/// 主ユニット
	/// </summary>
	public void DidTapUnitBase(ListItem_UnitList item)
	{
		
	}
	
	string LevelUpItemSortName(int type)
	{
		// The localization key is built from the enum name, e.g. type 1 gives
		// LEVEL_UP_ITEM_SORT_TYPE_EXP_DW.
		LevelUpItemSortType sortType = (LevelUpItemSortType)type;
		return Localization.Localize("LEVEL_UP_ITEM_SORT_TYPE_" + sortType.ToString());
	}
	
	// 並び替えのボタンを押した時
	void DidTapSort()
	{
		List<string> arr = new List<string>();
		// Names are added in enum value order, so the index the dialog returns is the sort type
		// itself. An index of -1 means nothing was picked and keeps the current sort.
		foreach (LevelUpItemSortType sort in Enum.GetValues(typeof(LevelUpItemSortType))) {
			arr.Add(Localization.Localize("LEVEL_UP_ITEM_SORT_TYPE_" + sort.ToString()));
		}
		GameObject dialog = MCUIManager.CreateChild(gameObject, Dialog_SortList);
		dialog.GetComponent<Dialog_SortList>().Init(arr.ToArray(),
			"並び替え条件選択",
			(index) =>
			{
				if (index == -1) return;
				m_sortType = index;
				UpdateList();
			},
			m_sortType
		);
	}
	
	/// <summary>
	/// Comparison used by m_list.Sort. EXP_UP orders by ExpValue ascending and EXP_DW descending;
	/// e.g. values 30 and 50 give -20 under EXP_UP, so 30 comes first. Any other type reports all
	/// items as equal.
	/// </summary>
	public int ListSort(ItemData i, ItemData j)
	{
		switch (m_sortType)
		{
			case (int)LevelUpItemSortType.EXP_UP:
				return i.ExpValue - j.ExpValue;
			case (int)LevelUpItemSortType.EXP_DW:
				return j.ExpValue - i.ExpValue;
			default:
				return 0;
		}
	}

	/// <summary>
	/// 強化向けのアイテムを押した時
	/// </summary>
	public void DidTapItemList(ListItem_Levelup item)
	{
		// The price depends on the item's money type and the unit's current level. With too little
		// money, only an error dialog is shown.
		int needOwnMoney = MIRORIAApp.ItemTemplateManager.Get<Tm_item_use_money_list>().GetUseMoney(
			item.ItemData.UseMoneyType,
			m_baseUnit.Level);
		if (PlayerData.Money < needOwnMoney)
		{
			DialogFactory.CreateOk(
				string.Empty,
				Localization.Localize("UNIT_LIST_DIALOG_ERROR_MONEY_SHORTAGE"),
				Localization.Localize("DIALOG_BUTTON_002"),
				() => {});
			return ;
		}
		
		int limitUseCount = GetLimitUseCount(m_baseUnit, item.ItemData);
		GameObject dialog = MCUIManager.CreateChild(gameObject, Dialog_LevelUpItemUse);
		dialog.GetComponent<Dialog_LevelUpItemUse>().Init(m_baseUnit, item.ItemData, limitUseCount, (data, useCount)=>
		{
			ReqApiUnitStrengthen req = NetCommandExtension.ToRequest(NetCommand.REQ_API_UNIT_STRENGTHEN) as ReqApiUnitStrengthen;
			req.unit_index        = m_baseUnit.UnitIndex;
			req.unit_status_id    = m_baseUnit.StatusID;
			req.item_index_00     = data.Index;
			req.item_template_id_00 = data.ID;
			req.item_count_00       = useCount;
			
			// The before snapshot is built before the request goes out. The after snapshot is
			// built from the same RocUnitInfo once a successful response arrives, and the two feed
			// the event and result screens.
			OwnUnitData bUnitInfo = new OwnUnitData(m_baseUnit.RocUnitInfo);
			UICamera.allowInput = false;
			req.Connect((NetResponse res)=>
			{
				// Input is re-enabled for every response, error or not; on error nothing else
				// changes.
				UICamera.allowInput = true;
				if (res.IsError)
				{
					return ;
				}
				
				OwnUnitData aUnitInfo = new OwnUnitData(m_baseUnit.RocUnitInfo);
				m_baseUnitList.UpdateDisp(UnitListDispMode.Rank);
				UpdateList();
				
				OpenLevelUpEvent(bUnitInfo, aUnitInfo, () => {
					if (aUnitInfo.IsLevelMax())
					{
						DidTapBackButton();
					}
					else
					{
					}
				});
			});
		});
	}
	
	/// <summary>
	/// The result screen opens only when the event view reports it has finished, and didEnd runs
	/// when the result screen is closed.
	/// </summary>
	public void OpenLevelUpEvent(OwnUnitData bUnitInfo, OwnUnitData aUnitInfo, Action didEnd = null)
	{
		GameObject dialog = MCUIManager.CreateChild(gameObject, View_LevelUpEvent);
		dialog.GetComponent<View_LevelUpEvent>().Init(bUnitInfo, aUnitInfo, ()=>
		{
			OpenLevelUpResult(bUnitInfo, aUnitInfo, didEnd);
		});
	}
	
	public void OpenLevelUpResult(OwnUnitData bUnitInfo, OwnUnitData aUnitInfo, Action didEnd = null)
	{
		GameObject dialog = MCUIManager.CreateChild(gameObject, Screen_LevelUpResult);
		dialog.GetComponent<Screen_LevelUpResult>().Init(bUnitInfo, aUnitInfo, ()=>
		{
			if (didEnd != null) {
				didEnd();
			}
		});
	}
	
	public void FixedUpdate()
	{
		if (isUpdateList)
		{
			UpdateList();
			isUpdateList = false;
		}
	}
	
	public void DidTapBackButton()
	{
		if (m_didEnd != null)
		{
			m_didEnd();
		}
	}
	
	/// <summary>
	/// Returns how many of the item can be used at once. The count is what it takes to reach max
	/// level, then capped by the next appearance change, by the money owned and by the number of
	/// items held.
	/// </summary>
	public int GetLimitUseCount(OwnUnitData unit, ItemData item)
	{
		int limit = 0;
		int exp   = item.GetExpValue(unit.Attribute);
		
		// 経験値テーブル
		var expTable = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_lvup_info>().items;
		// 外見テーブル
		var lookTable = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_looks_info>().GetDataAllFromStatusID(unit.StatusID);
		
		{	// 最大LVまで
			// 最大LVのときの必要経験値
			var maxExp = Array.Find(expTable, (s)=> s.level == unit.LevelMax);
			int decExp = maxExp.exp - unit.Exp;
			// Rounds up, so the last item may overshoot. E.g. 250 exp still needed at 100 per item
			// gives (250 + 99) / 100 = 3.
			limit = (decExp + exp - 1) / exp;
		}
		{	// 進化まで
			int changeLevel = 0;
			// Takes the first entry, in table order, whose change_level is above the current level
			// and whose unit_looks_id is not 0. The limit is capped at the items needed to reach
			// that level.
			foreach (var look in lookTable)
			{
				if (look.change_level <= unit.Level)
				{
					continue;
				}
				if (look.unit_looks_id != 0)
				{
					changeLevel++;
				}
				if (changeLevel >= 1)
				{
					var next = Array.Find(expTable, (s)=> s.level == look.change_level);
					int decExp = next.exp - unit.Exp;
					limit = Math.Min(limit, (decExp + exp - 1) / exp);
					break;
				}
			}
		}
		// 最大所持金から考慮した個数
		limit = Math.Min(limit, PlayerData.Money / MIRORIAApp.ItemTemplateManager.Get<Tm_item_use_money_list>().GetUseMoney(item.UseMoneyType, unit.Level));
		// 持っている個数からのフィルター
		limit = Math.Min(limit, item.Count);
		
		return limit;
	}
}
