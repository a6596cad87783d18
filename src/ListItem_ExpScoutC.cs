/*
 * Shop version of the scout item row. Init takes a shop entry, runs the base setup with the
 * entry's first item template id, then shows either the buy or the use button. The display uses
 * the shop title, message and price. It shows the new icon while server time is before the entry's
 * new-end time. Buy sends the shop item id to OnBuy.
 */
using MIRORIA.Net;
using MIRORIA;
using ElbeRix.Unity;
using System;
using UnityEngine;

public class ListItem_ExpScoutC : ListItem_ExpScoutBase {
    private const string NET_TAG = "ShopIcon";
    public GameObject goUseButton;
    public GameObject goBuyButton;
    public GameObject goNewIcon;
    public Action<int> OnBuy;

    RocPaymentShopInfo shopInfo;

    #region public methods

    public void Init ( RocPaymentShopInfo _shopInfo, int unitRate ) {
        shopInfo = _shopInfo;
        // base.Init calls the overridden UpdateDisplay, which reads shopInfo, so shopInfo must be
        // assigned before this call.
        base.Init( shopInfo.GetItemTemplateId00, unitRate );

        UpdateButton();
    }

    #endregion

    #region private methods

    public override void UpdateDisplay () {
        labelItemName.Text = shopInfo.Title;
        labelItemDetail.Text = shopInfo.Message;
        labelItemNum.Text = itemData == null ? "0" : itemData.Count.ToString();
        labelItemSale.Text = shopInfo.NowPrice.ToString();
        // The new icon is on only while server time is before NewEndDate.
        goNewIcon.SetActive( MCSystem.GetUnixServerTime() < ( ulong )shopInfo.NewEndDate );

        if ( ItemInfo != null ) {
            LoadIcon();
            spriteRarityIcon.spriteName = "ItemIcon_" + ItemInfo.rarity;
        }
    }

    void OnClickBuy () {
        if ( OnBuy != null ) {
            OnBuy( shopInfo.ShopItemId );
        }
    }

    public override void UpdateButton () {
        // Buy is shown when the player owns none of the item, and use is shown otherwise.
        if ( itemData == null || itemData.Count == 0 ) {
            goUseButton.SetActive( false );
            goBuyButton.SetActive( true );
        }
        else {
            goUseButton.SetActive( true );
            goBuyButton.SetActive( false );
        }
    }

    #endregion
}
