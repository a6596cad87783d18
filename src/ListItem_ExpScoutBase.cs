/*
 * A list row for a scout item. Init looks up the owned item data and the item template by id. It
 * then works out the bonus and the total success rate from the unit's rate and the item's use
 * type, and shows them. Subclasses can override UpdateDisplay, LoadIcon and UpdateButton. The use
 * button hands the row itself to OnUse.
 */
using ElbeRix;
using MIRORIA;
using MIRORIA.Net;
using System;
using UnityEngine;

public class ListItem_ExpScoutBase : MonoBehaviour {
    public UISysFontLabel labelItemDetail;
    public UISysFontLabel labelItemName;
    public UISysFontLabel labelItemNum;
    public UISysFontLabel labelItemSale;
    public UISysFontLabel labelRate;
    public UISprite spriteItemIcon;
    public UISprite spriteRarityIcon;
    public Action<ListItem_ExpScoutBase> OnUse;
    protected ItemData itemData;
    public int AddRate { get; protected set; }
    public int TotalRate { get; protected set; }
    public int ItemTemplateId { get; protected set; }
    public Tm_item_info_list ItemInfo { get; protected set; }

    #region public methods

    public virtual void Init ( int _itemTemplateId, int unitRate ) {
        this.ItemTemplateId = _itemTemplateId;
        this.itemData = ItemList.GetDataFromID( this.ItemTemplateId );
        // Array.Find yields the first template with this id, or null if none matches.
        this.ItemInfo = Array.Find<Tm_item_info_list>(
            MIRORIAApp.ItemTemplateManager.Get<Tm_item_info>().items,
            p => p.item_template_id == this.ItemTemplateId );

        // For use types other than 13 and 14, both rates stay 0 and the label shows "0".
        this.AddRate = 0;
        this.TotalRate = 0;

        if ( ItemInfo.item_use_type == 13 ) {   //アイテムが成功率を上昇させる場合
            this.AddRate = ItemInfo.item_value_0;
            // unitRate is on a scale ten times the shown percentage. Type 13 adds a flat bonus:
            // unitRate 450 with value 5 gives (450+50)/10 = 50, kept within 1 to 100.
            this.TotalRate = Mathf.Clamp( ( unitRate + ( AddRate * 10 ) ) / 10, 1, 100 );
        }
        else if ( ItemInfo.item_use_type == 14 ) {//ボスフラッグの様に成功率を変動させる場合
            // Type 14 scales the rate: unitRate 450 with value 200 gives 900/10 = 90, and AddRate
            // = 90 - 45 = 45. A value below 100 makes AddRate negative, e.g. value 50 gives 22 -
            // 45 = -23.
            this.TotalRate = Mathf.Clamp( ( unitRate * ItemInfo.item_value_0 / 100 ) / 10, 1, 100 );
            this.AddRate = TotalRate - ( unitRate / 10 );
        }

        labelRate.Text = TotalRate.ToString();

        UpdateDisplay();
    }

    #endregion

    #region private methods

    /// <summary>
    /// Init calls this last, so an override sees the rates and template already set.
    /// </summary>
    public virtual void UpdateDisplay () {
        labelItemName.Text = Localization.Localize( "ITEM_NAME_" + ItemTemplateId.ToString( "x8" ) );
        labelItemDetail.Text = Localization.Localize( "ITEM_INFO_" + ItemTemplateId.ToString( "x8" ) );

        // Templates with is_delete 0 show a localized text instead of a count. Others show the
        // owned count, or "0" when the player has none.
        labelItemNum.Text = ItemInfo.is_delete == 0 ? Localization.Localize( "PIONEER_SCOUT_011" ) : ( itemData == null ? "0" : itemData.Count.ToString() );
        if ( ItemInfo != null ) {
            LoadIcon();

            spriteRarityIcon.spriteName = "ItemIcon_" + ItemInfo.rarity;
        }
    }

    protected virtual void LoadIcon () {
        string strId = ItemTemplateId.ToString( "x8" );
        // The icon bundle and its sprite are both named by the template id in hex. Errors leave
        // the icon unchanged.
        MIRORIAApp.IconAssetManager.Load( strId, ( bundle, isError ) => {
            if ( isError || bundle == null ) {
                return;
            }

            spriteItemIcon.atlas = ( bundle as GameObject ).GetComponent<UIAtlas>();
            spriteItemIcon.spriteName = strId;
        } );
    }

    void OnClickUse () {
        if ( OnUse != null ) {
            OnUse( this );
        }
    }

    public virtual void UpdateButton () { }

    #endregion
}
