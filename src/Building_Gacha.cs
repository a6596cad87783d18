/*
 * Runs the gacha building. Clicking it opens the unit shop after a successful scene request. At
 * Init it chooses one badge from the cached list of valid gachas. An exclamation badge is used
 * when any listed shop item is unmarked in the gacha badge data. Otherwise a number badge shows
 * how many draws the owned tickets allow, counted per ticket id and then summed. SetBadgeActive
 * then hides either badge while the saved forest badge state is On.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MIRORIA.Net;
using MIRORIA;

public class Building_Gacha : BuildingBase
{
    private bool bBadge = false;
    private BadgeBase badge;


    /// <summary> 建物種類 </summary>
    public override BuildingKind Kind
    {
        get { return BuildingKind.Gacha; }
    }
    
    public override bool IsBadge
    {
        get { return bBadge; }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void Init()
    {
        base.Init();
        SetBadge(); // Updateではなく初回のみ バッジがガンガン更新されたらコストがかかる
    }

    public override bool OnClick()
    {
        if(base.OnClick()) return false;
        
        // Input stays off while the request runs and is turned back on only if the request fails.
        UICamera.allowInput = false;
        Scene_UnitShop.SceneRequest( (bool bSuccess) =>
        {
            if(!bSuccess) { UICamera.allowInput = true; return; }
            SceneManager.SharedInstance.GoToScene("Scene_UnitShop", null);
        });
        
        return true;
    }

    public override void SetBadgeActive()
    {
        if (badge == null) return;

        bBadge = (MIRORIAApp.LocalData.ForestData.MypageBadgeState != ForestSaveData.BadgeState.On);
        badge.gameObject.SetActive(bBadge);
    }

    /// <summary>
    /// バッジを追加
    /// </summary>
    private void SetBadge()
    {
        // Read only from the network cache; no request is made here.
        RocGachaUnitList gachaList = NetCache.SharedInstance.Get(ServerClassCode.RocGachaUnitList) as RocGachaUnitList;

        bBadge = false;

        // ガチャボックスはチュートリアル後に解放
        if(!PlayerData.IsUnlockDockBadge) return;

        // 引けるガチャがないとき
        if(gachaList == null) return;

        List<RocTicketShopInfo> list = gachaList.GetValidGachaList();

        // バッジの数
        Transform anchorBadge = transform.Find("Anchor_Badge");

        // Anchor_Badge is looked up as a direct child. When it is absent, the badge attaches to
        // the building.
        if(anchorBadge == null)
        {
            anchorBadge = this.transform;
        }

        // new!を表示する
        bBadge = IsNewGacha(list);
        if (bBadge)
        {
            badge = CreateBadge(anchorBadge.gameObject, BadgeType.Exclamation);
            // 状態に合わせてバッジを表示/非表示
            SetBadgeActive();
        }
        else
        {
            // ガチャできる数を表示する
            int badgeCount = GetGachaCount(list);
            if (badgeCount > 0)
            {
                bBadge = true;
                // The cast relies on the Number badge type producing a BadgeNumber.
                BadgeNumber numberBadge = CreateBadge(anchorBadge.gameObject, BadgeType.Number) as BadgeNumber;
                numberBadge.Number = badgeCount;
                badge = numberBadge;
                SetBadgeActive();
            }
        }
    }

    /// <summary>
    /// 新しいガチャがあるかどうか
    /// </summary>
    private bool IsNewGacha(List<RocTicketShopInfo> list)
    {
        BadgeData badge = MIRORIAApp.LocalData.GachaBadgeData;
        foreach (RocTicketShopInfo rocTicketShopInfo in list)
        {
            // Returns at the first unmarked item; an empty list gives false.
            if (!badge.IsAlready(rocTicketShopInfo.ShopItemId))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// バッジに表示するガチャ回数を取得
    /// している分のチケットを一つのガチャに集約して計算する
    /// </summary>
    private int GetGachaCount(List<RocTicketShopInfo> list)
    {
        // idをキーにして引けるだけ引く対象の値を格納する
        Dictionary<int, int> countData = new Dictionary<int, int>();

        // For each entry, the tickets held first pay for the remaining first-time draws, then for
        // regular draws. Example: 25 tickets, FirstCount 3, BuyCount 1 and FirstTicketCount 5 give
        // 2 first draws using 10 tickets. The remaining 15 tickets at TicketCount 10 add 1 more,
        // for 3 in total.
        foreach (RocTicketShopInfo info in list) {
            // 閲覧中ガチャの有効枚数
            int ticketNum = 0;
            // 持ってるチケット
            TicketData ticketData = TicketList.GetDataFromID(info.TicketId);
            if (ticketData != null) {
                ticketNum = ticketData.Count;
            }

            // バッジに表示する引ける数
            int badgeCount = 0;

            int firstGetCount = info.FirstCount - info.BuyCount;
            if (firstGetCount > 0) {
                // A FirstTicketCount of 0 makes every remaining first-time draw free, so no
                // tickets are taken.
                if(info.FirstTicketCount == 0)
                {
                    badgeCount += firstGetCount;
                }
                else
                {
                    // Integer division caps the first draws at what the tickets can pay for, and
                    // at the number of first-time draws left.
                    int iFirstTem = Mathf.Min(ticketNum / info.FirstTicketCount, firstGetCount);
                    badgeCount += iFirstTem;
                    ticketNum -= info.FirstTicketCount * iFirstTem;
                }
            }

            // When TicketCount is 0, nothing is added, which also avoids a division by zero.
            if(info.TicketCount > 0) 
            {
             // チケットが1枚以上必要なとき
                badgeCount += (ticketNum / info.TicketCount);
            }
            
            // バッジに表示するガチャ回数はMAX値をバッジに表示する
            if (!countData.ContainsKey(info.TicketId) || countData[info.TicketId] < badgeCount) {
                // Gachas with the same ticket id spend the same tickets, so only the highest count
                // per id is kept rather than adding them. For example, counts 3 and 2 on one id
                // give 3.
                countData[info.TicketId] = badgeCount;
            }
        }

        // バッジの合計を返す
        return countData.Select(p => p.Value).Sum();
    }
}
