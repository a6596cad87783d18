/*
 * Builds the unit shop list screen from the cached gacha list. It shows one list of shop items for
 * the selected lineup, with top and event buttons for the TYPE_A and TYPE_B lineups and a
 * scrolling tab for each other lineup. Init decides which lineups appear and sets ticket-count
 * badges, then UpdateList fills the item list. The tab handlers only change
 * Scene_UnitShop.SelectTab and call UpdateList again. During the tutorial the extra tabs and
 * badges are left out, and the list holds only one fixed entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MIRORIA;

public class Screen_UnitShop : MCView
{
    #region Member Variables
    public GameObject ListItem_UnitShopTab;
    public GameObject ListItem_UnitShopTitle;
    public GameObject ListItem_UnitShopBanner;
    public GameObject ListItem_UnitShopBannerFree;
    public GameObject ListItem_UnitShopTicket;
    public GameObject ListItem_UnitShopMobacoin;
    public GameObject ListItem_UnitShopTokutei;

    public UIList UIListRoot;
    public UIList TabListRoot;
    public UnityEngine.GameObject TopBadgeAnchor;
    public UnityEngine.GameObject EventBadgeAnchor;

    private BridaFenBankManager m_BankManager = null;
    public BridaFenBankManager BankManager { get { return m_BankManager; } }

    public static Screen_UnitShop SharedInstance;

    /// <summary>
    /// Scratch list rebuilt by each GetTicketCountLineupID call; it holds only the distinct tickets
    /// of the lineup being counted.
    /// </summary>
    private List<TicketData> m_ticketList;
    /// <summary>
    /// Parent for banner objects. It is recreated on each UpdateList, so old banners go away along
    /// with the old list items.
    /// </summary>
    private GameObject m_bannerRoot = null;
    private List<int> m_list = null;

    private MIRORIA.Net.RocGachaUnitList m_ro = null;
    #endregion

    #region Lifecycles
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Keeps one live instance: a previous SharedInstance component is destroyed before this one
    /// takes its place.
    /// </summary>
    private void Awake()
    {
        if (SharedInstance != null) UnityEngine.GameObject.Destroy(SharedInstance);
        SharedInstance = this;
    }

    /// <summary>
    /// Must run after the scene has cached the gacha list, which it reads into m_ro.
    /// </summary>
    public void Init()
    {
        this.m_BankManager = this.gameObject.AddComponent<BridaFenBankManager>();
        m_ro = MIRORIA.Net.NetCache.SharedInstance.Get(MIRORIA.Net.ServerClassCode.RocGachaUnitList) as MIRORIA.Net.RocGachaUnitList;

        this.InitInternalLabel();
        this.InitInternalSprite();
        this.InitInternalButton();

        int tabCountMax = 0;
        bool bSelected = false;
        List<int> defGachaLineupID = new List<int>();
        // Each lineup is considered once, at its first valid entry. It is skipped while payment
        // sales are closed if that entry has a payment shop item in any of its four slots.
        foreach (MIRORIA.Net.RocGachaInfo ro in m_ro.GachaList)
        {
            if (ro.IsValid() == false) { continue; }
            int GachaLineupID = ro.GachaLineupId;

            // List<int>.Find returns the matching ID or 0 when none matches, so a nonzero result
            // means this lineup was already handled.
            int find = defGachaLineupID.Find(delegate(int s) { return s == GachaLineupID; });
            if (find != 0) { continue; }

            if (MIRORIAApp.LocalData.CloseTimeData.IsPaymentClose == false) { }
            else if (
                m_ro.GetPaymentShopInfo(ro.ShopItemId00) != null ||
                m_ro.GetPaymentShopInfo(ro.ShopItemId01) != null ||
                m_ro.GetPaymentShopInfo(ro.ShopItemId02) != null ||
                m_ro.GetPaymentShopInfo(ro.ShopItemId03) != null
                ) { continue; }
            
            defGachaLineupID.Add(GachaLineupID);
            // Records that the stored tab is still offered, for the fallback after the loop.
            if (GachaLineupID == Scene_UnitShop.SelectTab) { bSelected = true; }

            // Badge number: total owned count of the distinct tickets this lineup can spend.
            int count = this.GetTicketCountLineupID(GachaLineupID);

            if (GachaLineupID == (int)LotteryLineupID.TYPE_A)
            {
				if (TutorialController.IsPlayingTutorial) {}
				else if (count != 0)
                {
                    var badge = BadgeManager.CreateBadge(this.TopBadgeAnchor, BadgeType.Number) as BadgeNumber;
                    badge.Number = count;
                }
            }
            else if (GachaLineupID == (int)LotteryLineupID.TYPE_B)
            {
				if (TutorialController.IsPlayingTutorial) {}
				else if (count != 0)
                {
                    var badge = BadgeManager.CreateBadge(this.EventBadgeAnchor, BadgeType.Number) as BadgeNumber;
                    badge.Number = count;
                }
            }
			//メインガチャとイベントガチャ以外の場合のみガチャがタブになるように
			else if (!TutorialController.IsPlayingTutorial){		
				// Lineups other than TYPE_A and TYPE_B get a tab, counted for the scroll arrows.
				var tab = TabListRoot.CreateItem(this.ListItem_UnitShopTab).GetComponent<ListItem_UnitShopTab>();
				tab.Init(ro.GachaLineupId, this.DidTapTab);
				if (TutorialController.IsPlayingTutorial) {}
				else if (count != 0)
				{
					tab.SetBadgeNumber(count);
				}
				tabCountMax++;
			}
        }

        // A stored tab whose lineup is not shown falls back to TYPE_A.
        if (bSelected == false) { Scene_UnitShop.SelectTab = (int)MIRORIA.LotteryLineupID.TYPE_A; }
        TabListRoot.Reposition(true, true);	
		// The arrows are hidden with up to three extra tabs: 3 tabs hides them, 4 keeps them.
		if (tabCountMax > 3) { /* スクロール可能 */ }
        else { Sprites["CursorL"].enabled = false; Sprites["CursorR"].enabled = false; }		//３つ以下の場合スクロールは無効		

        // Disables the top and event buttons when their lineup was not added, using the same
        // Find-returns-0 test.
        if (defGachaLineupID.Find(delegate(int s) { return s == (int)LotteryLineupID.TYPE_A; }) == 0)
        {
            Buttons["TopButton"].GetComponent<UIButton>().isEnabled = false;
            Buttons["TopButton"].GetComponent<UIButton>().UpdateColor(false, true); 
        }
        if (defGachaLineupID.Find(delegate(int s) { return s == (int)LotteryLineupID.TYPE_B; }) == 0)
        {
            Buttons["EventButton"].GetComponent<UIButton>().isEnabled = false;
            Buttons["EventButton"].GetComponent<UIButton>().UpdateColor(false, true); 
        }
        
        // Handlers are bound by method name, so renaming DidTapTop, DidTapEvent or
        // DidTapCloseButton means changing these strings too.
        Buttons["TopButton"].target = this.gameObject;
        Buttons["TopButton"].functionName = "DidTapTop";
        
		Buttons["EventButton"].target = this.gameObject;
        Buttons["EventButton"].functionName = "DidTapEvent";
        
		Buttons["CloseButton"].target = this.gameObject;
        Buttons["CloseButton"].functionName = "DidTapCloseButton";
        this.UpdateList();

        AnimationFade.SharedInstance.In( delegate { } );

        TutorialController.UpdatePoint(TutorialController.Point.Scout, gameObject);
    }

    /// <summary>
    /// Sums the owned count of each distinct ticket that any entry of lineup id can spend. For
    /// example, two entries that both use a ticket with ID 7 and count 3 add 3, not 6.
    /// </summary>
    private int GetTicketCountLineupID(int id)
    {
        this.m_ticketList = new List<TicketData>();
        int count = 0;

        foreach (MIRORIA.Net.RocGachaInfo ro in m_ro.GachaList)
        {
            if (ro.GachaLineupId != id) { continue; }

            this.AddTicketOfShopID(ro.ShopItemId00);
            this.AddTicketOfShopID(ro.ShopItemId01);
            this.AddTicketOfShopID(ro.ShopItemId02);
            this.AddTicketOfShopID(ro.ShopItemId03);
        }

        foreach (TicketData data in this.m_ticketList)
        {
            count += data.Count;
        }

        return count;
    }

    /// <summary>
    /// Adds the ticket behind a ticket shop item once. Zero IDs, non-ticket items, tickets without
    /// player data and tickets already listed are skipped.
    /// </summary>
    private void AddTicketOfShopID(int id)
    {
        if (id == 0) { return; }

        MIRORIA.Net.RocTicketShopInfo gachaData = m_ro.GetTicketShopInfo(id);
        if (gachaData == null) { return; }

        TicketData ticketData = TicketList.GetDataFromID(gachaData.TicketId);
        if (ticketData == null) { return; }
        if (this.m_ticketList.Find(delegate(TicketData i) { return i.ID == ticketData.ID; }) != null) { return; }

        this.m_ticketList.Add(ticketData);
    }

    /// <summary>
    /// Rebuilds the list for Scene_UnitShop.SelectTab from scratch, then updates the top and event
    /// cursors and each tab's selected look.
    /// </summary>
    public void UpdateList()
    {
        this.UIListRoot.ClearItems(true);
        if (m_bannerRoot != null) { GameObject.Destroy(m_bannerRoot); }
        m_bannerRoot = new GameObject();
        m_bannerRoot.name = "bannerRoot";
        m_bannerRoot.transform.parent = this.transform;
        m_bannerRoot.transform.localScale = UnityEngine.Vector3.one;
        m_bannerRoot.transform.localPosition = UnityEngine.Vector3.zero;

        foreach (MIRORIA.Net.RocGachaInfo ro in m_ro.GachaList)
        {
            if (ro.GachaLineupId != Scene_UnitShop.SelectTab) { continue; }

            // During the tutorial only the entry whose first shop item equals the fixed ID is
            // listed; outside it, that entry is left out.
            if(TutorialController.IsPlayingTutorial != (ro.ShopItemId00 == 11665429))
            {
                continue;
            }

            this.AddGachaListItem(ro.ShopItemId00);
            this.AddGachaListItem(ro.ShopItemId01);
            this.AddGachaListItem(ro.ShopItemId02);
            this.AddGachaListItem(ro.ShopItemId03);
        }

        // The note item is always appended last. Its button is found under the name Unity gives an
        // instantiated clone.
        GameObject noteObj = this.UIListRoot.CreateItem(this.ListItem_UnitShopTokutei).gameObject;
        MCSimpleView noteView = noteObj.AddComponent<MCSimpleView>();
        noteView.InitButton();
        noteView.Buttons["ListItem_UnitShopTokutei(Clone)"].target = this.gameObject;
        noteView.Buttons["ListItem_UnitShopTokutei(Clone)"].functionName = "DidTapNoteButton";

        this.UIListRoot.Reposition(true, false);
        Sprites["TopCursol"].gameObject.SetActive((int)LotteryLineupID.TYPE_A == Scene_UnitShop.SelectTab);
	    Sprites["EventCursol"].gameObject.SetActive((int)LotteryLineupID.TYPE_B == Scene_UnitShop.SelectTab);

        ListItem_UnitShopTab[] tabList = this.TabListRoot.gameObject.GetComponentsInChildren<ListItem_UnitShopTab>(true);
        foreach (ListItem_UnitShopTab tab in tabList)
        {
            tab.UpdateDisp(tab.ID == Scene_UnitShop.SelectTab);
        }
    }

    /// <summary>
    /// Adds one slot's items. While payment sales are open, a payment item gets its list item and
    /// nothing else, preceded by a banner when some pickup's GachaId matches its first template ID.
    /// Otherwise only a ticket item is added, with the free banner variant. Zero IDs and IDs in
    /// neither list add nothing.
    /// </summary>
    private void AddGachaListItem(int id)
    {
        if (id == 0) { return; }
        MIRORIA.Net.RocPaymentShopInfo payment = m_ro.GetPaymentShopInfo(id);
        if (MIRORIAApp.LocalData.CloseTimeData.IsPaymentClose) { }
        else if (payment != null)
        {
            MIRORIA.Net.RocGachaUnitPickupInfo[] pickup = System.Array.FindAll<MIRORIA.Net.RocGachaUnitPickupInfo>(m_ro.GachaUnitPickupList, delegate(MIRORIA.Net.RocGachaUnitPickupInfo s) { return s.GachaId == payment.GetItemTemplateId00; });
            if (pickup.Length > 0)
            {
                var line = this.UIListRoot.CreateItem(this.ListItem_UnitShopBanner).GetComponent<ListItem_UnitShopBannerBG>();
                line.Init(m_bannerRoot, payment.GetItemTemplateId00);
            }
            var obj = this.UIListRoot.CreateItem(this.ListItem_UnitShopMobacoin).GetComponent<ListItem_UnitShop>();
            obj.Init(payment);
            return;
        }

        MIRORIA.Net.RocTicketShopInfo ticket = m_ro.GetTicketShopInfo(id);
            if (ticket != null)
        {
                MIRORIA.Net.RocGachaUnitPickupInfo[] pickup = System.Array.FindAll<MIRORIA.Net.RocGachaUnitPickupInfo>(m_ro.GachaUnitPickupList, delegate(MIRORIA.Net.RocGachaUnitPickupInfo s) { return s.GachaId == ticket.GetItemTemplateId00; });
                
                //!ガチャバナー特殊演出対象の時
            if (pickup.Length > 0)
            {
                var line = this.UIListRoot.CreateItem(this.ListItem_UnitShopBannerFree).GetComponent<ListItem_UnitShopBannerBG>();
                    line.Init(this.m_bannerRoot, ticket.GetItemTemplateId00);
            }

            var obj = this.UIListRoot.CreateItem(this.ListItem_UnitShopTicket).GetComponent<ListItem_UnitShop>();
            obj.Init(ticket);
        }
    }

    /// <summary>
    /// Each tab handler does nothing when its tab is already selected. Otherwise it stores the tab
    /// in the static SelectTab and rebuilds the list.
    /// </summary>
    private void DidTapTop()
    {
        if (Scene_UnitShop.SelectTab == (int)LotteryLineupID.TYPE_A) { return; }
        Scene_UnitShop.SelectTab = (int)LotteryLineupID.TYPE_A;
        this.UpdateList();
    }

    private void DidTapEvent()
    {
        if (Scene_UnitShop.SelectTab == (int)LotteryLineupID.TYPE_B) { return; }
        Scene_UnitShop.SelectTab = (int)LotteryLineupID.TYPE_B;
        this.UpdateList();
    }

    private void DidTapTab(ListItem_UnitShopTab item)
    {
        if (Scene_UnitShop.SelectTab == item.ID) { return; }
        Scene_UnitShop.SelectTab = item.ID;
        this.UpdateList();
    }

    public void DidTapNoteButton()
    {
        BridaFenWrapper.getInstance().openLegal();
    }

    /// <summary>
    /// Leaves the shop only when the dock exists.
    /// </summary>
    private void DidTapCloseButton()
    {
        if (Screen_Dock.SharedInstance != null)
        {
            Screen_Dock.SharedInstance.GoToSceneTop();
        }
    }
    #endregion
}
