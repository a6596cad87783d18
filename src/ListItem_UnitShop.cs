/*
 * One row of the unit shop list, filled from either a ticket-priced offer or a paid-currency
 * offer. Each typed Init copies the offer into private fields and then calls the shared Init(),
 * which reads those fields to show the guaranteed-reward text, the time limit, the sale icon and
 * the purchase limit. The typed Init then shows the price, using a struck-through layout for
 * first-purchase pricing. Ticket rows compare held tickets with the current price and load the
 * ticket icon asynchronously. Payment rows refresh the balance every frame from the shop screen's
 * bank manager. Taps hand off to the shop scene, a web view or the platform bank UI.
 */
using UnityEngine;
using ElbeRix.Unity;
using MIRORIA;
using MIRORIA.Net;

public class ListItem_UnitShop : MCView
{
	public ListItem_UnitShop()
	{
	}

	public enum ListItemType
	{
		TICKET,
		PAYMENT,
	}

	public GameObject PriceRoot;
	public GameObject PriceDownRoot;

	/// <summary>
	/// These fields must be filled before the shared Init() runs, because it reads them rather than
	/// the offer.
	/// </summary>
	private int			ShopItemID;
	private int			GachaID;
	private int			GachaCount;
	private string		CommentText;
	private int			EndDate;
	private int			SaleFlag;
	private int			RestCount;
	/// <summary>
	/// Set by the typed Init; Update refreshes the balance label only for PAYMENT rows.
	/// </summary>
	ListItemType		Type;

	// 通常のチケットの場合
	public void Init(RocTicketShopInfo ro)
	{
		Type		= ListItemType.TICKET;
		ShopItemID	= ro.ShopItemId;
		GachaID		= ro.GetItemTemplateId00;
		GachaCount	= ro.BuyCount;
		CommentText	= ro.Title + "\n" + ro.Message;
		EndDate		= ro.EndDate;
		SaleFlag	= ro.SaleFlag;
		RestCount	= ro.RestCount;

		// Runs after the fields are copied and before any label lookup below, since it also builds
		// the SysFontLabels, Buttons and Sprites tables.
		Init();

		TicketData	ticketData	= TicketList.GetDataFromID(ro.TicketId);
		int			hasTicket	= ticketData == null ? 0 : ticketData.Count;

		// 初回決済無料の場合
		if(ro.IsFirstPrice())
		{
			// First-price layout shows the normal TicketCount next to FirstTicketCount in the
			// discount root.
			PriceRoot.SetActive(false);
			PriceDownRoot.SetActive(true);

			SysFontLabels["PGM_Price2"].Text 			= ro.TicketCount.ToString();
			SysFontLabels["PGM_PriceDiscount"].Text 	= ro.FirstTicketCount.ToString();
		}
		else
		{
			PriceRoot.SetActive(true);
			PriceDownRoot.SetActive(false);

			SysFontLabels["PGM_Price"].Text = ro.TicketCount.ToString();
		}

		// Affordability uses NowPrice, not the displayed TicketCount. For example, holding 4
		// against a NowPrice of 5 gives a red price and a disabled buy button.
		if(hasTicket >= ro.NowPrice)
		{
			SysFontLabels["PGM_Price"].color = new Color(0.4862745f, 0.4392157f, 0.05882353f, 1.0f);
		}
		else
		{
			SysFontLabels["PGM_Price"].color					= new Color(1.0f, 0f, 0f, 1.0f);

			// 購入ボタンを非活性化する
			Buttons["BuyButton"].gameObject.GetComponent<UIButton>().isEnabled	= false;
			Buttons["BuyButton"].gameObject.GetComponent<UIButton>().UpdateColor(false, true);
		}


		// Built with a count of 1 only to resolve the atlas and sprite names for the ticket icon.
		ItemData	itemData = new ItemData(ro.TicketId, 1);

		MIRORIAApp.IconAssetManager.Load(itemData.AtlasName, delegate(Object bundle, bool isError)
		{
			if (isError || bundle == null)
			{// アセットの読み込みに失敗
				return;
			}
			// The load can finish after the row is destroyed; Unity's overloaded equality makes a
			// destroyed component compare equal to null.
			if (this == null)
			{// Close済み
				return;
			}

			// One atlas feeds both icon sprites, one in each price layout.
			var atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["PGM_TicketIcon"].atlas = atlas;
			Sprites["PGM_TicketIcon"].spriteName = itemData.SpriteName ;
			Sprites["PGM_TicketIcon2"].atlas = atlas;
			Sprites["PGM_TicketIcon2"].spriteName = itemData.SpriteName ;
		});

		// 現在持ってるチケットの枚数を表示する
		SysFontLabels["PGM_Total"].Text = hasTicket.ToString();
	}

	// モバコインの場合
	public void Init(RocPaymentShopInfo ro)
	{
		Type					= ListItemType.PAYMENT;
		ShopItemID		= ro.ShopItemId;
		GachaID				= ro.GetItemTemplateId00;
		GachaCount		= ro.BuyCount;
		CommentText		= ro.Title + "\n" + ro.Message;
		EndDate				= ro.EndDate;
		SaleFlag			= ro.SaleFlag;
		RestCount			= ro.RestCount;

		Init();

		SysFontLabels["Label_Button"].Text = MIRORIA.Util.GetAndroidCurrencyText();
		SysFontLabels["PGM_CoinName"].Text = MIRORIA.Util.GetAndroidCurrencyText();

		// A market code of 1 picks title bar variant 3; any other code picks variant 1.
		string colorID = (MobagePlatform.getMarketCode() == 1) ? "3" : "1";
		Sprites["TitlePlate"].spriteName 			= "UnitShop_ScoutBar" + colorID;

		// 初回決済無料の場合
		if(ro.IsFirstPrice())
		{
			PriceRoot.SetActive(false);
			PriceDownRoot.SetActive(true);

			SysFontLabels["PGM_Price2"].Text 			= ro.Payment.ToString();
			SysFontLabels["PGM_PriceDiscount"].Text 	= ro.FirstPayment.ToString();
		}
		else
		{
			PriceRoot.SetActive(true);
			PriceDownRoot.SetActive(false);

			SysFontLabels["PGM_Price"].Text = ro.Payment.ToString();
		}

		// These buttons exist only on payment rows, so they are wired here and not in the shared
		// Init().
		Buttons["Mobacoin"].target = gameObject;
		Buttons["Mobacoin"].functionName = "DidTapMobacoin";

		Buttons["ListButton"].target = gameObject;
		Buttons["ListButton"].functionName = "DidTapListButton";
	}

	/// <summary>
	/// Shared setup for both row types. It must be called through a typed Init, after the private
	/// fields are set.
	/// </summary>
	public void Init()
	{
		InitInternalSysFontLabel();
		InitInternalButton();
		InitInternalSprite();

		UpdateDispDecide(GachaID, GachaCount);

		// 期間限定の場合
		if(EndDate == 0)
		{
			// An EndDate of 0 means no time limit, so the label is blanked.
			SysFontLabels["PGM_LimitNum"].Text = string.Empty;
		}
		else
		{
			// Any other EndDate is passed as a timestamp to GetLocalizedDateTime and shown as
			// yyyy/MM/dd HH:mm.
			var today	= MCSystem.GetLocalizedDateTime((ulong)EndDate);
			SysFontLabels["PGM_LimitNum"].Text 	= string.Format(Localization.Localize("UNIT_SHOP_LIMIT_TIME"), today.ToString("yyyy/MM/dd HH:mm"));
		}

		// セールアイコンを非表示にする
		if(SaleFlag == 0)
		{
			// The icon is only hidden here and never enabled, so any nonzero flag keeps the
			// prefab's setting.
			Sprites["SaleIcon"].enabled = false;
		}

		SysFontLabels["PGM_Comment"].Text = CommentText;

		Buttons["BuyButton"].target 	= gameObject;
		Buttons["BuyButton"].functionName 	= "DidTapBuyButton";

		// 購入制限表示
		if(RestCount > 0)
		{
			// A positive RestCount shows the purchases left; zero or a negative count hides the
			// whole speech bubble.
			SysFontLabels["PGM_RestCount"].Text = string.Format(Localization.Localize("UNIT_SHOP_REST_COUNT"), RestCount);
		}
		else
		{
			Sprites["PGM_Numfukidashi"].gameObject.SetActive(false);
		}
	}

	// 毎フレーム所持モバコインを更新する
	void Update()
	{
		// Runs every frame, so the balance updates once the bank manager refreshes it after the
		// bank UI closes.
		if(Type == ListItemType.PAYMENT)
		{
			SysFontLabels["PGM_Mobacoin"].Text = Screen_UnitShop.SharedInstance.BankManager.BalanceText;
		}
	}

	/// <summary>
	/// Asks the cached gacha unit list for the next guaranteed-reward step for this gacha at this
	/// purchase count. When a step exists, it shows the count from GetNextDecideCount and a heading
	/// followed by one description. When none exists, the count is blanked and the NONE text is
	/// shown. The cast result is used without a null check, so the list must already be in
	/// NetCache.
	/// </summary>
	public void UpdateDispDecide(int gachaID, int gachaCount)
	{
		RocGachaUnitList	netRocGachaUnitList;
		RocGachaUnitDecideInfo	gachaDecideInfo;
		netRocGachaUnitList	= NetCache.SharedInstance.Get(ServerClassCode.RocGachaUnitList) as RocGachaUnitList;
		gachaDecideInfo		= netRocGachaUnitList.GetNextDecide(gachaID, gachaCount);
		
		if(gachaDecideInfo != null)
		{
			SysFontLabels["PGM_SerifNum"].Text 	= gachaDecideInfo.GetNextDecideCount(gachaCount).ToString();
			SysFontLabels["PGM_Serif"].Text		= Localization.Localize("UNIT_SHOP_DECIDE_COUNT") + "\n";

			// The first true check wins, in this order: rarity, skill, skill rarity, level, unit
			// status, status type. An entry that is both rarity and skill shows only the rarity
			// text, with the equipment variant chosen first.
			if(gachaDecideInfo.IsEquipment())
			{
				if(gachaDecideInfo.IsUnitRarity())
				{
					SysFontLabels["PGM_Serif"].Text		+= Localization.Localize("UNIT_SHOP_DECIDE_EQUIPMENT_AND_RARITY");
				}
				else if(gachaDecideInfo.IsSkill())
				{
					SysFontLabels["PGM_Serif"].Text		+= Localization.Localize("UNIT_SHOP_DECIDE_EQUIPMENT_AND_SKILL");
				}
				else if(gachaDecideInfo.IsSkillRarity())
				{
					SysFontLabels["PGM_Serif"].Text		+= Localization.Localize("UNIT_SHOP_DECIDE_EQUIPMENT_AND_SKILL_RARITY");
				}
				else if(gachaDecideInfo.IsLevel())
				{
					SysFontLabels["PGM_Serif"].Text		+= Localization.Localize("UNIT_SHOP_DECIDE_EQUIPMENT_AND_LEVEL");
				}
				else if(gachaDecideInfo.IsUnitStatusID())
				{
					SysFontLabels["PGM_Serif"].Text		+= Localization.Localize("UNIT_SHOP_DECIDE_EQUIPMENT_AND_UNIT_STATUS_ID");
				}
				else if(gachaDecideInfo.IsStatusType())
				{
					SysFontLabels["PGM_Serif"].Text		+= Localization.Localize("UNIT_SHOP_DECIDE_EQUIPMENT_AND_STATUS_TYPE");
				}
				else
				{
					SysFontLabels["PGM_Serif"].Text		+= Localization.Localize("UNIT_SHOP_DECIDE_EQUIPMENT");
				}
			}
			else if(gachaDecideInfo.IsUnitRarity())
			{
				SysFontLabels["PGM_Serif"].Text		+= Localization.Localize("UNIT_SHOP_DECIDE_RARITY");
			}
			else if(gachaDecideInfo.IsSkill())
			{
				SysFontLabels["PGM_Serif"].Text		+= Localization.Localize("UNIT_SHOP_DECIDE_SKILL");
			}
			else if(gachaDecideInfo.IsSkillRarity())
			{
				SysFontLabels["PGM_Serif"].Text		+= Localization.Localize("UNIT_SHOP_DECIDE_SKILL_RARITY");
			}
			else if(gachaDecideInfo.IsLevel())
			{
				SysFontLabels["PGM_Serif"].Text		+= Localization.Localize("UNIT_SHOP_DECIDE_LEVEL");
			}
			else if(gachaDecideInfo.IsUnitStatusID())
			{
				SysFontLabels["PGM_Serif"].Text		+= Localization.Localize("UNIT_SHOP_DECIDE_UNIT_STATUS_ID");
			}
			else if(gachaDecideInfo.IsStatusType())
			{
				SysFontLabels["PGM_Serif"].Text		+= Localization.Localize("UNIT_SHOP_DECIDE_STATUS_TYPE");
			}
			else
			{
				SysFontLabels["PGM_Serif"].Text		+= Localization.Localize("UNIT_SHOP_DECIDE_NONE");
			}
		}
		else
		{
			SysFontLabels["PGM_SerifNum"].Text		= string.Empty;
			SysFontLabels["PGM_Serif"].Text			= Localization.Localize("UNIT_SHOP_DECIDE_NONE");
		}
	}

	public void DidTapBuyButton()
	{
		// Only the shop item id is passed; the scene carries out the purchase flow.
		Scene_UnitShop.SharedInstance.BuyUnitShopInit(ShopItemID);
	}

	public void DidTapListButton()
	{
		// The lineup page URL is the CDN server address with this row's GachaID as a query value.
		Screen_WebView.Open( MIRORIAApp.VersionManager.GetCdnServer() + "/site/webview/scout_top.php?gacha_id=" + GachaID, null);
	}

	public void DidTapMobacoin()
	{
		// Input stays off while the platform bank UI is open. Its completion callback turns input
		// back on and refreshes the shared balance.
		UICamera.allowInput = false;
		
		MobageService.showBankUI(delegate
		{
			UICamera.allowInput = true;
			Screen_UnitShop.SharedInstance.BankManager.UpdateBalance();
		});
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
