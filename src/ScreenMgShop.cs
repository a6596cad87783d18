/*
 * Drives a four-tab point shop. Init splits the server item list into one array per tab, using
 * masked template IDs and validity. ChangeTab picks an array and resets the shared page skip, and
 * DidChangePage rebuilds the rows for the current page. Row callbacks lead to OnBuy, which checks
 * points, date and holding limit before a confirm dialog, then to ReqBuy or ReqBuyPayment.
 * DialogBought can chain into OnSet to equip the bought item. Init must run before ChangeTab,
 * since infos and pageSkip are created there. UICamera.allowInput is switched off around each
 * request or icon load and switched back on when that flow ends or fails.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ElbeRix.Unity;
using MIRORIA;
using MIRORIA.Net;

public class ScreenMgShop : MonoBehaviour
{
    /// <summary>
    /// None is the state before any tab is chosen. infos never holds a None entry, so
    /// ChangeTab(Tab.None) takes the empty-list path.
    /// </summary>
    public enum Tab
    {
        None = -1,
        Otori,
        Uchiwa,
        Ryouri,
        Keihin
    }

    // アイテムテンプレートIDのショップグループ判定
    const int FILTER        = 0x00FF0000;
    /// <summary>
    /// Only bits 16 to 23 of a template ID are compared. For example 0x004A1234 &amp; FILTER gives
    /// 0x004A0000, which matches FILTER_OTORI. An ID whose masked value matches none of the three
    /// constants falls into Keihin.
    /// </summary>
    const int FILTER_OTORI  = 0x004A0000;
    const int FILTER_UCHIWA = 0x00480000;
    const int FILTER_RYOURI = 0x00490000;

    public GameObject listItemMgItemListPrefab;         // ポイントリストの要素prefab
    public GameObject listItemPageSkipPrefab;           // リスト下ページスキップ
    public GameObject dialogMpItemSaleCheckPrefab;      // ポイント購入確認ボタン

    public UISysFontLabel labelTitle;       // タイトル
    public UISysFontLabel labelOtori;       // こだわり
    public UISysFontLabel labelUchiwa;      // うちわ
    public UISysFontLabel labelRyouri;      // りょうり
    public UISysFontLabel labelKeihin;      // けいひん
    public UISysFontLabel labelNoItemText;  // 現在けいひんはありません
    public UILabel labelTotalMp;            // FPポイント
    public UILabel labelMgLv;               // FPマスターレベル

    public UISysFontLabel labelEquipName;           // 現在装備中の名前
    public UISysFontLabel labelEquipData;           // 装備中の説明
    public UISprite spriteItemIcon;                 // アイテムアイコン
    public UISprite spriteRarityIcon;               // レアリティアイコン

    public GameObject goNoItem;

    public UIImageButton imgButtonOtori;
    public UIImageButton imgButtonUchiwa;
    public UIImageButton imgButtonRyouri;
    public UIImageButton imgButtonKeihin;

    public UIList list;

    public Action OnBack;

    // 取得モデルが持つFPショップのデータ情報
    Dictionary<Tab, RocForestItemInfo[]> infos = null;
    /// <summary>
    /// Starts at None and is reset to None by Init, so the first ChangeTab after Init always
    /// rebuilds the list, even for the tab that was open before.
    /// </summary>
    Tab currentTab = Tab.None;

    ListItem_PageSkip pageSkip;

    /// <summary>
    /// Added in Awake and used only after a payment purchase, to refresh the balance.
    /// </summary>
    BridaFenBankManager bankManager;

    void Awake()
    {
        labelTitle.Text = Localization.Localize("FOREST_015");
        labelOtori.Text = Localization.Localize("FOREST_016");
        labelUchiwa.Text = Localization.Localize("FOREST_017");
        labelRyouri.Text = Localization.Localize("FOREST_018");
        labelKeihin.Text = Localization.Localize("FOREST_019");
        labelNoItemText.Text = Localization.Localize("FOREST_020");

        bankManager = this.gameObject.AddComponent<BridaFenBankManager>();
    }

    //==============================================
    /*! 
     * @brief   初期化
     */
    public void Init(RocForestItemList itemList)
    {
        //-------------------------------------------------------
        // 交換時間期間を除外しつつショップグループ毎に取得する

        ulong time = MCSystem.GetUnixServerTime();

        infos = new Dictionary<Tab, RocForestItemInfo[]>();
        // FindAll returns a new array, possibly empty, so each tab gets its own copy. The same
        // server time is used for every validity check in this pass.
        infos[Tab.Otori]    = Array.FindAll(itemList.ForestItemList,    (p) => ((p.ItemTemplateId & FILTER) == FILTER_OTORI) && IsValid(p, time));
        infos[Tab.Uchiwa]   = Array.FindAll(itemList.ForestItemList,    (p) => ((p.ItemTemplateId & FILTER) == FILTER_UCHIWA) && IsValid(p, time));
        infos[Tab.Ryouri]   = Array.FindAll(itemList.ForestItemList,    (p) => ((p.ItemTemplateId & FILTER) == FILTER_RYOURI) && IsValid(p, time));
        // Keihin is the complement of the other three groups, so every valid item lands in exactly
        // one tab.
        infos[Tab.Keihin]   = Array.FindAll(itemList.ForestItemList,    (p) => ((p.ItemTemplateId & FILTER) != FILTER_OTORI)
                                                                                    && ((p.ItemTemplateId & FILTER) != FILTER_UCHIWA)
                                                                                    && ((p.ItemTemplateId & FILTER) != FILTER_RYOURI) && IsValid(p, time));

        //-------------------------------------------------------

        Array.Sort(infos[Tab.Otori],        SortPointShopTemplate);
        // Three tabs sort by template view_priority and Keihin sorts by the item's own
        // ViewPriority; both sorts are ascending.
        Array.Sort(infos[Tab.Uchiwa],       SortPointShopTemplate);
        Array.Sort(infos[Tab.Ryouri],       SortPointShopTemplate);
        Array.Sort(infos[Tab.Keihin],       SortPointShopRo);

        // Reset so the ChangeTab equality guard cannot skip rebuilding the freshly filtered
        // arrays.
        currentTab = Tab.None;

        labelTotalMp.text = ForestData.Info.Point.ToString();

        // レベルを表示する
        labelMgLv.text = ForestData.Info.Level.ToString();

        // ページング設定
        pageSkip = MCUIManager.CreateChildWithComponent<ListItem_PageSkip>(this.gameObject, listItemPageSkipPrefab);
        // Each page change made through the page skip calls DidChangePage; the handler is detached
        // in OnDestroy.
        pageSkip.DidChangeEvent += DidChangePage;
    }

    //-----------------------------------------------
    /*! 
     * @brief 情報ショップテンプレートの並び順
     */
    int SortPointShopTemplate(RocForestItemInfo a, RocForestItemInfo b)
    {
        // Ascending by view_priority, with a missing template counted as 0. For a=3 and b=5 the
        // result is -2, so a comes first.
        return (a.Template == null ? 0 : a.Template.view_priority) - (b.Template == null ? 0 : b.Template.view_priority);
    }

    //-----------------------------------------------
    /*! 
     * @brief ポイントショップテンプレートの並び順
     */
    int SortPointShopRo(RocForestItemInfo a, RocForestItemInfo b)
    {
        // The difference is cast to int, so lower ViewPriority values come first.
        return (int)(a.ViewPriority - b.ViewPriority);
    }

    //-----------------------------------------------
    /*! 
     * @brief　交換可能な期間を判定する
     */
    bool IsValid(RocForestItemInfo ro, ulong time)
    {
        // Items whose ItemInfo carries a nonzero template ID pass without a date check; only the
        // rest are held to IsValidDate at the given time.
        if (ro.ItemInfo.ItemTemplateId != 0)
        {
            return true;
        }
        return ro.IsValidDate(time);
    }

    //-----------------------------------------------
    void OnDestroy()
    {
        // pageSkip is null if Init never ran, so the unsubscribe is guarded.
        if (pageSkip != null)
        {
            pageSkip.DidChangeEvent -= DidChangePage;
        }
    }

    //-----------------------------------------------
    // ページごとの処理
    //-----------------------------------------------
    void DidChangePage(ListItem_PageSkip pageSkip)
    {
        // DidChangePage assumes ChangeTab has set currentTab to a tab with a non-empty array.
        // Tab.None has no entry in infos. The page skip row is taken out first so the clear
        // keeps it.
        list.Items.Remove(pageSkip.GetComponent<UIListItem>());
        list.ClearItems(true);
        // Throws KeyNotFoundException if currentTab is None, since infos has no entry for it.
        RocForestItemInfo[] ros = infos[currentTab];

        // Badge changes are gathered across the page so the local data file is written at most
        // once per page change.
        bool isBadgeUpdate = false;

        int index = pageSkip.GetNowPageTopIndex();
        for (int i = index; i < index + pageSkip.GetNowPageItemLength(); i++)
        {
            AddItem(ros[i], currentTab);

            // A row is marked as seen only when the player's level reaches its LimitLevel; a
            // ShopItemId of 0 is never recorded.
            if (MIRORIA.ForestData.Info.Level >= ros[i].LimitLevel)
            {
                int shopId = ros[i].ShopItemId;
                if (shopId != 0 && MIRORIAApp.LocalData.ShopBadgeData.IsAlready(shopId) != true)
                {
                    MIRORIAApp.LocalData.ShopBadgeData.Already(shopId);
                    isBadgeUpdate = true;
                }
            }
        }

        if (isBadgeUpdate)
        {
            MIRORIAApp.LocalData.WriteToFile();
        }

        // ページ送りボタンをもっているので追加する
        pageSkip.AddListItem(list);

        // リストアイテムの設定が終わったら並べる
        list.Reposition(true, true);
    }


    //==============================================
    /*! 
     * @brief           タブを切り替える処理
     * @param tab       変更対象のタブ
     */
    public void ChangeTab(Tab tab)
    {
        // 同じページを表示しているなら無視する
        if (currentTab == tab)
        {
            return;
        }

        currentTab = tab;

        // The button of the chosen tab is disabled and the other three are enabled, so the active
        // tab cannot be pressed again.
        imgButtonOtori.isEnabled    = tab != Tab.Otori;
        imgButtonUchiwa.isEnabled   = tab != Tab.Uchiwa;
        imgButtonRyouri.isEnabled   = tab != Tab.Ryouri;
        imgButtonKeihin.isEnabled   = tab != Tab.Keihin;

        // 現在着用している情報をセットする
        SetNowEquip(tab);

        // Covers Tab.None as well as an empty tab. The page skip is taken out before clearing so
        // it is kept, but it is not re-added or re-initialised on this path.
        if (!infos.ContainsKey(tab) || infos[tab].Length <= 0)
        {
            list.Items.Remove(pageSkip.GetComponent<UIListItem>());
            list.ClearItems(true);
            goNoItem.SetActive(true);
            return;
        }

        goNoItem.SetActive(false);
        // Resets paging to the tab's item count with 10 rows per page and jumps to the first page,
        // whose rows DidChangePage then builds.
        pageSkip.Init(infos[tab].Length, 10);
        pageSkip.SetPageIndex(0);
        DidChangePage(pageSkip);
    }

    //==============================================
    /*! 
     * @brief       アイテムをリストに登録する
     * @param info  FPデータ
     * @param tab   タブ情報
     */
    void AddItem(RocForestItemInfo info, Tab tab)
    {
        // Creates one row from the prefab. Its set and buy actions are routed back to this
        // screen's OnSet and OnBuy.
        UIListItem obj              = list.CreateItem(listItemMgItemListPrefab);
        ListItemMpItemList listItem = obj.GetComponent<ListItemMpItemList>();

        listItem.Init(info, tab);
        listItem.OnSet  = OnSet;
        listItem.OnBuy  = OnBuy;
    }

    //-----------------------------------------------
    /*! 
     * @brief       現在装着している物を表示する
     * @param tab   現在のタブ
     */
    void SetNowEquip(Tab tab)
    {
        // Keihin and None always give 0 here, so for those tabs the equip area shows the
        // FOREST_003 text with both icons hidden.
        int itemId = GetCurrentUseItem(tab);

        // アイテムIDが設定されていないので表示を初期化する
        if (itemId == 0)
        {
            // スプライトを非表示にする
            spriteItemIcon.enabled      = false;
            spriteRarityIcon.enabled    = false;
            labelEquipName.Text         = Localization.Localize("FOREST_003");
            labelEquipData.Text         = Localization.Localize("FOREST_003");
            return;
        }

        // テンプレートを取得する
        Tm_item_info_list tmitem = MIRORIAApp.ItemTemplateManager.Get<Tm_item_info>().Get(itemId);
        // Formats the ID as eight lowercase hex digits: 0x004A0001 becomes "004a0001". The same
        // string builds the name and info localisation keys, the icon bundle key and the sprite
        // name.
        string strId = itemId.ToString("x8");

        // 文言を変更する
        labelEquipName.Text     = Localization.Localize("ITEM_NAME_" + strId);
        labelEquipData.Text     = Localization.Localize("ITEM_INFO_" + strId);

        // 入力を受け付けないようにする
        UICamera.allowInput = false;

        // インベントリにあるアイコン画像を取得にいく
        MIRORIAApp.IconAssetManager.Load(strId, (bundle, isError) =>
        {
            // 入力を受け付けるようにする
            UICamera.allowInput = true;

            // エラーが存在する場合スプライトを非表示にして終了する
            if (bundle == null || isError == true)
            {
                spriteItemIcon.enabled      = false;
                spriteRarityIcon.enabled    = false;
                return;
            }

            // スプライトを表示する
            spriteItemIcon.enabled      = true;
            spriteRarityIcon.enabled    = true;

            // 取得したアトラスで更新する
            spriteItemIcon.atlas = (bundle as GameObject).GetComponent<UIAtlas>();

            // スプライトに名前をセットする
            spriteItemIcon.spriteName = strId;

            // 取得するアイテムが存在しなかった場合はここで終わらせる
            if (tmitem == null)
            {
                return;
            }

            // The rarity sprite is enabled before this point, so when tmitem is null it stays
            // visible with its previous spriteName.
            spriteRarityIcon.spriteName = "ItemIcon_" + tmitem.rarity;
        });
    }

    //-----------------------------------------------
    int GetCurrentUseItem(Tab tab)
    {
        // The initial value is replaced in every case that reaches ForestData; Keihin and None
        // leave through the default branch.
        ForestData.ItemIdMask target = ForestData.ItemIdMask.Otori;

        switch (tab)
        {
            case Tab.Otori:     target = ForestData.ItemIdMask.Otori; break;
            case Tab.Uchiwa:    target = ForestData.ItemIdMask.Uchiwa; break;
            case Tab.Ryouri:    target = ForestData.ItemIdMask.Ryouri; break;
            // Returning 0 here lets SetNowEquip treat the tab as having nothing equipped.
            default:
                return 0;
        }

        return ForestData.GetCurrentUseItem(target);
    }

    //==============================================
    /*! 
     * @brief   戻るボタン処理
     */
    void OnClickReturn()
    {
        // 戻る処理
        if (OnBack != null)
        {
            OnBack();
        }
    }

    //-----------------------------------------------
    /*! 
     * @brief   こだわりリストページへ切り替える
     */
    void OnClickOtori()
    {
        ChangeTab(Tab.Otori);
    }

    //-----------------------------------------------
    /*! 
     * @brief   うちわリストページへ切り替える
     */
    void OnClickUchiwa()
    {
        ChangeTab(Tab.Uchiwa);
    }

    //-----------------------------------------------
    /*! 
     * @brief   りょうりリストページへ切り替える
     */
    void OnClickRyouri()
    {
        ChangeTab(Tab.Ryouri);
    }

    //-----------------------------------------------
    /*! 
     * @brief   けいひんリストへ切り替える
     */
    void OnClickKeihin()
    {
        ChangeTab(Tab.Keihin);
    }

    //-----------------------------------------------
    /*! 
     * @brief   購入済みアイテムとしてセットするリクエスト処理
     * @param   arg リストのアイテム情報を返す
     */
    void OnSet(ListItemMpItemList item)
    {
        // アイテムが存在しない場合は無視する
        ItemData itemInfo = ItemList.GetDataFromID(item.Ro.ItemTemplateId);
        // An item not found in the inventory sends no request. Input is switched on here because
        // every exit from OnSet leaves input enabled, the success path only once its dialog is
        // closed.
        if (itemInfo == null)
        {
            // 入力を受け付けるようにする
            UICamera.allowInput = true;
            return;
        }

        // 入力を受け付けないようにする
        UICamera.allowInput = false;

        // アイテム使用API
        ReqApiItemUse req = NetCommand.REQ_API_ITEM_USE.ToRequest() as ReqApiItemUse;

        // アイテムのインデックス番号を設定する
        req.item_index          = itemInfo.Index;

        // アイテムテンプレートIDをセットする
        req.item_template_id    = itemInfo.ID;

        // 使用する個数をセットする
        req.item_count          = 1;

        // One unit of the inventory item is used. Success needs both no error and a RocItemUse
        // entry in the result; anything else just restores input.
        req.Connect((response) =>
        {
            // エラーが存在した場合は処理を終了する
            if (response.IsError == true || !response.Result.ContainsKey(ServerClassCode.RocItemUse))
            {
                // 入力を受け付けるようにする
                UICamera.allowInput = true;
                return;
            }

            // インベントリ保有情報を書き換える
            ForestData.Set(response.Result[ServerClassCode.RocItemUse] as RocItemUse);

            // 現在着用しているアイテムを更新する
            SetNowEquip(currentTab);

            // 現在のショップ情報で更新させる
            ListItemMpItemList[] itemList = list.GetComponentsInChildren<ListItemMpItemList>();
            // Every row now in the list is refreshed, not only the one that was set, since
            // equipping one item can change the state shown on others.
            foreach (ListItemMpItemList targetItem in itemList)
            {
                // 取得済みアイテムを更新する
                targetItem.UpdateItem();
            }

            // Input stays disabled until this dialog is closed.
            DialogFactory.CreateOkLocalize(string.Empty, "FOREST_008", "DIALOG_BUTTON_002", () =>
            {
                // 入力を受け付けるようにする
                UICamera.allowInput = true;
            }, true);
        });
    }

    //-----------------------------------------------
    /*! 
     * @brief   アイテム購入処理
     * @param   arg リストのアイテム情報を返す
     */
    void OnBuy(ListItemMpItemList item)
    {
        // A row with no Ro returns before input is touched, so input stays as it was.
        if (item.Ro == null)
        {
            return;
        }

        // 入力を受け付けないようにする
        UICamera.allowInput = false;

        // ポイントが足りているかを調査する
        if (item.GetCurrentPoint() < item.GetPrice())
        {
            // The checks run in order: points, then expiry, then holding limit. Each failure shows
            // its own dialog and restores input only when that dialog is closed.
            DialogFactory.CreateOkLocalize(string.Empty, "FOREST_005", "DIALOG_BUTTON_002", () =>
            {
                // 入力を受け付けるようにする
                UICamera.allowInput = true;
            }, true);
            return;
        }

        // 期限切れだった場合
        if (item.IsValidDate(MCSystem.GetUnixServerTime()) == false)
        {
            DialogFactory.CreateOkLocalize(string.Empty, "FOREST_029", "DIALOG_BUTTON_002", () =>
            {
                // 入力を受け付けるようにする
                UICamera.allowInput = true;
            }, true);
            return;
        }

        // インベントリに登録されている情報を取得する
        ItemData data = ItemList.GetDataFromID(item.Ro.ItemTemplateId);

        // Both values stay 0 when the item is not in the inventory.
        int count      = 0;
        int countMax   = 0;

        // インベントリに存在した場合は保有数を取得する
        if (data != null)
        {
            count = data.Count;
        }

        // インベントリから最大保有数を取得する
        if (data != null)
        {
            countMax = data.CountMax;
        }

        // 最大保有数が取得できなかった場合テンプレートから情報を引っ張ってくる
        if (countMax == 0 && item.TmItemInfo != null)
        {
            // The template limit is used only when the inventory gives 0. If neither source gives
            // a limit, countMax stays 0 and any positive purchase count is refused.
            countMax = item.TmItemInfo.item_count_max;
        }

        // 最大個数を超えている場合は、購入止める
        if (count + item.Ro.ItemCount > countMax)
        {
            // Blocks a buy that would pass the limit. With count 98, ItemCount 5 and countMax 99,
            // 98 + 5 = 103 > 99, so it is refused; reaching exactly 99 is allowed.
            DialogFactory.CreateOkLocalize(string.Empty, "FOREST_028", "DIALOG_BUTTON_002", () =>
            {
                // 入力を受け付けるようにする
                UICamera.allowInput = true;
            }, true);
            return;
        }

        // 入力を受け付けるようにする
        UICamera.allowInput = true;

        // 購入前チェック
        DialogMpItemSaleCheck obj = MCUIManager.CreateChildWithComponent<DialogMpItemSaleCheck>(this.gameObject, this.dialogMpItemSaleCheckPrefab);
        obj.Init(item);
        // Expiry is checked again because server time may pass its end while the dialog is open.
        // Input is disabled only after that check and stays off until the purchase flow restores
        // it.
        obj.OnYes   = () =>
        {
            // ダイアログを破棄する
            Destroy(obj.gameObject);

            // 期限切れチェック
            if (!item.IsValidDate(MCSystem.GetUnixServerTime()))
            {
                DialogFactory.CreateOkLocalize(string.Empty, "FOREST_029", "DIALOG_BUTTON_002", () =>
                {
                    // 入力を受け付けるようにする
                    UICamera.allowInput = true;
                }, true);
                return;
            }

            // 入力を受け付けないようにする
            UICamera.allowInput = false;

            // Payment-type items go through the external bank transaction; every other shop type
            // uses the shop buy API.
            if (item.Ro.ShopType == ForestShopType.Payment)
            {
                ReqBuyPayment(item);
            }
            else
            {
                ReqBuy(item);
            }
        };
        // Cancelling only destroys the dialog; input was already enabled before it opened.
        obj.OnNo    = () =>
        {
            // ダイアログを破棄する
            Destroy(obj.gameObject);
        };
    }

    //-----------------------------------------------
    void ReqBuy(ListItemMpItemList item)
    {
        // アイテム情報の購入API
        ReqApiShopItemBuy req = NetCommand.REQ_API_SHOP_ITEM_BUY.ToRequest() as ReqApiShopItemBuy;

        // ショップアイテムＩＤをセットする
        req.shop_item_id = item.Ro.ShopItemId;

        // Success needs both no error and a RocShopBuy entry; otherwise input is restored and
        // nothing else changes.
        req.Connect((response) =>
        {
            // エラーが存在した場合は処理を終了する
            if (response.IsError == true || !response.Result.ContainsKey(ServerClassCode.RocShopBuy))
            {
                // 入力を受け付けるようにする
                UICamera.allowInput = true;
                return;
            }

            // The same buy result updates both the global ForestData and this row's Ro before the
            // rows and point label are refreshed.
            RocShopBuy buy = response.Result[ServerClassCode.RocShopBuy] as RocShopBuy;

            // インベントリ保有情報を書き換える
            ForestData.Set(buy);

            // 取得情報を更新する
            item.Ro.Set(buy);

            // 現在のショップ情報で更新させる
            ListItemMpItemList[] itemList = list.GetComponentsInChildren<ListItemMpItemList>();
            foreach (ListItemMpItemList targetItem in itemList)
            {
                // 取得済みアイテムを更新する
                targetItem.UpdateItem();
            }

            // 所持数の表示を更新する
            labelTotalMp.text = ForestData.Info.Point.ToString();

            // Input stays disabled here; DialogBought restores it when its dialog is answered.
            DialogBought(item);

        });
    }

    void ReqBuyPayment(ListItemMpItemList item)
    {
        // Without payment shop info no transaction is started and input is restored at once.
        if ( item.Ro.PaymentShopInfo == null )
        {
            // 入力を受け付けるようにする
            UICamera.allowInput = true;
            return;
        }

        // 課金チェック
        BridaFenWrapper.getInstance().callRestBankTransaction( item.Ro.PaymentShopInfo.ShopItemId, 
            (ro, error) =>
            {
                // 入力を受け付けるようにする
                if ( ro == null )
                {
                    // Success is decided only by whether ro is null.
                    UICamera.allowInput = true;
                    return;
                }

                // 取得情報を更新する
                item.Ro.Set(ro);

                // 現在のショップ情報で更新させる
                ListItemMpItemList[] itemList = list.GetComponentsInChildren<ListItemMpItemList>();
                foreach (ListItemMpItemList targetItem in itemList)
                {
                    // 取得済みアイテムを更新する
                    targetItem.UpdateItem();
                }
                
                // Unlike ReqBuy, this path does not call ForestData.Set or update labelTotalMp;
                // the balance refresh goes through bankManager after the dialog is created.
                DialogBought(item);

                // 残高を更新する
                bankManager.UpdateBalance();
            }, item.Ro.PaymentShopInfo );
    }

    //-----------------------------------------------
    // 購入処理を完了する
    //-----------------------------------------------
    void DialogBought(ListItemMpItemList item)
    {
        // 判定後の挙動を決める
        if (currentTab == Tab.Keihin)
        {
            // Keihin items have no equip slot in GetCurrentUseItem, so they get only a plain
            // confirmation, with no offer to equip.
            DialogFactory.CreateOkLocalize(string.Empty, "FOREST_006", "DIALOG_BUTTON_002", () =>
            {
                // 入力を受け付けるようにする
                UICamera.allowInput = true;
            }, true);
            return;
        }

        // OKボタンを押したときに処理する
        DialogFactory.Create2ButtonLocalize("FOREST_006", "FOREST_007", "DIALOG_BUTTON_000", () =>
        {
            // Choosing the first button equips the item through OnSet, which sends its own
            // item-use request and restores input when done.
            OnSet(item);
        }, "DIALOG_BUTTON_001", () =>
        {
            // 入力を受け付けるようにする
            UICamera.allowInput = true;
        }, true);
    }
}
