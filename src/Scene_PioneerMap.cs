/*
 * Runs the expedition map screen from activation to the end of an expedition. OnActiveScene reads
 * its options, or hands off to the log for a notified team. InitMap then fetches missing map data,
 * plays the opening story, sets up and wires the MapViewController, and picks a mode from the
 * team's state in SetMapState. Ending an expedition, normally or by withdrawal, refreshes server
 * data, plays the return and unlock animations and opens the result screen. Closing the result
 * screen starts _DispContinueDialog, which runs the slate, story, tips and scene-return steps.
 * Coroutines pass their outcome as the last value they yield, which callers read from Current, and
 * most early exits turn UICamera.allowInput back on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;

public partial class Scene_PioneerMap : IScene {
    /// <summary>
    /// Public GameObject fields are serialized by Unity, so these prefabs are set on the scene
    /// object rather than in code. Each is instantiated under this object by PlayAnimation,
    /// MCUIManager.CreateChild or CreateChildWithComponent when its step runs.
    /// </summary>
    public GameObject   mapVCPrefab                         = null;
    public GameObject   mapResultPrefab                     = null;
    public GameObject   dialogLandmarkDetailPrefab          = null;
    public GameObject   tipsBBAPrefab                       = null;
    public GameObject   tipsGGPrefab                        = null;
    public GameObject   dialogMapResultPrefab               = null;
    public GameObject   mapClearPrefab                      = null;
    public GameObject   releaseAreaPrefab                   = null;
    public GameObject   releaseBasePrefab                   = null;
    public GameObject   releaseScoutPrefab                  = null;
    public GameObject   reclaimEndPrefab                    = null;
    public GameObject   reclaimEndBadPrefab                 = null;
    public GameObject   lockDestructionPrefab               = null;
    public GameObject   dialogReviewPrefab                  = null;
    public GameObject   arkOpenEffectPrefab                 = null;
    public GameObject   slateOpenEffectPrefab               = null;
    public GameObject   slateViewControllerPrefab           = null;
    public GameObject   gateOpenEventPrefab                 = null;

    public GameObject[] visibleDirectionPrefabs             = null;

    /// <summary>
    /// Children that were active when the scene was deactivated. SaveActiveObjects hides and
    /// records them, and RestoreActiveObjects shows them again and empties the list.
    /// </summary>
    private List<GameObject>        activeObjects           = null;
    /// <summary>
    /// Created once by CreateViewIfNeed and kept across activations. Every later step reads the
    /// current map and team from it and toggles its IsEnabled while dialogs or coroutines own the
    /// screen.
    /// </summary>
    private MapViewController       mapVC                   = null;
    /// <summary>
    /// The team the screen is working on. Null means no team is selected. It is replaced from the
    /// activation options, a notification, the menu start button or OnFinishPioneer, and all
    /// end-of-expedition code reads it rather than a parameter.
    /// </summary>
    private TeamInfo                teamInfo                = null;
    /// <summary>
    /// Both dialog references are destroyed and cleared on reactivation and on a notification
    /// hand-off. Their own OnFinish/OnReturn callbacks clear them when the player closes them.
    /// </summary>
    private Dialog_LandMarkDetail   dialogLandmarkDetail    = null;
    private PioneerResultDialog     progressDialog          = null;

    /// <summary>
    /// Map id from the options or the notified team. UpdateStoryQuest and PlayStoryEnemyWinFirst
    /// read this field, while most other steps use mapVC.CurrentMapId, which OnTapMenuStartButton
    /// copies back here.
    /// </summary>
    private int     mapId               = 0;
    /// <summary>
    /// Set when an expedition ends, from the team's ReleaseScoutID. It is later passed as the tab
    /// option when a tip with jump type 7 opens the unit shop.
    /// </summary>
    private int     releaseScountID     = 0;
    /// <summary>
    /// Set only when the activation options carry the finished key. SetMapState consumes it once,
    /// forcing the result flow, and then clears it.
    /// </summary>
    private bool    bPioneerFinished    = false;
    /// <summary>
    /// These three flags are reset at the start of _DispContinueDialog, set by ClearMapQuest, and
    /// read by IsClearedConditions for tip types 18, 19 and 20. They are only meaningful after
    /// ClearMapQuest has run.
    /// </summary>
    private bool    bAllClearMapQuestMain               = false;
    private bool    bAllClearMapQuestSub                = false;
    private bool    bReachArk           = false;


    /// <summary>
    /// bPioneerFinished is reset first so that a flag left from an earlier activation cannot force
    /// the result screen when the options no longer ask for it.
    /// </summary>
    public override void OnActiveScene(Hashtable option, Action didFinished) {
        bPioneerFinished = false;

        if (option != null) {
            if (option.ContainsKey(OptionKey_NotificationObject)) {
                // When the notification opens the log, didFinished reaches the scene manager only
                // through this callback, and the rest of the setup is skipped.
                bool bSuccess = GoLogFromNotification((option[OptionKey_NotificationObject] as System.Collections.Generic.Dictionary<string, object>), () => {
                                if (didFinished != null) didFinished();
                            });
                
                if (bSuccess) return;
            }
            
            // The value goes through ToString and int.Parse, so both a boxed int and a numeric
            // string work. Any other text throws a FormatException. A missing key keeps the
            // previous teamInfo.
            if (option.ContainsKey(OptionKey_TeamNumber)) {
                teamInfo = TeamList.Get(int.Parse(option[OptionKey_TeamNumber].ToString()));
            }
            
            // Without this key mapId keeps its value from the last activation or from a
            // notification that did not lead to the log.
            if (option.ContainsKey(OptionKey_MapId)) {
                mapId = int.Parse(option[OptionKey_MapId].ToString());
            }
            
            if (option.ContainsKey(OptionKey_IsPioneerFinished)) {
                bPioneerFinished = true;
            }
        }
        
        // Dialogs left open when the scene was last left are removed before the map is rebuilt, so
        // old landmark or progress dialogs do not reappear over the new state.
        if (dialogLandmarkDetail != null) {
            Destroy(dialogLandmarkDetail.gameObject);
            dialogLandmarkDetail = null;
        }
        
        if (progressDialog != null) {
            Destroy(progressDialog.gameObject);
            progressDialog = null;
        }
        
        CreateViewIfNeed();
        UpdateSubSlateBadge(mapId);
        // InitMap calls didFinished itself, either on an early failure or once hidden children are
        // restored, so OnActiveScene returns before setup is complete.
        StartCoroutine(InitMap(mapId, didFinished));
    }
    
    private void CreateViewIfNeed() {
        if (mapVC == null) {
            // The view starts disabled. Only the in-progress branch of SetMapState and the various
            // dialog-close callbacks turn it back on.
            mapVC = MCUIManager.CreateChildWithComponent<MapViewController>(this.gameObject, mapVCPrefab);
            mapVC.IsEnabled = false;
        }
    }
    
    /// <summary>
    /// Marks every type 1 quest of the map as already seen in the sub-slate badge data. The file is
    /// written only when at least one new group was marked. For example, with two type 1 quests of
    /// which one is already marked, one Already call and one write happen.
    /// </summary>
    private void UpdateSubSlateBadge(int mapId) {
        BadgeData badgeData = MIRORIAApp.LocalData.SubSlateBadgeData;
        
        //サブスレートのバッヂチェック
        bool bChanged = false;
        List<MapQuestInfo> quests = MapQuestList.GetByMapId(mapId, false);
        foreach (MapQuestInfo info in quests) {
            if (info.Template.type != 1)   continue;
            if (badgeData.IsAlready(info.Ro.QuestGroupId))  continue;
            badgeData.Already(info.Ro.QuestGroupId);
            bChanged = true;
        }
        if (bChanged)   MIRORIAApp.LocalData.WriteToFile();
    }

    /// <summary>
    /// Order matters here. The map data must exist before the opening story and mapVC.Init, and
    /// callbacks are wired only after the fade-in has started and the camera is active. SetMapState
    /// runs last, after the landmark reveal.
    /// </summary>
    IEnumerator InitMap(int map_id, Action didFinished) {
        IEnumerator co = null;

        // Mapの情報を取得.
        co = ReqMapInfo(map_id);
        yield return StartCoroutine(co);
        // ReqMapInfo ends by yielding a bool. On false the screen is released without initializing
        // the view, and didFinished is still called so the scene change does not hang.
        if (!(bool)co.Current) {
            UICamera.allowInput = true;
            if (didFinished != null) didFinished();
            yield break;
        }
        
        // 冒険開始時のストーリーを再生.
        co = UpdateStoryQuest(StoryType.Opening);
        yield return StartCoroutine(co);
        // UpdateStoryQuest yields 0 for no story, 1 for played and 2 for a story error. Only 2
        // aborts. Otherwise mapVC.Init runs next for a positive map id, with the team number only
        // when a team exists and its state is neither 0 nor 1, and -1 in every other case.
        if ((int)co.Current == 2) {
            UICamera.allowInput = true;
            if (didFinished != null) didFinished();
            yield break;
        }
        
        // Mapの初期化.
        if (map_id > 0) mapVC.Init(map_id, teamInfo == null || teamInfo.Info.State == 0 || teamInfo.Info.State == 1 ? -1 : teamInfo.Info.TeamNumber);

        // カメラの中心軸.
        Vector2 center  = Vector2.zero;
        Vector2 size    = Vector2.zero;
        
        // The view rectangle is fixed at 640 units wide and spans the screen height minus the map
        // paddings. For example, with a screen height of 1136, PaddingTop 100 and PaddingBottom
        // 150, top is 468 and bottom is -418, which gives center (0, 25) and size (640, 886).
        float left      = -320;
        float right     =  320;
        float top       =  MCCameraResizer2D.ScreenSize.y / 2f - MapView.PaddingTop;
        float bottom    = -MCCameraResizer2D.ScreenSize.y / 2f + MapView.PaddingBottom;
        
        center.x = (right + left) * 0.5f;
        center.y = (top + bottom) * 0.5f;
        
        size.x = right - left;
        size.y = top - bottom;
        
        mapVC.ViewCenter = center;
        mapVC.ViewSize   = size;
        
        // Children hidden by SaveActiveObjects are shown again here, before didFinished, so the
        // scene is visible again when the manager is told it is ready.
        RestoreActiveObjects();
        
        if (didFinished != null) didFinished();
        
        AnimationFade.SharedInstance.In();
        yield return null;
        
        mapVC.MapCamera.gameObject.SetActive(true);
        
        // マップのチーム部隊がタップされた時の処理.
        mapVC.OnTapTeam = this.OnTapTeam;
        
        // 冒険開始時の処理をする.
        mapVC.OnStart   = this.OnStartPioneer;
        
        // 帰還部隊が所定の位置に到着した時の処理.
        mapVC.OnFinishPioneer   = this.OnFinishPioneer;
        
        // マップのランドマークをタップした時の処理.
        mapVC.OnTapLandmark     = this.OnTapLandmark;
        
        mapVC.OnTapMenuStartButton  = this.OnTapMenuStartButton;
        mapVC.SetAreaDelegate(this.OnReturnAreaSelect);
        
        // いろんな実験的実装.
        TutorialController.UpdateFrom(mapVC);
        
        // The log, progress and withdraw actions are wired only for a state 2 team. For other
        // states the nulls passed below clear any delegates left from an earlier visit.
        System.Action<TeamInfo> onTapTeam = null;
        System.Action onProgress = null;
        System.Action onWithdraw = null;
        if (teamInfo != null && teamInfo.Info.State == 2) {
            onProgress  = this.OnProgress;
            onWithdraw  = this.OnWithdraw;
            onTapTeam   = this.OnTapTeam;
        }
        
        // The return and team-edit actions are wired for every state. The three team-action
        // setters below take the values chosen above.
        mapVC.SetReturnDelegate(this.OnReturn);
        mapVC.SetLogDelegate(onTapTeam);
        mapVC.SetProgressDelegate(onProgress);
        mapVC.SetWithdrawDelegate(onWithdraw);
        mapVC.SetTeamEditDelegate(this.OnTeamEdit);
        
        mapVC.SetMenuDisp(true);
        mapVC.SetLogHelpTextDisp(true);
        mapVC.SetSideMenuHelpTextDisp(true);

        mapVC.CenteredCurrentTeam();
        mapVC.SetMenuWindow(false);
        
        // mapVC.Init was only called for a positive id, so IsReady is awaited only in that case. A
        // zero or negative id would otherwise wait forever.
        if (map_id > 0)
        {
            // 初期設定が終わるまで待つ.
            while (!mapVC.IsReady) yield return null;
        }

        // 表示ビジビリティ系の着眼点を探す演出.
        yield return StartCoroutine(VisibleLandmarkEffect());

        // The mode is chosen only after the landmark reveal, so input is not turned on while the
        // camera tour is playing.
        SetMapState();
    }
    
    /// <summary>
    /// Branch order matters. The forced result comes first, and the null check comes before any
    /// access to teamInfo.Info. The final else covers state 2 and any state other than 1 and 3,
    /// including 0.
    /// </summary>
    private void SetMapState() {
        UICamera.allowInput = true;
        
        // This branch starts the finish flow even though the map was just built. The flag is
        // cleared right away so the next SetMapState call from the menu does not repeat it.
        if (bPioneerFinished) {
            // 強制リザルト表示だった場合.
            PioneerFinish(teamInfo);
            bPioneerFinished = false;
        } else if (teamInfo == null) {
            // 出撃前。
            mapVC.StartPioneerMode();
        } else if (teamInfo.Info.State == 1) {
            // 出撃前。
            mapVC.StartPioneerMode();
            // The parameter refresh is skipped if the scene changed before the selection callback
            // arrived.
            mapVC.OnSelectTeam(teamInfo.Info.TeamNumber, () => {
                if (!SceneManager.SharedInstance.IsCurrentScene("Scene_PioneerMap")) return;
                mapVC.UpdateParameters();
            });
        } else if (teamInfo.Info.State == 3) {
            // 帰還後。
            mapVC.StartViewMode();
            // The result is forced to failure whenever the real end date differs from the planned
            // one.
            DisplayResult(teamInfo.Info.EndDateReal != teamInfo.Info.EndDate);
        } else {
            // 冒険中。
            mapVC.StartViewMode();
            mapVC.IsEnabled = true;
            
            // A team still in state 2 whose real end time has passed at server time keeps input
            // off here. Leaving that state is handled by other callbacks, such as OnFinishPioneer.
            if (teamInfo.Info.State == 2 && (ulong)teamInfo.Info.EndDateReal <= MCSystem.GetUnixServerTime()) {
                UICamera.allowInput = false;
            }
        }
        
        BGMPlayer.Play(BGMPlayer.Name.Pioneer);
        TutorialController.UpdatePoint(TutorialController.Point.Pioneer, this.gameObject);
    }

    /// <summary>
    /// didFinished is called before the BGM change and the hiding of children. The title BGM is
    /// kept off only when going to Scene_Log, because the log returns here.
    /// </summary>
    public override void OnDeactiveScene(Action didFinished) {
        if (didFinished != null) didFinished();
        
        // The scene name is compared as an exact string.
        if (SceneManager.SharedInstance.NextSceneName != "Scene_Log") {
            BGMPlayer.Play(BGMPlayer.Name.Title);
        }
        
        // 有効になっている GameObject を記録しておく.
        // これは「ログ画面」表示対策.
        SaveActiveObjects();
    }

    /// <summary>
    /// Only children that are active are recorded and then hidden. Children already inactive stay
    /// inactive after restore, and the Contains check stops a child from being recorded twice.
    /// </summary>
    private void SaveActiveObjects() {
        if (activeObjects == null) activeObjects = new List<GameObject>();
        
        foreach (Transform child in transform) {
            if (!child.gameObject.activeSelf) continue;
            if (activeObjects.Contains(child.gameObject)) continue;
            
            activeObjects.Add(child.gameObject);
            child.gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// The list is cleared after use, so each save and restore pair starts fresh. With no prior
    /// save this does nothing.
    /// </summary>
    private void RestoreActiveObjects() {
        if (activeObjects == null) return;
        
        foreach (GameObject activeObject in activeObjects) {
            activeObject.SetActive(true);
        }
        
        activeObjects.Clear();
    }
    
    /// <summary>
    /// Returns false when the notification has no team number or the team is not out, and the
    /// caller then does the normal setup. Otherwise it opens the log for that team and hands the
    /// callback on.
    /// </summary>
    public bool GoLogFromNotification(System.Collections.Generic.Dictionary<string, object> notif, Action callback = null)  {
        if (notif == null)   return false;
        if (!notif.ContainsKey("teamNumber"))  return false;
        // A team number that is not numeric throws here. Input is still enabled and no dialog has
        // been touched at that point.
        int teamNumber = int.Parse(notif["teamNumber"].ToString());
        
        UICamera.allowInput = false;
        if (progressDialog != null) {
            Destroy(progressDialog.gameObject);
            progressDialog = null;
        }
        
        if (dialogLandmarkDetail != null) {
            Destroy(dialogLandmarkDetail.gameObject);
            dialogLandmarkDetail = null;
        }
        

        // From here on teamInfo and mapId are overwritten even if false is returned. OnActiveScene
        // then continues with them unless its own team-number or map-id options replace them.
        teamInfo = TeamList.Get(teamNumber);
        mapId = teamInfo.Info.MapTemplateId;
        
        // Only a team that is out can open the log. Any other state gives input back and returns
        // false so that OnActiveScene runs the normal setup.
        if (teamInfo.Info.State != 2) {
            UICamera.allowInput = true;
            return false;
        }
        
        _OnTapTeam(teamInfo, callback);

        // Clearing the stored notification after the hand-off keeps the same notification from
        // sending the player to the log again.
        NotificationManager.LastReceivedNotification = null;

        return true;
    }
    
    /// <summary>
    /// Re-reads the selected team and map from the view and re-wires the team actions as InitMap
    /// does. It then reruns SetMapState, so the mode follows the newly chosen team.
    /// </summary>
    private void OnTapMenuStartButton() {
        teamInfo = TeamList.Get(mapVC.CurrentTeamNumber);
        mapId = mapVC.CurrentMapId;
        
        Action onProgress = null;
        Action onWithdraw = null;
        Action<TeamInfo> onTapTeam = null;
        if (teamInfo != null && teamInfo.Info.State == 2) {
            onProgress  = this.OnProgress;
            onWithdraw  = this.OnWithdraw;
            onTapTeam   = this.OnTapTeam;
        }
        
        mapVC.SetLogDelegate(onTapTeam);
        mapVC.SetProgressDelegate(onProgress);
        mapVC.SetWithdrawDelegate(onWithdraw);
        
        SetMapState();
    }
    
    /// <summary>
    /// This scene is passed as NextScene so that team editing can return to it.
    /// </summary>
    private void OnTeamEdit() {
        Hashtable nextOption = new Hashtable();
        nextOption[IScene.OptionKey_NextScene] = "Scene_PioneerMap";

        GoToScene("Scene_TeamEdit", nextOption, true);
    }

    /// <summary>
    /// A map whose id, masked with 0x00F00000, equals 0x00500000 and whose world info has a nonzero
    /// event id goes back to the event list. For example, 0x00512003 masked gives 0x00500000. All
    /// other returns go to Scene_Pioneer when there is no team or the team is in state 0 or 1, and
    /// to my page otherwise.
    /// </summary>
    private void OnReturn() {
        if ((mapVC.CurrentMapId & 0x00F00000) == 0x00500000) {
            MapInfo mapInfo = MapList.Get(mapVC.CurrentMapId);
            if (mapInfo != null && mapInfo.WorldInfo.event_id != 0) {
                // イベントへ.
                UICamera.allowInput = false;
                // Input is off while the event list request runs and is restored in the callback.
                // On failure the player stays on the map.
                Dialog_EventList.OpenRequest((bool bSuccess) => {
                    UICamera.allowInput = true;
                    if (!bSuccess)  return;
                    
                    Tm_event_list tm = MIRORIAApp.ItemTemplateManager.Get<Tm_event_list>();
                    Scene_Event.Init(tm.GetDataFromID(mapInfo.WorldInfo.event_id));
                    Hashtable nextOption = new Hashtable();
                    nextOption[IScene.OptionKey_SelectEventMapList] = true;
                    GoToScene("Scene_Event", nextOption, false);
                });

                return;
            }
        }
        
        if (teamInfo == null || teamInfo.Info.State == 0 || teamInfo.Info.State == 1) {
            Hashtable nextOption = new Hashtable();
            if (teamInfo != null) {
                nextOption[IScene.OptionKey_TeamNumber] = teamInfo.Info.TeamNumber;
            }

            // The map-select start sequence, with world and stage, is added only when
            // Scene_Pioneer is not cached and the id matches the same mask pattern. Otherwise
            // Scene_Pioneer is opened with only the team number, or with no options.
            if (!SceneManager.SharedInstance.IsCachedScene("Scene_Pioneer") && (mapVC.CurrentMapId & 0x00F00000) == 0x00500000) {
                MapInfo mapInfo = MapList.Get(mapVC.CurrentMapId);
                nextOption[IScene.OptionKey_StartSequence] = Scene_Pioneer.Sequence.MapSelect;
                nextOption[IScene.OptionKey_WorldNo]  = mapInfo.WorldInfo.world_no;
                nextOption[IScene.OptionKey_StageNo]  = mapInfo.WorldInfo.stage_no;
            }
            
            GoToScene("Scene_Pioneer", nextOption, false);
        } else {
            GoToScene("Scene_MyPage");
        }
    }

    /// <summary>
    /// The area-select sequence is requested only together with a team number. With no team an
    /// empty option table is sent.
    /// </summary>
    private void OnReturnAreaSelect() {
        Hashtable nextOption = new Hashtable();
        if (teamInfo != null) {
            nextOption[IScene.OptionKey_TeamNumber] = teamInfo.Info.TeamNumber;
            nextOption[IScene.OptionKey_StartSequence] = Scene_Pioneer.Sequence.AreaSelect;
        }
        
        GoToScene("Scene_Pioneer", nextOption);
    }

    private void OnQuest() {
    }

    /// <summary>
    /// The IsEnabled check stops repeated taps from starting a second progress routine while the
    /// first holds the view disabled.
    /// </summary>
    private void OnProgress() {
        if (!mapVC.IsEnabled)   return;
        
        mapVC.IsEnabled = false;
        UICamera.allowInput = false;
        StartCoroutine(_ProgressRoutine());
    }
    
    /// <summary>
    /// Refreshes the team's log queue when it is missing or stale, then builds the progress dialog
    /// list from logs that have already executed.
    /// </summary>
    private IEnumerator _ProgressRoutine() {
        if (teamInfo.Logs == null || teamInfo.IsNeedUpdateLog(MCSystem.GetUnixServerTime())) {
            IEnumerator co = teamInfo.UpdateQueue();
            yield return StartCoroutine(co);
            // UpdateQueue's last value is an int whose lowest bit marks failure. For the code 347
            // a dialog sends the player to my page and input stays off. Any other failure gives
            // input and the view back.
            if (((int)(co.Current) & 0x01) != 0) {
                if ((int)co.Current == 347) {
                    DialogFactory.CreateOkLocalize("PIONEER_047", "PIONEER_048", "DIALOG_BUTTON_002", () => {
                        Screen_Dock.SharedInstance.GoToSceneMyPage();
                    });
                    yield break;
                }
                
                UICamera.allowInput = true;
                mapVC.IsEnabled = true;
                
                yield break;
            }
        }

        // Logs with an execute date after the current server time are skipped. Each log that
        // passes adds entries in order with a count of 0, and duplicates are not merged. For
        // example, a log with EventId 9, EnemyId 42 and GainItemTemplateId0 7 adds (42, 0) and (7,
        // 0). EventId 12 adds the fixed id 0x00100000.
        ulong time = MCSystem.GetUnixServerTime();
        List<KeyValuePair<int, int>> tmp = new List<KeyValuePair<int, int>>();
        if (teamInfo.Logs != null) {
            foreach (RocPioneerLogInfo info in teamInfo.Logs) {
                if (time < (ulong)info.ExecuteDate)  continue;
                
                if (info.EnemyId > 0 && info.EventId == 9) {
                    tmp.Add(new KeyValuePair<int, int>(info.EnemyId, 0));
                }
                
                if (info.EventId == 12) {
                    tmp.Add(new KeyValuePair<int, int>(0x00100000, 0));
                }
                
                if (info.GainItemTemplateId0 > 0) {
                    tmp.Add(new KeyValuePair<int, int>(info.GainItemTemplateId0, 0));
                }
                
                if (info.GainItemTemplateId1 > 0) {
                    tmp.Add(new KeyValuePair<int, int>(info.GainItemTemplateId1, 0));
                }
                
                if (info.GainItemTemplateId2 > 0) {
                    tmp.Add(new KeyValuePair<int, int>(info.GainItemTemplateId2, 0));
                }
                
                if (info.GainItemTemplateId3 > 0) {
                    tmp.Add(new KeyValuePair<int, int>(info.GainItemTemplateId3, 0));
                }
                
                if (info.GainItemTemplateId4 > 0) {
                    tmp.Add(new KeyValuePair<int, int>(info.GainItemTemplateId4, 0));
                }
            }
        }
        
        UICamera.allowInput = true;
        progressDialog = MCUIManager.CreateChildWithComponent<PioneerResultDialog>(this.gameObject, dialogMapResultPrefab);
        progressDialog.Init(Localization.Localize("PIONEER_015"), Localization.Localize("PIONEER_016"), Localization.Localize("DIALOG_BUTTON_002"), null, tmp);
        // Closing the dialog re-enables the map view and drops the reference. Input was already
        // turned back on before the dialog opened.
        progressDialog.OnReturn = () => {
            mapVC.IsEnabled = true;
            progressDialog = null;
        };
    }
    
    /// <summary>
    /// The limit of 5 uses PioneerEndCount from the cached async player data. Missing data is
    /// treated as being at the limit. With a count of 3 the confirm message is formatted with 2.
    /// Choosing yes leaves the view disabled while _Withdraw runs, and every other choice
    /// re-enables it.
    /// </summary>
    private void OnWithdraw() {
        if (!mapVC.IsEnabled)   return;
        
        mapVC.IsEnabled = false;
        
        // 回数のチェック.
        RocPlayerAsync async = NetCache.SharedInstance.Get(ServerClassCode.RocPlayerAsync) as RocPlayerAsync;
        if (async == null || async.PioneerEndCount >= 5) {
            // エラーダイアログを出す.
            string msg = string.Format(Localization.Localize("PIONEER_027"), 5);
            DialogFactory.CreateOkLocalize("PIONEER_000", msg, "DIALOG_BUTTON_002", () => {
                mapVC.IsEnabled = true;
            });
        } else {
            // 帰還させるダイアログを出す.
            string msg = string.Format(Localization.Localize("PIONEER_026"), 5 - async.PioneerEndCount);
            DialogFactory.Create2ButtonLocalize("PIONEER_000", msg, "DIALOG_BUTTON_000", () => {
                StartCoroutine(_Withdraw(teamInfo));
            }, "DIALOG_BUTTON_001", () => {
                mapVC.IsEnabled = true;
            });
        }


    }
    
    /// <summary>
    /// Ends an expedition early. It refreshes a stale log, saves the clear counts, calls
    /// PIONEER_END_FAILED and reloads landmarks and units. It then plays the return and unlock
    /// animations and opens the result screen as a failure. On failures after the first check only
    /// input is restored.
    /// </summary>
    private IEnumerator _Withdraw(TeamInfo team) {
        bool bFinished = false;
        UICamera.allowInput = false;

        //　クエストクリア.
        int mapTemplateId = team.Info.MapTemplateId;
        
        // The same UpdateQueue result rule applies here: the low bit marks failure, and 347 leads
        // to my page.
        if (team.IsNeedUpdateLog(MCSystem.GetUnixServerTime())) {
            IEnumerator co = team.UpdateQueue();
            yield return StartCoroutine(co);
            if (((int)(co.Current) & 0x01) != 0) {
                if ((int)co.Current == 347) {
                    DialogFactory.CreateOkLocalize("PIONEER_047", "PIONEER_048", "DIALOG_BUTTON_002", () => {
                        Screen_Dock.SharedInstance.GoToSceneMyPage();
                    });
                    yield break;
                }

                UICamera.allowInput = true;
                yield break;
            }
        }
        
        // リザルト用の情報を取るため、PioneerWaitが実行される前に一時的にクエストクリアだけを実施しておく
        List<MapQuestInfo> tmpQuests = MapQuestList.GetByMapId(mapVC.CurrentMapId, false);
        // ClearMapQuest and _DispContinueDialog later compare IsCurrentClear with these saved
        // counts, so this must run before the server call that updates clear progress.
        foreach (MapQuestInfo quest in tmpQuests)
        {
            quest.SetSaveCurrentClearNum();
        }

        ReqApiPioneerEndFailed req = NetCommand.REQ_API_PIONEER_END_FAILED.ToRequest() as ReqApiPioneerEndFailed;
        req.team_no = team.Info.TeamNumber;
        req.Connect();
        while (req.IsConnecting) {
            yield return null;
        }
        
        // The time-over result code sends the player to my page and leaves input off. Any other
        // error only gives input back.
        if (req.Response.IsError) {
            if (req.Response.ResultCode == ServerResultCode.ERR_GET_EVENT_BONUS_TIME_OVER) {
                // 期間が終了しているエラーが発生.
                DialogFactory.CreateOkLocalize("PIONEER_047", "PIONEER_048", "DIALOG_BUTTON_002", () => {
                    Screen_Dock.SharedInstance.GoToSceneMyPage();
                });
                yield break;
            }
            
            UICamera.allowInput = true;
            yield break;
        }
        
        RocPlayerAsync async = NetCache.SharedInstance.Get(ServerClassCode.RocPlayerAsync) as RocPlayerAsync;
        // After a successful request the withdrawal count is raised locally, so the next
        // OnWithdraw check sees the new value without a refetch.
        if (async != null) async.AddPioneerEndCount();
        
        // The landmark list for the team's map is reloaded, using the map template id captured
        // before any request, and the unit list after it. Either failing stops the flow before any
        // animation.
        ReqApiPioneerLandmarksGetList req2 = NetCommand.REQ_API_PIONEER_LANDMARKS_GET_LIST.ToRequest() as ReqApiPioneerLandmarksGetList;
        req2.map_template_id = mapTemplateId;
        req2.Connect();
        while (req2.IsConnecting) {
            yield return null;
        }
        if (req2.Response.IsError) {
            UICamera.allowInput = true;
            yield break;
        }
        

        ReqApiUnitGetList req3 = NetCommand.REQ_API_UNIT_GET_LIST.ToRequest() as ReqApiUnitGetList;
        req3.Connect();
        while (req3.IsConnecting) {
            yield return null;
        }
        if (req3.Response.IsError) {
            UICamera.allowInput = true;
            yield break;
        }

        // チームが戻ってくる演出
        yield return StartCoroutine(PlayAnimation(reclaimEndBadPrefab));

        // Unlock animations play one landmark at a time. bFinished is reset before each call, and
        // the loop waits for that landmark's callback before starting the next.
        if (team.PioneerRewardItemInfo != null && team.PioneerRewardItemInfo.RocBaseOpenInfo.Length > 0) {
            yield return StartCoroutine(PlayAnimation(releaseBasePrefab));

            // 新しいタイルが解放されるためのメソッド
            RocBaseOpenInfo[] items = team.PioneerRewardItemInfo.RocBaseOpenInfo;
            for (int i = 0; i < items.Length; i++) {
                RocBaseOpenInfo item = items[i];
                
                bFinished = false;
                this.mapVC.PlayUnlockLandmark(item.LandmarkId, lockDestructionPrefab, () => {
                    bFinished = true;
                });
                
                while (!bFinished) {
                    yield return null;
                }
            }
        }

        if (team.IsReleaseScout()) {
            yield return StartCoroutine(PlayAnimation(releaseScoutPrefab));
        }

        // The scout id is stored for a later tip jump. StartTeamOut runs before the result screen
        // opens.
        releaseScountID = team.ReleaseScoutID();
        mapVC.StartTeamOut();
        DisplayResult(bForceFailed: true);   // 強制的に失敗でリザルト表示
        
        UICamera.allowInput = true;
    }

    /// <summary>
    /// On the first expedition start of a map that has the push-notification explanation, only that
    /// explanation is shown and the menu refreshed. Otherwise the view and input are locked and the
    /// tap is treated as opening the team log.
    /// </summary>
    private void OnStartPioneer(RocFoodInfo foodInfo) {
        if (TutorialController.IsFirstTimeExpPushNotification(mapId)) {
            mapVC.UpdateMenu();
            TutorialController.FirstTimeExp(this.gameObject, FirstTimeExpType.PushNotification);
            return;
        }
        
        mapVC.IsEnabled = false;
        UICamera.allowInput = false;
        OnTapTeam(teamInfo);
    }

    /// <summary>
    /// Called when a returning team reaches its place on the map. It locks the screen and asks
    /// whether to view the log first. Yes opens the log through OnTapTeam, and no starts the finish
    /// coroutine.
    /// </summary>
    private void OnFinishPioneer(TeamInfo team) {
        mapVC.IsEnabled = false;
        teamInfo = team;
        UICamera.allowInput = false;

        if (!TutorialController.IsPlayingTutorial)  Screen_Dock.SharedInstance.SetButtonActive(false);
        if (Screen_Dock.SharedInstance != null)     Screen_Dock.SharedInstance.SubClose();
        
        DialogFactory.Create2ButtonLocalize("PIONEER_000", "PIONEER_006", "DIALOG_BUTTON_000", () => {
            OnTapTeam(teamInfo);
        }, "DIALOG_BUTTON_001", () => {
            StartCoroutine(PioneerFinish());
        });
    }

    /// <summary>
    /// Public entry used by SetMapState for a forced result. It locks the view and input before the
    /// finish coroutine takes over.
    /// </summary>
    public void PioneerFinish(TeamInfo team) {
        mapVC.IsEnabled = false;
        teamInfo = team;
        UICamera.allowInput = false;
        StartCoroutine(PioneerFinish());
    }
    
    /// <summary>
    /// Normal end of an expedition. The map template id is read first, the clear counts are saved
    /// before PIONEER_WAIT, and landmarks, units and, after a scout release, the gacha unit list
    /// are reloaded. Every failure re-enables both input and the view, except for the time-over
    /// code.
    /// </summary>
    private IEnumerator PioneerFinish() {
        bool bFinished = false;
        int mapTemplateId = teamInfo.Info.MapTemplateId;
        UICamera.allowInput = false;

        if (teamInfo.IsNeedUpdateLog(MCSystem.GetUnixServerTime())) {
            IEnumerator co = teamInfo.UpdateQueue();
            yield return StartCoroutine(co);
            // Same convention as the other UpdateQueue callers: an odd result is a failure, and
            // 347 leads to my page.
            if (((int)(co.Current) & 0x01) != 0) {
                if ((int)co.Current == 347) {
                    DialogFactory.CreateOkLocalize("PIONEER_047", "PIONEER_048", "DIALOG_BUTTON_002", () => {
                        Screen_Dock.SharedInstance.GoToSceneMyPage();
                    });
                    yield break;
                }

                UICamera.allowInput = true;
                mapVC.IsEnabled = true;
                yield break;
            }
        }

        // リザルト用の情報を取るため、PioneerWaitが実行される前に一時的にクエストクリアだけを実施しておく
        List<MapQuestInfo> tmpQuests = MapQuestList.GetByMapId(mapVC.CurrentMapId, false);
        foreach (MapQuestInfo quest in tmpQuests)
        {
            quest.SetSaveCurrentClearNum();
        }
        
        // サーバーから最新の情報を取得.
        ReqApiPioneerWait req = NetCommand.REQ_API_PIONEER_WAIT.ToRequest() as ReqApiPioneerWait;
        // PIONEER_WAIT is keyed by the team number only.
        req.team_no = teamInfo.Info.TeamNumber;
        req.Connect();
        while (req.IsConnecting) {
            yield return null;
        }
        
        if (req.Response.IsError) {
            if (req.Response.ResultCode == ServerResultCode.ERR_GET_EVENT_BONUS_TIME_OVER) {
                // 期間が終了しているエラーが発生.
                DialogFactory.CreateOkLocalize("PIONEER_047", "PIONEER_048", "DIALOG_BUTTON_002", () => {
                    Screen_Dock.SharedInstance.GoToSceneMyPage();
                });
                yield break;
            }
            
            UICamera.allowInput = true;
            mapVC.IsEnabled = true;
            yield break;
        }
        
        ReqApiPioneerLandmarksGetList req2 = NetCommand.REQ_API_PIONEER_LANDMARKS_GET_LIST.ToRequest() as ReqApiPioneerLandmarksGetList;
        req2.map_template_id = mapTemplateId;
        req2.Connect();
        while (req2.IsConnecting) {
            yield return null;
        }
        if (req2.Response.IsError) {
            UICamera.allowInput = true;
            mapVC.IsEnabled = true;
            yield break;
        }

        ReqApiUnitGetList req4 = NetCommand.REQ_API_UNIT_GET_LIST.ToRequest() as ReqApiUnitGetList;
        req4.Connect();
        while (req4.IsConnecting) {
            yield return null;
        }
        if (req4.Response.IsError) {
            UICamera.allowInput = true;
            mapVC.IsEnabled = true;
            yield break;
        }
        
        if (teamInfo.IsReleaseScout()) {
            // 見張り台解放で出撃枠が増差えた時.
            ReqApiBase req3 = NetCommand.REQ_API_GACHA_UNIT_GET_LIST.ToRequest();
            // The gacha unit list request runs only when the expedition released a scout. Tip type
            // 17 later reads that cached list.
            req3.Connect();
            while (req3.IsConnecting) {
                yield return null;
            }
            if (req3.Response.IsError) {
                UICamera.allowInput = true;
                mapVC.IsEnabled = true;
                yield break;
            }
        }
        
        // The four queue lists are cleared only after every request has succeeded. An early
        // failure leaves them as they were.
        teamInfo.LandmarkQueues = null;
        teamInfo.NormalQueues = null;
        teamInfo.CloudQueues = null;
        teamInfo.LocalNotificationQueues = null;
        
        // A team with life left plays the normal return animation. Life of 0 or less plays the bad
        // one.
        yield return StartCoroutine(PlayAnimation(teamInfo.TeamLifeNow > 0 ? reclaimEndPrefab : reclaimEndBadPrefab));

        // チーム部隊がベースに帰ってくる演出.
        if (teamInfo.PioneerRewardItemInfo != null && teamInfo.PioneerRewardItemInfo.RocBaseOpenInfo.Length > 0) {
            // The base-release animation plays once before the per-landmark unlocks. Each unlock
            // waits for its own callback.
            yield return StartCoroutine(PlayAnimation(releaseBasePrefab));

            // 新しいタイルが解放されるためのメソッド
            RocBaseOpenInfo[] items = this.teamInfo.PioneerRewardItemInfo.RocBaseOpenInfo;
            for (int i = 0; i < items.Length; i++) {
                RocBaseOpenInfo item = items[i];
                
                bFinished = false;
                this.mapVC.PlayUnlockLandmark(item.LandmarkId, lockDestructionPrefab, () => {
                    bFinished = true;
                });
                
                while (!bFinished) {
                    yield return null;
                }
            }
        }

        if (teamInfo.IsReleaseScout()) {
            yield return StartCoroutine(PlayAnimation(releaseScoutPrefab));
        }

        // Same ending as _Withdraw, except the result is not forced to failure.
        releaseScountID = teamInfo.ReleaseScoutID();
        mapVC.StartTeamOut();
        
        DisplayResult(bForceFailed: false);
        
        UICamera.allowInput = true;
    }

    /// <summary>
    /// Clearing these three delegates removes the log, progress and withdraw actions for the
    /// finished team. The result controller's OnFinish turns input off and hands over to
    /// _DispContinueDialog.
    /// </summary>
    private void DisplayResult(bool bForceFailed) {
        mapVC.SetLogDelegate(null);
        mapVC.SetProgressDelegate(null);
        mapVC.SetWithdrawDelegate(null);

        // リザルト表示.
        if (!TutorialController.IsPlayingTutorial)  Screen_Dock.SharedInstance.SetButtonActive(false);
        PioneerResultController reqult = MCUIManager.CreateChildWithComponent<PioneerResultController>(this.gameObject, mapResultPrefab);
        reqult.Init(PioneerResultController.Mode.ResultItem, teamInfo, teamInfo.PioneerRewardItemInfo, bForceFailed);
        reqult.OnFinish = () => {
            UICamera.allowInput = false;
            StartCoroutine(_DispContinueDialog());
        };
    }

    /// <summary>
    /// Loads the unit bundle named by the id in eight lowercase hex digits, for example 255 gives
    /// "000000ff", and puts its UIAtlas on every target. A failed load or a bundle without an atlas
    /// leaves the sprites unchanged. An empty sprite name keeps each sprite's current name.
    /// </summary>
    private IEnumerator UpdateMainScreenFromUnit(int unitId, List<UISprite> targets, string spriteName) {
        if (targets.Count <= 0)     yield break;

        UIAtlas     atlas = null;
        bool        bLoaded = false;

        MIRORIAApp.UnitAssetManager.Load(unitId.ToString("x8"), (UnityEngine.Object bundle, bool isError) => {
            bLoaded = true;
            if (isError || bundle == null) return;

            atlas = (bundle as GameObject).GetComponent<UIAtlas>();
        });
        while (!bLoaded) {
            yield return null;
        }       

        if (atlas == null)  yield break;

        // Sprites with a UISpriteAnimation rebuild their frame list, so the animation uses frames
        // from the new atlas.
        foreach (UISprite target in targets) {
            target.atlas = atlas;
            if (!string.IsNullOrEmpty(spriteName))  target.spriteName = spriteName;

            // UISpriteAnimationがついていればRebuildSpriteListを呼ぶ.
            UISpriteAnimation anm = target.GetComponent<UISpriteAnimation>();
            if (anm != null)    anm.RebuildSpriteList();
        }

        yield break;
    }

    /// <summary>
    /// Groups the prefab's sprites by the unit slot in their names. Unit1 is the leader and Unit2
    /// to Unit5 are the four members. If two slots share a looks id, their sprites share one list
    /// and the bundle loads once. Loads run one after another.
    /// </summary>
    private IEnumerator LoadUnitAtlas(GameObject go) {
        RocTeamInfo team = teamInfo.Info;
        Dictionary<int, List<UISprite>> units = new Dictionary<int, List<UISprite>>();

        foreach (UISprite sprite in go.GetComponentsInChildren<UISprite>(true)) {
            // The first matching branch wins, so a name containing "Unit1" is never checked for
            // the other slot names.
            if (sprite.name.Contains("Unit1")) {
                if (!units.ContainsKey(team.LeaderUnitLooksId))     units[team.LeaderUnitLooksId] = new List<UISprite>();
                units[team.LeaderUnitLooksId].Add(sprite);
            }
            else if (sprite.name.IndexOf("Unit2") >= 0) {
                if (!units.ContainsKey(team.MemberUnitLooksId0))    units[team.MemberUnitLooksId0] = new List<UISprite>();
                units[team.MemberUnitLooksId0].Add(sprite);
            }
            else if (sprite.name.IndexOf("Unit3") >= 0) {
                if (!units.ContainsKey(team.MemberUnitLooksId1))    units[team.MemberUnitLooksId1] = new List<UISprite>();
                units[team.MemberUnitLooksId1].Add(sprite);
            }
            else if (sprite.name.IndexOf("Unit4") >= 0) {
                if (!units.ContainsKey(team.MemberUnitLooksId2))    units[team.MemberUnitLooksId2] = new List<UISprite>();
                units[team.MemberUnitLooksId2].Add(sprite);
            }
            else if (sprite.name.IndexOf("Unit5") >= 0) {
                if (!units.ContainsKey(team.MemberUnitLooksId3))    units[team.MemberUnitLooksId3] = new List<UISprite>();
                units[team.MemberUnitLooksId3].Add(sprite);
            }
        }

        foreach (KeyValuePair<int, List<UISprite>> kv in units) {
            yield return StartCoroutine(UpdateMainScreenFromUnit(kv.Key, kv.Value, string.Empty));
        }
    }

    /// <summary>
    /// Runs after the result screen closes, with input off. The order of steps is: achievement
    /// stories, enemy stories, slate steps and rewards, the map clear animation, the ending story,
    /// PIONEER_END, new landmark tips, a tip, then my page. Each failing step returns input and
    /// stops.
    /// </summary>
    private IEnumerator _DispContinueDialog() {
        bAllClearMapQuestMain = false;
        bAllClearMapQuestSub = false;
        bReachArk = false;
        
        // Plays an achievement story for each goal of the current main quest that is cleared now
        // but was not cleared in the saved counts. For example, group 0x1234 and goal 2 give
        // "Quest00001234_Achieve2".
        MapQuestInfo quest = MapQuestList.GetCurrentMain(true);
        if (quest != null) {
            for (int i = 0; i < quest.QuestCount; ++i) {
                if (!quest.IsCurrentClear(i))       continue;
                if (quest.IsSaveCurrentClear(i))    continue;
                
                bool    bFinished = false;
                
                // The story's error flag is ignored. The flow continues either way once the
                // callback fires.
                StoryController.Play(string.Format("Quest{0}_Achieve{1}", quest.Ro.QuestGroupId.ToString("x8"), i), (bool isError) => {
                    bFinished = true;
                });
                while (!bFinished) {
                    yield return null;
                }
                
                // A story can end with the screen faded out, so a fade-in is started before the
                // next step.
                if (AnimationFade.SharedInstance.CurrentState == AnimationFade.State.Out) {
                    AnimationFade.SharedInstance.In();
                }
            }
        }
        
        // マップ端にある秘密基地の敵を倒した時のストーリー.
        {
            // A false result here or from ClearMapQuest stops the flow with input on and the
            // player still on the map.
            IEnumerator co = PlayStoryEnemyWinFirst();
            yield return StartCoroutine(co);
            if (!(bool)co.Current) {
                UICamera.allowInput = true;
                yield break;
            }
        }
        
        // 報酬アイテムからマップクリアしているか判定する.
        {
            IEnumerator co = ClearMapQuest();
            yield return StartCoroutine(co);
            if (!(bool)co.Current) {
                UICamera.allowInput = true;
                yield break;
            }
        }

        // マップクリアアニメーション.
        MapQuestInfo mainQuest = MapQuestList.GetByMapId(mapVC.CurrentMapId, false).Find(p => p.IsMain);
        if (mainQuest != null && mainQuest.IsDisplayClearAnimation) {
            if (mainQuest.IsEvent) {
                yield return StartCoroutine(PlayAnimation(mapClearPrefab));
            } else {
                yield return StartCoroutine(PlayAnimationGateOpen());
            }
        }

        bool bStoryPlay = false;
        {
            // 冒険開始時のストーリーを再生.
            IEnumerator co = UpdateStoryQuest(StoryType.Ending);
            // The ending story shares the result codes of the opening one. 2 stops the flow, and 1
            // schedules a fade-in once the tip and parameters are ready.
            yield return StartCoroutine(co);
            if ((int)co.Current == 2) {
                UICamera.allowInput = true;
                yield break;
            }
            
            if ((int)co.Current == 1) bStoryPlay = true;
        }
        
        int tips_text_id = 0;
        int transType = 0;
        // The tip is chosen before PIONEER_END, while teamInfo and the clear flags still describe
        // this expedition. The map parameters are refreshed next.
        GetTipsTextAndTransType(out tips_text_id, out transType);
        mapVC.UpdateParameters();

        if (bStoryPlay) AnimationFade.SharedInstance.In();
        
        // A map clear and a normal return both call PIONEER_END, reveal landmarks and show a tip.
        // A clear may also show the review dialog, and it sends the player to my page only outside
        // a tutorial.
        if (teamInfo.Info.MapClearFlag != 0) {
            {
                // サーバーから最新の情報を取得.
                IEnumerator co = ReqPioneerEnd();
                yield return StartCoroutine(co);
                if (!(bool)co.Current) {
                    UICamera.allowInput = true;
                    yield break;
                }
            }
            
            // 新しく発見されたランドマークがあれば吹き出し演出を行う
            yield return StartCoroutine(DisplayNewVisibleLandmark());
            
            UICamera.allowInput = true;
            yield return StartCoroutine(DisplayTips(tips_text_id, transType));
            
            // SNSのレビュー依頼ダイアログ表示.
            if (MIRORIAApp.LocalData.SNSData.IsSNS(SNSType.APPREVIEW)) {
                // The review request time is recorded and saved before the dialog opens.
                MIRORIAApp.LocalData.SNSData.UpdateTime(SNSType.APPREVIEW);
                MIRORIAApp.LocalData.WriteToFile();
                
                Dialog_SNSReview dialog = MCUIManager.CreateChild(this.gameObject, dialogReviewPrefab).GetComponent<Dialog_SNSReview>();
                dialog.Init();
                // UnityEngine.Object's == treats a destroyed object as null, so this waits until
                // the review dialog's GameObject is destroyed.
                while (dialog != null) {
                    yield return null;
                }
            }

            // 一応実行しておく.
            if (!TutorialController.IsPlayingTutorial) {
                Screen_Dock.SharedInstance.SetButtonActive(true);
                // マイページに戻す.
                Screen_Dock.SharedInstance.GoToSceneMyPage();
            }

            yield break;
        }
        
        {
            // サーバーから最新の情報を取得.
            IEnumerator co = ReqPioneerEnd();
            yield return StartCoroutine(co);
            if (!(bool)co.Current) {
                UICamera.allowInput = true;
                yield break;
            }
        }
        
        // 新しく発見されたランドマークがあれば吹き出し演出を行う
        yield return StartCoroutine(DisplayNewVisibleLandmark());
        
        UICamera.allowInput = true;
        yield return StartCoroutine(DisplayTips(tips_text_id, transType));

        // 1-1を攻略していたらドックを表示する.
        if (PlayerData.IsUnlockMap1_1) Screen_Dock.SharedInstance.SetButtonActive(true);
        
        // マイページに戻す.
        if (!TutorialController.IsPlayingTutorial) Screen_Dock.SharedInstance.GoToSceneMyPage();
    }

    /// <summary>
    /// Plays, each only once, the general cave story and the map-specific one, named "CaveOpen_Map"
    /// followed by the map id in eight hex digits. It does so only when some landmark view has an
    /// enemy, and it saves the play flags only if at least one story ran.
    /// </summary>
    private IEnumerator PlayCaveOpenStory() {
        if (mapVC.LandmarkViews == null || Array.Find(mapVC.LandmarkViews.Values.ToArray(), p => p.Info.Template.enemy_id != 0) == null) {
            yield break;
        }

        StoryPlayFlag playFlag = MIRORIAApp.LocalData.StoryPlayFlagData;
        bool bSetLocalData = false;
        bool bFinished = false;

        string storyName = "CaveOpenFirstTime";
        if (StoryController.IsExistStory(storyName) && !playFlag.IsOn(storyName)) {
            bFinished = false;
            StoryController.Play(storyName, (bool isError) => { bFinished = true; } );

            while (!bFinished) yield return null;

            if (AnimationFade.SharedInstance.CurrentState == AnimationFade.State.Out) AnimationFade.SharedInstance.In();
            playFlag.On(storyName);
            bSetLocalData = true;
        }

        storyName = "CaveOpen_Map" + mapVC.CurrentMapId.ToString("x8");
        if (StoryController.IsExistStory(storyName) && !playFlag.IsOn(storyName)) {
            bFinished = false;
            StoryController.Play(storyName, (bool isError) => { bFinished = true; } );

            while (!bFinished) yield return null;

            if (AnimationFade.SharedInstance.CurrentState == AnimationFade.State.Out) AnimationFade.SharedInstance.In();
            playFlag.On(storyName);
            bSetLocalData = true;
        }

        if (bSetLocalData) MIRORIAApp.LocalData.WriteToFile();
    }

    /// <summary>
    /// Every slate of this map with goals reached on this expedition (by the counts saved before
    /// PIONEER_WAIT) is stepped on the server, and the rewards of those goals are shown. Ends with
    /// false when a request fails.
    /// </summary>
    private IEnumerator ClearMapQuest() {
        foreach (MapQuestInfo quest in MapQuestList.GetByMapId(mapVC.CurrentMapId, false)) {
            // 今回達成した条件の報酬.
            List<SlateRewardInfo> items = new List<SlateRewardInfo>();
            bool bNewClear = false;
            // For each goal that is newly cleared against the saved counts, each of the three
            // reward slots with both a nonzero item id and a nonzero count becomes one reward
            // entry.
            for (int i = 0; i < quest.QuestTemplates.Length; ++i) {
                if (!quest.IsCurrentClear(i))       continue;
                if (quest.IsSaveCurrentClear(i))    continue;
                bNewClear = true;

                Tm_quest_info_list q = quest.QuestTemplates[i];
                if (q.get_item_template_id_0 != 0 && q.get_item_count_0 != 0) items.Add(new SlateRewardInfo(q, 0));
                if (q.get_item_template_id_1 != 0 && q.get_item_count_1 != 0) items.Add(new SlateRewardInfo(q, 1));
                if (q.get_item_template_id_2 != 0 && q.get_item_count_2 != 0) items.Add(new SlateRewardInfo(q, 2));
            }
            // Quests with no new goal send no request and show no reward.
            if (!bNewClear) continue;

            // The reply replaces the quest in MapQuestList; this one stays usable for the checks below.
            IEnumerator co = ReqAddMapQuestStep(quest.Ro.QuestGroupId);
            // ReqAddMapQuestStep yields the request object last, so its response is read from
            // Current.
            yield return StartCoroutine(co);
            if ((co.Current as ReqApiQuestStep).Response.IsError) {
                yield return false;
                yield break;
            }

            // The all-clear flags are checked on the quest object held from before the request,
            // against its own quest count.
            if (quest.CurrentClearCount() >= quest.QuestCount) {
                if (quest.IsMain) bAllClearMapQuestMain = true;
                if (quest.IsSub)  bAllClearMapQuestSub = true;
            }

            yield return StartCoroutine(DisplayMapQuestReward(quest.Ro.QuestGroupId, items));
        }

        // 箱舟に到達済み.
        MapQuestInfo sub = MapQuestList.GetCurrentSub(mapVC.CurrentMapId);
        // bReachArk is true only when the map's current sub slate is at the reach-ark step after
        // all the step requests.
        bReachArk = sub != null && sub.Ro.Step == (int)ServerDefine.SUB_SLATE_STEP_REACH_ARK;

        yield return true;
    }

    /// <summary>
    /// Yields null while the request runs and the request itself at the end. The team number is -1
    /// when there is no team or the team is in state 0.
    /// </summary>
    private IEnumerator ReqAddMapQuestStep(int questGroupId) {
        int teamNo = -1;
        if (teamInfo != null && teamInfo.Info.State != 0) {
            teamNo = teamInfo.Info.TeamNumber;
        }

        ReqApiQuestStep req = NetCommand.REQ_API_QUEST_STEP.ToRequest() as ReqApiQuestStep;
        req.quest_group_id = questGroupId;
        req.team_no = teamNo;
        req.Connect();
        while (req.IsConnecting) yield return null;

        yield return req;
    }
    
    /// <summary>
    /// Plays, once each, the story for every total entry of this map whose id masked with
    /// 0x00F00000 equals 0x00D00000, with a positive SALE count and no landmark. The name takes the
    /// form "Map{map id hex}_Enemy{id hex}". Entries without a story or already flagged are
    /// skipped. Flags are saved once at the end, and true is yielded on every path.
    /// </summary>
    private IEnumerator PlayStoryEnemyWinFirst() {
        MapInfo mapInfo = MapList.Get(mapId);

        if (mapInfo == null || mapInfo.TotalInfo == null) {
            yield return true;
            yield break;
        }

        bool bSet = false;
        StoryPlayFlag playFlag = MIRORIAApp.LocalData.StoryPlayFlagData;
        
        RocPioneerMapTotalInfo[] infos = Array.FindAll(mapInfo.TotalInfo, p => (p.GetId & 0x00F00000) == 0x00D00000 && p.Get(ClearType.SALE) > 0 && p.LandmarkId == 0);
        foreach (RocPioneerMapTotalInfo info in infos) {
            string storyName = string.Format("Map{0}_Enemy{1}", info.MapTemplateId.ToString("x8"), info.GetId.ToString("x8"));

            if (!StoryController.IsExistStory(storyName)) continue;
            if (playFlag.IsOn(storyName)) continue;
            
            bool bFinished = false;
            StoryController.Play(storyName, (bool isError) => { bFinished = true; } );
            
            while (!bFinished) yield return null;
            
            if (AnimationFade.SharedInstance.CurrentState == AnimationFade.State.Out) AnimationFade.SharedInstance.In();
            playFlag.On(storyName);
            bSet = true;
        }

        if (bSet) MIRORIAApp.LocalData.WriteToFile();

        yield return true;
    }
    
    /// <summary>
    /// Fetches, in order and only when missing, the map list, the map's totals and its landmarks.
    /// Its last value is true when all of them are present and false on the first failed request.
    /// </summary>
    private IEnumerator ReqMapInfo(int map_id) {
        MapInfo map = MapList.Get(map_id);
        if (map == null) {
            ReqApiPioneerMapGetList req = NetCommand.REQ_API_PIONEER_MAP_GET_LIST.ToRequest() as ReqApiPioneerMapGetList;
            req.Connect();
            while (req.IsConnecting) yield return null;

            if (req.Response.IsError) {
                // エラーダイアログを出す.
                yield return false;
                yield break;
            }
        }
        
        // After a successful list request an id not in the server list still gives null here,
        // which counts as a failure.
        map = MapList.Get(map_id);
        // A map id the server list does not contain stops here with false, before totals or
        // landmarks are requested.
        if (map == null) {
            yield return false;
            yield break;
        }
        if (map.TotalInfo == null) {
            ReqApiPioneerMapTotalGetList req = NetCommand.REQ_API_PIONEER_MAP_TOTAL_GET_LIST.ToRequest() as ReqApiPioneerMapTotalGetList;
            req.map_template_id = map_id;
            req.Connect();
            while (req.IsConnecting) yield return null;

            if (req.Response.IsError) {
                // エラーダイアログを出す.
                yield return false;
                yield break;
            }
        }
        
        if (map.Landmarks == null) {
            ReqApiPioneerLandmarksGetList req = NetCommand.REQ_API_PIONEER_LANDMARKS_GET_LIST.ToRequest() as ReqApiPioneerLandmarksGetList;
            req.map_template_id = map_id;
            req.Connect();
            while (req.IsConnecting) yield return null;

            if (req.Response.IsError) {
                // エラーダイアログを出す.
                yield return false;
                yield break;
            }
        }

        yield return true;
    }

    /// <summary>
    /// Sends PIONEER_END for the team, then makes sure every reward map already in MapList has its
    /// totals and landmarks. The world infos are read before the request.
    /// </summary>
    private IEnumerator ReqPioneerEnd() {
        Tm_pioneer_world_info_list[] worldInfos = teamInfo.GetRewardMapWorldInfos();
        
        // サーバーから最新の情報を取得.
        ReqApiPioneerEnd req = NetCommand.REQ_API_PIONEER_END.ToRequest() as ReqApiPioneerEnd;
        req.team_no = teamInfo.Info.TeamNumber;
        req.Connect();
        while (req.IsConnecting) {
            yield return null;
        }
        
        // Only the time-over result code stops here with false. Other errors go on to the map
        // refresh.
        if (req.Response.IsError) {
            if (req.Response.ResultCode == ServerResultCode.ERR_GET_EVENT_BONUS_TIME_OVER) {
                // 期間が終了しているエラーが発生.
                yield return false;
                yield break;
            }
        }
        
        // Maps not yet in MapList are skipped. For the others ReqMapInfo requests only what is
        // missing, and its first failure ends this routine with false.
        foreach (Tm_pioneer_world_info_list info in worldInfos) {
            MapInfo mapInfo = MapList.Get(info.map_template_id);
            if (mapInfo == null) continue;
            
            IEnumerator co = ReqMapInfo(info.map_template_id);
            yield return StartCoroutine(co);
            if (!(bool)co.Current) {
                yield return false;
                yield break;
            }
        }

        yield return true;
    }

    /// <summary>
    /// Chooses the tip after an expedition. Both out values stay 0 when no tip applies.
    /// </summary>
    private void GetTipsTextAndTransType(out int tips_text_id, out int transType) {
        tips_text_id = 0;
        transType = 0;

        Tm_pioneer_tips_info      tipsInfoTrans   = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_tips_info>();
        Tm_pioneer_map_landmark_chapter eventInfo       = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_map_landmark_chapter>();
        Tm_pioneer_chapter              chapter         = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_chapter>();
        Tm_pioneer_event                eventInfoTrans  = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_event>();
        Dictionary<int, Tm_pioneer_event_list>  invocationEvents    = new Dictionary<int, Tm_pioneer_event_list>();

        // Collects, without duplicates, the event templates linked to every landmark in the logs,
        // both directly and through their chapters. Entries with landmark id 0 or less and
        // template id 0 are skipped.
        if (teamInfo.Logs != null) {
            foreach (MIRORIA.Net.RocPioneerLogInfo log in teamInfo.Logs) {

                if (log.LandmarkId <= 0) continue;
                Tm_pioneer_map_landmark_chapter_list[] list = eventInfo.Get(teamInfo.Info.MapTemplateId, log.LandmarkId);

                foreach (Tm_pioneer_map_landmark_chapter_list info in list) {

                    if (info.map_event_template_id != 0 && !invocationEvents.ContainsKey(info.map_event_template_id)) {
                        invocationEvents[info.map_event_template_id] = eventInfoTrans.Get(info.map_event_template_id);
                    }

                    if (chapter.Items.ContainsKey(info.chapter_id) == false)    continue;
                    foreach (Tm_pioneer_chapter_list chapterInfo in chapter.Items[info.chapter_id]) {
                        if (chapterInfo.map_event_template_id == 0) continue;
                        if (invocationEvents.ContainsKey(chapterInfo.map_event_template_id)) continue;
                        invocationEvents[chapterInfo.map_event_template_id] = eventInfoTrans.Get(chapterInfo.map_event_template_id);
                    }
                }
            }
        }
        
        OwnUnitData[] teamUnits = UnitList.GetTeamUnitList(teamInfo.Info.TeamNumber);

        Tm_pioneer_tips_info_list[] tipsInfos = tipsInfoTrans.Get(teamInfo.Info.MapTemplateId);
        
        // Tip rows are checked in table order, and the first row whose condition holds decides the
        // type. For example, if a type 4 row fails and a type 7 row passes, the candidates are the
        // texts of every type 7 row of the map.
        foreach (Tm_pioneer_tips_info_list info in tipsInfos) {
            if (IsClearedConditions(info, invocationEvents, teamUnits) == false) continue;

            List<KeyValuePair<int, int>> tips = GetTips(tipsInfos, info.comp_type);
            // If every candidate text is zero or hidden as SNS, no tip is shown. Later rows are
            // not tried.
            if (tips.Count == 0) return;
            
            
            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // Count - 1 can be picked.
            int select = UnityEngine.Random.Range(0, tips.Count);

            tips_text_id = tips[select].Key;
            transType = tips[select].Value;
            
            return;
        }

        return;
        
    }

    /// <summary>
    /// Nothing is shown for text id 0 or during a tutorial. The text key uses four decimal digits,
    /// for example 37 gives "TIPS_0037". A next action exists only when the jump type is nonzero.
    /// </summary>
    private IEnumerator DisplayTips(int text_id, int transType) {
        if (text_id == 0)   yield break;
        if (TutorialController.IsPlayingTutorial)   yield break;

        bool    bFinish = false;
        Action  onNext = null;
        if (transType != 0) {
            onNext = () => { OnTipsNext(transType); };
        }

        TipsViewController vc = MCUIManager.CreateChildWithComponent<TipsViewController>(this.gameObject, tipsBBAPrefab);
        vc.Init(Localization.Localize("TIPS_" + text_id.ToString("d4")), Localization.Localize("DIALOG_BUTTON_002"), onNext, () => {
            bFinish = true;
        });
        vc.IsDestroySelf = false;

        while (!bFinish) {
            yield return null;
        }

        // The view is hidden, and destroyed one frame later. IsDestroySelf is false, so this
        // coroutine owns the destruction.
        vc.gameObject.SetActive(false);
        yield return null;
        Destroy(vc.gameObject);
    }
    
    /// <summary>
    /// Turns the jump type from a tip into a scene change. Types 4 and 7 first run their shop
    /// request and change scene only on success. 9, 10 and any unlisted type do nothing beyond
    /// re-enabling the dock.
    /// </summary>
    private void OnTipsNext(int transType) {
        if (!TutorialController.IsPlayingTutorial) Screen_Dock.SharedInstance.SetButtonActive(true);

        switch(transType) {
            case 1: 
            UICamera.allowInput = false;
                GoToScene("Scene_LevelUpUnit");
                break;
            case 2: 
                UICamera.allowInput   = false;
                GoToScene("Scene_TeamEdit");
                
                break;
            case 4:
                UICamera.allowInput = false;
                Scene_Shop.SceneRequest((bool bSuccess) => {
                    UICamera.allowInput = true;
                    if (!bSuccess)  return;

                    GoToScene("Scene_Shop");
                });
                break;
            case 5: 
                GoToScene("Scene_ItemList");
                break;
            case 7: 
                UICamera.allowInput = false;
                
                Scene_UnitShop.SceneRequest((bool bSuccess) => {
                    UICamera.allowInput = true;
                    if (!bSuccess)  return;

                    Hashtable nextOption = new Hashtable();
                    // The scout id saved at the end of the expedition selects the unit shop tab.
                    nextOption[IScene.OptionKey_SelectTab] = releaseScountID;
                    GoToScene("Scene_UnitShop", nextOption);
                });
                break;
            case 8: 
                GoToScene("Scene_Option");
                break;
            case 9: 
            break;
            case 10:
            break;
        
        }
    }

    /// <summary>
    /// Decides whether the condition of one tip row holds for the finished team. Types 2, 3, 10 and
    /// 11 never hold. Any type not listed, such as 0 or 13, always holds.
    /// </summary>
    private bool IsClearedConditions(Tm_pioneer_tips_info_list tipsInfo, Dictionary<int, Tm_pioneer_event_list> invocationEvents, OwnUnitData[] teamUnits) {
    
        switch (tipsInfo.comp_type) {
        
        case 1: //クリア条件を満たさない。「血塊で帰還した」.
            // Type 1 holds when the team came back with no life and at least one strengthening
            // material is owned. Type 9 uses the same test with life of 10 or less.
            if (teamInfo.TeamLifeNow <= 0 && ItemList.List.Count > 0 && ItemList.List.Where(p => p.Kind == ItemKind.MATERIAL_STRENGTHEN).Count() > 0)   return true;
            break;
        case 2:
            break;
        case 3:
            break;
        case 4://クリア条件を満たさない。「出撃部隊内に当該パークを持つユニットが居ない」.
        
            foreach (KeyValuePair<int, Tm_pioneer_event_list> info in invocationEvents)
            {
                if (info.Value.map_event_comp_type != 103)   continue;
                
                // A 103 event counts as met when none of its positive skill ids is held by any
                // team unit. An event whose three values are all 0 also counts as met, because no
                // check can continue the loop.
                if (info.Value.comp_value_0 > 0 && Array.Find(teamUnits, p => { return p != null && p.IsHaveSkill(info.Value.comp_value_0); }) != null)   continue;
                if (info.Value.comp_value_1 > 0 && Array.Find(teamUnits, p => { return p != null && p.IsHaveSkill(info.Value.comp_value_1); }) != null)   continue;
                if (info.Value.comp_value_2 > 0 && Array.Find(teamUnits, p => { return p != null && p.IsHaveSkill(info.Value.comp_value_2); }) != null)   continue;
                
                return true;
            }
            break;
        case 5://クリア条件を満たさない。「発生した敵と戦ったユニット(10人)」.
            foreach (KeyValuePair<int, Tm_pioneer_event_list> info in invocationEvents)
            {
                if (info.Value.map_event_comp_type != 102)   continue;
                
                // Same rule as type 4, but matching the unit looks id of team members against
                // events with comp type 102.
                if (info.Value.comp_value_0 > 0 && Array.Find(teamUnits, p => { return p != null && p.RocUnitInfo.UnitLooksId == info.Value.comp_value_0; }) != null)   continue;
                if (info.Value.comp_value_1 > 0 && Array.Find(teamUnits, p => { return p != null && p.RocUnitInfo.UnitLooksId == info.Value.comp_value_1; }) != null)   continue;
                if (info.Value.comp_value_2 > 0 && Array.Find(teamUnits, p => { return p != null && p.RocUnitInfo.UnitLooksId == info.Value.comp_value_2; }) != null)   continue;
                
                return true;
            }
            
            break;
        case 6://クリア条件を満たさない。「発生した素材を1回も拾っていない」.
        
            foreach (KeyValuePair<int, Tm_pioneer_event_list> info in invocationEvents) {
                if (info.Value.map_event_comp_type != 101)   continue;
                
                // Holds for a 101 event when none of its positive item ids is in the item list, or
                // when all of its ids are 0.
                if (info.Value.comp_value_0 > 0 && ItemList.GetDataFromID(info.Value.comp_value_0) != null)   continue;
                if (info.Value.comp_value_1 > 0 && ItemList.GetDataFromID(info.Value.comp_value_1) != null)   continue;
                if (info.Value.comp_value_2 > 0 && ItemList.GetDataFromID(info.Value.comp_value_2) != null)   continue;
                
                return true;
            }
            
            break;
        case 7:
            int count = ItemList.List.Where(p => {return p.Kind == ItemKind.TANK_HEAL;}).Count();
            // Holds when 4 or more tank-heal items are owned. For example, with 4 items, 5 - 4 =
            // 1, which is less than 2.
            if (5 - count < 2) return true;
            break;
        case 8:
            //　犠牲が20未満.
            RocPlayerSync playerSync = NetCache.SharedInstance.Get(ServerClassCode.RocPlayerSync) as RocPlayerSync;
            if (playerSync != null) {
                // Holds when the synced player's current food is below 20. Missing sync data means
                // it does not hold.
                if (playerSync.FoodNow < 20)    return true;
            }

            break;
        case 9:
            if (teamInfo.TeamLifeNow <= 10 && ItemList.List.Count > 0 && ItemList.List.Where(p => p.Kind == ItemKind.MATERIAL_STRENGTHEN).Count() > 0)   return true;
            break;
        case 10:
            break;
        case 11:
            break;
        case 12:
            return teamInfo.IsReleaseScout();
        case 14:
            return teamInfo.Info.MapClearFlag != 0;
        case 15:
            // Types 15 and 16 are the opposites of 1 and 9. They hold when no strengthening
            // material is owned.
            if (teamInfo.TeamLifeNow <= 0 && (ItemList.List.Count == 0 || ItemList.List.Where(p => p.Kind == ItemKind.MATERIAL_STRENGTHEN).Count() == 0))    return true;
            break;
        case 16:
            if (teamInfo.TeamLifeNow <= 10 && (ItemList.List.Count == 0 || ItemList.List.Where(p => p.Kind == ItemKind.MATERIAL_STRENGTHEN).Count() == 0))   return true;
            break;
        case 17: 
            RocGachaUnitList rocGachaUnitList = NetCache.SharedInstance.Get(ServerClassCode.RocGachaUnitList) as RocGachaUnitList;
            if (rocGachaUnitList == null)   return false;

            // Holds when any of the four ticket shop entries of any gacha can be paid with the
            // tickets the player owns.
            foreach (RocGachaInfo rocGachaInfo in rocGachaUnitList.GachaList) {
                int[] idList = {rocGachaInfo.ShopItemId00, rocGachaInfo.ShopItemId01, rocGachaInfo.ShopItemId02, rocGachaInfo.ShopItemId03};
                foreach (int id in idList) {
                    RocTicketShopInfo ticketShopInfo = rocGachaUnitList.GetTicketShopInfo(id);
                    if (ticketShopInfo == null)     continue;

                    TicketData data = TicketList.GetDataFromID(ticketShopInfo.TicketId);
                    if (data == null)   continue;
                    if (data.Count < ticketShopInfo.TicketCount)    continue;
                    
                    return true;
                }
            }
            break;
        case 18:
            // These three read flags set by ClearMapQuest in the same _DispContinueDialog run.
            return bAllClearMapQuestMain;
        case 19:
            return bAllClearMapQuestSub;
        case 20:
            return bReachArk;
        default:
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Collects, from every row of the given type, up to five text and jump-type pairs. Text ids of
    /// 0 or less and texts hidden as SNS are left out.
    /// </summary>
    private List<KeyValuePair<int, int>> GetTips(Tm_pioneer_tips_info_list[] items, int comp_type) {
        List<KeyValuePair<int, int>> tips = new List<KeyValuePair<int, int>>();

        foreach (Tm_pioneer_tips_info_list info in items) {
            if (info.comp_type != comp_type) continue;
            if (info.text_id_0 > 0 && !IsSnsText(info.text_id_0)) tips.Add(new KeyValuePair<int, int>(info.text_id_0, info.jump_type_0));
            if (info.text_id_1 > 0 && !IsSnsText(info.text_id_1)) tips.Add(new KeyValuePair<int, int>(info.text_id_1, info.jump_type_1));
            if (info.text_id_2 > 0 && !IsSnsText(info.text_id_2)) tips.Add(new KeyValuePair<int, int>(info.text_id_2, info.jump_type_2));
            if (info.text_id_3 > 0 && !IsSnsText(info.text_id_3)) tips.Add(new KeyValuePair<int, int>(info.text_id_3, info.jump_type_3));
            if (info.text_id_4 > 0 && !IsSnsText(info.text_id_4)) tips.Add(new KeyValuePair<int, int>(info.text_id_4, info.jump_type_4));
        }

        return tips;
    }

    /// <summary>
    /// A text counts as SNS only when a player is logged in, that player hides SNS, and the
    /// localized tip text contains "SNS".
    /// </summary>
    private bool IsSnsText(int text_id) {
        if (PlayerData.LoginPlayer == null) return false;
        if (!PlayerData.IsHideSNS()) return false;

        return Localization.Localize("TIPS_" + text_id.ToString("d4")).IndexOf("SNS") >= 0;
    }

    private void OnTapTeam(TeamInfo team) {
        _OnTapTeam(team, null);
    }
    
    private void _OnTapTeam(TeamInfo team, System.Action callback) {
        // Only a team in state 2 can open the log. Otherwise the call does nothing and the view
        // keeps its current enabled state.
        if (team.Info.State != 2)  return;
        
        if (mapVC != null) mapVC.IsEnabled = false;

        // A stale log is refreshed before the log scene opens. The callback runs before GoLog on
        // both paths, and on a failed refresh as well.
        if (team.IsNeedUpdateLog(MCSystem.GetUnixServerTime()))
        {
            UICamera.allowInput = false;
            StartCoroutine(_ReqLog(team, callback));
        }
        else
        {
            if (callback != null) callback();
            GoLog(team.Info.TeamNumber);
        }
    }
    
    private IEnumerator _ReqLog(TeamInfo team, System.Action callback) {
        IEnumerator co = team.UpdateQueue();
        yield return StartCoroutine(co);
        // An odd UpdateQueue result is a failure. 347 leads to my page, and other failures give
        // input and the view back.
        if (((int)(co.Current) & 0x01) != 0) {
            if (callback != null) callback();
            if ((int)co.Current == 347) {
                DialogFactory.CreateOkLocalize("PIONEER_047", "PIONEER_048", "DIALOG_BUTTON_002", () => {
                    Screen_Dock.SharedInstance.GoToSceneMyPage();
                });
                yield break;
            }

            UICamera.allowInput = true;
            if (mapVC != null) mapVC.IsEnabled = true;
            yield break;
        }
        
        if (callback != null) callback();
        UICamera.allowInput = true;
                
        GoLog(team.Info.TeamNumber);
    }
    
    /// <summary>
    /// This scene is named as NextScene so the log returns here. OnDeactiveScene keeps the BGM for
    /// this transition.
    /// </summary>
    private void GoLog(int teamNumber) {
        Hashtable nextOption = new Hashtable();
        nextOption[IScene.OptionKey_TeamNumber] = teamNumber;
        nextOption[IScene.OptionKey_NextScene]  = "Scene_PioneerMap";

        GoToScene("Scene_Log", nextOption, true);
    }

    /// <summary>
    /// The view stays disabled while the landmark detail is open. The dialog's OnFinish re-enables
    /// it and clears the reference.
    /// </summary>
    private void OnTapLandmark(LandmarkInfo info) {
        mapVC.IsEnabled = false;
        
        dialogLandmarkDetail = MCUIManager.CreateChildWithComponent<Dialog_LandMarkDetail>(this.gameObject, dialogLandmarkDetailPrefab);
        if (dialogLandmarkDetail == null)   return;
        
        dialogLandmarkDetail.Init(info);
        
        dialogLandmarkDetail.OnFinish = () => {
            mapVC.IsEnabled = true;
            dialogLandmarkDetail = null;
        };
    }
    
    /// <summary>
    /// Groups displayed landmarks that have a reveal type and have not been revealed yet. The
    /// SortedDictionary runs the groups in ascending type order, and each group plays the
    /// "direction/&lt;type&gt;" prefab before its camera tour.
    /// </summary>
    private IEnumerator VisibleLandmarkEffect() {
        if (mapVC == null || mapVC.LandmarkViews == null)
        {
            yield break;
        }
        
        SortedDictionary<int, List<LandmarkView>> landmarks = new SortedDictionary<int, List<LandmarkView>>();
        LandmarkView[] lvs = Array.FindAll(mapVC.LandmarkViews.Values.ToArray(),
            p => p.IsDisplay && p.Info.Template.visible_direction_type != 0 && !MIRORIAApp.LocalData.LandmarkData.IsVisibleDirectionFinished(p.Info.Ro.LandmarkId));
        foreach (LandmarkView lv in lvs)
        {
            if (!landmarks.ContainsKey(lv.Info.Template.visible_direction_type)) landmarks[lv.Info.Template.visible_direction_type] = new List<LandmarkView>();
            landmarks[lv.Info.Template.visible_direction_type].Add(lv);
        }

        foreach (KeyValuePair<int, List<LandmarkView>> pair in landmarks) {
            if (pair.Value.Count <= 0)  continue;

            GameObject prefab = null;
            bool bFinished = false;
            MIRORIAApp.MapAssetManager.Load("direction/" + pair.Key.ToString(), (UnityEngine.Object bundle, bool isError) => {
                bFinished = true;
                if (bundle == null || isError)  return;
                prefab = bundle as GameObject;
            });
            
            while (!bFinished)  yield return null;

            // If the direction prefab does not load, the whole group is skipped and its landmarks
            // stay unmarked, so they are tried again next time.
            if (prefab == null) continue;
            yield return StartCoroutine(PlayAnimation(prefab));
        
            yield return StartCoroutine(_VisibleLandmark(pair.Value.ToArray()));
        }
        
        yield break;
    }
    
    private IEnumerator _VisibleLandmark(LandmarkView[] landmarks) {
        if (landmarks.Length <= 0) yield break;

        bool bUpdateLocalData = false;
        bool bFinished = false;

        // The starting camera position and size are kept so the camera can return after the tour.
        Vector3 camPos = mapVC.MapCamera.transform.localPosition;
        float ortho = mapVC.MapCamera.orthographicSize;
        
        foreach (LandmarkView landmark in landmarks) {
            if (!landmark.IsDisplay) continue;
            // Landmarks without an enemy template are skipped and never marked as revealed.
            if (landmark.Info.EnemyTemplate == null)  continue;
            int landmarkId = landmark.Info.Ro.LandmarkId;
            
            if (MIRORIAApp.LocalData.LandmarkData.IsVisibleDirectionFinished(landmarkId)) {
                continue;
            }
            
            bFinished = false;
            mapVC.ScrollCameraLandmark(landmarkId, () => { bFinished = true; });
            while (!bFinished)      yield return null;
            // After each scroll the camera holds for half a second before the landmark is marked
            // as revealed.
            yield return new WaitForSeconds(0.5f);
            
            MIRORIAApp.LocalData.LandmarkData.SetVisibleDirectionFinished(landmarkId, true);
            bUpdateLocalData = true;
        }
        
        if (bUpdateLocalData) {
            MIRORIAApp.LocalData.WriteToFile();

            bFinished = false;
            // The camera tweens back only if some landmark was shown.
            mapVC.TweenCamera(camPos, ortho, () => { bFinished = true; });
            while (!bFinished)    yield return null;
        }
    }
    
    /// <summary>
    /// For each landmark that is visible but has no GG tip yet, scrolls to it and shows its
    /// discovery tip, then marks it. It skips during tutorials, and waits while a first-time
    /// explanation is playing.
    /// </summary>
    private IEnumerator DisplayNewVisibleLandmark() {
        bool bUpdateLocalData = false;
        bool bFinished = false;
        
        if (TutorialController.IsPlayingTutorial)   yield break;
        
        MapInfo mapInfo = MapList.Get(mapVC.CurrentMapId);
        if (mapInfo == null)    yield break;
        
        while (TutorialController.IsPlayingFirstTimeExp) yield return null;
        
        // The camera state is captured after the wait, so the return tween goes back to where the
        // camera is when the tour starts.
        Vector3 camPos = mapVC.MapCamera.transform.localPosition;
        float ortho = mapVC.MapCamera.orthographicSize;

        foreach (LandmarkInfo landmark in mapInfo.Landmarks) {
            if (!MIRORIAApp.LocalData.LandmarkData.IsVisible(landmark.Ro.LandmarkId)) continue;
            if (MIRORIAApp.LocalData.LandmarkData.IsGGTipsFinished(landmark.Ro.LandmarkId)) continue;
            
            bFinished = false;
            mapVC.ScrollCameraLandmark(landmark.Ro.LandmarkId, () => { bFinished = true; });
            while (!bFinished) yield return null;
            
            // Input is enabled only while each tip is waiting to be closed, and turned off again
            // before the next scroll.
            UICamera.allowInput = true;
            
            bFinished = false;
            TipsViewController tipsVC = MCUIManager.CreateChildWithComponent<TipsViewController>(this.gameObject, tipsGGPrefab);
            // The landmark name key is "RANDMARK_NAME_" followed by the id in eight hex digits.
            tipsVC.Init(string.Format(Localization.Localize("PIONEER_028"), Localization.Localize("RANDMARK_NAME_" + landmark.Ro.LandmarkId.ToString("x8"))), string.Empty, null, () => { bFinished = true; });
            tipsVC.IsDestroySelf = false;
            
            while (!bFinished)  yield return null;
            
            UICamera.allowInput = false;
            
            Destroy(tipsVC.gameObject);
            yield return null;
        
            // Each landmark is marked in memory as soon as its tip closes. The file is written
            // once after the loop.
            MIRORIAApp.LocalData.LandmarkData.SetGGTipsFinished(landmark.Ro.LandmarkId);
            bUpdateLocalData = true;
        }
        
        if (bUpdateLocalData) {
            MIRORIAApp.LocalData.WriteToFile();
            
            bFinished = false;
            mapVC.TweenCamera(camPos, ortho, () => { bFinished = true; });
            while (!bFinished)    yield return null;
        }

        UICamera.allowInput = true;
    }
    
    /// <summary>
    /// Instantiates the prefab and waits while its first Animation in the children plays. A click
    /// ends the wait early, and the instance is destroyed afterwards. Without an Animation
    /// component the instance is left in place and the coroutine ends at once.
    /// </summary>
    private IEnumerator PlayAnimation(GameObject prefab) {
        GameObject go = MCUIManager.CreateChild(this.gameObject, prefab);
        Animation anm = go.GetComponentInChildren<Animation>();

        if (anm != null) {
            while (anm.isPlaying) {
                yield return null;
                // The click is checked after each frame's yield, so a click in the first frame
                // already skips.
                if (Input.GetMouseButtonDown(0)) break;
            }
            
            Destroy(go);
        }
    }

    private IEnumerator PlayAnimationGateOpen() {
        GameObject go = MCUIManager.CreateChild(this.gameObject, this.gateOpenEventPrefab);
        // The gate prefab stays inactive until every unit atlas has been applied, then it is
        // activated and Play is called explicitly.
        go.SetActive(false);

        yield return StartCoroutine(LoadUnitAtlas(go));

        go.SetActive(true);
        Animation anm = go.GetComponentInChildren<Animation>();

        if (anm != null) {
            anm.Play();
            while (anm.isPlaying) {
                yield return null;
                if (Input.GetMouseButtonDown(0)) break;
            }
            
            Destroy(go);
        }
    }

    /// <summary>
    /// Plays the main quest's start or finish story. It yields 0 when there is none, 1 after
    /// playing and 2 on a story error. Input is turned off at the start and never turned back on
    /// here, so callers must restore it.
    /// </summary>
    private IEnumerator UpdateStoryQuest(StoryType type) {
        bool    bFinished = false;
        
        UICamera.allowInput = false;

        // メインクエストを探す.
        MapQuestInfo quest = MapQuestList.GetByMapId(mapId, false).Find(p => p.IsMain);
        if (quest == null) {
            yield return 0;
            yield break;
        }
        
        // ストーリー名を構築.
        string  storyName = string.Empty;
        switch (type) {
        case StoryType.Opening:
            // The opening story plays only while the main quest is at step 0. The ending story
            // plays only when the quest shows a clear animation. For example, group 0x1234 gives
            // "Quest00001234_Start" or "Quest00001234_Finish".
            if (quest.Ro.Step != 0) {
                yield return 0;
                yield break;
            }
            
            storyName = string.Format("Quest{0}_Start", quest.Ro.QuestGroupId.ToString("x8"));
            break;
        case StoryType.Ending:
            if (!quest.IsDisplayClearAnimation) {
                yield return 0;
                yield break;
            }
            
            storyName = string.Format("Quest{0}_Finish", quest.Ro.QuestGroupId.ToString("x8"));
            break;
        }
        if (!StoryController.IsExistStory(storyName)) {
            yield return 0;
            yield break;
        }
        
        // ストーリーを表示.
        bool    bMapVCActiveOld = mapVC.gameObject.activeSelf;
        
        // The map view is hidden during the story and set back to the active state it had before,
        // not forced on.
        mapVC.gameObject.SetActive(false);
        
        // Same team-number rule as ReqAddMapQuestStep: -1 without a team or in state 0.
        int teamNo = -1;
        if (teamInfo != null && teamInfo.Info.State != 0) {
            teamNo = teamInfo.Info.TeamNumber;
        }

        bFinished = false;
        bool    bError = false;
        
        StoryController.Play(storyName, (bool isError) => {
            bFinished = true;
            bError = isError;
        }, false, teamNo);
        
        while (!bFinished) {
            yield return null;
        }
        
        mapVC.gameObject.SetActive(bMapVCActiveOld);
        yield return bError ? 2 : 1;
        yield break;
    }
    
    private enum StoryType {
        Opening,    // 冒険開始前.
        Ending,     // 冒険終了後.
    }

    private IEnumerator DisplayMapQuestReward(int questGroupId, List<SlateRewardInfo> items) {
        if (items.Count <= 0) {
            yield break;
        }

        // The quest is looked up again by group id, so the current entry in MapQuestList is shown.
        MapQuestInfo quest = MapQuestList.GetByQuestGroupId(questGroupId);

        GameObject prefab = slateViewControllerPrefab;
        if (prefab == null) {
            yield break;
        }

        SlateViewController slate = MCUIManager.CreateChildWithComponent<SlateViewController>(gameObject, prefab);
        slate.InitReward(quest, items);

        // Input is on only while the slate is waiting to be closed. It is turned off again
        // afterwards because _DispContinueDialog keeps input off between its steps.
        UICamera.allowInput = true;
        bool bFinished = false;
        slate.OnSelectBack = () => { 
            bFinished = true;
        };

        while (!bFinished) {
            yield return null;
        }
        UICamera.allowInput = false;
    }
}
