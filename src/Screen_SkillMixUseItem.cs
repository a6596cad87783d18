/*
 * Shows a paged list of category-4 items that can be used for skill mixing, and reports the chosen
 * item ID through DidSelect. Init must be called once. It reads the acquire rate of the sacrificed
 * skill, creates the bank balance manager, the base/sacrifice header and the page control, and
 * builds the first page. DidChangePage rebuilds the rows for the current page. Items sold in the
 * payment shop get a row with a buy button; other items get a row only when the player owns at
 * least one. Update copies the bank balance text to its label every frame, and purchases or
 * closing the bank UI refresh that balance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

public class Screen_SkillMixUseItem : MCView
{
	/// <summary>
	/// Receives the item's ID, but only after DidTapUse has checked the item's delete flag and its
	/// count.
	/// </summary>
	public System.Action<int>	DidSelect;
	public System.Action		DidClose;

	public GameObject			ListItem_PageSkip				= null;
	public GameObject			ListItem_SkillMixUseItem		= null;
	public GameObject			ListItem_SkillMixUseItemPayment	= null;

	public UIList				UIListRoot						= null;

	public GameObject			ListItem_BaseAndSacri			= null;
	public GameObject			BaseAndSacriAnchor				= null;

	/// <summary>
	/// Created by Init with AddComponent. Until then Update returns early.
	/// </summary>
	private BridaFenBankManager		m_BankManager					= null;
	public BridaFenBankManager BankManager { get { return m_BankManager; } }

	//==========================================================
	//
	//==========================================================
	protected override void OnDestroy()
	{
		// The callbacks are cleared so that the destroyed screen no longer holds references to its
		// owners.
		this.DidSelect = null;
		this.DidClose = null;

		base.OnDestroy();
	}
	
	public static Screen_SkillMixUseItem SharedInstance;

	void Awake()
	{
		// A newer instance replaces the older one. Destroy on a component removes only that
		// component, not its GameObject.
		if( SharedInstance != null ) Destroy( SharedInstance );
		SharedInstance = this;
	}

	/// <summary>
	/// The acquire probability of the sacrificed skill. At 1000 or more, items marked IsDelete are
	/// hidden and cannot be used.
	/// </summary>
	int m_rate;
	Tm_item_info_list[] m_list;
	private ListItem_PageSkip m_pageSkip;
	//----------------------------------------------------------
	// 初期化
	//----------------------------------------------------------
	public void Init(OwnUnitData baseUnit, int baseSkillIndex, OwnUnitData sacriUnit, int sacriSkillIndex, int category)
	{


		// sacriUnit is dereferenced here, so Init expects a non-null sacrificed unit.
		Tm_skill_info_list skillInfo = sacriUnit.GetSkillInfo(sacriSkillIndex);
		// A unit at max level uses the max acquire probability instead of the normal one.
		if(sacriUnit.IsLevelMax())
			m_rate = skillInfo.skill_acquire_probability_max;
		else
			m_rate = skillInfo.skill_acquire_probability;
		m_list = MIRORIAApp.ItemTemplateManager.Get<Tm_item_info>().GetDataAllFromCategory(4);

		//--------------
		// 初期化
		//--------------

		m_BankManager = gameObject.AddComponent<BridaFenBankManager>();


		// These run before any Labels, Buttons or SysFontLabels lookups further down in Init.
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();
		InitInternalSysFontLabel();

		// The header shows both units. Tapping either unit sends control back to Scene_SkillMix to
		// pick a different one.
		ListItem_BaseAndSacri ListItem = MCUIManager.CreateChild(BaseAndSacriAnchor,ListItem_BaseAndSacri).GetComponent<ListItem_BaseAndSacri>();
		ListItem.Init(baseUnit,baseSkillIndex,sacriUnit,sacriSkillIndex);
		ListItem.DidTapBase = delegate() {
			Scene_SkillMix.SharedInstance.ScreenSkillMixBaseSelect();
		};
		ListItem.DidTapSacri = delegate() {
			Scene_SkillMix.SharedInstance.ScreenSkillMixSacriSelect();
		};
		//--------------
		SysFontLabels["PGM_CoinName"].Text = Util.GetAndroidCurrencyText();


		// 費用表示
		if( sacriUnit != null )
			Labels["PGM_ExpenseMoney"].text = sacriUnit.SkillMixPrice(sacriSkillIndex).ToString();
		else
			Labels["PGM_ExpenseMoney"].text = "－－－";




		// リスト
		m_pageSkip = MCUIManager.CreateChild(gameObject,ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
		// The handler is attached before the page control is set up. DidChangePage is then called
		// directly to build page 0.
		m_pageSkip.DidChangeEvent += DidChangePage;
		m_pageSkip.Init(m_list.Length,10);
		m_pageSkip.SetPageIndex(0);
		DidChangePage( m_pageSkip );

		// The button calls the method named in functionName on target by name. That is how the
		// private DidTap methods here get invoked.
		Buttons["NoteButton"].target = gameObject;
		Buttons["NoteButton"].functionName = "DidTapNoteButton";
		Buttons["Mobacoin"].target = gameObject;
		Buttons["Mobacoin"].functionName = "DidTapMobacoin";

		Buttons["CloseButton"].target = gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		// The max-level tip shows after the fade-in, and only when no tutorial is playing.
		AnimationFade.SharedInstance.In( delegate {
			if(TutorialController.IsPlayingTutorial) {
				return;
			}
			if(sacriUnit.IsLevelMax()) {
				TutorialController.SharedInstance.DialogNaviChara(Localization.Localize("SKILL_MIX_TIPS_LEVEL_MAX"), null);
			}
		} );

		// ポイントチェック
		TutorialController.UpdatePoint(TutorialController.Point.SkillMixUseItemSelect,gameObject);
	}

	//==========================================================
	// 
	//==========================================================
	void Update()
	{
		// Skipped until Init has created the bank manager.
		if( BankManager == null )
			return;

		this.SysFontLabels["PGM_Mobacoin"].Text = BankManager.BalanceText; 
	}

	//----------------------------------------------------------
	//
	//----------------------------------------------------------
	void DidChangePage(ListItem_PageSkip pageSkip)
	{
		// The page-skip row is taken out of the item list before the clear, so the clear leaves it
		// alone. AddListItem puts it back after the new rows.
		UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
		UIListRoot.ClearItems(true);


		int topIndex = pageSkip.GetNowPageTopIndex();
		// Builds the rows for the current page, from topIndex up to topIndex plus the page's item
		// count. A skipped item is not replaced, so a page can hold fewer rows.
		for(int i = topIndex ; i < topIndex + pageSkip.GetNowPageItemLength() ; i++)
		{
			ItemData data = new ItemData(m_list[i].item_template_id,1);

			// Below 1000 nothing is skipped here. For example, with m_rate 1000 an item flagged
			// IsDelete is left out of the list.
			if(m_rate < 1000) {
			} else {
				if(data.IsDelete) {
					continue;
				}
			}
			RocPaymentShopInfo payInfo = this.GetInfoFromItemID(m_list[i].item_template_id);

			// Shop items always get a payment row, even when none are owned, so they can be
			// bought.
			if(payInfo != null)
			{
				ListItem_SkillMixUseItem item = UIListRoot.CreateItem(ListItem_SkillMixUseItemPayment).gameObject.GetComponent<ListItem_SkillMixUseItem>();
				item.InitPayment(m_list[i].item_template_id,payInfo,m_rate);
				item.DidTapUseEvent += DidTapUse;
				item.DidTapBuyEvent += DidTapBuy;
			}
			else
			{
				// A non-shop item is listed only when the player's item list has it with a count
				// above zero.
				ItemData costData = ItemList.GetDataFromID(m_list[i].item_template_id);
				if(costData == null)
				{
					continue;
				}

				if(costData.Count <= 0)
				{
					continue;
				}

				ListItem_SkillMixUseItem item = UIListRoot.CreateItem(ListItem_SkillMixUseItem).gameObject.GetComponent<ListItem_SkillMixUseItem>();
				item.InitFree(m_list[i].item_template_id,m_rate);
				item.DidTapUseEvent += DidTapUse;

			}
		}
		pageSkip.AddListItem(UIListRoot);

		// The list is laid out again after its rows change.
		UIListRoot.Reposition(true, true);
	}

	//----------------------------------------------------------
	//
	//----------------------------------------------------------
	private RocPaymentShopInfo GetInfoFromItemID( int itemID )
	{
		// Returns the first cached shop entry that matches itemID in any of its three template ID
		// slots, or null if none matches.
		RocPaymentShopList payList = NetCache.SharedInstance.Get( ServerClassCode.RocPaymentShopList ) as RocPaymentShopList;
		foreach(RocPaymentShopInfo info in payList.PaymentShopList)
		{
			if( info.GetItemTemplateId00 == itemID
			||	info.GetItemTemplateId01 == itemID
			||	info.GetItemTemplateId02 == itemID)
			{
				return info;
			}
		}
		return null;
	}
	
	//----------------------------------------------------------
	//
	//----------------------------------------------------------
	private void DidTapUse(ListItem_SkillMixUseItem item)
	{
		ItemData data = item.ItemData;

		// This mirrors the filter in DidChangePage: a flagged item is refused only when m_rate is
		// 1000 or more.
		if(m_rate < 1000) {
		} else {
			if(data.IsDelete) {
			    DialogFactory.CreateOk(
			                string.Empty,
			                Localization.Localize("SKILL_MIX_ERROR_008"),
			                Localization.Localize("DIALOG_BUTTON_002"),
			                delegate()
			                {
			                
			                },
			                true
				            );
				
				return;
			}
		}

		// A count of zero or less shows an error dialog. This is how an unowned shop item is
		// blocked from use.
		if(data.Count <= 0)
		{
			DialogFactory.CreateOk(
				string.Empty,
				Localization.Localize("SKILL_MIX_ERROR_006"),
				Localization.Localize("DIALOG_BUTTON_002"),
				delegate()
				{

				},
				true
			);

			return;
		}


		if(DidSelect != null)
			DidSelect(data.ID);
	}
	
	//----------------------------------------------------------
	//
	//----------------------------------------------------------
	private void DidTapBuy(ListItem_SkillMixUseItem item)
	{
		// Input is blocked for the whole transaction and turned back on in the callback, whether
		// the purchase succeeded or not.
		UICamera.allowInput = false;
		BridaFenWrapper.getInstance().callRestBankTransaction(item.PaymentShopInfo.ShopItemId,
                        delegate(RocBridafenPaymentEnd ro, BridaFenWrapper.PaymentErrorType error) {
                            UICamera.allowInput = true;
                            // A null result ends without a dialog or any refresh.
                            if(ro == null) {
								return;
							}
							DialogFactory.CreateOk(
								string.Empty,
								Localization.Localize("SHOP_DIALOG_BUY_ITEM_BODY"),
								Localization.Localize("DIALOG_BUTTON_002"),
								delegate()
								{
									// Once the dialog is closed, the current page is rebuilt so
									// item counts update, and the balance is fetched again.
									DidChangePage( m_pageSkip );
									BankManager.UpdateBalance();
								},
								true
							);
                        }, null);
	}
	
	//----------------------------------------------------------
	//
	//----------------------------------------------------------
	private void DidTapCloseButton()
	{
		if(DidClose != null)
			DidClose();
	}

	//----------------------------------------------------------
	//
	//----------------------------------------------------------
	private void DidTapNoteButton()
	{
		BridaFenWrapper.getInstance().openLegal();
	}
	public void DidTapMobacoin()
	{
		// Input stays blocked while the bank UI is open. On dismissal, input comes back and the
		// balance is refreshed.
		UICamera.allowInput = false;
		DialogCompleteCallBackLib.onDismiss OnDismissDelegate = delegate() {
			UICamera.allowInput = true;
			
			// 残高更新
			m_BankManager.UpdateBalance();
			
		};
		
		MobageService.showBankUI(OnDismissDelegate);
	}
}
