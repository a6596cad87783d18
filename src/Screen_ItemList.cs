/*
 * Shows the player's items as a tabbed, sorted and paged list, with one tab each for food,
 * protein, material and equipment. Init builds the tab bar and page control and wires the buttons.
 * UpdateList then rebuilds the filtered, sorted m_list and draws its first page through
 * DidChangePage. The tab callback, the sort dialog, item use and the Twitter dialog all lead back
 * to UpdateList through the shared fields m_tabID and m_sortType. Init must run first, because
 * UpdateList relies on m_pageSkip, which Init creates.
 */
using UnityEngine;
using System.Collections.Generic;
using MIRORIA.Net;

public class Screen_ItemList : MCView
{
	/// <summary>
	/// Declaration order matters: the sort dialog's index and m_sortType are read as these values,
	/// and their names form localization keys.
	/// </summary>
	public enum ItemListSortType
	{
		SELL_PRICE_UP,
		SELL_PRICE_DW
	}

	/// <summary>
	/// Null or empty sends the back button to the dock's top scene instead of a named scene.
	/// </summary>
	private string nextScene;
	/// <summary>
	/// Category value of the selected tab, compared against each item's TabID.
	/// </summary>
	private int m_tabID;
	private int m_sortType;
	/// <summary>
	/// Rebuilt on every UpdateList; DidChangePage indexes into it for the current page.
	/// </summary>
	private List<MIRORIA.ItemData> m_list;
	private ListItem_PageSkip m_pageSkip;

	public GameObject Tab;
	public GameObject TabAnchor;
	public GameObject ListItem_PageSkip;
	public GameObject ListItem_ItemList;
	public GameObject Dialog_SortList;
	public GameObject Dialog_ItemUse;
	public GameObject Dialog_ItemSaleCheck;
	public GameObject ListItem_ItemListEquipList;
	public GameObject Dialog_Twitter;
	public UIList UIListRoot;

	public static Screen_ItemList SharedInstance;

	public Screen_ItemList()
		: base()
	{
	}

	protected override void OnDestroy()
	{
		// Unsubscribing before destroying stops the page control from calling back into this
		// screen.
		if (m_pageSkip != null)
		{
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}
		base.OnDestroy();
	}

	private void Awake()
	{
		// Only the older component is destroyed, not its GameObject.
		if (SharedInstance != null)
		{
			Destroy(SharedInstance);
		}
		SharedInstance = this;
	}

	/// <summary>
	/// m_pageSkip is created before the first UpdateList call, which needs it. InitInternalButton
	/// runs before any lookups in Buttons.
	/// </summary>
	public void Init(string _nextScene)
	{
		nextScene = _nextScene;
		InitInternalButton();
		InitInternalSysFontLabel();
		m_pageSkip = MCUIManager.CreateChild(gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
		m_pageSkip.DidChangeEvent += DidChangePage;
		var tab = MCUIManager.CreateChild(TabAnchor, Tab).gameObject.GetComponent<ItemTab>();
		// Each tab change stores the category and rebuilds the list from page one.
		tab.Init(delegate(int id) {
			m_tabID = id;
			UpdateList();
		});
		tab.AddTab((int)ItemServerData.ItemCategory.Food, Localization.Localize("ITEM_LIST_TAB_000"));
		tab.AddTab((int)ItemServerData.ItemCategory.Protein, Localization.Localize("ITEM_LIST_TAB_002"));
		tab.AddTab((int)ItemServerData.ItemCategory.Material, Localization.Localize("ITEM_LIST_TAB_003"));
		tab.AddTab((int)ItemServerData.ItemCategory.Equipment, Localization.Localize("ITEM_LIST_TAB_004"));
		tab.UpdateDisp(0);

		Buttons["SortButton"].target = this.gameObject;
		Buttons["SortButton"].functionName = "DidTapSort";
		UpdateList();

		Buttons["BackButton"].target = this.gameObject;
		Buttons["BackButton"].functionName = "DidTapCloseButton";

		Buttons["ShopButton"].target = this.gameObject;
		Buttons["ShopButton"].functionName = "DidTapShopButton";
		Buttons["TwitterButton"].target = this.gameObject;
		Buttons["TwitterButton"].functionName = "DidTapTwitterButton";
		// Hiding the button is separate from the enabled state that UpdateList sets.
		if (MIRORIA.PlayerData.IsHideSNS() == true)
		{
			Buttons["TwitterButton"].gameObject.SetActive(false);
		}

		// The first-time tutorial is checked only after the fade-in completes, and is shown only
		// while its flag is unset.
		AnimationFade.SharedInstance.In(delegate
		{
			if (MIRORIAApp.LocalData.FirstTimeExpData.IsFlag(MIRORIA.FirstTimeExpType.ITEM_LIST_TOP) == false)
			{
				TutorialController.FirstTimeExp(this.gameObject, MIRORIA.FirstTimeExpType.ITEM_LIST_TOP);
			}
		});

		TutorialController.UpdatePoint(TutorialController.Point.ItemList, gameObject);
	}

	public void UpdateList() {
		var type = (ItemListSortType)m_sortType;
		// For example, m_sortType 1 looks up "ITEM_LIST_SORT_TYPE_SELL_PRICE_DW".
		SysFontLabels["Label_Sort"].Text = Localization.Localize("ITEM_LIST_SORT_TYPE_" + type.ToString());

		// The counter always shows food capacity, whichever tab is selected.
		SysFontLabels["PGM_FlameNum"].Text = string.Format("{0}/{1}",MIRORIA.ItemList.GetFoodItemCount(),MIRORIA.PlayerData.FoodItemMax);
		m_list = new List<MIRORIA.ItemData>();
		// Equipment comes unfiltered from its own list. The other tabs filter the general item
		// list by TabID.
		if(m_tabID == (int)ItemServerData.ItemCategory.Equipment)
		{
			foreach (var item in MIRORIA.EquipmentList.List)
			{
				m_list.Add(item);
			}
		}
		else
		{
			foreach (var item in MIRORIA.ItemList.List)
			{
				if(item.TabID != m_tabID)
					continue;
				
				m_list.Add(item);
			}
		}
		m_list.Sort(delegate(MIRORIA.ItemData i, MIRORIA.ItemData j) { return ListSort(i, j); });
		// Ten rows per page; any rebuild resets to the first page and draws it at once.
		m_pageSkip.Init(m_list.Count,10);
		m_pageSkip.SetPageIndex(0);
		DidChangePage(m_pageSkip);

		// The food tab has its own empty message. When the list is empty, exactly one of the two
		// messages shows; otherwise both are hidden.
		if (m_tabID == (int)ItemServerData.ItemCategory.Food)
		{
			transform.Find("NoItem_BG").gameObject.SetActive(false);
			if (m_list.Count <= 0)
			{
				transform.Find("NoItem_Food").gameObject.SetActive(true);
			}
			else
			{
				transform.Find("NoItem_Food").gameObject.SetActive(false);
			}
		}
		else
		{
			transform.Find("NoItem_Food").gameObject.SetActive(false);
			if (m_list.Count <= 0)
			{
				transform.Find("NoItem_BG").gameObject.SetActive(true);
			}
			else
			{
				transform.Find("NoItem_BG").gameObject.SetActive(false);
			}
		}
		// The button stays disabled when no system info is cached or it does not allow posting.
		bool postMessageTwitter = false;
		var SystemInfo = NetCache.SharedInstance.Get(ServerClassCode.RocSystemInfo) as RocSystemInfo;
		if (SystemInfo != null)
		{
			if (SystemInfo.IsPostMessageTwitter())
				postMessageTwitter = true;
		}

		Buttons["TwitterButton"].gameObject.GetComponent<UIButton>().isEnabled = postMessageTwitter;
		Buttons["TwitterButton"].gameObject.GetComponent<UIButton>().UpdateColor(postMessageTwitter);
	}

	private void DidChangePage(ListItem_PageSkip pageSkip) {
		bool flag = false;
		// The page-skip row is taken out of Items first, so ClearItems acts only on the item rows.
		// It is appended again after them.
		UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
		UIListRoot.ClearItems(true);
		int topIndex = pageSkip.GetNowPageTopIndex();
		// Walks only the current page's slice of m_list.
		for (int i = topIndex; i < topIndex + pageSkip.GetNowPageItemLength(); i++)
		{
			// IsAlready false means this item ID has never been shown. It is recorded as seen now
			// but still drawn as new on this first showing, since the row gets !alreadySeen.
			bool alreadySeen = MIRORIAApp.LocalData.PictureBookBadgeData.IsAlready(m_list[i].ID);
			if (alreadySeen == false)
			{
				MIRORIAApp.LocalData.PictureBookBadgeData.Already(m_list[i].ID);
				flag = true;
			}
			// Equipment rows get equip and sell handlers. Other rows get the use-item callback.
			if (m_tabID == (int)ItemServerData.ItemCategory.Equipment)
			{
				var item = UIListRoot.CreateItem(ListItem_ItemListEquipList).GetComponent<ListItem_ItemListEquipList>();
				item.Init(m_list[i], !alreadySeen);
				item.DidTapEquip += Scene_ItemList.SharedInstance.ScreenEquipmentUnitSelect;
				item.DidTapSales += SharedInstance.OpenDialog_ItemSaleCheck;
			}
			else
			{
				var item = UIListRoot.CreateItem(ListItem_ItemList).GetComponent<ListItem_ItemList>();
				item.Init(m_list[i], !alreadySeen, DidTapUseItem);
			}
		}
		pageSkip.AddListItem(UIListRoot);
		UIListRoot.Reposition(true, true);

		// Local data is written at most once per page draw, and only if some item was newly
		// marked.
		if (flag)
		{
			MIRORIAApp.LocalData.WriteToFile();
		}
	}

	/// <summary>
	/// Labels are built in enum order, so the chosen index equals the enum value. An index of -1
	/// leaves the sort unchanged.
	/// </summary>
	private void DidTapSort() {

		List<string> labels = new List<string>();
		foreach (ItemListSortType val in System.Enum.GetValues(typeof(ItemListSortType)))
		{
			labels.Add(Localization.Localize("ITEM_LIST_SORT_TYPE_" + val.ToString()));
		}
		GameObject go = MCUIManager.CreateChild(gameObject, Dialog_SortList);
		go.GetComponent<Dialog_SortList>().Init(labels.ToArray(), Localization.Localize("ITEM_LIST_SORT_TITLE"), delegate(int index)
		{
			if(index == -1)
				return;
			m_sortType = index;
			UpdateList();
		}, m_sortType);
	}

	/// <summary>
	/// Compares by sale value, then by ViewPriority ascending on ties. For example, with
	/// SELL_PRICE_UP, values 300 and 100 give 200, which is above zero, so j sorts first. An
	/// unknown m_sortType sorts by ViewPriority alone.
	/// </summary>
	public int ListSort(MIRORIA.ItemData i, MIRORIA.ItemData j) {

		int ret = 0;
		switch (m_sortType) {
			case (int)ItemListSortType.SELL_PRICE_UP:
				ret = i.SalesValue - j.SalesValue;
				break;
			case (int)ItemListSortType.SELL_PRICE_DW:
				ret = j.SalesValue - i.SalesValue;
				break;
		}
		
		if (ret == 0) {
			ret = i.ViewPriority - j.ViewPriority;
		}
		
		return ret;
	}

	private void DidTapUseItem(MIRORIA.ItemData data,int count)
	{
		GameObject go = MCUIManager.CreateChild(gameObject,Dialog_ItemUse);
		// On a successful use, an OK dialog appears; closing it refreshes the list and the
		// tutorial point.
		go.GetComponent<Dialog_ItemUse>().Init(data, delegate() {
			MIRORIA.DialogFactory.CreateOk(string.Empty, Localization.Localize("ITEM_LIST_USE_FOOD_SUCCESS"), Localization.Localize("DIALOG_BUTTON_002"), delegate(){
				UpdateList();
				TutorialController.UpdatePoint(TutorialController.Point.ItemList, gameObject);
			},true);
		}, null); 
	}

	private void DidTapEquipButton(MIRORIA.ItemData data)
	{
		Scene_ItemList.SharedInstance.ScreenEquipmentUnitSelect(data);
	}

	/// <summary>
	/// The confirmation dialog is parented to this screen.
	/// </summary>
	public void OpenDialog_ItemSaleCheck(MIRORIA.ItemData data)
	{
		GameObject go = MCUIManager.CreateChild(gameObject,Dialog_ItemSaleCheck);
		go.GetComponent<Dialog_ItemSaleCheck>().Init(data);
	}

	private void DidTapCloseButton()
	{
		// Without a target scene, nothing happens if no dock instance exists.
		if(string.IsNullOrEmpty(nextScene)){
			if(Screen_Dock.SharedInstance != null)Screen_Dock.SharedInstance.GoToSceneTop();
		}else{
			SceneManager.SharedInstance.GoToScene(nextScene, null);
		}
	}

	private void DidTapShopButton() {

		// Input stays blocked until the request answers, and is restored on failure too. The scene
		// changes only on success.
		UICamera.allowInput = false;
		Scene_Shop.SceneRequest(delegate(bool bSuccess) {
			UICamera.allowInput = true;
			if (!bSuccess)
				return;
			SceneManager.SharedInstance.GoToScene("Scene_Shop", null);
		});
	}

	private void DidTapTwitterButton() {
		var obj = MCUIManager.CreateChild(gameObject,Dialog_Twitter);
		var ds = obj.GetComponent<Dialog_SNSCommon>();
		// Refreshing after the dialog also re-reads whether posting is allowed.
		ds.InitTwitter(delegate() {
			UpdateList();
		});
	}
}
