/*
 * Drives the event scene. It holds one event record in a static field, picks which screen to show
 * from the event state, and keeps one current screen object by swapping through UpdateScreen. Init
 * must store the record before the scene activates, since OnActiveScene and every screen method
 * read it. Rows and screens reach back through SharedInstance, set in Awake, to switch screens.
 * Choosing a map runs a coroutine that fetches any missing map data from the server and only then
 * moves to the map scene.
 */
using UnityEngine;
using System;
using System.Collections;

using MIRORIA;
using MIRORIA.Net;


public class Scene_Event : IScene
{
  public			GameObject		ScreenEventReady;
  public			GameObject		ScreenEventMain;
  public			GameObject		ScreenMapSelect;
  public			GameObject		ScreenEventRewardList;

  /// <summary>
  /// Set in Awake; the instance that woke last is the one referenced.
  /// </summary>
  public static		Scene_Event		SharedInstance;
  /// <summary>
  /// Static, so it holds the record between the Init call and OnActiveScene.
  /// </summary>
  static			Tm_event_list_list	EventInfo	= null;

  /// <summary>
  /// The screen currently shown. UpdateScreen destroys it when a new one replaces it.
  /// </summary>
  GameObject	m_screen	= null;
  /// <summary>
  /// True when the event has no cumulative rewards; the top screens are then bypassed in favour of
  /// map select.
  /// </summary>
  bool			bTopSkip	= false;

  //-------------------------------------------------
  // Init
  //-------------------------------------------------
  void Awake()
  {
    SharedInstance	= this;
  }

  /// <summary>
  /// Fetches the event list and reports only success or failure to didEnd; the response body is not
  /// read here.
  /// </summary>
  public static void SceneRequest( Action<bool> didEnd )
  {
    ReqApiEventGetList		req	= NetCommand.REQ_API_EVENT_GET_LIST.ToRequest() as ReqApiEventGetList;
    req.Connect( ( res ) =>
    {
      if( res.IsError )
      {
        didEnd( false );
        return;
      }
      didEnd( true );
      return;
    });
  }

  public static void Init( Tm_event_list_list info )
  {
    EventInfo	= info;
  }

  public override void OnActiveScene( Hashtable option, Action didFinished )
  {
    Tm_event_bonus_total_list_list[] list	= MIRORIAApp.ItemTemplateManager.Get<Tm_event_bonus_total_list>().GetDataFromEventID( EventInfo.event_id );

    // An empty reward array gives true, so UpdateScreenTop jumps straight to map select.
    bTopSkip	= ( list.Length <= 0 );

    if( didFinished != null )
    {
      didFinished();
    }
    // The map list option is honoured only for an OPEN event. Otherwise the top screen decides
    // what to show, which may be a period-end dialog.
    if( option != null && option.ContainsKey( OptionKey_SelectEventMapList ) && EventInfo.State == EventState.OPEN )
    {
      UpdateScreenMapSelect( EventInfo.event_id );
    }
    else
    {
      UpdateScreenTop();
    }
    UICamera.allowInput		= true;

    BGMPlayer.Play( BGMPlayer.Name.Title, true );
  }

  //-------------------------------------------------
  // UIEvent
  //-------------------------------------------------
  public void UpdateScreenTop()
  {
    // リストアイテムしかない場合
    if( bTopSkip )
    {
      UpdateScreenMapSelect( EventInfo.event_id );
      return;
    }

    // NONE and any unknown state both end on My Page; for NONE this happens only after the dialog
    // is dismissed.
    if( EventInfo.State ==EventState.NONE )
    {
      DialogFactory.CreateOk(
        string.Empty,
        Localization.Localize( "EVENT_ERROR_PERIOD_END" ),
        Localization.Localize( "DIALOG_BUTTON_002" ),
        () =>
        {
          SceneManager.SharedInstance.GoToScene( "Scene_MyPage" );
        },
        true
      );
    }
    else
	if( EventInfo.State == EventState.OPEN )
    {
      UpdateScreenEventOpen();
    }
    else
	if( EventInfo.State == EventState.CLOSE )
    {
      UpdateScreenEventClose();
    }
    else
	if( EventInfo.State == EventState.READY )
    {
      UpdateScreenEventReady();
    }
    else
    {
      SceneManager.SharedInstance.GoToScene( "Scene_MyPage" );
    }
  }

  public void UpdateScreenEventOpen()
  {
    GameObject			obj		= MCUIManager.CreateChild( gameObject, ScreenEventMain );
    Screen_Event		screen	= obj.GetComponent<Screen_Event>();
    screen.InitOpen( EventInfo );

    UpdateScreen( obj );
  }

  public void UpdateScreenEventClose()
  {
    GameObject			obj		= MCUIManager.CreateChild( gameObject, ScreenEventMain );
    Screen_Event		screen	= obj.GetComponent<Screen_Event>();
    screen.InitClose( EventInfo );

    UpdateScreen( obj );
  }

  public void UpdateScreenEventReady()
  {
    GameObject			obj		= MCUIManager.CreateChild( gameObject, ScreenEventReady );
    Screen_EventReady	screen	= obj.GetComponent<Screen_EventReady>();
    screen.Init( EventInfo );

    UpdateScreen( obj );
  }

  public void UpdateScreenMapSelect( int eventID )
  {
    // Map select refuses any state other than OPEN, so a tap after the event ends leads back to My
    // Page.
    if( EventInfo.State != EventState.OPEN )
    {
      DialogFactory.CreateOk(
        string.Empty,
        Localization.Localize( "EVENT_ERROR_PERIOD_END" ),
        Localization.Localize( "DIALOG_BUTTON_002" ),
        () =>
        {
          SceneManager.SharedInstance.GoToScene( "Scene_MyPage" );
        },
        true
      );
      return;
    }

    GameObject				obj		= MCUIManager.CreateChild( gameObject, ScreenMapSelect );
    MapDetailSelectViewController	screen	= obj.GetComponent<MapDetailSelectViewController>();
    screen.Init();

    screen.OnSelect		= ( mapID ) =>
    {
      // Input stays off until _OnSelectMap either fails or leaves the scene.
      UICamera.allowInput		= false;

      StartCoroutine( _OnSelectMap( mapID ) );
    };

    screen.OnReturn		= () =>
    {
      // With bTopSkip set, UpdateScreenTop would just reopen map select, so returning goes to My
      // Page instead.
      if( bTopSkip )
      {
        SceneManager.SharedInstance.GoToScene( "Scene_MyPage" );
      }
      else
      {
        UpdateScreenTop();
      }
    };

    screen.SetFromEventId( eventID );

    // ストーリー再生チェック
    string	storyID	= string.Format( "Event{0}_Start", eventID.ToString( "x8" ) );
    if( !MIRORIAApp.LocalData.StoryPlayFlagData.IsOn( storyID ) )
    {
      StoryController.Play( storyID , ( isError ) =>
      {
        AnimationFade.SharedInstance.In();
      }, false );
      // The flag is set and saved right after playback starts, not in the callback, so the story
      // is not replayed even when playback reports an error.
      MIRORIAApp.LocalData.StoryPlayFlagData.On( storyID );
      MIRORIAApp.LocalData.WriteToFile();
    }
    else
    {
      AnimationFade.SharedInstance.In();
    }

    UpdateScreen( obj );
  }

  public void UpdateScreenEventRewardList()
  {
    if( EventInfo.State ==EventState.NONE )
    {
      DialogFactory.CreateOk(
        string.Empty,
        Localization.Localize( "EVENT_ERROR_PERIOD_END" ),
        Localization.Localize( "DIALOG_BUTTON_002" ),
        () =>
        {
          SceneManager.SharedInstance.GoToScene( "Scene_MyPage" );
        },
        true
      );
      return;
    }

    GameObject				obj		= MCUIManager.CreateChild( gameObject, ScreenEventRewardList );
    Screen_EventRewardList	screen	= obj.GetComponent<Screen_EventRewardList>();
    screen.Init( EventInfo );

    UpdateScreen( obj );
  }

  /// <summary>
  /// Reads the bool that ReqMapInfo yields last: after the nested coroutine finishes, co.Current
  /// still holds that value. False restores input and stays on map select.
  /// </summary>
  IEnumerator _OnSelectMap( int map_id, bool bSelectTeam = true )
  {
    // req情報取得チェック
    IEnumerator		co	= ReqMapInfo( map_id );
    yield return StartCoroutine( co );

    if( !(bool)( co.Current ) )
    {
      UICamera.allowInput		= true;
      yield break;
    }

    MapInfo		map						= MapList.Get( map_id );

    // オプションを作成
    Hashtable		opt					= new Hashtable();
    opt[ IScene.OptionKey_MapId ]		= map_id;

    GoToScene( "Scene_PioneerMap", opt, true );
  }

  /// <summary>
  /// Fetches only what is missing, in order: the map list, then the map's total info, then its
  /// landmarks. Each request is polled once per frame until it stops connecting. Every failure
  /// yields false and then stops, so false is the final value the caller reads; success ends with
  /// true.
  /// </summary>
  IEnumerator ReqMapInfo( int map_id )
  {
    MapInfo		map		= MapList.Get( map_id );
    if( map == null )
    {
      ReqApiPioneerMapGetList		req		= NetCommand.REQ_API_PIONEER_MAP_GET_LIST.ToRequest() as ReqApiPioneerMapGetList;
      req.Connect();
      while( req.IsConnecting )
      {
        yield return null;
      }
      if( req.Response.IsError )
      {
        yield return false;
        yield break;
      }
    }

    // map may still be null if the server list has no such id, which counts as a failure.
    map		= MapList.Get( map_id );
    if( map == null )
    {
      yield return false;
      yield break;
    }
    if( map.TotalInfo == null )
    {
      ReqApiPioneerMapTotalGetList		req		= NetCommand.REQ_API_PIONEER_MAP_TOTAL_GET_LIST.ToRequest() as ReqApiPioneerMapTotalGetList;
      req.map_template_id	= map_id;
      req.Connect();
      while( req.IsConnecting )
      {
        yield return null;
      }
      if( req.Response.IsError )
      {
        yield return false;
        yield break;
      }
    }

    if( map.Landmarks == null )
    {
      ReqApiPioneerLandmarksGetList		req		= NetCommand.REQ_API_PIONEER_LANDMARKS_GET_LIST.ToRequest() as ReqApiPioneerLandmarksGetList;
      req.map_template_id	= map_id;
      req.Connect();
      while( req.IsConnecting )
      {
        yield return null;
      }
      if( req.Response.IsError )
      {
        yield return false;
        yield break;
      }
    }

    yield return true;
  }

  //----------

  public void UpdateScreen( GameObject obj )
  {
    // Callers create and initialise the new screen before passing it here, so the old screen is
    // destroyed only after its replacement exists.
    if( m_screen != null )
    {
      Destroy( m_screen );
    }
    m_screen	= obj;
  }
}
