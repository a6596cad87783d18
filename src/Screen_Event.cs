/*
 * Shows an open or closed event as a two-tab list. Tab 0 holds a single ListItem_EventReward row,
 * and tab 1 holds daily tools plus that day's daily rewards. InitOpen or InitClose must run once;
 * each builds the tabs, wires the back button, fills the list and plays the event's start or
 * finish story the first time. UpdateList rebuilds the whole list from m_tabID and m_bonusDay, and
 * UpdateDisp then refreshes the daily tool buttons and the tab badge from the cached point list.
 * Claiming daily rewards sends a request and stamps the matching rows after the success dialog
 * closes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using MIRORIA;
using MIRORIA.Net;


public class Screen_Event : MCView
{
  public			GameObject	ListItemEventRewardPrefab;
  public			GameObject	ListItemDailyToolSetPrefab;
  public			GameObject	ListItemEventRewardListPrefab;
  public			GameObject	ListItemDailyTitleBarPrefab;
  public			GameObject	ListItemDailyConditionPrefab;
  public			GameObject	ListItemDailyRewardPrefab;
  public			GameObject	Tab;

  public			GameObject	TabAnchor;
  public			UIList		UIListRoot;

  /// <summary>
  /// Awake destroys the earlier instance's component before taking its place, so only the newest
  /// screen stays registered.
  /// </summary>
  public static		Screen_Event		SharedInstance;

  Tm_event_list_list	m_info			= null;
  ItemTab			m_tab			= null;
  /// <summary>
  /// The selected tab starts at 0, and the tab callback ignores a repeat of the current id, so the
  /// first fill calls UpdateList directly.
  /// </summary>
  int				m_tabID			= 0;
  /// <summary>
  /// The day shown on the daily tab, kept between 0 and the event's total day count by the prev and
  /// next handlers. InitOpen starts it at the record's Days, while InitClose leaves it at 0.
  /// </summary>
  int				m_bonusDay		= 0;

  //-------------------------------------------------
  // Init
  //-------------------------------------------------
  protected override void OnDestroy() {
    base.OnDestroy();
  }

  void Awake()
  {
    if( SharedInstance != null )
    {
      Destroy( SharedInstance );
    }
    SharedInstance	= this;
  }

  public void InitOpen( Tm_event_list_list info )
  {
    m_info			= info;
    m_bonusDay		= m_info.Days;

    InitInternalButton();
    InitInternalSysFontLabel();

    //-- Tab --//
    m_tab						= MCUIManager.CreateChild( TabAnchor, Tab ).gameObject.GetComponent<ItemTab>();
    m_tab.Init( ( id ) =>
    {
      if( m_tabID == id )
      {
        return;
      }
      m_tabID		= id;

      UpdateList();
    });

    m_tab.AddTab( 0, Localization.Localize( "報酬" ) );
    m_tab.AddTab( 1, Localization.Localize( "ﾃﾞｲﾘｰ石板" ) );

    m_tab.UpdateDisp( m_tabID );

    //-- ボタン --//
    Buttons[ "BackButton" ].target		= gameObject;
    Buttons[ "BackButton" ].functionName	= "DidTapCloseButton";

    //-- リスト --//
    UpdateList();

    // ストーリー再生チェック
    string	storyID	= string.Format( "Event{0}_Start", m_info.event_id.ToString( "x8" ) );
    if( !MIRORIAApp.LocalData.StoryPlayFlagData.IsOn( storyID ) )
    {
      // For an open event, the detail web page opens after the fade that follows the first story
      // playback.
      StoryController.Play( storyID , ( isError ) =>
      {
        AnimationFade.SharedInstance.In(()=>
        {
          Screen_WebView.Open( string.Format( MIRORIAApp.VersionManager.GetCdnServer() + "/site/webview/event_{0}_detail.php", m_info.event_id.ToString( "x8" ) ) );
        });
      }, false );
      // Saved right away, so the story plays only once per event id.
      MIRORIAApp.LocalData.StoryPlayFlagData.On( storyID );
      MIRORIAApp.LocalData.WriteToFile();
    }
    else
    {
      AnimationFade.SharedInstance.In();
    }
  }
  public void InitClose( Tm_event_list_list info )
  {
    m_info			= info;

    InitInternalButton();
    InitInternalSysFontLabel();

    //-- Tab --//
    m_tab						= MCUIManager.CreateChild( TabAnchor, Tab ).gameObject.GetComponent<ItemTab>();
    m_tab.Init( ( id ) =>
    {
      if( m_tabID == id )
      {
        return;
      }
      m_tabID		= id;

      UpdateList();
    });

    m_tab.AddTab( 0, Localization.Localize( "EVENT_TAB_000" ) );
    m_tab.AddTab( 1, Localization.Localize( "EVENT_TAB_001" ) );

    m_tab.UpdateDisp( m_tabID );

    //-- ボタン --//
    Buttons[ "BackButton" ].target		= gameObject;
    Buttons[ "BackButton" ].functionName	= "DidTapCloseButton";

    //-- リスト --//
    UpdateList();

    // ストーリー再生チェック
    string	storyID	= string.Format( "Event{0}_Finish", m_info.event_id.ToString( "x8" ) );
    if( !MIRORIAApp.LocalData.StoryPlayFlagData.IsOn( storyID ) )
    {
      StoryController.Play( storyID , ( isError ) =>
      {
        AnimationFade.SharedInstance.In();
      }, false );
      MIRORIAApp.LocalData.StoryPlayFlagData.On( storyID );
      MIRORIAApp.LocalData.WriteToFile();
    }
    else
    {
      AnimationFade.SharedInstance.In();
    }
  }

  void UpdateList()
  {
    // NONE means the period has ended: the list is left as it is, and the dialog's button leads to
    // My Page.
    if( m_info.State ==EventState.NONE )
    {
      DialogFactory.CreateOk(
        string.Empty,
        Localization.Localize( "EVENT_ERROR_PERIOD_END" ),
        Localization.Localize( "DIALOG_BUTTON_002" ),
        () =>
        {
          DidTapCloseButton();
        },
        true
      );
      return;
    }

    // Every tab or day change clears and rebuilds all rows.
    UIListRoot.ClearItems( true );

    if( m_tabID == 0 )
    {
      ListItem_EventReward		item		= UIListRoot.CreateItem( ListItemEventRewardPrefab ).gameObject.GetComponent<ListItem_EventReward>();
      item.Init( m_info );
    }
    else
    if( m_tabID == 1 )
    {
      // Daily rows get their component added at runtime. The tool set receives the day and the
      // three handlers for gain, prev and next.
      ListItem_EventDailyToolSet		item		= UIListRoot.CreateItem( ListItemDailyToolSetPrefab ).gameObject.AddComponent<ListItem_EventDailyToolSet>();
      item.Init( m_info.event_id, m_bonusDay, DidTapGainButton, DidTapPrevButton, DidTapNextButton );

      // A null result leaves only the tool set row for that day.
      Tm_event_bonus_daily_list_list[]	infos	= MIRORIAApp.ItemTemplateManager.Get<Tm_event_bonus_daily_list>().GetData( m_info.event_id, m_bonusDay );
      if( infos != null )
      {
        foreach( Tm_event_bonus_daily_list_list info in infos )
        {
          ListItem_EventDailyRewardList		item2		= UIListRoot.CreateItem( ListItemEventRewardListPrefab ).gameObject.AddComponent<ListItem_EventDailyRewardList>();
          item2.Init( info );
        }
      }
    }
    UIListRoot.Reposition();

    UpdateDisp();
  }

  void DidTapCloseButton()
  {
    SceneManager.SharedInstance.GoToScene( "Scene_MyPage" );
  }

  void DidTapGainButton()
  {
    if( m_info.State ==EventState.NONE )
    {
      DialogFactory.CreateOk(
        string.Empty,
        Localization.Localize( "EVENT_ERROR_PERIOD_END" ),
        Localization.Localize( "DIALOG_BUTTON_002" ),
        () =>
        {
          DidTapCloseButton();
        },
        true
      );
      return;
    }

    ReqApiEventBonusGain	req		= NetCommand.REQ_API_EVENT_BONUS_GAIN.ToRequest() as ReqApiEventBonusGain;
    // Type 2 here matches the Type filter used when stamping below.
    req.type							= 2;
    req.all_flag						= 1;
    req.event_id						= m_info.event_id;
    // On error, no dialog or refresh happens here. UpdateDisp runs as soon as the response
    // arrives, while the stamps wait until the dialog is closed.
    req.Connect( ( res ) =>
    {
      if( res.IsError )
      {
        return;
      }
      DialogFactory.CreateOk(
        string.Empty,
        Localization.Localize( "EVENT_BONUS_GAIN_SUCCESS" ),
        Localization.Localize( "DIALOG_BUTTON_002" ),
        () =>
        {
          // 取得した報酬のスタンプ処理
          foreach( KeyValuePair<ServerClassCode, IMsgPack> item in res.Result )
          {
            if( item.Key != ServerClassCode.RocEventBonusGain )
            {
              continue;
            }
            RocEventBonusGain	data	= item.Value as RocEventBonusGain;
            // Only type 2 entries for this event are stamped. Each is matched to a listed row by
            // bonus index, and entries with no listed row are skipped.
            foreach( RocEventBonusInfo info in data.EventBonusList )
            {
              if( info.Type != 2 )
              {
                continue;
              }
              if( info.EventId != m_info.event_id )
              {
                continue;
              }
              ListItem_EventDailyRewardList		item2	= GetListItemEventRewardList( info.EventBonusIndex );
              if( item2 != null )
              {
                item2.StampPlay();
              }
            }
          }
        },
        true
      );
      UpdateDisp();
    });
  }

  /// <summary>
  /// Returns the first daily reward row with this bonus index, or null when none is listed, as on
  /// tab 0.
  /// </summary>
  ListItem_EventDailyRewardList GetListItemEventRewardList( int index )
  {
    foreach( UIListItem cache in UIListRoot.Items )
    {
      ListItem_EventDailyRewardList		item	= cache.GetComponent<ListItem_EventDailyRewardList>();
      if( item == null )
      {
        continue;
      }
      if( item.Info.event_bonus_index != index )
      {
        continue;
      }
      return	item;
    }
    return	null;
  }

  void DidTapPrevButton()
  {
    if( !IsPrevDay() )
    {
      return;
    }
    // The day moves by one and the list is rebuilt, which also refreshes the prev and next buttons
    // through UpdateDisp.
    m_bonusDay--;
    UpdateList();
  }

  void DidTapNextButton()
  {
    if( !IsNextDay() )
    {
      return;
    }
    m_bonusDay++;
    UpdateList();
  }

  /// <summary>
  /// Only the tool set row is touched, so this changes nothing on tab 0. The tab 1 badge count
  /// updates only when the point list is cached.
  /// </summary>
  void UpdateDisp()
  {
    foreach( UIListItem cache in UIListRoot.Items )
    {
      ListItem_EventDailyToolSet	item	= cache.GetComponent<ListItem_EventDailyToolSet>();
      if( item == null )
      {
        continue;
      }
      item.GainButtonActive( IsBonusGain() );
      item.PrevButtonActive( IsPrevDay() );
      item.NextButtonActive( IsNextDay() );
    }
    RocEventPointList	list	= NetCache.SharedInstance.Get( ServerClassCode.RocEventPointList ) as RocEventPointList;
    if( list != null )
    {
      m_tab.UpdateNumber( 1, list.GetDailyBonusGainCount( m_info.event_id ) );
    }
  }

  bool IsBonusGain()
  {
    RocEventPointList	list	= NetCache.SharedInstance.Get( ServerClassCode.RocEventPointList ) as RocEventPointList;
    if( list == null )
    {
      return	false;
    }
    // A positive daily gain count enables the gain button, and no cached list disables it.
    return	( list.GetDailyBonusGainCount( m_info.event_id ) > 0 );
  }

  bool IsPrevDay()
  {
    return	( m_bonusDay > 0 );
  }

  bool IsNextDay()
  {
    // With a total day count of 7, next stays enabled up to day 6, so day 7 is the highest
    // reachable.
    return	( m_bonusDay < MIRORIAApp.ItemTemplateManager.Get<Tm_event_bonus_daily_list>().GetTotalDayCount( m_info.event_id ) );
  }
}
