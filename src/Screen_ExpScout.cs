/*
 * Builds the exp scout list from two sources. Cached payment-shop entries are kept only if the
 * current server time falls inside their window, then sorted by ViewPriority. Owned category-3
 * items that have no matching shop entry come first, sorted by ID; the shop rows follow. The coin
 * balance label refreshes every frame. A successful purchase shows a dialog whose OK rebuilds the
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

public class Screen_ExpScout : MonoBehaviour
{
	public GameObject listItemExpScoutPrefab;
	public GameObject listItemExpScoutCPrefab;
	
	public UIList			list;
	public UISysFontLabel	labelTitle;
	public UISysFontLabel	labelHeaderTitle;
	public UISysFontLabel	labelNote;
	public UISysFontLabel	labelMobacoin;
	public UISysFontLabel labelCoinName;
	
	public BridaFenBankManager bankManager;
	
	public System.Action OnReturn;
	public System.Action<ListItem_ExpScoutBase> OnSelectItem;
	
	private List<RocPaymentShopInfo> paymentItems;
	/// <summary>
	/// Passed unchanged to every row's Init.
	/// </summary>
	private int unitRate;
	
	//-------------------------------------
	
	public void Init(int _unitRate)
	{
		labelTitle.Text = Localization.Localize("PIONEER_SCOUT_001");
		labelHeaderTitle.Text = Localization.Localize("PIONEER_SCOUT_002");
		labelNote.Text = Localization.Localize("PIONEER_SCOUT_003");
		labelCoinName.Text = Util.GetAndroidCurrencyText();
		unitRate = _unitRate;
		
		// Must run before MakeItem, which reads paymentItems to exclude items that are sold in the
		// shop.
		SetValidShopList();
		MakeItem();
	}
	
	void Update()
	{
		UpdateBank();
	}
	
	void SetValidShopList()
	{
		RocPaymentShopList paymentShopList = NetCache.SharedInstance.Get(ServerClassCode.RocPaymentShopList) as RocPaymentShopList;
		paymentItems = new List<RocPaymentShopInfo>();
		if(paymentShopList != null)
		{
			ulong myTime = ElbeRix.Unity.MCSystem.GetUnixServerTime();
			foreach(RocPaymentShopInfo item in paymentShopList.PaymentShopList)
			{
				// A zero StartDate or EndDate leaves that side open. For example, StartDate 1000
				// with server time 900 skips the entry.
				if(item.StartDate != 0 && myTime < (ulong)item.StartDate)
					continue;
				if (item.EndDate != 0 && myTime > (ulong)item.EndDate)
					continue;
				
				paymentItems.Add(item);
			}
			
			paymentItems.Sort(
				(RocPaymentShopInfo a, RocPaymentShopInfo b) =>
				{
					// Sorts in ascending ViewPriority, so lower values are listed first.
					return a.ViewPriority - b.ViewPriority;
				}
			);
		}
	}
	
	void MakeItem()
	{
		List<ItemData> sortedItems = new List<ItemData>();
		foreach(ItemData item in ItemList.List)
		{
			if(item.Template == null)
				continue;
			
			if(item.Template.category != 3)
				continue;
			
			// An item that matches a shop entry is shown only as its shop row, never twice.
			if(paymentItems.Find(p => p.GetItemTemplateId00 == item.Template.item_template_id) != null)
				continue;
			
			sortedItems.Add(item);
		}
		
		sortedItems.Sort(
			(ItemData a, ItemData b) =>
			{
				return a.ID - b.ID;
			}
		);
		
		// Clearing first keeps a rebuild after a purchase from adding duplicate rows.
		list.ClearItems(true);
		foreach(ItemData item in sortedItems)
		{
			ListItem_ExpScoutBase comp = list.CreateItem(listItemExpScoutPrefab).GetComponent<ListItem_ExpScoutBase>();
			comp.Init(item.ID, unitRate);
			comp.OnUse = OnUse;
		}
		
		foreach(RocPaymentShopInfo item in paymentItems)
		{
			ListItem_ExpScoutC comp = list.CreateItem(listItemExpScoutCPrefab).GetComponent<ListItem_ExpScoutC>();
			comp.Init(item, unitRate);
			comp.OnUse = OnUse;
			comp.OnBuy = OnBuy;
		}
		
		// Runs once after both loops, so the layout covers every new row.
		list.Reposition(true, true);
	}
	
	void UpdateBank()
	{
		labelMobacoin.Text = bankManager.BalanceText;
	}
	
	//====================================================
	// Events
	//====================================================
	
	void OnClickNote()
	{
		BridaFenWrapper.getInstance().openLegal();
	}
	
	void OnClickMobaCoin()
	{
		// Blocks input while the bank UI is open; the close callback restores it.
		UICamera.allowInput = false;
		MobageService.showBankUI(() => {
			UICamera.allowInput = true;
		});
	}
	
	void OnClickClose()
	{
		if(OnReturn != null)
			OnReturn();
	}
	
	void OnBuy(int shopItemId)
	{
		UICamera.allowInput = false;
		// Input comes back on every result. A null result ends quietly, while success shows a
		// dialog whose OK refreshes the balance and rebuilds the rows.
		BridaFenWrapper.getInstance().callRestBankTransaction(shopItemId, (RocBridafenPaymentEnd ro, BridaFenWrapper.PaymentErrorType error) => {
			UICamera.allowInput = true;
			if(ro == null)
				return;
			DialogFactory.CreateOk(String.Empty, Localization.Localize("SHOP_DIALOG_BUY_ITEM_BODY"), Localization.Localize("DIALOG_BUTTON_002"), () => {
                bankManager.UpdateBalance();
                SetValidShopList();
                MakeItem();
            });
        }, null);
		
	}
	
	void OnUse(ListItem_ExpScoutBase item)
	{
		if(OnSelectItem != null)
			OnSelectItem(item);
	}
}
