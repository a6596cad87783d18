/*
 * Builds the paged list of recipes. Each recipe in the cached server recipe list is looked up in
 * the recipe template table, wrapped in an EquipmentCreateRecipe and filtered. The recipes are
 * then split into craftable and blocked groups, each sorted on its own and joined so craftable
 * ones come first. A page-skip control, given a page size of ten, pages through m_list, and
 * DidChangePage rebuilds the UI list for the current page while marking the shown recipes as seen.
 * The sort and filter dialogs only change m_sortType or m_filterType and rerun UpdateList.
 * EquipmentCreateRecipe fixes a recipe's stats when built, but its ErrorCheck reads live data.
 */
using UnityEngine;
using System.Collections.Generic;
using MIRORIA.Net;
using MIRORIA;

/// <summary>
/// 装備作成一覧
/// </summary>
public class Screen_EquipmentCreate : MCView {

	#region メンバ変数

	/// <summary>
	///  ページスキッププレハブ
	/// </summary>
	public GameObject ListItem_PageSkip;

	/// <summary>
	/// レシピアイテムプレハブ
	/// </summary>
	public GameObject ListItem_EquipmentCreate;

	/// <summary>
	/// レシピアイテムプレハブ
	/// </summary>
	public GameObject ListItem_EquipmentCreateLimitedTime;

	/// <summary>
	/// 装備作成タップ時ポップアッププレハブ
	/// </summary>
	public GameObject Dialog_EquipmentCreate;

	/// <summary>
	/// ソート時ポップアッププレハブ
	/// </summary>
	public GameObject Dialog_SortList;

	/// <summary>
	/// UIリストルートUIリスト
	/// </summary>
	public UIList UIListRoot;

	/// <summary>
	/// 装備作成画面
	/// </summary>
	public static Screen_EquipmentCreate SharedInstance;

	/// <summary>
	/// ソートタイプ
	/// </summary>
	private int m_sortType;

	/// <summary>
	/// フィルタタイプ
	/// </summary>
	private int m_filterType;

	/// <summary>
	/// Recipes in display order, craftable first; DidChangePage indexes into it by page, so it must
	/// be rebuilt before the page control is reinitialised.
	/// </summary>
	private List<EquipmentCreateRecipe> m_list;

	/// <summary>
	/// ページスキップ
	/// </summary>
	private ListItem_PageSkip m_pageSkip;
	
	private int[] m_pageList;

	#endregion

	#region Function

	/// <summary>
	/// The sort dialog's index is stored in m_sortType and cast back to this enum, and each member
	/// name forms a localisation key, so order and names matter.
	/// </summary>
	public enum EquipmentCreateSortType {
		DEFAULT,
		RARITY_DW,
		RARITY_UP,
	}

	/// <summary>
	/// Handled the same way as the sort type; the TYPE members test EquipType 0, 2, 3 and 4 in
	/// ListFilter.
	/// </summary>
	public enum EquipmentCreateFilterType {
		ALL,
		CAN_CREATE,
		CANNOT_CREATE,
		TYPE0,
		TYPE2,
		TYPE3,
		TYPE4,
	}

	/// <summary>
	/// インスタンス破棄時呼び出し
	/// </summary>
	protected override void OnDestroy()
	{
		// Unsubscribing before destroying the page control drops its delegate to this screen.
		if (m_pageSkip != null) {
            m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}

		base.OnDestroy();
	}

	void Awake()
	{
		// Only the newest screen stays in SharedInstance; Destroy on a component removes the older
		// screen's component, not its GameObject.
		if (SharedInstance != null) {
			Destroy(SharedInstance);	
		}
		SharedInstance = this;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		InitInternalLabel();
		InitInternalButton();
        InitInternalSysFontLabel();

		// The page control must exist before UpdateList runs, because UpdateList initialises it
		// and passes it to DidChangePage.
		m_pageSkip = MCUIManager.CreateChild(this.gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
		m_pageSkip.DidChangeEvent  += DidChangePage;

		Buttons["SortButton"].target = this.gameObject;
		Buttons["SortButton"].functionName = "DidTapSort";

		Buttons["FilterButton"].target = this.gameObject;
		Buttons["FilterButton"].functionName = "DidTapFilter";

		Buttons["CloseButton"].target = this.gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

        Labels["PGM_TotalMoney"].text = PlayerData.Money.ToString();

		// レシピバッヂ更新
		UpdateRecipeBadge();

		UpdateList();

		AnimationFade.SharedInstance.In(() => {

		});

		// チュートリアル処理
		TutorialController.UpdatePoint(TutorialController.Point.EquipmentCreate, gameObject);

		// Outside the tutorial, bNoItem becomes true as soon as one cached recipe passes
		// ErrorCheck, and the no-item tip is shown only when none does. This check ignores the
		// current filter.
		if ( ! TutorialController.IsPlayingTutorial) {
			// チュートリアル中じゃない場合に作れるレシピがないとき
			bool bNoItem = false;
			var res = NetCache.SharedInstance.Get(ServerClassCode.RocRecipeList) as RocRecipeList;
			foreach (var info in res.RecipeList) {
				var tmr = MIRORIAApp.ItemTemplateManager.Get<Tm_weapon_recipe_list>();
				var recipe = tmr.GetDataFromRecipeID(info.RecipeId);

				if (recipe == null) {
					continue;
				}

				EquipmentCreateRecipe list = new EquipmentCreateRecipe(recipe);
				if (list.ErrorCheck() == EquipmentCreateRecipe.ErrorType.None) {
					bNoItem = true;
				}
			}

			if (bNoItem == false) {
				TutorialController.Tips(Localization.Localize("EQUIPMENT_CREATE_TIPS_NO_ITEM"), null);
			}
		}
	}

	/// <summary>
	/// リスト更新
	/// </summary>
	public void UpdateList()
	{
		// m_sortType and m_filterType start at 0, so the first build uses DEFAULT and ALL.
		SysFontLabels["Label_Sort"].Text = SortName((EquipmentCreateSortType)m_sortType);
		SysFontLabels["Label_Filter"].Text = FilterName((EquipmentCreateFilterType)m_filterType);

		m_list = new List<EquipmentCreateRecipe>();
		List<EquipmentCreateRecipe> listCreate = new List<EquipmentCreateRecipe>();
		List<EquipmentCreateRecipe> listNotCreate = new List<EquipmentCreateRecipe>();

		var res = NetCache.SharedInstance.Get(ServerClassCode.RocRecipeList) as RocRecipeList;
		foreach (var info in res.RecipeList) {
			// During the tutorial only one fixed recipe id passes, so the list holds at most that
			// recipe.
			if (TutorialController.IsPlayingTutorial) {
				// チュートリアル中
				if (info.RecipeId != 12582912) {
					continue;
				}
			}
			
			var tmr = MIRORIAApp.ItemTemplateManager.Get<Tm_weapon_recipe_list>();
			var recipe = tmr.GetDataFromRecipeID(info.RecipeId);
			
			if (recipe == null) {
				continue;
			}

			// Recipes for which IsTimeLimit is true are left out entirely; ErrorCheck reports the
			// same condition as TimeLimit.
			if (recipe.IsTimeLimit()) {
				continue;
			}
			
			EquipmentCreateRecipe list = new EquipmentCreateRecipe(recipe);

			//フィルタに合わない
			if ( ! ListFilter(list)) {
				continue;
			}
			// Any ErrorCheck result other than None, including a full stock or too little money,
			// puts the recipe in the second group.
			if (list.ErrorCheck() == EquipmentCreateRecipe.ErrorType.None) {
				listCreate.Add(list);
			} else {
				listNotCreate.Add(list);
			}
		}

		// List.Sort is not stable, so recipes that tie on both the chosen key and ViewPriority may
		// come out in any order.
		listCreate.Sort((i, j) => this.ListSort(i, j));
		listNotCreate.Sort((i, j) => this.ListSort(i, j));

		m_list.AddRange(listCreate);
		m_list.AddRange(listNotCreate);

		// Every sort or filter change returns to the first page; DidChangePage is called directly
		// here to draw it.
		m_pageSkip.Init(m_list.Count, 10);
		m_pageSkip.SetPageIndex(0);
		DidChangePage(m_pageSkip);

		// With no recipes, or none that pass the filter, the NoItem_BG child is shown instead.
		if (m_list.Count <= 0) {
			//アイテムが無いとき
			transform.Find("NoItem_BG").gameObject.SetActive(true);
		} else {
			transform.Find("NoItem_BG").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// ページ切り替えイベント
	/// </summary>
	private void DidChangePage(ListItem_PageSkip pageSkip)
	{
		// Set when any recipe on this page is seen for the first time, so local data is written
		// once per page rather than once per recipe.
		bool bPictureBookUpdate = false;

		//ページスキップボタンを一旦外す
		UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
		// The page-skip row was taken out of Items just above, so this clear leaves it alone;
		// AddListItem appends it again after the page's rows.
		UIListRoot.ClearItems(true);

		int topIndex = pageSkip.GetNowPageTopIndex();
		for (int i = topIndex; i < topIndex + pageSkip.GetNowPageItemLength(); i++) {
			// alreadySeen is read before Already marks the recipe, so the row reflects the state
			// before this page was first shown.
			bool alreadySeen = MIRORIAApp.LocalData.PictureBookBadgeData.IsAlready(m_list[i].Info.recipe_id);
			if (alreadySeen == false) {
				MIRORIAApp.LocalData.PictureBookBadgeData.Already(m_list[i].Info.recipe_id);
				bPictureBookUpdate = true;
			}

			// A nonzero end_date selects the limited-time prefab, which also receives its start
			// and end dates.
			if (m_list[i].Info.end_date != 0) {
				// 限定
				var item = UIListRoot.CreateItem(ListItem_EquipmentCreateLimitedTime).gameObject.GetComponent<ListItem_EquipmentCreate>();
				// The two prefabs receive the flag with opposite sense: alreadySeen here, !alreadySeen below.
				item.Init(m_list[i], alreadySeen);
				item.SetPrice(m_list[i].CreatePrice);
				item.SetLimitTime(m_list[i].Info.start_date, m_list[i].Info.end_date);
				item.DidTapBase += DidTapListItem;
				// Failing recipes stay tappable but get the blackout overlay; DidTapListItem
				// decides what a tap does.
				if (m_list[i].ErrorCheck() != EquipmentCreateRecipe.ErrorType.None) {
					item.BlackoutSetActive(true);
				}
			} else {
				var item = UIListRoot.CreateItem(ListItem_EquipmentCreate).gameObject.GetComponent<ListItem_EquipmentCreate>();
				item.Init(m_list[i], !alreadySeen);
				item.SetPrice(m_list[i].CreatePrice);
				item.DidTapBase += DidTapListItem;
				if (m_list[i].ErrorCheck() != EquipmentCreateRecipe.ErrorType.None) {
					item.BlackoutSetActive(true);
				}
			}
		}

		//ページスキップボタンを最後に追加
		pageSkip.AddListItem(UIListRoot);
		UIListRoot.Reposition(true, true);

		if (bPictureBookUpdate) {
			MIRORIAApp.LocalData.WriteToFile();
		}
	}

	/// <summary>
	/// リストアイテムをタップ
	/// </summary>
	private void DidTapListItem(ListItem_EquipmentCreate item)
	{
		// Expired or stock-capped recipes stop here with an OK dialog. Missing materials or money
		// still open the check screen, which disables its Next button for those two cases.
		EquipmentCreateRecipe list = item.Recipe;

		switch (list.ErrorCheck()) {
		case EquipmentCreateRecipe.ErrorType.TimeLimit:
			DialogFactory.CreateOk(string.Empty, Localization.Localize("EQUIPMENT_CREATE_ERROR_000"), Localization.Localize("DIALOG_BUTTON_002"), () => { });
			return;
		case EquipmentCreateRecipe.ErrorType.StockLimit:
			DialogFactory.CreateOk(string.Empty, Localization.Localize("EQUIPMENT_CREATE_ERROR_001"), Localization.Localize("DIALOG_BUTTON_002"), () => { });
			return;
		default:
			break;
		}

		Scene_EquipmentCreate.SharedInstance.ScreenEquipmentCreateCheck(list);
	}

	/// <summary>
	/// 武器作成限界をチェック
	/// </summary>
	private bool IsEquipmentCreateCountMax(int equipmentID)
	{
		if (equipmentID == 0) {
			return false;
		}

		var equipment = EquipmentList.GetDataFromID(equipmentID);
		if (equipment == null) {
			return false;
		}

		if (equipment.Count >= equipment.CountMax) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// とじるボタンタップ
	/// </summary>
	private void DidTapCloseButton()
	{
		if (Screen_Dock.SharedInstance != null) {
			Screen_Dock.SharedInstance.GoToSceneTop();
		}
	}

	/// <summary>
	/// 並び替えボタンタップ
	/// </summary>
	private void DidTapSort()
	{
		var nameList = new List<string>();
		// Enum.GetValues lists the members in value order, so the dialog index equals the enum
		// value stored in m_sortType.
		foreach (EquipmentCreateSortType value in System.Enum.GetValues(typeof(EquipmentCreateSortType))) {
			nameList.Add(Localization.Localize("EQUIPMENT_CREATE_SORT_TYPE_" + value.ToString()));
		}

		var dialog = MCUIManager.CreateChild(this.gameObject, Dialog_SortList);
		dialog.GetComponent<Dialog_SortList>().Init(nameList.ToArray(), Localization.Localize("SORT_TITLE"), (index) => {
			// An index of -1 leaves the sort unchanged and skips the rebuild.
			if (index == -1) {
				return;
			}
			m_sortType = index;
			UpdateList();
		}, m_sortType);
	}

	/// <summary>
	/// ソート関数
	/// </summary>
	public int ListSort(EquipmentCreateRecipe i, EquipmentCreateRecipe j)
	{
		// A negative result puts i first. RARITY_DW subtracts i from j, so with rarities 5 for i
		// and 3 for j the result is 3 - 5 = -2 and the higher rarity leads. Ties in every mode
		// fall back to ascending ViewPriority.
		int ret = 0;
		switch ((EquipmentCreateSortType)m_sortType)
		{
		case EquipmentCreateSortType.DEFAULT:
			ret = i.ViewPriority - j.ViewPriority;
			break;

		case EquipmentCreateSortType.RARITY_DW:
			ret = j.SkillRarity - i.SkillRarity;
			break;

		case EquipmentCreateSortType.RARITY_UP:
			ret = i.SkillRarity - j.SkillRarity;
			break;
		}

		if (ret == 0) {
			ret = i.ViewPriority - j.ViewPriority;
		}

		return ret;
	}

	private string SortName(EquipmentCreateSortType type)
	{
		return Localization.Localize("EQUIPMENT_CREATE_SORT_TYPE_" + type.ToString());
	}

	private void DidTapFilter()
	{
		var nameList = new List<string>();
		foreach (EquipmentCreateFilterType value in System.Enum.GetValues(typeof(EquipmentCreateFilterType))) {
			nameList.Add(Localization.Localize("EQUIPMENT_CREATE_FILTER_TYPE_" + value.ToString()));
		}
		
		var dialog = MCUIManager.CreateChild(this.gameObject, Dialog_SortList);
		dialog.GetComponent<Dialog_SortList>().Init(nameList.ToArray(), Localization.Localize("FILTER_TITLE"), (index) => {
			if (index == -1) {
				return;
			}
			m_filterType = index;
			UpdateList();
		}, m_filterType);
	}

	/// <summary>
	/// フィルター
	/// </summary>
	public bool ListFilter(EquipmentCreateRecipe i)
	{
		// CAN_CREATE and CANNOT_CREATE test IsCreate, which counts only materials at construction
		// and not money or stock. A recipe can therefore pass CAN_CREATE and still land in the
		// blocked group.
		bool bFlag = true;

		switch ((EquipmentCreateFilterType)m_filterType)
		{
		case EquipmentCreateFilterType.ALL:
			return true;
			
		case EquipmentCreateFilterType.CAN_CREATE:
			return i.IsCreate == bFlag;
			
		case EquipmentCreateFilterType.CANNOT_CREATE:
			return i.IsCreate == ! bFlag;

		case EquipmentCreateFilterType.TYPE0:
			return i.EquipType == 0;
			
		case EquipmentCreateFilterType.TYPE2:
			return i.EquipType == 2;
			
		case EquipmentCreateFilterType.TYPE3:
			return i.EquipType == 3;
			
		case EquipmentCreateFilterType.TYPE4:
			return i.EquipType == 4;
		}

		// Reached only for an m_filterType outside the enum, which then lets every recipe through.
		return true;
	}

	private string FilterName(EquipmentCreateFilterType type)
	{
		return Localization.Localize("EQUIPMENT_CREATE_FILTER_TYPE_" + type.ToString());
	}

	/// <summary>
	/// レシピバッヂ更新
	/// </summary>
	private void UpdateRecipeBadge()
	{
		// Marks every recipe in RecipeList as seen in the recipe badge data and writes the file
		// only if at least one was new.
		var badge = MIRORIAApp.LocalData.RecipeBadgeData;

		bool bWrite = false;

		foreach (RecipeInfo recipe in MIRORIA.RecipeList.GetAll()) {
			if (badge.IsAlready(recipe.Ro.RecipeId)) {
				continue;
			}

			badge.Already(recipe.Ro.RecipeId);
			bWrite = true;
		}

		// 更新があったとき保存
		if (bWrite) {
			MIRORIAApp.LocalData.WriteToFile();
		}
	}

	#endregion
}

/// <summary>
/// Wraps one recipe template row. The shown stats and price come from the first result weapon and
/// the row, and IsCreate is fixed when the object is built. ErrorCheck queries inventory and money
/// again on every call.
/// </summary>
public class EquipmentCreateRecipe
{
	public Tm_weapon_recipe_list_list Info { get; private set; }
	
	public int EquipType { get; private set; }
	public int Rarity { get; private set; }
	public int SkillRarity { get; private set; }
	public int ViewPriority { get; private set; } // 表示優先度

	public bool IsCreate { get; private set; }

	public int CreatePrice { get; private set; }

	public EquipmentCreateRecipe(Tm_weapon_recipe_list_list info)
	{
		Info = info;

		// Stats come only from weapon_id_0, while ErrorCheck also checks the stock of weapon_id_1
		// and weapon_id_2.
		var equip = new ItemData(Info.weapon_id_0, 1);
		EquipType = equip.EquipType;
		Rarity = equip.Rarity;
		SkillRarity = equip.SkillInfo.rarity;
		ViewPriority = Info.view_priority;

		CreatePrice = Info.use_money;

		//素材チェック
		IsCreate = true;
		// IsCreate starts true, and each of the five material slots can only clear it. A slot id
		// of 0 is treated as empty, and an unowned item counts as short.
		UseItemCheck(Info.use_item_id_0, Info.use_item_count_0);
		UseItemCheck(Info.use_item_id_1, Info.use_item_count_1);
		UseItemCheck(Info.use_item_id_2, Info.use_item_count_2);
		UseItemCheck(Info.use_item_id_3, Info.use_item_count_3);
		UseItemCheck(Info.use_item_id_4, Info.use_item_count_4);
	}

	private void UseItemCheck(int id, int count)
	{
		if (id == 0) {
			return;
		}

		var use = ItemList.GetDataFromID(id);
		if (use == null) {
			IsCreate = false;
			return;
		}

		if (use.Count < count) {
			IsCreate = false;
			return;
		}
	}

	public enum ErrorType
	{
		None,
		TimeLimit,
		StockLimit,
		MissingItem,
		ShortMoney,
	}

	/// <summary>
	/// The first failing check wins, in this order: expiry, a full stock of any of the three result
	/// weapons, any of the five materials short, then money. For example, a recipe short of both
	/// materials and money reports MissingItem.
	/// </summary>
	public ErrorType ErrorCheck()
	{
		//期限を過ぎた場合
		if (Info.IsTimeLimit()) {
			return ErrorType.TimeLimit;
		}

		//アイテム保持上限を超えている場合
		if (IsStockLimit(Info.weapon_id_0) 
			|| IsStockLimit(Info.weapon_id_1) 
				|| IsStockLimit(Info.weapon_id_2)) {
			return ErrorType.StockLimit;
		}

		//素材が足りない場合
		if (IsMissingItem(Info.use_item_id_0, Info.use_item_count_0) 
		    || IsMissingItem(Info.use_item_id_1, Info.use_item_count_1) 
		    || IsMissingItem(Info.use_item_id_2, Info.use_item_count_2)
		    || IsMissingItem(Info.use_item_id_3, Info.use_item_count_3)
		    || IsMissingItem(Info.use_item_id_4, Info.use_item_count_4)) {
			return ErrorType.MissingItem;
		}

		if (PlayerData.Money < CreatePrice) {
			return ErrorType.ShortMoney;
		}

		return ErrorType.None;
	}

	/// <summary>
	/// 武器作成限界をチェック
	/// </summary>
	private bool IsStockLimit(int equipmentID)
	{
		// Stock counts as full once the owned count reaches CountMax; a zero id or an unknown
		// weapon never blocks.
		if (equipmentID == 0) {
			return false;
		}
		
		var equipment = EquipmentList.GetDataFromID(equipmentID);
		if (equipment == null) {
			return false;
		}
		
		if (equipment.Count >= equipment.CountMax) {
			return true;
		}
		
		return false;
	}

	private bool IsMissingItem(int id, int count)
	{
		// Unlike IsStockLimit, an item id missing from ItemList counts as missing, as if none were
		// owned.
		if (id == 0) {
			return false;
		}
		
		var use = ItemList.GetDataFromID(id);
		if (use == null) {
			return true;
		}
		
		if (use.Count < count) {
			return true;
		}

		return false;
	}
}
