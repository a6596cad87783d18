/*
 * Runs a forest capture scene. On activation it fetches player, forest and shop data from the
 * server in sequence, waits for the fade-out, and then builds the HUD, the map and a 6 by 5 grid
 * of grass cells. After load, three coroutines run side by side: startup dialogs, random grass
 * shaking, and a runner that drains queued forest events. Each frame, Update_Input matches touch
 * points to grass bounds and starts catches, which the catcher sends once no finger is down.
 * Update_Event starts open or close stories only when every shared flag shows nothing else is
 * busy. Dialogs lock input through UICamera.allowInput and touch.IsEnabled until they close.
 */
using ElbeRix.Unity;
using MIRORIA;
using MIRORIA.Net;
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Scene_Forest
/// </summary>
public class Scene_Forest : IScene
{
    #region definition
    /// <summary>
    /// ScreenMgForestのpfb
    /// </summary>
    public GameObject screenMgForestPrefab;
    /// <summary>
    /// Cloned once per grid cell in InitForest; its BoxCollider center and size also shift where
    /// the grid starts.
    /// </summary>
    public GameObject grassPrefab;
    /// <summary>
    /// Shown by StartUpEvent only when PlayerData.IsLoginBonus() is true.
    /// </summary>
    public GameObject screenLoginBonusPrefab;
    /// <summary>
    /// Instanced by OnNew; while it is open, bDisplayNew holds off story events.
    /// </summary>
    public GameObject screenForestNewInfoPrefab;
    /// <summary>
    /// EventExecGetUnit uses this prefab for rarity below 3 and the rare prefab for rarity 3 and
    /// up.
    /// </summary>
    public GameObject dialogGetmogrinNormalPrefab;
    public GameObject dialogGetmogrinRarePrefab;
    /// <summary>
    /// Animation played by EventExecLevelup; its MgLevelUp labels receive the old and new level.
    /// </summary>
    public GameObject mgLevelUpPrefab;
    /// <summary>
    /// Opened after the capture dialog in EventExecGetUnit, with a Dialog_PictureBookUnit component
    /// added at runtime.
    /// </summary>
    public GameObject dialogPictureBookUnitPrefab;
    #endregion

    #region SerializeField members
    /// <summary>
    /// Sound list handed to the HUD and to every grass cell on Init.
    /// </summary>
    public ForestSeList seList;
    #endregion

    #region private members
    /// <summary>
    /// ScreenMgForestのインスタンス
    /// </summary>
    private GameObject goScreenMgForest;
    /// <summary>
    /// Taken from the screenMgForest instance in CreateViews, together with forestMap.
    /// </summary>
    private ForestHUD forestHUD;
    private ForestMap forestMap;
    /// <summary>
    /// Grass cells keyed by index i * row + j, from 0 to 29. The catcher callback looks up
    /// ForestUnitIndex values from server responses in this same key space.
    /// </summary>
    private Dictionary<int, ForestGrass> grasses;
    private ForestTouch touch;
    /// <summary>
    /// Collects caught unit indexes and sends them; its FinishedRequest callback refreshes the unit
    /// list and the touched cells.
    /// </summary>
    private ForestCatcher catcher;
    /// <summary>
    /// A queue drained in order by EventExecuter. Catch adds GetUnit entries and OnLevelup adds
    /// Levelup entries. Update_Event and OnNew both wait while it is non-empty.
    /// </summary>
    private Queue<ForestEvent> eventStack;
    /// <summary>
    /// Entries from the shop_type 4 request; used by the HUD and to detect items that unlock at a
    /// new level.
    /// </summary>
    private RocPointShopInfo[] pointShopInfos;
    /// <summary>
    /// Catch animations started but not finished. It is incremented in Catch and decremented in its
    /// callback, and Update_Event and OnNew wait while it is above zero.
    /// </summary>
    private int catchCount;
    /// <summary>
    /// Starts at UnitList.List.Count and grows by one per first-time unit; compared with
    /// PlayerData.UnitMax to build the over-limit flag of a GetUnit event.
    /// </summary>
    private int unitCount;
    /// <summary>
    /// True while PlayStory runs, so Update_Event does not start another story.
    /// </summary>
    private bool bPlayStory;
    /// <summary>
    /// Set by EventExecuter for the whole time a dequeued event coroutine runs.
    /// </summary>
    private bool bPlayForestEvent;
    /// <summary>
    /// False until StartUpEvent finishes its dialogs, and cleared again by the scene-leaving
    /// actions so no story starts during the switch.
    /// </summary>
    private bool bEnableEvent;
    /// <summary>
    /// True while the screen opened by OnNew is up.
    /// </summary>
    private bool bDisplayNew;
    /// <summary>
    /// Event template table fetched on activation; Update_Event does nothing while it is null.
    /// </summary>
    private Tm_event_list tmEventList;
    #region forest item loader members
    /// <summary>
    /// Item id last requested for each slot. A later load for the same id is skipped, and 0 means
    /// nothing has been requested yet.
    /// </summary>
    private int loadedUchiwaId;
    private int loadedDishId;
    private int loadedObjectId;
    /// <summary>
    /// Kept so that the next loaded dish or object can replace the old instance.
    /// </summary>
    private GameObject goLoadedDish;
    private GameObject goLoadedObject;
    #endregion
    #endregion

    #region public members
    /// <summary>
    /// Exposes the touch tracker that this scene creates in _OnActiveScene.
    /// </summary>
    public ForestTouch Touch { get { return this.touch; } }
    #endregion
    #region IScene methods
    /// <summary>
    /// シーンの初期化が始まる前に呼ばれる。
    /// </summary>
    public override void OnActiveScene(Hashtable option, Action didFinished)
    {
        // The scene manager waits for didFinished, which _OnActiveScene calls both after a failed
        // request and after the views are built.
        StartCoroutine(this._OnActiveScene(option, didFinished));
        Screen_Dock.UpdateTopSceneName(this.name);
    }

    /// <summary>
    /// If a request fails, the load is marked canceled and the method returns before any view
    /// exists. Otherwise it waits for the fade-out, so views are built behind the fade.
    /// </summary>
    private IEnumerator _OnActiveScene(Hashtable option, Action didFinished)
    {
        bool bFinished = false;

        var co = Req();
        yield return StartCoroutine(co);
        // co.Current holds the last value Req yielded: true after all three requests succeed,
        // false at the first error.
        if (!((bool)co.Current))
        {
            SceneManager.SharedInstance.IsLoadCanceled = true;
            if (didFinished != null)
                didFinished();
            yield break;
        }

        if (AnimationFade.SharedInstance.CurrentState != AnimationFade.State.Out)
        {
            // The fade callback sets bFinished, and the loop polls it once per frame.
            AnimationFade.SharedInstance.Out(() => bFinished = true);
            while (!bFinished)
                yield return null;
        }

        this.touch = new ForestTouch();
        this.eventStack = new Queue<ForestEvent>();
        this.catcher = new ForestCatcher();
        // Runs when a catcher request returns. It syncs the unit list, then refreshes only the
        // grass cells whose index appears in the response; indexes outside the grid are skipped,
        // and a null response changes nothing.
        this.catcher.FinishedRequest = (ro) =>
        {
            if (ro == null)
                return;

            UnitList.UpdateFrom(ro.UnitList);

            if (this.grasses != null)
            {
                foreach (var forestInfo in ro.ForestUnitList)
                {
                    if (!this.grasses.ContainsKey(forestInfo.ForestUnitIndex))
                        continue;
                    this.grasses[forestInfo.ForestUnitIndex].UpdateInfo();
                }
            }
        };
        // Baseline for unitCount before any catch in this scene.
        this.unitCount = UnitList.List.Count;
        this.tmEventList = MIRORIAApp.ItemTemplateManager.Get<Tm_event_list>();
        // Must come after Req, because the HUD Init receives pointShopInfos.
        this.CreateViews();

        TutorialController.UpdatePoint(TutorialController.Point.Forest, this.gameObject);

        if (didFinished != null)
            didFinished();

        yield break;
    }

    /// <summary>
    /// Sends three requests in a fixed order and polls each one until it finishes. The first error
    /// yields false and skips the rest. The final true is yielded only when all three succeed and
    /// the shop response contains a RocPointShopList.
    /// </summary>
    private IEnumerator Req()
    {
        //最初にサーバーからプレイヤー情報のリストを取得
        {
            var req = NetCommand.REQ_API_PLAYER_GET_ASYNC.ToRequest() as ReqApiPlayerGetAsync;
            req.Connect();

            while (req.IsConnecting)
                yield return null;

            if (req.Response.IsError)
            {
                yield return false;
                yield break;
            }
        }

        {
            var req = NetCommand.REQ_API_FOREST_GET_LIST.ToRequest() as ReqApiForestGetList;
            req.Connect();

            while (req.IsConnecting)
                yield return null;

            if (req.Response.IsError)
            {
                yield return false;
                yield break;
            }
        }

        {
            var req = NetCommand.REQ_API_SHOP_GET_LIST.ToRequest() as ReqApiShopGetList;
            req.shop_type = 4;
            req.Connect();

            while (req.IsConnecting)
                yield return null;

            if (req.Response.IsError || req.Response.Result.ContainsKey(ServerClassCode.RocPointShopList) == false)
            {
                yield return false;
                yield break;
            }

            this.pointShopInfos = (req.Response.Result[ServerClassCode.RocPointShopList] as RocPointShopList).PointShopList;
        }

        yield return true;
    }

    private void CreateViews()
    {
        // Views are built once per instance; later rebuilds call InitForest directly, as PlayStory
        // does after a close event.
        if (this.goScreenMgForest == null)
        {
            this.goScreenMgForest = MCUIManager.CreateChild(this.gameObject, this.screenMgForestPrefab);
            this.forestHUD = this.goScreenMgForest.GetComponent<ForestHUD>();
            this.forestMap = this.goScreenMgForest.GetComponent<ForestMap>();
            // Wires the HUD callbacks; OnLevelup is the only one that feeds eventStack rather than
            // leaving the scene or opening a screen.
            this.forestHUD.Init(this.seList, this.pointShopInfos);
            this.forestHUD.OnMypage = this.OnMypage;
            this.forestHUD.OnShop = this.OnShop;
            this.forestHUD.OnPicturebook = this.OnPicturebook;
            this.forestHUD.OnNew = this.OnNew;
            this.forestHUD.OnLevelup = this.OnLevelup;

            this.InitForest();
        }
    }

    /// <summary>
    /// シーンが準備できた時呼ばれる
    /// </summary>
    public override void DidLoadScene(Hashtable option)
    {
        // All three coroutines start together. VibrationGrass and EventExecuter loop without end
        // for the life of the scene.
        StartCoroutine(this.StartUpEvent());
        StartCoroutine(this.VibrationGrass());
        StartCoroutine(this.EventExecuter());
    }

    private IEnumerator StartUpEvent()
    {
        yield return null;  //最初のコンバートを1フレーム待つ

        if (Screen_Dock.SharedInstance != null)
            Screen_Dock.SharedInstance.gameObject.SetActive(true);

        AnimationFade.SharedInstance.In();

        // Waits until any tutorial ends before showing the login bonus or news.
        while (TutorialController.IsPlayingTutorial)
            yield return null;

        // Touch is off during the startup dialogs so that no catch starts behind them.
        this.touch.IsEnabled = false;

        bool bFinished = false;
        if (PlayerData.IsLoginBonus())
        {
            // Input is opened only while the dialog is up; its close callback locks input again
            // until the end of the method.
            UICamera.allowInput = true;
            bFinished = false;
            var obj = MCUIManager.CreateChild(this.gameObject, this.screenLoginBonusPrefab);
            obj.GetComponent<Screen_LoginBonus>().Init(PlayerData.LoginBonusInfo, () =>
            {
                bFinished = true;
                UICamera.allowInput = false;
            });
            while (!bFinished)
                yield return null;
        }
        // The news web view is shown once; setting IsNews afterwards makes later loads skip it.
        if (!PlayerData.IsNews)
        {
            UICamera.allowInput = true;
            bFinished = false;
            Screen_WebView.Open(MIRORIAApp.VersionManager.GetCdnServer() + "/site/webview/index.php", () =>
            {
                bFinished = true;
                UICamera.allowInput = false;
            });
            while (!bFinished)
                yield return null;
            PlayerData.IsNews = true;
        }
        // Re-enables everything at the end. Setting bEnableEvent here lets Update_Event start
        // stories from now on.
        UICamera.allowInput = true;
        this.touch.IsEnabled = true;
        this.bEnableEvent = true;
    }

    /// <summary>
    /// シーンが切り替わりになり、ルートオブジェクトがクリアされる前に呼ばれる
    /// didFinishedコールバックで、クリアしても良い事を面通知することができる
    /// </summary>
    public override void OnDeactiveScene(Action didFinished)
    {
        // Detaches the callback so that a late catcher response does not refresh grass once the
        // scene is being cleared.
        this.catcher.FinishedRequest = null;

        if (didFinished != null)
            didFinished();
    }
    #endregion

    #region private methods
    /// <summary>
    /// Loads the three equipped items and points the uchiwa button at OnClickUchiwa. It then
    /// destroys any existing grass and builds a fresh grid. Called from CreateViews and again after
    /// a close-event story.
    /// </summary>
    private void InitForest()
    {
        this.LoadUchiwa();
        this.LoadDish();
        this.LoadObject();

        this.forestMap.buttonUchiwa.target = this.gameObject;
        // Resolved by name at click time, so it must match the OnClickUchiwa method below.
        this.forestMap.buttonUchiwa.functionName = "OnClickUchiwa";

        var grassBoxCollider = this.grassPrefab.GetComponent<BoxCollider>();
        // Bottom-left corner of moguAppearRect, computed as the center minus half the size on each
        // axis.
        var leftBottomPos = new Vector2(this.forestMap.moguAppearRect.center.x - this.forestMap.moguAppearRect.size.x * 0.5f,
                                        this.forestMap.moguAppearRect.center.y - this.forestMap.moguAppearRect.size.y * 0.5f);

        if (this.grasses != null)
        {
            foreach (var grass in grasses.Values)
            {
                UnityEngine.GameObject.Destroy(grass.gameObject);
            }
        }
        this.grasses = new Dictionary<int, ForestGrass>();

        // row counts cells across (x) and column counts cells up (y), giving a grid 6 wide and 5
        // tall. For example, a 600 by 500 rect gives w = 100 and h = 100.
        int row = 6;
        int column = 5;
        float w = this.forestMap.moguAppearRect.size.x / row;
        float h = this.forestMap.moguAppearRect.size.y / column;
        // Subtracting the collider center and adding half its size puts each grass collider's
        // lower-left corner on a cell corner. The collider's minimum is pos + center - size/2,
        // which works out to leftBottomPos.
        float startX = leftBottomPos.x - grassBoxCollider.center.x + grassBoxCollider.size.x * 0.5f;
        float startY = leftBottomPos.y - grassBoxCollider.center.y + grassBoxCollider.size.y * 0.5f;
        for (int i = 0; i < column; ++i)
        {
            for (int j = 0; j < row; ++j)
            {
                // Row-major from the bottom: i = 0 gives 0 to 5, i = 1 gives 6 to 11, and the top
                // row ends at 29.
                int index = i * row + j;

                var grass = MCUIManager.CreateChildWithComponent<ForestGrass>(this.forestMap.mapRoot, this.grassPrefab);
                grass.transform.localPosition = new Vector3(startX + w * j, startY + h * i);
                // The third argument runs from 5 for the bottom row (i = 0) down to 1 for the top
                // row (i = 4).
                grass.Init(index, this.forestMap, column - i, this.seList);

                this.grasses[index] = grass;
            }
        }
    }

    private void LoadUchiwa()
    {
        // An id of 0 means no item is in use for this slot; loading is skipped and the current
        // sprite stays.
        var itemId = MIRORIA.ForestData.GetCurrentUseItem(ForestData.ItemIdMask.Uchiwa);
        if (itemId == 0) return;
        if (this.loadedUchiwaId == itemId) return;

        this.loadedUchiwaId = itemId;
        // Eight-digit lowercase hex, so 255 becomes "000000ff". It serves both as the asset path
        // under forest/ and as the sprite name.
        var strId = itemId.ToString("x8");

        MIRORIAApp.MapAssetManager.Load("forest/" + strId,
            (bundle, isError) =>
            {
                if (bundle == null || isError == true) return;

                // The root of the loaded bundle carries the atlas that holds this item's sprite.
                this.forestMap.spriteUchiwa.atlas = (bundle as GameObject).GetComponent<UIAtlas>();
                this.forestMap.spriteUchiwa.spriteName = strId;
            });
    }

    private void LoadDish()
    {
        var itemId = MIRORIA.ForestData.GetCurrentUseItem(ForestData.ItemIdMask.Ryouri);
        if (itemId == 0) return;
        if (this.loadedDishId == itemId) return;

        this.loadedDishId = itemId;
        var strId = itemId.ToString("x8");

        MIRORIAApp.MapAssetManager.Load("forest/" + strId,
            (bundle, isError) =>
            {
                if (bundle == null || isError == true) return;

                // The new instance is created before the old one is destroyed, so the anchor is
                // never empty during the swap.
                var go = MCUIManager.CreateChild(this.forestMap.AnchorDish.gameObject, bundle as GameObject);
                // Makes the loaded model tappable; OnClickDish is looked up by name.
                var buttonMessage = this.AddButton(go);
                buttonMessage.target = this.gameObject;
                buttonMessage.functionName = "OnClickDish";
                this.AddPlaySound(go);

                if (this.goLoadedDish != null)
                    UnityEngine.GameObject.Destroy(this.goLoadedDish);
                this.goLoadedDish = go;
            });
    }

    private void LoadObject()
    {
        var itemId = MIRORIA.ForestData.GetCurrentUseItem(ForestData.ItemIdMask.Otori);
        if (itemId == 0) return;
        if (this.loadedObjectId == itemId) return;

        this.loadedObjectId = itemId;
        var strId = itemId.ToString("x8");

        MIRORIAApp.MapAssetManager.Load("forest/" + strId,
            (bundle, isError) =>
            {
                if (bundle == null || isError == true) return;

                var go = MCUIManager.CreateChild(this.forestMap.AnchorObject.gameObject, bundle as GameObject);
                var buttonMessage = this.AddButton(go);
                buttonMessage.target = this.gameObject;
                buttonMessage.functionName = "OnClickObject";
                this.AddPlaySound(go);

                if (this.goLoadedObject != null)
                    UnityEngine.GameObject.Destroy(this.goLoadedObject);
                this.goLoadedObject = go;
            });
    }

    /// <summary>
    /// Reuses an existing collider and button message, or adds them if absent. NGUITools then fits
    /// the collider to the widgets.
    /// </summary>
    private UIButtonMessage AddButton(GameObject go)
    {
        var boxCollider = go.GetComponent<BoxCollider>();
        if (boxCollider == null) boxCollider = go.AddComponent<BoxCollider>();
        NGUITools.UpdateWidgetCollider(boxCollider, false);

        var buttonMessage = go.GetComponent<UIButtonMessage>();
        if (buttonMessage == null) buttonMessage = go.AddComponent<UIButtonMessage>();

        return buttonMessage;
    }

    private void AddPlaySound(GameObject go)
    {
        var playSound = go.GetComponent<UIPlaySound>();
        if (playSound == null) playSound = go.AddComponent<UIPlaySound>();
        // Every loaded item reuses the uchiwa button's click sound.
        playSound.audioClip = this.forestMap.playSoundUchiwa.audioClip;
    }

    private void Update()
    {
        // Input runs first, so a catch started this frame already counts in catchCount when
        // Update_Event checks it.
        this.Update_Input();
        this.Update_Event();
    }

    private void Update_Input()
    {
        if (this.grasses == null)
            return;

        var poses = this.touch.GetTouchPoses();
        // With no finger down, the catcher is asked to send what it has collected. Every cell not
        // mid-catch gets PlayGetDisableSe(false).
        if (poses.Count <= 0)
        {
            this.catcher.Req();
            foreach (var grass in grasses.Values)
            {
                if (grass.IsCatching)
                    continue;
                grass.PlayGetDisableSe(false);
            }
            return;
        }

        foreach (var grass in this.grasses.Values)
        {
            // During a tutorial, only cells flagged IsTutorialTouch respond.
            if (TutorialController.IsPlayingTutorial)
            {
                if (!grass.IsTutorialTouch)
                    continue;
            }

            if (grass.IsCatching)
                continue;

            // A catchable cell under any touch point is caught and its index handed to the
            // catcher. The break keeps a second finger on the same cell from catching it twice.
            if (grass.IsCathcable)
            {
                foreach (var p in poses)
                {
                    if (!p.Contains(grass.Bound))
                        continue;

                    this.Catch(grass);
                    this.catcher.Add(grass.ForestUnitIndex);
                    break;
                }
            }
            else
            {
                // For a cell that cannot be caught, the sound hook is told whether any touch point
                // lies over it.
                var contains = false;
                foreach (var p in poses)
                {
                    if (!p.Contains(grass.Bound))
                        continue;

                    contains = true;
                    break;
                }
                grass.PlayGetDisableSe(contains);
            }
        }
    }

    /// <summary>
    /// ザコ捕獲
    /// </summary>
    private void Catch(ForestGrass grass)
    {
        // The first catch moves the my-page badge from On to End and saves local data.
        if (MIRORIAApp.LocalData.ForestData.MypageBadgeState == ForestSaveData.BadgeState.On)
        {
            MIRORIAApp.LocalData.ForestData.MypageBadgeState = ForestSaveData.BadgeState.End;
            MIRORIAApp.LocalData.WriteToFile();
        }

        // Read before the catch starts, so the callback uses the info as it was when the cell was
        // touched.
        ForestUnitInfo forestUnitInfo = grass.ForestUnitInfo;

        this.catchCount++;
        grass.Catch((_grass) =>
            {
                this.catchCount--;

                // Without template info, only the counter is decremented; no points, exp or events
                // are given.
                if (forestUnitInfo == null || forestUnitInfo.TmForestUnitInfo == null)
                    return;

                // The same add_point value feeds both points and exp.
                this.forestHUD.AddPoint(forestUnitInfo.TmForestUnitInfo.add_point);

                this.forestHUD.AddExp(forestUnitInfo.TmForestUnitInfo.add_point);

                // A status id not yet in GetUnitInfos counts as new. It raises unitCount and
                // queues a GetUnit event with the looks id, the rarity and whether unitCount now
                // exceeds UnitMax. For example, with UnitMax 100, going from 100 to 101 passes
                // true.
                if (!ForestData.GetUnitInfos.ContainsKey(forestUnitInfo.Ro.UnitStatusId))
                {
                    this.unitCount++;
                    this.eventStack.Enqueue(new ForestEvent(ForestEvent.EventType.GetUnit, new object[]{ forestUnitInfo.UnitLooksId, forestUnitInfo.TmForestUnitInfo.forest_rarity, this.unitCount > PlayerData.UnitMax }));

                    if (!MIRORIAApp.LocalData.ForestData.IsPicturebookBadge)
                    {
                        MIRORIAApp.LocalData.ForestData.IsPicturebookBadge = true;
                        MIRORIAApp.LocalData.WriteToFile();
                    }

                    this.forestHUD.SetPicturebookBadge();
                }
                // Recorded after the check, so only the first catch of a status id queues the
                // event.
                ForestData.AddGetUnitInfo(forestUnitInfo.Ro.UnitStatusId, 1);
            }
        );
    }

    private void Update_Event()
    {
        // A story starts only when the templates are loaded, the dock is unlocked, the forest
        // tutorial is done, and no story, queued or running event, pending catch, startup step or
        // new-info screen is active.
        if (this.tmEventList == null) return;

        if (!PlayerData.IsUnlockDockBadge || ForestData.IsTutorial())
            return;

        if (this.bPlayStory)
            return;

        if (this.eventStack.Count > 0)
            return;

        if (this.bPlayForestEvent)
            return;

        if (this.catchCount > 0)
            return;

        if (!this.bEnableEvent)
            return;

        if (this.bDisplayNew)
            return;

        // The open event plays its start story when the player has no record of it or its step is
        // still 0.
        var openEvent = this.tmEventList.GetEvent(1, EventState.OPEN);
        if (openEvent != null)
        {
            var eventData = EventList.GetById(openEvent.event_id);
            if (eventData == null || eventData.Ro.Step == 0)
            {
                StartCoroutine(PlayStory(openEvent.event_id, EventState.OPEN));
            }
        }

        var closeEvent = this.tmEventList.GetEvent(1, EventState.CLOSE);
        if (closeEvent != null)
        {
            var eventData = EventList.GetById(closeEvent.event_id);
            // The close event plays its finish story only when a record exists below step 20, the
            // target PlayStory raises it to.
            if (eventData != null && eventData.Ro.Step < 20)
            {
                StartCoroutine(PlayStory(closeEvent.event_id, EventState.CLOSE));
            }
        }
    }

    /// <summary>
    /// 草を揺らす
    /// </summary>
    private IEnumerator VibrationGrass()
    {
        while (true)
        {
            // A random wait of 2.5 to 5 seconds is drawn before each shake.
            yield return new WaitForSeconds(UnityEngine.Random.Range(2.5f, 5f));

            if (this.grasses == null)
                continue;

            // A cell can shake when it is not catchable and either has no unit or got its unit
            // more than 5 seconds ago by server time.
            var canvibrationGrasses = System.Array.FindAll(grasses.Values.ToArray(), (p) =>
                { return (!p.IsCathcable && (p.ForestUnitInfo == null || ((ulong)p.ForestUnitInfo.Ro.GetTime < MCSystem.GetUnixServerTime() - 5))); });

            if (canvibrationGrasses.Length <= 0)
                continue;

            // Exactly one random eligible cell shakes per wait.
            var grass = canvibrationGrasses[UnityEngine.Random.Range(0, canvibrationGrasses.Length)];
            if (grass == null)
                continue;

            grass.VibrationGrass();
        }
    }

    /// <summary>
    /// 森でのイベントを実行するコルーチン
    /// </summary>
    private IEnumerator EventExecuter()
    {
        while (true)
        {
            //実行すべきイベントが無いなら、1フレーム待機
            if (this.eventStack.Count <= 0)
            {
                yield return null;
                continue;
            }

            //実行
            this.bPlayForestEvent = true;
            var ev = this.eventStack.Dequeue();
            switch (ev.Type)
            {
                case ForestEvent.EventType.Levelup:
                    // Closes the new-info screen before each event so it is not shown over the
                    // event.
                    Screen_ForestNewInfo.ShutDown();
                    yield return StartCoroutine(EventExecLevelup(ev.Param as object[]));
                    break;
                case ForestEvent.EventType.GetUnit:
                    Screen_ForestNewInfo.ShutDown();
                    yield return StartCoroutine(EventExecGetUnit(ev.Param as object[]));
                    break;
            }
            // Cleared only once the event coroutine has fully ended, so Update_Event stays blocked
            // during it.
            this.bPlayForestEvent = false;
        }
    }

    private IEnumerator EventExecLevelup(object[] param)
    {
        // The parameters are the boxed ints from OnLevelup, read back through ToString.
        int oldLevel = int.Parse(param[0].ToString());
        int newLevel = int.Parse(param[1].ToString());

        UICamera.allowInput = false;
        this.touch.IsEnabled = false;

        //レベルアップ演出
        var anm = MCUIManager.CreateChildWithComponent<Animation>(this.gameObject, this.mgLevelUpPrefab);
        if (anm != null)
        {
            var mgLevelUp = anm.GetComponent<MgLevelUp>();
            if (mgLevelUp != null)
            {
                if (mgLevelUp.labelOldLevel != null)
                {
                    mgLevelUp.labelOldLevel.text = oldLevel.ToString();
                }
                if (mgLevelUp.labelNewLevel != null)
                {
                    mgLevelUp.labelNewLevel.text = newLevel.ToString();
                }
            }

            // Waits for the animation to end, then half a second, then a fresh press anywhere
            // before removing it.
            while (anm.isPlaying)
                yield return null;

            yield return new WaitForSeconds(0.5f);

            while (!Input.GetMouseButtonDown(0))
                yield return null;

            GameObject.Destroy(anm.gameObject);
        }
        // Three checks run in order; each shows a dialog only if something unlocks at newLevel.
        yield return StartCoroutine(DisplayNewReleaseMogrin(newLevel));
        yield return StartCoroutine(DisplayNewReleaseItem(newLevel));
        yield return StartCoroutine(DisplayNewInfo(newLevel));

        var tmForestLvupInfo = MIRORIAApp.ItemTemplateManager.Get<Tm_forest_lvup_info>();
        // An extra dialog appears when newLevel is the maximum level.
        if (tmForestLvupInfo.IsLevelMax(newLevel))
        {
            var bFinished = false;
            DialogFactory.CreateOkLocalize(
                string.Empty, "FOREST_030", "DIALOG_BUTTON_002",
                () => bFinished = true,
                true);
            while (!bFinished) yield return null;
        }

        // Waits for a held press to end before re-enabling, so the closing tap does not reach the
        // grass.
        UICamera.allowInput = false;
        while (Input.GetMouseButton(0)) yield return null;

        TutorialController.UpdatePassage(TutorialController.Passage.ForestLevelUp);

        UICamera.allowInput = true;
        this.touch.IsEnabled = true;
    }

    private IEnumerator DisplayNewReleaseMogrin(int level)
    {
        var info = MIRORIAApp.ItemTemplateManager.Get<Tm_forest_unit_info>();
        // Shows the dialog only if some unit template has a limit_level equal to the new level.
        if (Array.Exists(info.items, p => p.limit_level == level) == false)
        {
            yield break;
        }

        var bFinished = false;
        DialogFactory.CreateOkLocalize(
            string.Empty, "FOREST_011", "DIALOG_BUTTON_002",
            () => bFinished = true,
            true);
        while (!bFinished) yield return null;
    }

    private IEnumerator DisplayNewReleaseItem(int level)
    {
        if (this.pointShopInfos == null) yield break;

        if (Array.Exists(this.pointShopInfos, p => p.LimitLevel == level) == false)
        {
            yield break;
        }
        // The shop badge is set before the dialog opens.
        this.forestHUD.SetShopBadge();

        var bFinished = false;
        DialogFactory.CreateOkLocalize(
            string.Empty, "FOREST_012", "DIALOG_BUTTON_002",
            () => bFinished = true,
            true);
        while (!bFinished) yield return null;
    }

    private IEnumerator DisplayNewInfo(int level)
    {
        var info = MIRORIAApp.ItemTemplateManager.Get<Tm_forest_unit_info>();

        // Matches a template at this level that names at least one nonzero get_unit_status_id.
        var data = Array.Find(info.GetForestUnitInfoList(), p =>
            {
                if (p.limit_level != level) return false;
                return p.get_unit_status_id_0 != 0 || p.get_unit_status_id_1 != 0 || p.get_unit_status_id_2 != 0;
            });
        if (data == null) yield break;

        this.forestHUD.SetNewBadge();

        var bFinished = false;
        DialogFactory.CreateOkLocalize(
            string.Empty, "FOREST_013", "DIALOG_BUTTON_002",
            () => bFinished = true,
            true);
        while (!bFinished) yield return null;
    }

    private IEnumerator EventExecGetUnit(object[] param)
    {
        UICamera.allowInput = false;
        this.touch.IsEnabled = false;

        // Parameters are in the order Catch enqueued them: looks id, rarity, over-limit flag.
        int unitLooksId = int.Parse(param[0].ToString());
        int rarity = int.Parse(param[1].ToString());
        bool bMax = bool.Parse(param[2].ToString());

        var bFinished = false;
        UIAtlas atlas = null;
        // bFinished is set before the error check, so the wait ends even on a failed load. In that
        // case atlas stays null and the dialog keeps its default sprite.
        MIRORIAApp.UnitAssetManager.Load(unitLooksId.ToString("x8"), (bundle, isError) =>
        {
            bFinished = true;
            if (bundle == null || isError == true) return;
            atlas = (bundle as GameObject).GetComponent<UIAtlas>();
        });
        while (!bFinished) yield return null;

        // Rarity below 3 selects the normal dialog, so 2 gives normal and 3 gives rare.
        var dialogGetMogrin = MCUIManager.CreateChildWithComponent<DialogGetMogrin>(this.gameObject, rarity < 3 ? this.dialogGetmogrinNormalPrefab : this.dialogGetmogrinRarePrefab);
        if (atlas != null)
        {
            dialogGetMogrin.spriteUnitAnchor.atlas = atlas;
            dialogGetMogrin.spriteUnitAnchor.spriteName = "avt";
        }

        // The dialog stays for at least 3 seconds, then until a tap.
        yield return new WaitForSeconds(3f);
        while (true)
        {
            if (Input.GetMouseButtonDown(0)) break;
            yield return null;
        }
        // Hidden for one frame before it is destroyed.
        dialogGetMogrin.gameObject.SetActive(false);
        yield return null;
        GameObject.Destroy(dialogGetMogrin.gameObject);

        // Input is opened for the picture book dialog while grass touch stays off.
        UICamera.allowInput = true;

        bFinished = false;
        var go = MCUIManager.CreateChild(this.gameObject, this.dialogPictureBookUnitPrefab);
        Dialog_PictureBookUnit dialog = go.AddComponent<Dialog_PictureBookUnit>();
        dialog.Init(unitLooksId, false);
        dialog.OnClose = () => bFinished = true;
        dialog.SetNewIcon(true);
        while (!bFinished) yield return null;

        // Shown only when this unit pushed unitCount past UnitMax.
        if (bMax)
        {
            bFinished = false;
            DialogFactory.CreateOkLocalize(
                string.Empty, "FOREST_031", "DIALOG_BUTTON_002",
                () => bFinished = true,
                true);
            while (!bFinished) yield return null;
        }

        UICamera.allowInput = true;
        this.touch.IsEnabled = true;

        TutorialController.UpdatePassage(TutorialController.Passage.ForestGetUnit);
    }

    private IEnumerator PlayStory(int eventId, EventState state)
    {
        // Any state other than OPEN or CLOSE returns before any flag changes.
        if (state != EventState.OPEN && state != EventState.CLOSE)
            yield break;

        string dialogLabel = string.Empty;
        string storyName = string.Empty;
        int step = 0;

        bool bFinished = false;
        if (state == EventState.OPEN)
        {
            dialogLabel = "FOREST_033";
            // Event id 10 gives "Event0000000a_Start"; a close event uses the same id with
            // "_Finish".
            storyName = string.Format("Event{0}_Start", eventId.ToString("x8"));
            step = 1;
        }
        else if (state == EventState.CLOSE)
        {
            this.catcher.Reset();   //イベント終了時は捕獲失敗したものも揺れを止めるので同期
            dialogLabel = "FOREST_034";
            storyName = string.Format("Event{0}_Finish", eventId.ToString("x8"));
            step = 20;
        }

        // Flags are raised before the first yield, so Update_Event sees the story as running from
        // now on.
        this.bPlayStory = true;
        this.touch.IsEnabled = false;
        UICamera.allowInput = false;
        //ストーリーがあるならば、
        //最初にダイアログを表示
        //次にストーリーを再生
        if (StoryController.IsExistStory(storyName))
        {
            // Without a story asset, the dialog and story are skipped and only the server step
            // advances.
            bFinished = false;
            DialogFactory.CreateOkLocalize(
                string.Empty, dialogLabel, "DIALOG_BUTTON_002",
                () => bFinished = true,
                true);
            while (!bFinished) yield return null;

            bFinished = false;
            StoryController.Play(storyName, (isError) => { bFinished = true; }, false);
            while (!bFinished) yield return null;
        }
        // The step is advanced by one request per loop until it reaches the target (1 for open, 20
        // for close). An error stops the loop early. On an early exit, bPlayStory is cleared and
        // touch and input are enabled again.
        UICamera.allowInput = false;

        // An event missing from the local list triggers one list fetch. If that fetch fails, the
        // story ends and the flags are restored.
        var eventData = EventList.GetById(eventId);
        if (eventData == null)
        {
            var req = NetCommand.REQ_API_EVENT_GET_LIST.ToRequest();
            req.Connect();

            while (req.IsConnecting)
                yield return null;

            if (req.IsError)
            {
                this.bPlayStory = false;
                this.touch.IsEnabled = true;
                UICamera.allowInput = true;
                yield break;
            }

            eventData = EventList.GetById(eventId);
        }

        // The loop also stops if the event or its Ro is missing after a refresh.
        while (eventData != null && eventData.Ro != null && eventData.Ro.Step < step)
        {
            var req = NetCommand.REQ_API_EVENT_STEP.ToRequest() as ReqApiEventStep;
            req.event_id = eventId;
            req.Connect();

            while (req.IsConnecting)
                yield return null;

            if (req.IsError)
                break;

            eventData = EventList.GetById(eventId);
        }

        //再度同期取得して描画し直す
        if (state == EventState.CLOSE)
        {
            var co = Req();
            yield return StartCoroutine(co);
            if (!((bool)co.Current))
            {
                this.bPlayStory = false;
                this.touch.IsEnabled = true;
                UICamera.allowInput = true;
                yield break;
            }
            this.forestHUD.Init(this.seList, this.pointShopInfos);
            this.InitForest();
        }

        // Fades in after the rebuild, whether or not a story played.
        AnimationFade.SharedInstance.In();

        this.bPlayStory = false;
        this.touch.IsEnabled = true;
        UICamera.allowInput = true;
    }

    private void OnClickUchiwa()
    {
        // Item taps are ignored during a tutorial; otherwise they open the shop on the matching
        // tab.
        if (TutorialController.IsPlayingTutorial)
            return;

        this.OnShop(ScreenMgShop.Tab.Uchiwa);
    }

    private void OnClickDish()
    {
        if (TutorialController.IsPlayingTutorial)
            return;

        this.OnShop(ScreenMgShop.Tab.Ryouri);
    }

    private void OnClickObject()
    {
        if (TutorialController.IsPlayingTutorial)
            return;

        this.OnShop(ScreenMgShop.Tab.Otori);
    }
    #endregion
    #region Action
    private void OnMypage()
    {
        // Each leaving action waits until the catcher has nothing stacked and no request in
        // flight, so caught units are sent before the scene changes.
        if (this.catcher.StackCount > 0 || this.catcher.IsRequesting)
            return;

        // Cleared so that no story starts while the scene switches.
        this.bEnableEvent = false;
        Screen_Dock.SharedInstance.GoToSceneMyPage();
    }

    private void OnShop()
    {
        if (this.catcher.StackCount > 0 || this.catcher.IsRequesting)
            return;

        this.bEnableEvent = false;
        UICamera.allowInput = false;
        GoToScene("Scene_ForestShop");
    }

    private void OnShop(ScreenMgShop.Tab tab)
    {
        if (this.catcher.StackCount > 0 || this.catcher.IsRequesting)
            return;

        this.bEnableEvent = false;
        UICamera.allowInput = false;
        Hashtable option = new Hashtable();
        option[IScene.OptionKey_SelectForestShopTab] = tab;
        GoToScene("Scene_ForestShop", option);
    }

    private void OnPicturebook()
    {
        if (this.catcher.StackCount > 0 || this.catcher.IsRequesting)
            return;

        this.bEnableEvent = false;
        UICamera.allowInput = false;

        // Input is restored when the request answers, whether or not it succeeded; the scene
        // changes only on success.
        Scene_PictureBook.SceneRequest(bSuccess =>
        {
            UICamera.allowInput = true;
            if (!bSuccess)
                return;

            Hashtable option = new Hashtable();
            option[IScene.OptionKey_PictureBookForestMode] = true;
            SceneManager.SharedInstance.GoToScene("Scene_PictureBook", option);
        });
    }

    private void OnNew()
    {
        // Opening the new-info screen is refused during a catch or while events are queued.
        if (this.catchCount > 0)
            return;
        if (this.eventStack.Count > 0)
            return;

        this.bDisplayNew = true;
        this.touch.IsEnabled = false;
        var screenNewInfo = MCUIManager.CreateChildWithComponent<Screen_ForestNewInfo>(this.gameObject, this.screenForestNewInfoPrefab);

        // On close, the flags are restored and the new badge is refreshed.
        screenNewInfo.OnClose = () =>
        {
            this.bDisplayNew = false;
            this.touch.IsEnabled = true;
            this.forestHUD.SetNewBadge();
        };
    }
    #endregion

    #region From ScreenMapForest event
    /// <summary>
    /// レベルアップ
    /// </summary>
    private void OnLevelup(int oldLevel, int newLevel)
    {
        // The level-up is queued rather than shown at once, so EventExecuter plays it after any
        // earlier events.
        this.eventStack.Enqueue(new ForestEvent(ForestEvent.EventType.Levelup, new object[] { oldLevel, newLevel }));
    }
    #endregion
}
