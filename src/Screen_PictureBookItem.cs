/*
 * Shows the item picture book as a paged list of ten entries a page, filtered by tab and ordered
 * by a chosen sort. Init creates the page-skip control, builds the first list, adds tabs 0, 1 and
 * 4, and wires the sort and close buttons. A tab change or a sort choice writes m_tabID or
 * m_sortType and calls UpdateList, which rebuilds m_list, returns to page 0 and redraws through
 * DidChangePage. The page-skip control must exist before UpdateList runs, because UpdateList
 * initializes it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ElbeRix.Unity;

public class Screen_PictureBookItem : MCView
{
	public GameObject Tab;
	public GameObject TabAnchor;

	public GameObject ListItem_PageSkip;
	public GameObject ListItem_PictureBookItem;
	public GameObject ListItem_PictureBookEquip;
	public GameObject ListItem_PictureBookNoEquip;

	public GameObject Dialog_SortList;

	public UIList UIListRoot;

	public static Screen_PictureBookItem SharedInstance;

	/// <summary>
	/// Tab 4 is the weapon tab. It takes every weapon template and shows an unseen-weapon
	/// placeholder for ids missing from PictureBookList.
	/// </summary>
	private int m_tabID;
	private int m_sortType;

	private List<MIRORIA.ItemData> m_list;

	private ListItem_PageSkip m_pageSkip;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	void Awake()
	{
		if (SharedInstance != null)
		{
			Destroy(SharedInstance);
		}

		SharedInstance = this;
	}

	public void Init()
	{
		InitInternalButton();
		InitInternalSysFontLabel();

		// Created before UpdateList, which calls m_pageSkip.Init and would fail on a null control.
		m_pageSkip = MCUIManager.CreateChild(this.gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
		m_pageSkip.DidChangeEvent += DidChangePage;

		UpdateList();

		ItemTab itemTab = MCUIManager.CreateChild(TabAnchor, Tab).gameObject.GetComponent<ItemTab>();
		itemTab.Init((int id) =>
		{
			m_tabID = id;
			UpdateList();
		});
		itemTab.AddTab(0, Localization.Localize("ITEM_LIST_TAB_000"));	// 所持欄選択タブアイテム
		itemTab.AddTab(1, Localization.Localize("ITEM_LIST_TAB_003"));	// 所持欄選択タブ素材
		itemTab.AddTab(4, Localization.Localize("ITEM_LIST_TAB_004"));	// 所持欄選択タブ武器

		itemTab.UpdateDisp(0);	// 所持欄切り替えタブの指定

		Buttons["SortButton"].target = this.gameObject;
		Buttons["SortButton"].functionName = "DidTapSort";

		Buttons["CloseButton"].target = this.gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		AnimationFade.SharedInstance.In(null);
	}

	private void UpdateList()
	{
		ItemListSortType sortType = (ItemListSortType)m_sortType;
		SysFontLabels["Label_Sort"].Text = Localization.Localize("ITEM_LIST_SORT_TYPE_" + sortType.ToString());

		m_list = new List<MIRORIA.ItemData>();
		// Weapons are all listed from the weapon templates. Other tabs keep only item templates
		// whose ItemData.TabID matches the current tab.
		if (m_tabID == 4)	// 武器のみ例外処理を行います
		{
			var result = MIRORIAApp.ItemTemplateManager.Get<MIRORIA.Net.Tm_weapon_info>().items;
			foreach (var info in result)
			{
				MIRORIA.ItemData itemData = new MIRORIA.ItemData(info.weapon_id, 1);
				m_list.Add(itemData);
			}
		}
		else
		{
			var result = MIRORIAApp.ItemTemplateManager.Get<MIRORIA.Net.Tm_item_info>().items;
			foreach (var info in result)
			{
				MIRORIA.ItemData itemData = new MIRORIA.ItemData(info.item_template_id, 1);
				if (itemData.TabID != m_tabID)
				{
					continue;
				}

				m_list.Add(itemData);
			}
		}
		m_list.Sort((i, j) =>
		{
			return ListSort(i, j);
		});

		// Each rebuild returns to the first page and draws it at once.
		m_pageSkip.Init(m_list.Count, 10);
		m_pageSkip.SetPageIndex(0);	// 番号修正
		DidChangePage(m_pageSkip);
	}

	private void DidChangePage(ListItem_PageSkip pageSkip)
	{
		// Pagerは除く
		UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
		UIListRoot.ClearItems(true);

		int topIndex = pageSkip.GetNowPageTopIndex();
		for (int i = topIndex; i < topIndex + pageSkip.GetNowPageItemLength(); ++i)
		{
			if (m_tabID == 4)	// 武器のみ絵図鑑未発見の場合と発見の場合で処理を変更
			{
				if (MIRORIA.PictureBookList.GetDataFromID(m_list[i].ID) == null)
				{
					MCSimpleView weaponNo = UIListRoot.CreateItem(ListItem_PictureBookNoEquip).gameObject.AddComponent<MCSimpleView>();
					weaponNo.InitLabel();
					// IndexNumber is padded to three digits, so 7 shows as "007".
					weaponNo.Labels["PGM_ItemNum"].text = m_list[i].IndexNumber.ToString("D3");
				}
				else
				{
					UIListRoot.CreateItem(ListItem_PictureBookEquip).gameObject.GetComponent<ListItem_PictureBookEquip>().Init(m_list[i]);
				}
			}
			else
			{
				UIListRoot.CreateItem(ListItem_PictureBookItem).gameObject.GetComponent<ListItem_PictureBookItem>().Init(m_list[i]);
			}
		}

		pageSkip.AddListItem(UIListRoot);

		UIListRoot.Reposition(true);
	}

	private void DidTapSort()
	{
		List<string> names = new List<string>();
		foreach (ItemListSortType type in System.Enum.GetValues(typeof(ItemListSortType)))
		{
			names.Add(Localization.Localize("ITEM_LIST_SORT_TYPE_" + type.ToString()));
		}

		GameObject dialog = MCUIManager.CreateChild(this.gameObject, Dialog_SortList);

		dialog.GetComponent<Dialog_SortList>().Init(names.ToArray(),
				Localization.Localize("ITEM_LIST_SORT_TITLE"),
				(int index) =>
				{
					// An index of -1 leaves the sort unchanged. Other indexes follow the enum's
					// declaration order, which is also the order of the names built above.
					if (index == -1)
						return;

					m_sortType = index;
					UpdateList();
				},
				m_sortType
		);
	}

	public enum ItemListSortType
	{
		ID_UP,
		RARITY_DW,
		RARITY_UP,
	}

	/// <summary>
	/// Comparison by subtraction. Under RARITY_DW, rarities 5 and 3 give 3 - 5 = -2, so rarity 5
	/// sorts first. Ties in every mode fall back to ascending ViewPriority.
	/// </summary>
	private int ListSort (MIRORIA.ItemData i, MIRORIA.ItemData j)
	{
		int rt = 0;
		switch ((ItemListSortType)m_sortType)
		{
		case ItemListSortType.ID_UP:		// ID順
			rt = i.ViewPriority - j.ViewPriority;
			break;
		case ItemListSortType.RARITY_DW:	// レアリティ順降順
			rt = j.Rarity - i.Rarity;
			break;
		case ItemListSortType.RARITY_UP:	// レアリティ順昇順
			rt = i.Rarity - j.Rarity;
			break;
		}

		if (rt == 0)
		{
			rt = i.ViewPriority - j.ViewPriority;	// レアリティで同じ場合IDで比較して表示順を変更します
		}

		return rt;
	}

	private void DidTapCloseButton()
	{
		Scene_PictureBook.SharedInstance.ScreenPictureBook();
	}
}
