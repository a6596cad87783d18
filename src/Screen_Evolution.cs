/*
 * A screen listing the evolutions available from one base unit. Init shows the base unit as a rank
 * row drawn above the list, creates a page control and calls UpdateList. UpdateList collects the
 * evolution templates for that unit and shows page 0, and each later page change rebuilds the
 * visible entries from m_list. The back button asks the unit list scene to refresh its screen.
 * Awake keeps the newest screen in SharedInstance.
 */
using UnityEngine;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;
using System;

public class Screen_Evolution : MCView
{
    public GameObject ListItem_PageSkip;
    public GameObject ListItem_UnitList;
    public GameObject ListItem_Evolution;
    public GameObject Dialog_SortList;
    public UIList UIListRoot;
    public GameObject BaseUnitAnchor;
    public static Screen_Evolution SharedInstance; // Screen_Evolutionのインスタンスへの参照

    private List<Tm_unit_evolve_list_list> m_list;
    private OwnUnitData m_baseUnit;
    private ListItem_UnitList m_baseUnitList;
    private int m_sortType;
    private int m_filterType;
    private ListItem_PageSkip m_pageSkip;

    protected override void OnDestroy()
    {
        if(m_pageSkip != null) {
            m_pageSkip.DidChangeEvent -= DidChangePage;
            Destroy(m_pageSkip.gameObject);
        }
        base.OnDestroy();
    }

    void Awake()
    {
        // A new screen destroys the previous instance's component before taking the shared slot.
        if (SharedInstance != null)
        {
            Destroy(SharedInstance);
        }
        SharedInstance = this;
    }

    public void Init(OwnUnitData baseUnit)
    {
        m_baseUnit = baseUnit;
        InitInternalButton();
        m_baseUnitList = MCUIManager.CreateChild(BaseUnitAnchor, ListItem_UnitList).GetComponent<ListItem_UnitList>();
        m_baseUnitList.Init(baseUnit, UnitListDispMode.Rank);
        m_baseUnitList.DidTapEvent += DidTapUnitBase;

        // 色眼鏡をかけて進化ユニットにのみ目が行くように
        foreach(UIPanel panel in m_baseUnitList.gameObject.GetComponentsInChildren<UIPanel>(true)) {
            // Raises every nested panel, inactive ones included, by 10, so the base row draws
            // above the list.
            panel.depth = panel.depth + 10;
        }

        m_pageSkip = MCUIManager.CreateChild(gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
        m_pageSkip.DidChangeEvent += DidChangePage;
        UpdateList();
        Buttons["BackButton"].target = gameObject;
        Buttons["BackButton"].functionName = "DidTapBackButton";
    }

    private void UpdateList()
    {
        m_list = new List<Tm_unit_evolve_list_list>();
        foreach (Tm_unit_evolve_list_list evolveList in MIRORIAApp.ItemTemplateManager.Get<Tm_unit_evolve_list>().items) {
            // Keeps the templates whose base_unit_id matches the base unit's ID, in template
            // order.
            if (evolveList.base_unit_id != m_baseUnit.ID) continue;
                m_list.Add(evolveList);
        }
        // Pages hold ten entries, and the screen starts on page 0.
        m_pageSkip.Init(m_list.Count, 10);
        m_pageSkip.SetPageIndex(0);
        DidChangePage(m_pageSkip);
    }

    private void DidChangePage(ListItem_PageSkip pageSkip)
    {
        // The page control is taken out of the list's items before the clear and added back after
        // this page's entries.
        UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
        UIListRoot.ClearItems(true);            // スクロールバー対策
        int topIndex = pageSkip.GetNowPageTopIndex();
        // Builds entries from the page's top index for the page's length. For example, a top index
        // of 10 and a length of 3 builds m_list[10] to m_list[12].
        for (int i = topIndex; i < topIndex + pageSkip.GetNowPageItemLength(); i++)
        {
            ListItem_Evolution listItem = UIListRoot.CreateItem(ListItem_Evolution).GetComponent<ListItem_Evolution>();
            listItem.Init(m_list[i], 0);
            listItem.DidTapEvent += DidTapItemList;
        }
        pageSkip.AddListItem(UIListRoot);
        UIListRoot.Reposition(true, true);
    }

    public void DidTapUnitBase(ListItem_UnitList item)
    {
    }

    public void DidTapItemList(ListItem_Evolution item)
    {
    }

    public void DidTapBackButton()
    {
        // Scene_UnitList.SharedInstance must be set by the time the back button is tapped.
        Scene_UnitList.SharedInstance.UpdateScreenUnitList();
    }
}
