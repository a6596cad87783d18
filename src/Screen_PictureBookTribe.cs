/*
 * Shows the picture book's tribe list, ten tribes a page in ascending id order, with a found/total
 * unit count. Init creates the page-skip control before UpdateList, which fills m_list from the
 * tribe list, sorts it and draws page 0; page changes redraw through DidChangePage. The count
 * label totals every looks id of every tribe and counts those with a picture-book entry or a
 * forest unit entry.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using ElbeRix.Unity;

public class Screen_PictureBookTribe : MCView
{
	public GameObject ListItem_PageSkip;
	public GameObject ListItem_PictureBookTribe;

	public UIList UIListRoot;

	public static Screen_PictureBookTribe SharedInstance;

	private List<int> m_list;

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
		InitInternalLabel();
		InitInternalButton();

		m_pageSkip = MCUIManager.CreateChild(this.gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
		m_pageSkip.DidChangeEvent += DidChangePage;

		UpdateList();

		Buttons["CloseButton"].target = this.gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		int count = 0;
		int maxCount = 0;
		// Two tribes with 3 and 2 looks ids, four of them found, give the text "4/5".
		foreach (int tribe in MIRORIAApp.ItemTemplateManager.Get<MIRORIA.Net.Tm_unit_looks_info>().GetTribeList())
		{
			// 全件数を取得
			int[] lookslist = MIRORIAApp.ItemTemplateManager.Get<MIRORIA.Net.Tm_unit_looks_info>().GetLooksListFromTribe(tribe);
			maxCount += lookslist.Length;

			foreach (int looksID in lookslist)
			{
				// 絵図鑑が取れて無くて。パーティにも入ってないなら数えない
				if (MIRORIA.PictureBookList.GetDataFromID(looksID) == null && MIRORIA.ForestData.GetForestGetUnitInfoFromLooksID(looksID) == null)
				{
					continue;
				}

				count++;
			}
		}

		Labels["PGM_UnitTotal"].text = string.Format("{0}/{1}", count, maxCount);
	}

	private void UpdateList()
	{
		m_list = new List<int>();

		foreach (int tribe in MIRORIAApp.ItemTemplateManager.Get<MIRORIA.Net.Tm_unit_looks_info>().GetTribeList())
		{
			m_list.Add(tribe);
		}
		// Ascending tribe id by subtraction.
		m_list.Sort((i, j) =>
		{
			return i - j;
		});

		m_pageSkip.Init(m_list.Count, 10);
		m_pageSkip.SetPageIndex(0);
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
			UIListRoot.CreateItem(ListItem_PictureBookTribe).gameObject.GetComponent<ListItem_PictureBookTribe>().Init(m_list[i]);
		}

		pageSkip.AddListItem(UIListRoot);

		UIListRoot.Reposition(true);
	}

	private void DidTapCloseButton()
	{
		Scene_PictureBook.SharedInstance.ScreenPictureBook();
	}
}
