/// <summary>
/// Runs the unit shop scene. It fetches the gacha unit list and the ticket list, builds the shop
/// screen, and drives a purchase through an optional confirm dialog, a server or payment call, an
/// event animation screen and a result screen. The shop item ID stored by BuyUnitShopInit is shared
/// state that BuyUnitShop and the price, currency, ticket and payment accessors read, and its upper
/// 16 bits choose between the ticket-shop branch and the payment-shop branch. The static
/// SharedInstance and SelectTab let the screen classes reach this scene and the chosen lineup tab.
/// At most one main screen and one sub screen stay alive, and each is replaced and destroyed
/// through UpdateScreen and UpdateScreenSub.
/// </summary>
public class Scene_UnitShop : IScene
{
    #region Member Variables
    public UnityEngine.GameObject Screen_UnitShop;
    public UnityEngine.GameObject Screen_UnitShopEvent;
    public UnityEngine.GameObject Screen_UnitShopResult;
    public UnityEngine.GameObject Dialog_UnitShopUse;
    public UnityEngine.GameObject Dialog_UnitRelease;
    
    /// <summary>
    /// Set in Awake to the most recently awakened scene. Screen_UnitShopEvent reads it to ask
    /// IsPayment about the item being bought.
    /// </summary>
    public static Scene_UnitShop SharedInstance;
    /// <summary>
    /// Shop item ID of the current purchase, set only by BuyUnitShopInit. BuyUnitShop and the
    /// accessors below branch on its upper 16 bits, so it must be set before any of them is called.
    /// </summary>
    private int ShopItemID;
    /// <summary>
    /// True when the last bought unit came from the server's present unit list instead of its unit
    /// list.
    /// </summary>
    private bool DestinationPresent = false;

    /// <summary>
    /// Lineup ID of the selected tab. It is static, so it survives rebuilding the shop screen after
    /// a purchase. OnActiveScene resets it, and the shop screen falls back to TYPE_A when the
    /// stored lineup is not shown.
    /// </summary>
    public static int SelectTab;

    private UnityEngine.GameObject m_screen = null;
    private UnityEngine.GameObject m_screenSub = null;

    /// <summary>
    /// Gacha list taken from NetCache in OnActiveScene. The shop-info lookups in BuyUnitShop and
    /// the accessors need it loaded first.
    /// </summary>
    private MIRORIA.Net.RocGachaUnitList m_ro = null;
    #endregion

    #region Lifecycle
    private void Awake()
    {
        SharedInstance = this;
    }

    /// <summary>
    /// Entry point for loading the shop's data. A null callback is swapped for an empty one, so the
    /// request chain can call didEnd without null checks.
    /// </summary>
    public static void SceneRequest(System.Action<bool> didEnd)
    {
        if (didEnd != null)
        {
            Scene_UnitShop.SceneRequest1(didEnd);
        }
        else
        {
            Scene_UnitShop.SceneRequest1(delegate(bool bSuccess)
            {
            });
        }
    }

    /// <summary>
    /// First step of the chain: requests the gacha unit list and moves to the ticket list request
    /// only on success. On the first failure, didEnd(false) fires once and the second request is
    /// never sent.
    /// </summary>
    public static void SceneRequest1(System.Action<bool> didEnd)
    {
        MIRORIA.Net.ReqApiGachaUnitGetList req1 = MIRORIA.Net.NetCommandExtension.ToRequest(MIRORIA.Net.NetCommand.REQ_API_GACHA_UNIT_GET_LIST) as MIRORIA.Net.ReqApiGachaUnitGetList;
        req1.Connect(delegate(MIRORIA.Net.NetResponse res)
        {
            if (res.IsError)
            {
                didEnd(false);
                return;
            }

            SceneRequest2(didEnd);
        });
    }

    /// <summary>
    /// Second step: requests the ticket list and reports true only after both requests have
    /// succeeded.
    /// </summary>
    public static void SceneRequest2(System.Action<bool> didEnd)
    {
        MIRORIA.Net.ReqApiTicketGetList req1 = MIRORIA.Net.NetCommandExtension.ToRequest(MIRORIA.Net.NetCommand.REQ_API_TICKET_GET_LIST) as MIRORIA.Net.ReqApiTicketGetList;
        req1.Connect(delegate(MIRORIA.Net.NetResponse res)
        {
            if (res.IsError)
            {
                didEnd(false);
                return;
            }

            didEnd(true);
        });
    }

    /// <summary>
    /// Runs when the scene becomes active, and calls didFinished before the screen exists. The
    /// default tab is TYPE_A during the tutorial and TYPE_B otherwise. An option entry under
    /// OptionKey_SelectTab overrides it, and int.Parse throws if that value's text is not an
    /// integer.
    /// </summary>
    public override void OnActiveScene(System.Collections.Hashtable option, System.Action didFinished)
    {
        if (didFinished != null)
        {
            didFinished();
        }

		//ショップ
		if(TutorialController.IsPlayingTutorial)
		{
			Scene_UnitShop.SelectTab = (int)MIRORIA.LotteryLineupID.TYPE_A;
		}
		else{
			Scene_UnitShop.SelectTab = (int)MIRORIA.LotteryLineupID.TYPE_B;	
		}

        if (option == null) { }
        else if (option.ContainsKey(IScene.OptionKey_SelectTab))
        {
            SelectTab = int.Parse(option[IScene.OptionKey_SelectTab].ToString());
        }

        // Reads the cached gacha list rather than the SceneRequest responses, then marks its
        // ticket items as seen before the screen is built.
        m_ro = MIRORIA.Net.NetCache.SharedInstance.Get(MIRORIA.Net.ServerClassCode.RocGachaUnitList) as MIRORIA.Net.RocGachaUnitList;
        UpdateGachaBadge(m_ro);

        this.ScreenUnitShop();

        UICamera.allowInput = true;
        BGMPlayer.Play(BGMPlayer.Name.Title, true);
    }

    /// <summary>
    /// Builds a fresh shop screen and makes it the main screen; UpdateScreen destroys whichever
    /// main screen was there before.
    /// </summary>
    public void ScreenUnitShop()
    {
        var obj = MCUIManager.CreateChild(this.gameObject, Screen_UnitShop);
        obj.GetComponent<Screen_UnitShop>().Init();
        this.UpdateScreen(obj);
    }

    /// <summary>
    /// Starts the reveal of a bought unit. It destroys the main shop screen, hides the dock and
    /// shows the event screen, whose end callback opens the result screen with the same unit and
    /// items.
    /// </summary>
    public void ScreenSubUnitShopEvent(MIRORIA.OwnUnitData unitData, MIRORIA.ItemData[] itemData)
    {
        this.UpdateScreen(null);

        Screen_Dock.SharedInstance.gameObject.SetActive(false);

        var obj = MCUIManager.CreateChild(this.gameObject, Screen_UnitShopEvent);
        obj.GetComponent<Screen_UnitShopEvent>().Init(unitData,
                                                      delegate()
                                                      {
                                                          this.ScreenSubUnitShopResult(unitData, itemData);
                                                      });
        // Stored as the sub screen. On a repeat purchase this replaces and destroys the result
        // screen left from the previous one.
        this.UpdateScreenSub(obj);
    }

    /// <summary>
    /// Shows the result screen. Its first callback buys the same ShopItemID again, which leads back
    /// through ScreenSubUnitShopEvent. Its second restores the dock, rebuilds the shop screen and
    /// destroys this sub screen.
    /// </summary>
    public void ScreenSubUnitShopResult(MIRORIA.OwnUnitData unitData, MIRORIA.ItemData[] itemData)
    {
        var obj = MCUIManager.CreateChild(this.gameObject, Screen_UnitShopResult);
        obj.GetComponent<Screen_UnitShopResult>().Init(unitData,
                                                       itemData,
                                                       delegate()
                                                       {
                                                           this.BuyUnitShop();
                                                       },
                                                       delegate()
                                                       {
                                                           Screen_Dock.SharedInstance.gameObject.SetActive(true);

                                                           this.ScreenUnitShop();
                                                           this.UpdateScreenSub(null);
                                                       });
        this.UpdateScreenSub(obj);
    }
    #endregion

    #region Accessor methods
    public bool IsDestinationPresent { get { return DestinationPresent; } }

    /// <summary>
    /// Stores the chosen shop item ID and starts its purchase. Repeat purchases from the result
    /// screen call BuyUnitShop directly and reuse this ID.
    /// </summary>
    public void BuyUnitShopInit(int shopID)
    {
        ShopItemID = shopID;
        this.BuyUnitShop();
    }

    /// <summary>
    /// Buys the item in ShopItemID. When the owned unit count has reached PlayerData.UnitMax, only
    /// the release dialog opens and nothing is bought. Otherwise the masked ID picks the branch:
    /// 0x00B20005 &amp; 0xffff0000 gives 0x00B20000, which equals 11 &lt;&lt; 20 | 2 &lt;&lt; 16,
    /// so it is a ticket item. 0x00B00005 gives 0x00B00000, which equals 11 &lt;&lt; 20, so it is a
    /// payment item. IDs matching neither do nothing.
    /// </summary>
    public void BuyUnitShop()
    {
        //! ユニット枠がオーバーしている時
        if (MIRORIA.UnitList.List.Count >= MIRORIA.PlayerData.UnitMax)
        {
            var obj = MCUIManager.CreateChild(this.gameObject, Dialog_UnitRelease);
            obj.GetComponent<Dialog_UnitRelease>().Init();
            return;
        }

        if ((ShopItemID & 0xffff0000) == (11 << 20 | 2 << 16))
        {
            // A ticket item missing from the cached list ends the purchase with no message.
            MIRORIA.Net.RocTicketShopInfo gachaData = m_ro.GetTicketShopInfo(ShopItemID);
            if (gachaData == null) { return; }

            // The use dialog confirms the ticket spend. Its first callback performs the purchase;
            // its second, the cancel path, does nothing.
            var obj = MCUIManager.CreateChild(this.gameObject, Dialog_UnitShopUse);
            obj.GetComponent<Dialog_UnitShopUse>().Init(gachaData,
                                                        delegate()
                                                        {
                                                            // Expiry is checked when the player confirms, not
                                                            // when the dialog opens. A sale that ends while the
                                                            // dialog is up is therefore refused, and the player
                                                            // is sent to the scene top.
                                                            if (gachaData.IsDate() == false)
                                                            {
                                                                MIRORIA.DialogFactory.CreateOk(string.Empty, Localization.Localize("UNIT_SHOP_ERROR_EXPIRATION"), Localization.Localize("DIALOG_BUTTON_002"), delegate()
                                                                {
                                                                    if (Screen_Dock.SharedInstance != null)
                                                                    {
                                                                        // 終わってるので、トップに戻ります
                                                                        Screen_Dock.SharedInstance.GoToSceneTop();
                                                                    }
                                                                }, true);
                                                                return;
                                                            }

                                                            MIRORIA.Net.ReqApiShopItemBuy req = MIRORIA.Net.NetCommandExtension.ToRequest(MIRORIA.Net.NetCommand.REQ_API_SHOP_ITEM_BUY) as MIRORIA.Net.ReqApiShopItemBuy;
                                                            req.shop_item_id = (int)this.ShopItemID;
                                                            // Input stays off until the server answers, so a
                                                            // second tap cannot send another buy request
                                                            // meanwhile.
                                                            UICamera.allowInput = false;
                                                            req.Connect(delegate(MIRORIA.Net.NetResponse res)
                                                            {
                                                                UICamera.allowInput = true;
                                                                // On error nothing more happens; input has already
                                                                // been restored.
                                                                if (res.IsError) { return; }

                                                                // Reward items are gathered as at most the first
                                                                // present entry, followed by every ItemList entry,
                                                                // in that order.
                                                                MIRORIA.Net.RocShopBuy ro = res.Result[MIRORIA.Net.ServerClassCode.RocShopBuy] as MIRORIA.Net.RocShopBuy;
                                                                System.Collections.Generic.List<MIRORIA.ItemData> itemData = new System.Collections.Generic.List<MIRORIA.ItemData>();
                                                                if (ro.PresentList.Length > 0) { itemData.Add(new MIRORIA.ItemData(ro.PresentList[0])); }
                                                                foreach (MIRORIA.Net.RocItemInfo info in ro.ItemList) { itemData.Add(new MIRORIA.ItemData(info)); }

                                                                // Only the first unit is shown, and a unit in
                                                                // UnitList wins over one in PresentUnitList.
                                                                // DestinationPresent records the source list before
                                                                // the result screen can exist, because that screen
                                                                // opens only from the event screen's end callback.
                                                                // With no unit in either list, no screen changes.
                                                                if (ro.UnitList.Length > 0)
                                                                {
                                                                    MIRORIA.OwnUnitData unitData = new MIRORIA.OwnUnitData(ro.UnitList[0]);
                                                                    this.ScreenSubUnitShopEvent(unitData, itemData.ToArray());
                                                                    this.DestinationPresent = false;
                                                                }
                                                                else if (ro.PresentUnitList.Length > 0)
                                                                {
                                                                    MIRORIA.OwnUnitData unitData = new MIRORIA.OwnUnitData(ro.PresentUnitList[0]);
                                                                    this.ScreenSubUnitShopEvent(unitData, itemData.ToArray());
                                                                    this.DestinationPresent = true;
                                                                }
                                                            });
                                                        },
                                                        delegate()
                                                        {
                                                        });
        }
        else if ((ShopItemID & 0xffff0000) == (11 << 20))
        {
            // Payment branch: unlike the ticket branch, expiry is checked before any payment
            // starts.
            MIRORIA.Net.RocPaymentShopInfo gachaData = m_ro.GetPaymentShopInfo(ShopItemID);
            if (gachaData == null) { return; }

            if (gachaData.IsDate() == false)
            {
                MIRORIA.DialogFactory.CreateOk(string.Empty, Localization.Localize("UNIT_SHOP_ERROR_EXPIRATION"), Localization.Localize("DIALOG_BUTTON_002"), delegate()
                {
                    if (Screen_Dock.SharedInstance != null)
                    {
                        // 終わってるので、トップに戻ります
                        Screen_Dock.SharedInstance.GoToSceneTop();
                    }
                }, true);
                return;
            }

            // Input stays off for the whole payment call and is restored first thing in its
            // callback.
            UICamera.allowInput = false;
            BridaFenWrapper.getInstance().callRestBankTransaction((int)this.ShopItemID, delegate(MIRORIA.Net.RocBridafenPaymentEnd ro, BridaFenWrapper.PaymentErrorType error)
            {
                UICamera.allowInput = true;
                // A null result means the payment did not complete. Only the Error type sends the
                // player to the scene top; any other type just leaves the shop screen in place.
                if (ro == null)
                {
                    if (error == BridaFenWrapper.PaymentErrorType.Error)
                    {
                        if (Screen_Dock.SharedInstance != null)
                        {
                            // エラーなので、トップに戻ります
                            Screen_Dock.SharedInstance.GoToSceneTop();
                        }
                    }
                    return;
                }

                // Same reward collection and unit choice as the ticket branch.
                System.Collections.Generic.List<MIRORIA.ItemData> itemData = new System.Collections.Generic.List<MIRORIA.ItemData>();
                if (ro.PresentList.Length > 0) { itemData.Add(new MIRORIA.ItemData(ro.PresentList[0])); }
                foreach (MIRORIA.Net.RocItemInfo info in ro.ItemList) { itemData.Add(new MIRORIA.ItemData(info)); }

                if (ro.UnitList.Length > 0)
                {
                    MIRORIA.OwnUnitData unitData = new MIRORIA.OwnUnitData(ro.UnitList[0]);
                    this.ScreenSubUnitShopEvent(unitData, itemData.ToArray());
                    this.DestinationPresent = false;
                }
                else if (ro.PresentUnitList.Length > 0)
                {
                    MIRORIA.OwnUnitData unitData = new MIRORIA.OwnUnitData(ro.PresentUnitList[0]);
                    this.ScreenSubUnitShopEvent(unitData, itemData.ToArray());
                    this.DestinationPresent = true;
                }

                // Sent after every completed payment, whether or not a unit was found.
                BridaFenWrapper.getInstance().SendCustomEvent(MIRORIA.CustomEventID.custom_event_2);
            },
                                                               gachaData);
        }
    }

    /// <summary>
    /// Reports whether the player can afford ShopItemID. A ticket item needs an owned ticket count
    /// of at least NowPrice, with a missing ticket counting as 0; owning 3 against a price of 5
    /// gives false. A payment item always passes, and any other ID fails.
    /// </summary>
    public bool IsBuy()
    {
        if ((ShopItemID & 0xffff0000) == (11 << 20 | 2 << 16))
        {
            MIRORIA.Net.RocTicketShopInfo gachaData = m_ro.GetTicketShopInfo(ShopItemID);
            if (gachaData == null) { return false; }

            MIRORIA.TicketData ticketData = MIRORIA.TicketList.GetDataFromID(gachaData.TicketId);
            int count = (ticketData == null) ? 0 : ticketData.Count;
            if (count >= gachaData.NowPrice) { return true; }
        }
        else if ((ShopItemID & 0xffff0000) == (11 << 20))
        {
            return true;
        }

        return false;
    }

    public bool IsPayment()
    {
        return (ShopItemID & 0xffff0000) == (11 << 20);
    }

    /// <summary>
    /// Price from the matching shop info, or 0 when the ID fits neither branch or is not in the
    /// cached list.
    /// </summary>
    public int GetPrice()
    {
        if ((ShopItemID & 0xffff0000) == (11 << 20 | 2 << 16))
        {
            MIRORIA.Net.RocTicketShopInfo gachaData = m_ro.GetTicketShopInfo(ShopItemID);
            if (gachaData == null) { return 0; }
            return gachaData.NowPrice;
        }
        else if ((ShopItemID & 0xffff0000) == (11 << 20))
        {
            MIRORIA.Net.RocPaymentShopInfo gachaData = m_ro.GetPaymentShopInfo(ShopItemID);
            if (gachaData == null) { return 0; }
            return gachaData.NowPrice;
        }

        return 0;
    }

    /// <summary>
    /// Currency label for the item's branch, or an empty string for an ID that fits neither.
    /// </summary>
    public string GetCurrencyName()
    {
        if ((ShopItemID & 0xffff0000) == (11 << 20 | 2 << 16))
        {
            return Localization.Localize("PAYMENT_CURRENCY_TICKET");
        }
        else if ((ShopItemID & 0xffff0000) == (11 << 20))
        {
            return MIRORIA.Util.GetAndroidCurrencyText();
        }

        return string.Empty;
    }

    /// <summary>
    /// Ticket spent by the current item, or 0 for payment items and unknown IDs.
    /// </summary>
    public int GetTicketID()
    {
        if ((ShopItemID & 0xffff0000) == (11 << 20 | 2 << 16))
        {
            MIRORIA.Net.RocTicketShopInfo gachaData = m_ro.GetTicketShopInfo(ShopItemID);
            if (gachaData == null) { return 0; }
            return gachaData.TicketId;
        }

        return 0;
    }

    #endregion

    #region Accessor methods
    /// <summary>
    /// Keeps one main screen: the previous one is destroyed before obj replaces it, and passing
    /// null only clears it.
    /// </summary>
    public void UpdateScreen(UnityEngine.GameObject obj)
    {
        if (m_screen != null)
        {
            UnityEngine.GameObject.Destroy(m_screen);
        }
        m_screen = obj;
    }

    /// <summary>
    /// Same ownership rule for the sub screen shown during a purchase.
    /// </summary>
    public void UpdateScreenSub(UnityEngine.GameObject obj)
    {
        if (m_screenSub != null)
        {
            UnityEngine.GameObject.Destroy(m_screenSub);
        }
        m_screenSub = obj;
    }
    #endregion

    #region Private methods

    /// <summary>
    /// Marks every ticket shop item in the four slots of each gacha entry as seen in the local
    /// badge data. Slots that are not ticket items are ignored. The local data file is written
    /// once, and only when at least one new ID was marked.
    /// </summary>
    private void UpdateGachaBadge(MIRORIA.Net.RocGachaUnitList ro)
    {
        MIRORIA.BadgeData badgeData = MIRORIAApp.LocalData.GachaBadgeData;
        bool bSave = false;

        foreach (MIRORIA.Net.RocGachaInfo data in ro.GachaList)
        {
            if (ro.GetTicketShopInfo(data.ShopItemId00) != null)
            {
                if (badgeData.IsAlready(data.ShopItemId00) == false)
                {
                    badgeData.Already(data.ShopItemId00);
                    bSave = true;
                }
            }
            if (ro.GetTicketShopInfo(data.ShopItemId01) != null)
            {
                if (badgeData.IsAlready(data.ShopItemId01) == false)
                {
                    badgeData.Already(data.ShopItemId01);
                    bSave = true;
                }
            }
            if (ro.GetTicketShopInfo(data.ShopItemId02) != null)
            {
                if (badgeData.IsAlready(data.ShopItemId02) == false)
                {
                    badgeData.Already(data.ShopItemId02);
                    bSave = true;
                }
            }
            if (ro.GetTicketShopInfo(data.ShopItemId03) != null)
            {
                if (badgeData.IsAlready(data.ShopItemId03) == false)
                {
                    badgeData.Already(data.ShopItemId03);
                    bSave = true;
                }
            }
        }

        if (bSave)
        {
            MIRORIAApp.LocalData.WriteToFile();
        }
    }
    #endregion
}
