/*
 * Confirmation dialog for scouting a unit with a chosen item. Init writes localized texts, the
 * unit name, the item name and the total rate into named system-font labels. It also sets the
 * rarity background sprites and starts loading the unit and item icon atlases in the background.
 * The two buttons call the OnYes or OnNo callback the caller assigns, and do nothing if it is
 * unset.
 */
using ElbeRix;
using System;
using MIRORIA.Net;
using MIRORIA;
using UnityEngine;

public class Dialog_ExpScout : MCView {
    public System.Action OnYes;
    public System.Action OnNo;
    public UISprite spriteUnitIcon;
    public UISprite spriteUnitRarityIcon;
    public UISprite spriteItemIcon;
    public UISprite spriteItemRarityIcon;
    RocPioneerGachaInfo info;
    int itemTemplateId;



    #region public methods

    public void Init ( RocPioneerGachaInfo _info, int _itemTemplateId, Tm_item_info_list itemInfo, int totalRate, int addRate ) {
        this.info = _info;
        this.itemTemplateId = _itemTemplateId;
        InitInternalSysFontLabel();
        SetSysFontText( "PGM_Title", Localization.Localize( "PIONEER_SCOUT_004" ) );
        SetSysFontText( "PGM_UnitName", info.UnitName );
        SetSysFontText( "Label", Localization.Localize( "PIONEER_SCOUT_005" ) );
        // Item names are localized by a key built from the template id as 8-digit lowercase hex,
        // e.g. id 255 gives "ITEM_NAME_000000ff".
        SetSysFontText( "PGM_ItemName", Localization.Localize( "ITEM_NAME_" + itemTemplateId.ToString( "x8" ) ) );
        SetSysFontText( "PGM_TotalRate", totalRate.ToString() );
        SetSysFontText( "PGM_Txt", Localization.Localize( "PIONEER_SCOUT_007" ) );
        SetSysFontText( "PGM_Button1", Localization.Localize( "DIALOG_BUTTON_000" ) );
        SetSysFontText( "PGM_Button2", Localization.Localize( "DIALOG_BUTTON_001" ) );
        // This indexes SysFontLabels directly rather than through SetSysFontText, so the prefab
        // must have a PGM_ItemRate label. Hiding it leaves only the total rate visible.
        SysFontLabels["PGM_ItemRate"].enabled = false;

        // Rarity is padded to three digits, e.g. rarity 5 gives "charaBG005".
        spriteUnitRarityIcon.spriteName = "charaBG" + info.Rarity.ToString( "D3" );
        spriteItemRarityIcon.spriteName = "ItemIcon_" + itemInfo.rarity;

        // The unit bundle is named by its looks id in hex, and its sprite is always "avt". The
        // item bundle and its sprite both use the item id in hex.
        LoadIcon( MIRORIAApp.UnitAssetManager, spriteUnitIcon, info.UnitLooksId.ToString( "x8" ), "avt" );
        LoadIcon( MIRORIAApp.IconAssetManager, spriteItemIcon, itemTemplateId.ToString( "x8" ), itemTemplateId.ToString( "x8" ) );
    }

    #endregion

    #region private methods

    /// <summary>
    /// The load runs in the background. On success the callback takes the bundle's UIAtlas and
    /// assigns it and the sprite name. On an error or a null bundle, the sprite keeps its current
    /// look.
    /// </summary>
    void LoadIcon ( AssetBundleManager manager, UISprite sprite, string strName, string spriteName ) {
        manager.Load( strName, ( bundle, isError ) => {
            if ( bundle == null || isError ) {
                return;
            }
            if ( !this || !sprite ) {   //取得してる最中に表示先が解放されていることがある
                return;
            }

            var atlas = ( bundle as GameObject ).GetComponent<UIAtlas>();
            sprite.atlas = atlas;
            sprite.spriteName = spriteName;

        } );
    }

    /// <summary>
    /// Names missing from SysFontLabels are ignored, so a prefab without one of these labels just
    /// skips that text.
    /// </summary>
    void SetSysFontText ( string name, string text ) {
        if ( !SysFontLabels.ContainsKey( name ) ) {
            return;
        }

        SysFontLabels[name].Text = text;
    }

    void OnClickButton1 () {
        if ( OnYes != null ) {
            OnYes();
        }
    }

    void OnClickButton2 () {
        if ( OnNo != null ) {
            OnNo();
        }
    }

    #endregion
}
