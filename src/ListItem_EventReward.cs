/*
 * Fills one event row with the event banner, its open or closed state, earned points, the next
 * unclaimed cumulative reward and the pickup reward, then routes its four buttons to tap handlers.
 * Init must run once with the event record, and the handlers later read that stored record to
 * build web view addresses or to call into Scene_Event.SharedInstance. Point totals and claimed
 * rewards come from NetCache, so the row reflects whatever those cached server lists hold when
 * Init runs. Banner and icon images arrive later through asynchronous callbacks.
 */
using UnityEngine;

using MIRORIA.Net;


public class ListItem_EventReward : MCView
{
  public									GameObject				CloseRoot;
  public									GameObject				BadgeAnchor;
  public									UITexture					textureAnchor;
  /// <summary>
  /// Event record stored by Init and read later by the tap handlers below.
  /// </summary>
  Tm_event_list_list			m_info					= null;

  public void Init( Tm_event_list_list info )
  {
    m_info	= info;

    InitInternalSprite();
    InitInternalButton();
    InitInternalSysFontLabel();

    //-- イベントバナー --//
    string url = MIRORIAApp.VersionManager.GetCdnServer() + "/data/common/event_banner/" + m_info.GetBannerFileName;
    // A new DownloadTexture component is added on each call. The texture widget is enabled only
    // inside the download callback, so nothing shows until the texture arrives.
    DownloadTexture dt = gameObject.AddComponent<DownloadTexture>();
    dt.Download(
      url,
      (tex) =>
      {
		textureAnchor.mainTexture = tex;
		textureAnchor.enabled = true;
      }
    );

    // Only an OPEN event gets an active, enabled explore button with the closed overlay hidden;
    // every other state shows the overlay and hides and disables the button. UpdateColor receives
    // the new enabled flag so the button's tint matches it.
    if( m_info.State == EventState.OPEN )
    {
      CloseRoot.SetActive( false );
      Buttons[ "ExploreButton" ].GetComponent<UIButton>().isEnabled		= true;
      Buttons[ "ExploreButton" ].GetComponent<UIButton>().UpdateColor(	Buttons[ "ExploreButton" ].GetComponent<UIButton>().isEnabled, true );
      Buttons[ "ExploreButton" ].gameObject.SetActive( true );
    }
    else
    {
      CloseRoot.SetActive( true );
      Buttons[ "ExploreButton" ].GetComponent<UIButton>().isEnabled		= false;
      Buttons[ "ExploreButton" ].GetComponent<UIButton>().UpdateColor(	Buttons[ "ExploreButton" ].GetComponent<UIButton>().isEnabled, true );
      Buttons[ "ExploreButton" ].gameObject.SetActive( false );
    }

    //-- ストーリーボタン --//
    Buttons[ "StoryButton" ].gameObject.SetActive( (m_info.story_flag == 0) ? false : true );

    //-- 獲得PT --//
    RocEventPointList  list = NetCache.SharedInstance.Get( ServerClassCode.RocEventPointList ) as RocEventPointList;
    // With no cached point list, the total point label and the badge are left untouched.
    if( list != null )
    {
      SysFontLabels[ "PGM_TotalPoint" ].Text	= list.GetTotalEventPoint( m_info.event_id ).ToString();

      // A number badge is created only for a positive count, and its widget depth is raised by 10.
      int count	= list.GetTotalBonusGainCount( m_info.event_id );
      if( count > 0 )
      {
        BadgeNumber badgeNumber = BadgeManager.CreateBadge( BadgeAnchor, BadgeType.Number ) as BadgeNumber;
        badgeNumber.Number		= count;
        badgeNumber.AddWidgetDepth( 10 );
      }
    }

    //-- 次の報酬 --//
    bool						bShow	= false;
    // Walks the event's cumulative rewards in the order the template manager returns them and
    // stops at the first one not found in the cached bonus list under type 1. For rewards A, B and
    // C with only A claimed, titem ends on B and bShow is true. If every reward is claimed, the
    // loop finishes with titem on the last reward and bShow false, so that last reward is shown.
    Tm_event_bonus_total_list_list	titem	= null;
    foreach( Tm_event_bonus_total_list_list item in MIRORIAApp.ItemTemplateManager.Get<Tm_event_bonus_total_list>().GetDataFromEventID( m_info.event_id ) )
    {
      titem	= item;

      RocEventBonusList  blist = NetCache.SharedInstance.Get( ServerClassCode.RocEventBonusList ) as RocEventBonusList;
      // Without a cached bonus list no reward counts as claimed, so this first reward is shown
      // as next.
      if( blist == null )
      {
        bShow	= true;
        break;
      }
      if( blist.GetData( 1, item.event_id, item.event_bonus_index ) != null )
      {
        continue;
      }
      bShow	= true;
      break;
    }

    // ItemData supplies the display name, count text, and atlas and sprite names used by the
    // labels and icons below.
    MIRORIA.ItemData	item1	= new MIRORIA.ItemData( titem.item_template_id, titem.item_count, titem.name, titem.value00, titem.value01, titem.value02, titem.value03, titem.value04, titem.value05, titem.value06 );

    SysFontLabels[ "PGM_NextItemName" ].Text	= item1.Name;
    SysFontLabels[ "PGM_NextItemNum" ].Text		= item1.CountName;
    SysFontLabels[ "PGM_NextAPoint" ].Text		= titem.point.ToString();

    // The atlas loads asynchronously, so the row may already be gone when the callback runs.
    MIRORIAApp.IconAssetManager.Load(
      item1.AtlasName,
      ( bundle, isError ) =>
      {
        if( isError || bundle == null )
        {
          return;
        }
        // すでにシーンから削除されていたら
        if( this == null )
        {
          return;
        }
        UIAtlas  atlas	= (bundle as GameObject).GetComponent<UIAtlas>();

        Sprites[ "NextItemIcon" ].atlas			= atlas;
        Sprites[ "NextItemIcon" ].spriteName		= item1.SpriteName;
      }
    );
    Sprites[ "NextRarityIcon" ].spriteName		= item1.RaritySpriteName;

    // StampA marks the shown reward as already claimed, which happens only when the search found
    // no unclaimed reward.
    Sprites[ "StampA" ].gameObject.SetActive( !bShow );

    //-- ピックアップ報酬 --//
    Tm_event_bonus_total_list_list  titem2	= MIRORIAApp.ItemTemplateManager.Get<Tm_event_bonus_total_list>().GetDataFromPickupBonus( m_info.event_id );

    MIRORIA.ItemData	item2	= new MIRORIA.ItemData( titem2.item_template_id, titem2.item_count, titem2.name, titem2.value00, titem2.value01, titem2.value02, titem2.value03, titem2.value04, titem2.value05, titem2.value06 );

    SysFontLabels[ "PGM_PickupItemName" ].Text	= item2.Name;
    SysFontLabels[ "PGM_PickupItemNum" ].Text	= item2.CountName;
    SysFontLabels[ "PGM_PickupAPoint" ].Text	= titem2.point.ToString();

    MIRORIAApp.IconAssetManager.Load(
      item2.AtlasName,
      ( bundle, isError ) =>
      {
        if( isError || bundle == null )
        {
          return;
        }
        // すでにシーンから削除されていたら
        if( this == null )
        {
          return;
        }
        UIAtlas  atlas	= (bundle as GameObject).GetComponent<UIAtlas>();

        Sprites[ "PickupItemIcon" ].atlas			= atlas;
        Sprites[ "PickupItemIcon" ].spriteName		= item2.SpriteName;
      }
    );
    Sprites[ "PickupRarityIcon" ].spriteName	= item2.RaritySpriteName;

    // The pickup reward's stamp follows its own receipt state, not the search above.
    Sprites[ "StampB" ].gameObject.SetActive( titem2.IsReceipt() );

    //-- ボタン --//
    Buttons[ "PGM_IventBanner" ].target			= gameObject;
    Buttons[ "PGM_IventBanner" ].functionName	= "DidTapBanner";

    Buttons[ "ExploreButton" ].target			= gameObject;
    Buttons[ "ExploreButton" ].functionName		= "DidTapExploreButton";

    Buttons[ "StoryButton" ].target				= gameObject;
    Buttons[ "StoryButton" ].functionName		= "DidTapStoryButton";

    Buttons[ "DataButton" ].target				= gameObject;
    Buttons[ "DataButton" ].functionName		= "DidTapRewardListButton";
  }

  //-- タップ時処理 --//
  void DidTapBanner()
  {
    // The event id is formatted as eight lowercase hex digits before it goes into the page
    // address; for example, 26 becomes 0000001a.
    Screen_WebView.Open( string.Format( MIRORIAApp.VersionManager.GetCdnServer() + "/site/webview/event_{0}_detail.php", m_info.event_id.ToString( "x8" ) ) );
  }

  void DidTapExploreButton()
  {
    // Scene_Event checks its own stored event state again and shows a period-end dialog instead of
    // the map when that event is not OPEN.
    Scene_Event.SharedInstance.UpdateScreenMapSelect( m_info.event_id );
  }

  void DidTapStoryButton()
  {
    Screen_WebView.Open( string.Format( MIRORIAApp.VersionManager.GetCdnServer() + "/site/webview/event_{0}_synopsis.php", m_info.event_id.ToString( "x8" ) ) );
  }

  void DidTapRewardListButton()
  {
    // Scene_Event refuses this only when its stored event state is NONE.
    Scene_Event.SharedInstance.UpdateScreenEventRewardList();
  }
}
