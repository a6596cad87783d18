/*
 * Runs the my page scene. On activation it blocks input and fetches the player async data. It
 * refreshes stream news only when the server reports a newer update time, then loads the payment
 * shop list. A request error or a pending local notification cancels the load. Otherwise it
 * reports finished, builds the page view, map camera and village controller once, fades in, and
 * runs the startup events: waiting out a tutorial, then the login bonus screen, then the news web
 * view. The cursor buttons tween the map camera to the village edges. Dock landmark callbacks are
 * set in Awake and cleared in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;

/// <summary>
/// マイページ
/// </summary>
public class Scene_MyPage : IScene
{
    public GameObject screenMyPagePrefab;
    public GameObject villageControllerPrefab;
    public GameObject cameraMapPrefab;
    public GameObject dialogRemainsPrefab;

    private MyPageViewController myPageVC;
    private VillageController villageController;
    private UICamera mapCamera;

    public GameObject Screen_LoginBonus = null;

    /// <summary>
    /// Static, so it keeps its value across instances of this scene. News is fetched again when the
    /// server time is newer than it, or when the cache is empty.
    /// </summary>
    static int lastUpdateStreamNews = 0;

    /// <summary>
    /// シーン切り替え時コール
    /// </summary>
    public override void OnActiveScene(Hashtable option, Action didFinished)
    {
        UICamera.allowInput = false;
        StartCoroutine(_OnActive(option, didFinished));
        Screen_Dock.UpdateTopSceneName(name);
    }

    /// <summary>
    /// シーン切り替え時コール
    /// </summary>
    IEnumerator _OnActive(Hashtable option, Action didFinished)
    {
        
        IEnumerator co = ReqSceneTop();
        yield return StartCoroutine(co);
        // ReqSceneTop yields a bool as its last value, so after the nested coroutine ends
        // co.Current holds true on success and false on error.
        if(!(bool)co.Current)
        {
            // The load is cancelled, but didFinished is still called.
            SceneManager.SharedInstance.IsLoadCanceled = true;
            if(didFinished!=null)
            {
                didFinished();
            }
            yield break;
        }
        NotificationManager.SharedInstance.IsEnableNotification = true;
        // When a saved local notification is pending, the load is cancelled the same way as on a
        // request error.
        if(NotificationManager.SharedInstance.SaveReceivedLocalNotificationAndClear())
        {
            SceneManager.SharedInstance.IsLoadCanceled = true;
            if(didFinished!=null)
            {
                didFinished();
            }
            yield break;
        }

        // didFinished is called before the views exist; CreateViewIfNeed builds them right after.
        if(didFinished!=null)
        {
            didFinished();
        }

        CreateViewIfNeed();
        AnimationFade.SharedInstance.In();
        
        // One frame passes before the dock is shown and input is turned back on.
        yield return null;

        if(Screen_Dock.SharedInstance != null)
        {
            Screen_Dock.SharedInstance.gameObject.SetActive(true);
        }

        UICamera.allowInput = true;

        yield return StartCoroutine( StartUpEvent() );
    }

    IEnumerator ReqSceneTop()
    {
        RocPlayerAsync playerAsync = null;
        {
            // Each request is polled one frame at a time. On error it yields false and stops, so
            // the caller sees false as Current.
            ReqApiPlayerGetAsync req = NetCommand.REQ_API_PLAYER_GET_ASYNC.ToRequest() as ReqApiPlayerGetAsync;
            req.Connect();
            while(req.IsConnecting) yield return null;
            if(req.Response.IsError) { yield return false; yield break; }

            if(req.Response.Result.ContainsKey(ServerClassCode.RocPlayerAsync))
            {
                playerAsync = req.Response.Result[ServerClassCode.RocPlayerAsync] as RocPlayerAsync;
            }
        }

        if(playerAsync != null)
        {
            RocStreamNewsList streamNewsList = NetCache.SharedInstance.Get(ServerClassCode.RocStreamNewsList) as RocStreamNewsList;
            // Example: if the cache holds news and the stored time is 100, a server time of 100
            // skips the fetch, while 120 fetches again and stores 120.
            if(streamNewsList == null || playerAsync.StreamNewsLastUpdateTime > lastUpdateStreamNews)
            {
                lastUpdateStreamNews = playerAsync.StreamNewsLastUpdateTime;
                ReqApiStreamNewsGetList req = NetCommand.REQ_API_STREAM_NEWS_GET_LIST.ToRequest() as ReqApiStreamNewsGetList;
                req.Connect();
                while(req.IsConnecting) yield return null;
                if(req.Response.IsError) { yield return false; yield break; }
            }
        }

        {
            ReqApiPaymentShopGetList req = NetCommand.REQ_API_PAYMENT_SHOP_GET_LIST.ToRequest() as ReqApiPaymentShopGetList;
            req.Connect();
            while(req.IsConnecting) yield return null;
            if(req.Response.IsError) { yield return false; yield break; }
        }

        yield return true;
    }

    void CreateViewIfNeed()
    {
        // Each part is built only once, and later activations of the scene reuse it.
        if(myPageVC == null)
        {
            myPageVC = MCUIManager.CreateChildWithComponent<MyPageViewController>(this.gameObject, screenMyPagePrefab);
            myPageVC.Init();
            // 左端へ移動ボタンを押されたとき
            myPageVC.OnTapCursorL = OnTapCursorL;
            // 右端へ移動ボタンを押されたとき
            myPageVC.OnTapCursorR = OnTapCursorR;

            TutorialController.UpdateFrom(myPageVC);
        }

        if(mapCamera == null)
        {
            // The map camera is made before the village controller, because the controller's Init
            // needs that camera.
            mapCamera = MCUIManager.CreateChildWithComponent<UICamera>(this.gameObject, cameraMapPrefab);
        }
        
        if(villageController == null)
        {
            villageController = MCUIManager.CreateChildWithComponent<VillageController>(this.gameObject, villageControllerPrefab);
            villageController.Init(mapCamera.camera);
        }

        // 操作パネルにカメラの情報を渡す
        villageController.OnMoveCamera = myPageVC.OnMoveCamera;
        // Sends the current camera state to the page view straight away, without waiting for the
        // first camera move.
        myPageVC.OnMoveCamera(villageController);

        TutorialController.UpdatePoint(TutorialController.Point.MyPage, this.gameObject);
    }

    /// <summary>
    /// シーン切り替え時コール
    /// </summary>
    public override void OnDeactiveScene(Action didFinished)
    {
        if(didFinished!=null)
        {
            didFinished();
        }
    }

    void Awake()
    {
        if(Screen_Dock.SharedInstance != null)
        {
            // These callbacks belong to this scene and are removed in OnDestroy, where the
            // landmark timers are also reset.
            Screen_Dock.SharedInstance.OnDailyLandmark = OnClickDailyLandmark;
            Screen_Dock.SharedInstance.OnGuerrillaLandmark = OnClickGuerrillaLandmark;
        }
    }

    void Update()
    {
        // Runs every frame until the forest badge first switches from None to On, then does
        // nothing more.
        if(villageController != null
        && villageController.Buildings != null // Configが未ロードの時は軍隊バッジ表示時に落ちるため
        && !TutorialController.IsPlayingTutorial)
        {
            if(MIRORIAApp.LocalData.ForestData.MypageBadgeState == MIRORIA.ForestSaveData.BadgeState.None)
            {
                if(MIRORIA.ForestData.IsAllAppear())
                {
                    MIRORIAApp.LocalData.ForestData.MypageBadgeState = MIRORIA.ForestSaveData.BadgeState.On;
                    // The state is saved at once, then village badges and page parameters are
                    // refreshed, so building badges that hide while the state is On update.
                    MIRORIAApp.LocalData.WriteToFile();
                    villageController.SetBadge();
                    myPageVC.UpdateParameters();
                }
            }
        }
    }

    void OnDestroy()
    {
        if(Screen_Dock.SharedInstance != null)
        {
            Screen_Dock.SharedInstance.OnDailyLandmark = null;
            Screen_Dock.SharedInstance.OnGuerrillaLandmark = null;
            Screen_Dock.SharedInstance.SetDailyLandmarkTime(false, 0);
            Screen_Dock.SharedInstance.SetGuerrillaLandmarkTime(false, 0);
        }
    }

    #region 操作パネル のボタン処理
    public void OnTapCursorL()
    {
        UICamera.allowInput = false;
        // The target x is the village's left edge plus half the view width, so the view's left
        // side meets that edge; y keeps the current center. Example: Left 0 and a view width of
        // 800 give x 400. The orthographic size is half the screen height.
        StartCoroutine(AutoScrollCamera(new Vector2(villageController.Left + (villageController.ViewSize.x / 2f), villageController.ViewCenter.y),
                               MCCameraResizer2D.ScreenSize.y * 0.5f));
    }

    public void OnTapCursorR()
    {
        UICamera.allowInput = false;
        StartCoroutine(AutoScrollCamera(new Vector2(villageController.Right - (villageController.ViewSize.x / 2f), villageController.ViewCenter.y),
                               MCCameraResizer2D.ScreenSize.y * 0.5f));
    }

    IEnumerator AutoScrollCamera(Vector2 toPos, float toOrtho)
    {
        // A 0.3-second tween. Its completion callback calls ScrollCamera with a zero vector.
        TweenMapCamera tw = TweenMapCamera.Begin(0.3f, mapCamera.camera, toPos, toOrtho, () => {
            villageController.ScrollCamera(Vector2.zero);
        });

        // Input stays off until the tween component disables itself.
        while(tw.enabled)
        {
            yield return null;
        }

        UICamera.allowInput = true;
    }
    #endregion

    #region ランドマーク関連
    void OnClickDailyLandmark()
    {
        {
            // The dialog opens only if a daily landmark has entries for today; otherwise the tap
            // does nothing.
            LandmarkInfo landmark = GetTodayLightRemainsLandmark();
            if(landmark != null)
            {
                DialogRemains dialogRemains = MCUIManager.CreateChildWithComponent<DialogRemains>(this.gameObject, dialogRemainsPrefab);
                dialogRemains.Init(landmark);
                // Choosing pioneer blocks input and opens the pioneer scene with the daily
                // landmark preselected.
                dialogRemains.OnPioneer = () => {
                    UICamera.allowInput = false;
                    Hashtable option = new Hashtable();
                    option[IScene.OptionKey_SelectDailyLandmark] = true;
                    GoToScene("Scene_Pioneer", option);
                };
            }
        }
    }

    void OnClickGuerrillaLandmark()
    {
        Hashtable option = new Hashtable();
        option[IScene.OptionKey_SelectGuerrillaLandmark] = true;
        GoToScene("Scene_Pioneer", option);
    }

    LandmarkInfo GetTodayLightRemainsLandmark()
    {
        // Returns the first landmark across all maps that passes the draw type check, the daily
        // check and the today check, or null if none does. Server time is used to decide what
        // counts as today.
        ulong nowTime = MCSystem.GetUnixServerTime();

        foreach(MapInfo mapInfo in MapList.GetAll())
        {
            if(mapInfo.Landmarks == null) continue;
            foreach(LandmarkInfo landmarkInfo in mapInfo.Landmarks)
            {
                if(landmarkInfo.Template.draw_type != 5) continue;
                if(landmarkInfo.Template.division_type != 1) continue; // デイリーかどうかチェック

                if(landmarkInfo.GetTodayDivisionInfo(nowTime).Length <= 0) continue;

                return landmarkInfo;
            }
        }

        return null;
    }
    #endregion

    #region 起動イベント
    IEnumerator StartUpEvent()
    {
        yield return null;

        if( TutorialController.IsPlayingTutorial )
        {
            // Waits one frame at a time while a tutorial is playing.
            while( TutorialController.IsPlayingTutorial )
            {
                yield return null;
            }
        }
        
        if( PlayerData.IsLoginBonus() )
        {
            // Input is turned on while the login bonus screen is open, and its close callback
            // turns input off until the next step.
            UICamera.allowInput = true;
            bool bWait = true;
            GameObject obj = MCUIManager.CreateChild(this.gameObject, this.Screen_LoginBonus);
            obj.GetComponent<Screen_LoginBonus>().Init( PlayerData.LoginBonusInfo, () =>
            {
                bWait = false;
                UICamera.allowInput = false;
            });
            
            while( bWait )
            {
                yield return null;
            }
        }
        
        if(!PlayerData.IsNews)
        {
            UICamera.allowInput = true;
            bool bWait = true;
            
            // The news page address is built from the CDN server address. After it closes, IsNews
            // is set, so later runs skip it while the flag stays true.
            Screen_WebView.Open(MIRORIAApp.VersionManager.GetCdnServer() + "/site/webview/index.php", () =>
            {
                bWait = false;
                UICamera.allowInput = false;
            });
            
            while( bWait )
            {
                yield return null;
            }
        
            PlayerData.IsNews = true;
        }

        // Input is turned back on only after every startup screen has closed.
        UICamera.allowInput = true;

        TutorialController.UpdatePassage(TutorialController.Passage.MyPageStartUp);
    }

    #endregion

}
