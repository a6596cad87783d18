/*
 * Shop screen kept as a static shared instance. Init adds a bank component and a page-skip
 * control, then builds the list from the cached shop list: sold-out entries are dropped, the rest
 * are sorted by view priority and shown ten per page. Buying blocks UI input until the transaction
 * callback arrives, shows a result dialog, and after OK rebuilds the list and refreshes the
 * balance. Update copies the balance text to its label on every frame. Init also marks every
 * listed item as seen for the shop badge and saves local data when anything changed.
 */
using MIRORIA.Net;
using MIRORIA;
using System;
using System.Collections.Generic;
using UnityEngine;


public class Screen_Shop : MCView 
{
	public GameObject ListItem_PageSkip;
	public GameObject ListItem_Shop;
	public GameObject Dialog_SortList;
	public GameObject Dialog_ShopCheck;
	public UIList UIListRoot;

	private BridaFenBankManager m_BankManager;
	public BridaFenBankManager BankManager
	{
		get { return m_BankManager; }
	}
	
	/// <summary>
	/// シーンのインスタンス
	/// </summary>
	public static Screen_Shop SharedInstance;
	
	List<RocPaymentShopInfo> m_list;
	ListItem_PageSkip m_pageSkip;
	
	protected override void OnDestroy() 
	{
		// Unsubscribes before destroying the page-skip object, so it cannot call back into this
		// destroyed screen.
		if (m_pageSkip != null) {
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}
		base.OnDestroy();
	}
	
	// Use this for initialization
	void Awake () 
	{
		//既に存在しているなら古い方を破棄する
		if (SharedInstance != null) {
			Destroy(SharedInstance);
		}
		SharedInstance = this;
	}
	
	public void Init() 
	{
		// The bank manager is created first. Update returns early while it is null, so there is no
		// balance label update before Init runs.
		m_BankManager = gameObject.AddComponent<BridaFenBankManager>();
		
		this.InitInternalSysFontLabel();
		this.InitInternalButton();
		
		// The page-skip control must exist and be subscribed before UpdateList, which initializes
		// it and renders the first page through DidChangePage.
		m_pageSkip = MCUIManager.CreateChild(gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
		m_pageSkip.DidChangeEvent += DidChangePage;
		
		UpdateList();
		RocPaymentShopList ro = MIRORIA.Net.NetCache.SharedInstance.Get(ServerClassCode.RocPaymentShopList) as MIRORIA.Net.RocPaymentShopList;
		this.UpdateShopBadge (ro);

		Buttons["NoteButton"].target = gameObject;
		Buttons["NoteButton"].functionName = "DidTapNoteButton";
		Buttons["Mobacoin"].target = gameObject;
		Buttons["Mobacoin"].functionName = "DidTapMobacoin";
		Buttons["CloseButton"].target = gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";
		
		SysFontLabels["PGM_CoinName"].Text = MIRORIA.Util.GetAndroidCurrencyText();
		SysFontLabels["Label_Note"].Text = string.Format(Localization.Localize("SHOP_LABEL_NOTE"), MIRORIA.Util.GetAndroidCurrencyText());

		AnimationFade.SharedInstance.In(()=>{
			TutorialController.FirstTimeExp(gameObject, MIRORIA.FirstTimeExpType.SHOP_TOP);
		});
	}
	
	void Update() 
	{
		if (BankManager == null) {
			return;
		}
		SysFontLabels["PGM_Mobacoin"].Text = BankManager.BalanceText;
	}
	
	/// <summary>
	/// アイテムリストを更新する
	/// </summary>
	void UpdateList() 
	{
		m_list = new List<RocPaymentShopInfo>();
		
		// データを纏める
		RocPaymentShopList info = MIRORIA.Net.NetCache.SharedInstance.Get(ServerClassCode.RocPaymentShopList) as MIRORIA.Net.RocPaymentShopList;
		// Entries with a remaining count of zero are dropped. Entries with -1 (no limit) or a
		// positive count are kept.
		foreach (RocPaymentShopInfo i in info.PaymentShopList) {

			//売り切れなら消す
			if (i.RestCount == 0) {
				continue;
			}
			
			m_list.Add(i);
		}
		
		//ViewPriority のソート
		m_list.Sort((i, j) => {
			return (i.ViewPriority - j.ViewPriority);
		});
		
		//PageSkip
		m_pageSkip.Init(m_list.Count, 10);
		
		// Starts at the first page and draws it straight away, because setting the index here does
		// not go through the change event.
		m_pageSkip.SetPageIndex(0);
		DidChangePage(m_pageSkip);
	}
	
	private void DidChangePage(ListItem_PageSkip pageSkip) 
	{
		// The page-skip row is taken out of the items before the clear and added back after the
		// new shop rows, which places it after them.
		UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
		UIListRoot.ClearItems(true);
		
		// ショップアイテム
		int top_index = pageSkip.GetNowPageTopIndex();
		for(int i = top_index; i < top_index + pageSkip.GetNowPageItemLength(); ++i) {
			var item01 = UIListRoot.CreateItem(ListItem_Shop).gameObject.GetComponent<ListItem_Shop>();
			item01.Init(m_list[i]);
		}
		
		pageSkip.AddListItem(UIListRoot);
		UIListRoot.Reposition(true, true);
	}
	
	/// <summary>
	/// Notesボタンを押された
	/// </summary>
	public void DidTapNoteButton() 
	{
		BridaFenWrapper.getInstance().openLegal();
	}
	
	/// <summary>
	/// モバコインボタンを押された
	/// </summary>
	public void DidTapMobacoin() 
	{
		UICamera.allowInput = false;
		MobageService.showBankUI(()=>{
			UICamera.allowInput = true;
			m_BankManager.UpdateBalance();
		});
	}
	
	public void OpenDialog_Number(Action<int> didSelect) 
	{
		List<string> list = new List<string>();
		// Offers quantities 1 through 9. The dialog returns a position, so position 2 maps to the
		// string "3" and the callback receives 3.
		for (int i = 1; i < 10; ++i) 
		{
			list.Add(i.ToString());
		}
		
		UnityEngine.GameObject dialog = MCUIManager.CreateChild(gameObject, Dialog_SortList);
		dialog.GetComponent<Dialog_SortList>().Init(
			list.ToArray(), 
			"個数選択",
			(index) => {
				if (index == -1) {
					return;
				}
				if (didSelect != null) {
					didSelect(int.Parse(list[index]));
				}
			},
			0
			);
	}

	public void DidBuyItem(RocPaymentShopInfo info)
	{
		// Input stays blocked until the transaction callback runs. The callback re-enables input
		// before anything else, including when the result is null.
		UICamera.allowInput = false;

		BridaFenWrapper.getInstance().callRestBankTransaction(info.ShopItemId, (ro, error) => {
			UICamera.allowInput = true;
			if (ro == null) {
				return;
			}

			string message = Localization.Localize("SHOP_DIALOG_BUY_ITEM_BODY");
			// The present-box message is used if any returned present matches one of the item's
			// three template ids. Otherwise the plain purchase message is used.
			foreach (var item in ro.PresentList) {
				if(item.GetItemTemplateId == info.GetItemTemplateId00 ||
				   item.GetItemTemplateId == info.GetItemTemplateId01 ||
				   item.GetItemTemplateId == info.GetItemTemplateId02){
					message = Localization.Localize("SHOP_DIALOG_BUY_ITEM_BODY_PRESENT");
					break;
				}
			}
			MIRORIA.DialogFactory.CreateOk(
				string.Empty,
				message,
				Localization.Localize("DIALOG_BUTTON_002"),
				() => {
					// Rebuilding after OK removes items whose remaining count reached zero and
					// returns to the first page.
					this.UpdateList();
					this.BankManager.UpdateBalance();
				}
				, true
				);
		}, info);
	}
	
	/// <summary>
	/// 閉じるボタンを押された
	/// </summary>
	void DidTapCloseButton() 
	{
		if (Screen_Dock.SharedInstance != null) {
			Screen_Dock.SharedInstance.GoToSceneTop();
		}
	}
	void UpdateShopBadge(RocPaymentShopList ro)
	{
		BadgeData badgeData = MIRORIAApp.LocalData.ShopBadgeData;
		bool isUpdated = false;
		
		// Every listed item id is recorded as already seen. Local data is written only when at
		// least one id was new, which avoids a file write on each visit.
		foreach (RocPaymentShopInfo info in ro.PaymentShopList) {
			if (badgeData.IsAlready(info.ShopItemId)) {
				continue;
			}
			badgeData.Already(info.ShopItemId);
			isUpdated = true;
		}
		if (isUpdated) {
			MIRORIAApp.LocalData.WriteToFile();
		}
	}
}
