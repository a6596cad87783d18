/*
 * Builds an in-game debug menu as a tree of text buttons that lets a tester switch servers, clear
 * downloaded assets, reset the player identity, drive the platform SDK wrapper and flip several
 * game debug flags. DebugMenu is a single-instance component: Start hands the shared list UI and
 * item prefab to Menu, then shows a one-entry root. Each submenu is built lazily when its entry is
 * clicked, because Menu clears the clicked node's children and calls its builder, which adds
 * entries and then calls MakeList. Actions that change servers, assets or the player id finish by
 * loading Scene_Reboot.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using ElbeRixInternal;
using ElbeRix;
using ElbeRix.Unity;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// Only one instance lives at a time, held in _instance. The dialogs and panels it opens are
/// created as children of its GameObject and cached in fields, so a repeated menu press does not
/// create a second copy.
/// </summary>
public class DebugMenu : MonoBehaviour
{
    ////////////////////////////////////////////////////////////////////////////

    #region 変数
    // シングルトン
    private static DebugMenu _instance;
    // アイテムUI
    public GameObject   itemPrefab;
    // リストUI
    public UIList       listGo;
    // ログ画面作る
    public GameObject   debugLogPrefab;
    /// <summary>
    /// Created on the first Log press and shown or hidden on later presses.
    /// </summary>
    private DebugLog    debugLog;
    // ルート見ビュー
    public GameObject   routeViewDialogPrefab;
    /// <summary>
    /// Cleared by the dialog's own OK and Cancel handlers, so the next RouteView press can create a
    /// fresh dialog.
    /// </summary>
    private RouteViewMenuDialog routeViewDialog;
    // マイページキャラ
    public GameObject   debugMypageCharaPrefab;
    /// <summary>
    /// Cleared through the panel's DestroyDelegate when the panel is destroyed.
    /// </summary>
    DebugMypageChara    debugMypageChara;
    // IP編集ダイアログ
    public GameObject   debugEditIpDialogPrefab;
    /// <summary>
    /// Cleared by the dialog's OK and Cancel handlers. While it is set, Edit Current IP does not
    /// open another dialog.
    /// </summary>
    EditIPDialog        editIPDialog;
    #endregion

    /// <summary>
    /// Returns false when no instance exists. Otherwise it reports whether the menu's GameObject is
    /// active.
    /// </summary>
    public static bool IsDisplay
    {
        get{
            if( _instance == null ) return false;
            return _instance.gameObject.activeSelf;
        }
    }

    // 表示切り替え
    public static void ToggleDisplay()
    {
        if( _instance == null ) return;
        // Does nothing when no instance exists. Deactivating the GameObject hides the menu and its
        // child dialogs. The instance stays registered, so a later call can show the menu again.
        _instance.gameObject.SetActive( _instance.gameObject.activeSelf == false );
    }

    ////////////////////////////////////////////////////////////////////////////

    void Awake()
    {
        // A second DebugMenu, for example one from a reloaded scene, destroys its own GameObject.
        // The first instance is kept.
        if( _instance != null ){
            Destroy( this.gameObject );
            return;
        }
        _instance = this;
    }

    
    // 終了通知
    void OnDestroy()
    {
        // Only the registered instance clears the static field, so destroying a rejected duplicate
        // leaves the live menu in place.
        if( _instance == this ) _instance = null;
    }

    
    // 処理開始
    void Start()
    {
        // The static fields must be set before any MakeList call. MakeList silently draws nothing
        // while either one is null.
        Menu.itemPrefab = itemPrefab;
        Menu.list       = listGo;
        
        // The root node has no parent and holds only the "Debug Menu >" entry. Clicking that entry
        // runs MakeMenu_Root on the child node.
        Menu rootMenu = new Menu();
        rootMenu.AddMenu( "Debug Menu >", MakeMenu_Root );
        rootMenu.MakeList();
    }

    // ルートメニュー
    void MakeMenu_Root( Menu menu )
    {
        // サーバー設定
        menu.AddMenu( "Change Server >", MakeMenu_ChangeServer );
        // アセット更新
        menu.AddMenu( "Update Asset >", MakeMenu_UpdateAsset );
        // プレイヤー
        menu.AddMenu( "Player >", MakeMenu_Player );
        // mobage
        menu.AddMenu( "Mobage >", MakeMenu_Mobage );
        // マイページ
        menu.AddMenu( "Mypage >", MakeMenu_Mypage );
        // 森
        menu.AddMenu( "森 >", MakeMenu_Forest );
        // Pioneer
        menu.AddMenu( "Pioneer >", MakeMenu_Pioneer );
        // Team
        menu.AddMenu( "Team >", MakeMenu_Team );

        // ログ
        menu.AddMenu( "Log", (Menu m)=>{
            // The first press creates the log panel. Later presses only toggle its active state
            // and keep the same instance.
            if( debugLog == null ){
                GameObject obj = MCUIManager.CreateChild( this.gameObject, debugLogPrefab );
                debugLog = obj.GetComponent<DebugLog>();
            }else{
                debugLog.gameObject.SetActive( debugLog.gameObject.activeSelf == false );
            }
            // Here menu is the "Debug Menu >" node, so Back redraws its parent's list, which is
            // the root. Leaf actions in every builder therefore return one level above the submenu
            // they sit in.
            menu.Back();
        });

        // チュートリアルスキップ
        menu.AddMenu( "TutorialSkip >", (Menu m)=>{
            MIRORIA.PlayerData.TutorialSkip = true;
            menu.Back();
        });
        // 終了ボタン
        menu.AddMenu( "DebugMenu OFF", (Menu m)=>{
            DebugMenu.ToggleDisplay();
            menu.Back();
        });
        // 時計
        menu.AddMenu( MCSystem.GetLocalizedDateTime( MCSystem.GetUnixServerTime() ).ToString(), (Menu m)=>{
            menu.Back();
        });
        // 戻る
        menu.AddMenu( "Back", (Menu m)=>{
            menu.Back();
        });
        menu.MakeList();
    }

    

    // サーバー設定メニュー
    void MakeMenu_ChangeServer( Menu menu )
    {
        // Without a VersionManager no host entries are listed. The Edit Current IP check and the
        // Back entry still follow.
        if (MIRORIAApp.VersionManager != null)
        {
            foreach (DebugHosts hosts in Enum.GetValues(typeof(DebugHosts)))
            {
                //押すと切り替わるんだが、起動時にバージョン取りに行くとこで受け取りするからあかんわ
                //　＞SetDebugHostsの時点でシーン再起動させる。

                string text = string.Empty;

                if (MIRORIAApp.VersionManager._currentDebugHosts() == hosts)
                    text = "> ";

                text += hosts.ToString();

                if (hosts == DebugHosts.LOCAL_0
                 || hosts == DebugHosts.LOCAL_1
                 || hosts == DebugHosts.LOCAL_2
                 || hosts == DebugHosts.LOCAL_3)
                {
                    // A local host with no matching DebugClientVersion.Datas entry shows only its
                    // enum name.
                    var data = Array.Find(DebugClientVersion.Datas, p => p.host == hosts);
                    if (data != null)
                    {
                        text = text + "(" + data.versionUrl.Replace("http://", string.Empty) + ")";
                    }
                }

                menu.AddMenu(text, (Menu m) =>
                                   {
                                       // Choosing a host stores the version info, then reloads
                                       // through Scene_Reboot so the new host is used from
                                       // startup.
                                       MIRORIAApp.VersionManager.SetDebugVersionInfo(hosts);
                                       SceneManager.SharedInstance.GoToScene("Scene_Reboot");
                                       menu.Back();
                                   });
            }
        }

        // Editing is offered only while the current host is one of the four local entries and has
        // a Datas entry.
        if (MIRORIAApp.VersionManager._currentDebugHosts() == DebugHosts.LOCAL_0
         || MIRORIAApp.VersionManager._currentDebugHosts() == DebugHosts.LOCAL_1
         || MIRORIAApp.VersionManager._currentDebugHosts() == DebugHosts.LOCAL_2
         || MIRORIAApp.VersionManager._currentDebugHosts() == DebugHosts.LOCAL_3)
        {
            var hostData = Array.Find(DebugClientVersion.Datas, p => p.host == MIRORIAApp.VersionManager._currentDebugHosts());
            if (hostData != null)
            {
                menu.AddMenu("Edit Current IP", (Menu m) =>
                                                {
                                                    if (editIPDialog == null)
                                                    {
                                                        // The dialog is built only when none is open. A
                                                        // press while one is already open only navigates
                                                        // back.
                                                        editIPDialog = MCUIManager.CreateChildWithComponent<EditIPDialog>(this.gameObject, debugEditIpDialogPrefab);
                                                        editIPDialog.label.Text = hostData.versionUrl.Replace("http://", string.Empty);
                                                        editIPDialog.OnClickOk = (string text) =>
                                                                                 {
                                                                                     if (editIPDialog != null)
                                                                                     {
                                                                                         Destroy(editIPDialog.gameObject);
                                                                                         editIPDialog = null;

                                                                                         // This rewrites versionUrl on the Datas entry found
                                                                                         // above and re-applies it. Unlike choosing a host,
                                                                                         // OK does not reload the scene.
                                                                                         hostData.versionUrl = "http://" + text;
                                                                                         MIRORIAApp.VersionManager.SetDebugVersionInfo(hostData.host);
                                                                                     }
                                                                                 };
                                                        editIPDialog.OnClickCancel = () =>
                                                                                     {
                                                                                         if (editIPDialog != null)
                                                                                         {
                                                                                             Destroy(editIPDialog.gameObject);
                                                                                             editIPDialog = null;
                                                                                         }
                                                                                     };
                                                    }
                                                    menu.Back();
                                                });
            }
        }

        menu.AddMenu("Back", (Menu m) =>
                             {
                                 menu.Back();
                             });
        menu.MakeList();
    }

    


    // アセット更新メニュー
    void MakeMenu_UpdateAsset( Menu menu )
    {
        menu.AddMenu("All", (Menu m) =>
                            {
                                // Removes the locally held version data, then deletes the cached
                                // asset bundle folder so the bundles are downloaded again after
                                // the reboot.
                                MIRORIAApp.VersionManager.RemoveLocal();

                                // キャッシュにあるassetbundleも削除
                                string cache = MCSystem.CachesDirectoryPath + "/" + MD5.ComputeHash( "assetbundle" );
                                if( Directory.Exists(cache) ) Directory.Delete( cache, true );
                                SceneManager.SharedInstance.GoToScene("Scene_Reboot");
                                menu.Back();
                            });
        menu.AddMenu("Back", (Menu m) =>
                             {
                                 menu.Back();
                             });
        menu.MakeList();
    }

    
    
    /// <summary>
    /// Offers Delete Player, which gives the client a new identity.
    /// </summary>
    void MakeMenu_Player( Menu menu )
    {
        menu.AddMenu("Delete Player", (m)=>{
            // Guid's default format has 36 characters including four hyphens. Removing the hyphens
            // leaves a 32-character hex string, which replaces the keychain value stored under
            // UuidKey before the reboot.
            string uuid = Guid.NewGuid().ToString().Replace( "-", string.Empty );
            string key = MIRORIA.ClientDefine.UuidKey;
            KeyChainBinding.SetItem( key, uuid );
            SceneManager.SharedInstance.GoToScene("Scene_Reboot");
            menu.Back();
        });
        menu.AddMenu("Back", (Menu m) =>
                             {
                                 menu.Back();
                             });
        menu.MakeList();
    }
    
    
    
    /// <summary>
    /// Offers the calls exposed by BridaFenWrapper, plus a switch for its DebugDisabled flag.
    /// </summary>
    void MakeMenu_Mobage( Menu menu )
    {
        // The label names the action the press will take. While DebugDisabled is true it reads
        // "LoginON", and pressing sets the flag to false.
        menu.AddMenu(BridaFenWrapper.DebugDisabled ? "LoginON" : "LoginOFF", 
        	(Menu m) => {
        	    BridaFenWrapper.DebugDisabled = ( false == BridaFenWrapper.DebugDisabled );
                    menu.Back();
        	});
        menu.AddMenu("Logout", 
        	(Menu m) => {
           	    BridaFenWrapper.getInstance().Logout();
                    menu.Back();
        	});
        menu.AddMenu("Open Agreement", 
        	(Menu m) => {
           	    BridaFenWrapper.getInstance().openAgreement();
                    menu.Back();
        	});
        menu.AddMenu("Show Community", 
        	(Menu m) => {
           	    BridaFenWrapper.getInstance().showCommunityButton();
                    menu.Back();
        	});
        menu.AddMenu("Hide Community", 
        	(Menu m) => {
           	    BridaFenWrapper.getInstance().hideCommunityButton();
                    menu.Back();
        	});
        menu.AddMenu("Show Balance", 
        	(Menu m) => {
           	    BridaFenWrapper.getInstance().showBalanceButton();
                menu.Back();
        	});
        menu.AddMenu("Hide Balance", 
        	(Menu m) => {
           	    BridaFenWrapper.getInstance().hideBalanceButton();
                menu.Back();
        	});
        menu.AddMenu("Share Message", 
        	(Menu m) => {
           	    BridaFenWrapper.getInstance().shareMessage("MIRORIA", "super exciting game MIRORIA!!!!join us!!!!" , string.Empty);
                menu.Back();
        	});
	
        menu.AddMenu("Back", (Menu m) =>
                             {
                                 menu.Back();
                             });
        menu.MakeList();
    }
    
    
    
    /// <summary>
    /// Offers one entry that opens a panel for adding and removing My Page characters.
    /// </summary>
    void MakeMenu_Mypage( Menu menu )
    {
        // 登録してあるキャラ情報から実体を生成する
        menu.AddMenu( "キャラ増減", (Menu m)=>{
            // The panel reads MyPageCharaManager from the current scene as soon as it is created.
            // It is therefore only created on Scene_MyPage with a manager present; otherwise a
            // notice dialog is shown instead.
            if( SceneManager.SharedInstance.IsCurrentScene( "Scene_MyPage" ) == false
            ||  SceneManager.SharedInstance.CurrentScene.gameObject.GetComponentInChildren<MyPageCharaManager>() == null ){
                DialogFactory.CreateOk( string.Empty, "マイページで実行してください", "OK" );
                menu.Back();
                return;
            }
            
            if( debugMypageChara == null ){
                debugMypageChara = MCUIManager.CreateChildWithComponent<DebugMypageChara>(
                	this.gameObject, debugMypageCharaPrefab );
                // Clearing the cached field when the panel is destroyed lets the next press create
                // a new one.
                debugMypageChara.DestroyDelegate = ()=>{
                    debugMypageChara = null;
                };
            }
            menu.Back();
        });
        
        
        menu.AddMenu("Back", (Menu m) =>
                             {
                                 menu.Back();
                             });
        menu.MakeList();
    }
    
    
    
    /// <summary>
    /// Offers one entry that switches ForestData.IsDebugTime.
    /// </summary>
    void MakeMenu_Forest( Menu menu )
    {
        // 時間表示
        string text = "時間表示 ";
        // The label shows the change a press will make. While IsDebugTime is true it reads
        // "ON->OFF".
        if( MIRORIA.ForestData.IsDebugTime ){
            text += "ON->OFF";
        }else{
            text += "OFF->ON";
        }
        menu.AddMenu( text, (Menu m)=>{
            MIRORIA.ForestData.IsDebugTime = (MIRORIA.ForestData.IsDebugTime == false);
            menu.Back();
        });
        
        
        menu.AddMenu("Back", (Menu m) =>
                             {
                                 menu.Back();
                             });
        menu.MakeList();
    }
    
    
    
    /// <summary>
    /// Offers route-view and map-detail debug actions.
    /// </summary>
    void MakeMenu_Pioneer( Menu menu )
    {
        // ルートビュー
        menu.AddMenu( "RouteView ", (Menu m)=>{
            // Without a MapViewController in the current scene a dialog is shown and the method
            // returns without calling Back, so this submenu stays on screen.
            MapViewController mvc = SceneManager.SharedInstance.CurrentScene.gameObject.GetComponentInChildren<MapViewController>();
            if( mvc == null ){
                MIRORIA.DialogFactory.CreateOk( "ルートビュー", "マップが読み込まれてません。", "OK" );
                return;
            }
            if( routeViewDialog == null ){
                routeViewDialog = MCUIManager.CreateChildWithComponent<RouteViewMenuDialog>(
                	this.gameObject, routeViewDialogPrefab );
                // The toggle is inverted against IsRouteView: it starts active when route view is
                // off, and both handlers set IsRouteView to the negation of the toggle's value.
                routeViewDialog.toggleOnOff.startsActive = ( MapViewController.IsRouteView == false );
                routeViewDialog.OnClickReq = (num)=>{
                    if( routeViewDialog != null ){
                        MapViewController.IsRouteView = routeViewDialog.toggleOnOff.value == false;
                        // The MapViewController found when the dialog was opened receives the
                        // number typed into the dialog.
                        mvc.ReqRouteList( num );
                        UnityEngine.Object.Destroy( routeViewDialog.gameObject );
                        routeViewDialog = null;
                    }
                };
                routeViewDialog.OnClickCancel = ()=>{
                    if( routeViewDialog != null ){
                        MapViewController.IsRouteView = routeViewDialog.toggleOnOff.value == false;
                        UnityEngine.Object.Destroy( routeViewDialog.gameObject );
                        routeViewDialog = null;
                    }
                };
            }
            menu.Back();
        });
        
        // イベントマップ詳細を開く
        menu.AddMenu( "Open Map Detail", (Menu m)=>{
            // Sets MapList.bOpenDetail and returns to the menu. Nothing else in this method reads
            // the flag.
            MapList.bOpenDetail = true;
            menu.Back();
        });
        
        menu.AddMenu("Back", (Menu m) =>
                             {
                                 menu.Back();
                             });
        menu.MakeList();
    }
    
    
    
    /// <summary>
    /// Offers one entry that refreshes team data from the server.
    /// </summary>
    void MakeMenu_Team( Menu menu )
    {
        menu.AddMenu( "チーム情報更新 ", (Menu m)=>{
            // On the title scene the press does nothing and the submenu stays on screen.
            if( SceneManager.SharedInstance.IsCurrentScene( "Scene_Title" ) ){
                return;
            }

            // チーム情報取得リクエスト
            NetCommandExtension.ToRequest(NetCommand.REQ_API_TEAM_GET_LIST).Connect( (NetResponse response)=>{
                // An error response stops the refresh, and no team is updated.
                if( response.IsError ){
                    return;
                }
                // 各チームのキュー取得
                foreach( TeamInfo info in TeamList.GetAll() ){
                    // Only teams whose Info.State is 2 are refreshed. For each, a queue update
                    // coroutine is started and the chapter list is requested for that team number,
                    // with no response callback.
                    if( info.Info.State == 2 ){
                        // The coroutine runs on this component, so hiding the debug menu by
                        // deactivating its GameObject stops any update still in progress.
                        StartCoroutine( info.UpdateQueue() );
                        
                        // 攻略中なら章情報を取り直し
                        ReqApiPioneerGetChapterList req = NetCommandExtension.ToRequest(NetCommand.REQ_API_PIONEER_GET_CHAPTER_LIST) as ReqApiPioneerGetChapterList;
                        req.team_number = info.Info.TeamNumber;
                        req.Connect( null );
                    }
                }
            });

            menu.Back();
        });
        menu.AddMenu("Back", (Menu m) =>
                             {
                                 menu.Back();
                             });
        menu.MakeList();
    }
}

////////////////////////////////////////////////////////////////////////////
// メニュー項目
class Menu
{
    /// <summary>
    /// A node's callback receives the node that was clicked. Submenu builders add entries to that
    /// node and call MakeList on it.
    /// </summary>
    public delegate void OnClickDelegate( Menu m );

    /// <summary>
    /// Shared by every node, so all levels draw into the same list UI. DebugMenu.Start sets them.
    /// </summary>
    public static GameObject    itemPrefab;
    public static UIList        list;

    string          text;
    OnClickDelegate Delegate;
    Menu            parent;
    /// <summary>
    /// Filled by AddMenu and emptied just before the node's callback runs, so rebuilding a submenu
    /// does not duplicate its entries.
    /// </summary>
    List<Menu>      children = new List<Menu>();

    // 子メニュー追加
    public Menu AddMenu( string _text, OnClickDelegate del )
    {
        // Returns the new child, which links back to this node through parent.
        Menu child = new Menu();
        child.text = _text;
        child.Delegate = del;
        child.parent = this;
        children.Add( child );
        return child;
    }

    // リスト作成
    public void MakeList()
    {
        // Draws nothing while the shared prefab or list is unset.
        if( itemPrefab == null ) return;
        if( list == null ) return;
        // Replaces the current contents of the shared list with one item per child, in the order
        // they were added.
        list.ClearItems( true );
        for( int i = 0, max = children.Count ; i < max ; ++i ){
            MakeItem( children[i] );
        }
        list.Reposition( true, true );
    }

    // 戻る
    public void Back()
    {
        // The root has no parent, so Back on the root does nothing. Otherwise the parent's
        // existing children are redrawn without running their builders again.
        if( parent == null ) return;
        parent.MakeList();
    }

    void MakeItem( Menu child )
    {
        UIListItem listItem = list.CreateItem( itemPrefab );
        DebugMenuItem menuItem = listItem.gameObject.GetComponent<DebugMenuItem>();
        // A prefab without DebugMenuItem still adds the list item, but that item gets no label and
        // no click handler.
        if( menuItem == null ) return;
        menuItem.Init( child.text, ()=>{
            // Entries with a null callback ignore clicks and keep their children.
            if( child.Delegate == null ) return;
            child.children.Clear();
            child.Delegate( child );
        });
    }
}
