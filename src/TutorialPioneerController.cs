/*
 * Runs the tutorial version of the pioneer map flow on top of a MapViewController. InitPioneer
 * replaces the map's callbacks so that taps on a team go to OnTapTeam. StartPioneer then selects
 * team 0 and enters pioneer mode. Tapping a team in state 2 fetches its log data in a fixed order
 * of requests, then switches to Scene_Log. Finishing a pioneer run goes through PioneerFinish:
 * server requests, skippable overlay animations and the result screen, then ReqPioneerEnd and
 * per-map data fetches before the map returns to pioneer mode and the tutorial passage advances.
 * Network failures turn input back on; all of them except those in ReqPioneerEnd also re-enable
 * the map.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;

public class TutorialPioneerController : MonoBehaviour
{
    //--------------------------------------------------
    // Prefab definitions.
    //--------------------------------------------------
    public GameObject mapResultPrefab;
    public GameObject dialogLandmarkDetailPrefab;
    public GameObject mapClearPrefab;
    public GameObject releaseAreaPrefab;
    public GameObject releaseBasePrefab;
    public GameObject releaseScoutPrefab;
    public GameObject reclaimEndPrefab;
    public GameObject reclaimEndBadPrefab;
    public GameObject tipsBBAPrefab;
    public GameObject dialogMapResultPrefab;

    //--------------------------------------------------
    // Private parameters.
    //--------------------------------------------------
    MapViewController mapVC = null;
    /// <summary>
    /// Team the current operation works on. PioneerFinish and OnFinishPioneer replace it with the
    /// team passed to them.
    /// </summary>
    MIRORIA.TeamInfo currentTeam = null;
    /// <summary>
    /// Progress result dialog while it is open. Its OnReturn handler clears this field again.
    /// </summary>
    PioneerResultDialog progressDialog = null;

    /// <summary>
    /// Result flag for ReqPioneerEnd. That coroutine is started by name and cannot return a value,
    /// so _DispContinueDialog reads this field after waiting for it.
    /// </summary>
    bool bError = false;
    /// <summary>
    /// When non-zero, ReqPioneerEnd plays a story keyed by this ID as 8 lower-case hex digits. For
    /// example, 26 gives "Map0000001a_Clear". PioneerFinish resets it to 0 at the start.
    /// </summary>
    int StoryMapClearID = 0;

    //--------------------------------------------------
    // MapViewController.
    //--------------------------------------------------
    public void InitPioneer(MapViewController _mapVC, MIRORIA.TeamInfo _currentTeam)
    {
        mapVC = _mapVC;
        currentTeam = _currentTeam;
        // Start is routed to OnStartPioneer, which has an empty body. The landmark-tap and finish
        // callbacks are cleared.
        mapVC.OnStart = new System.Action<MIRORIA.Net.RocFoodInfo>(OnStartPioneer);
        mapVC.OnTapLandmark = null;
        mapVC.OnFinishPioneer = null;
        // The progress and team-edit delegates are removed. Only the log delegate stays active,
        // which sends team taps to OnTapTeam.
        mapVC.SetProgressDelegate(null);
        mapVC.SetTeamEditDelegate(null);
        mapVC.SetLogDelegate(new System.Action<MIRORIA.TeamInfo>(OnTapTeam));
    }

    public void StartPioneer()
    {
        // Selects team 0 before entering pioneer mode, so InitPioneer must have run first to set
        // mapVC.
        mapVC.OnSelectTeam(0, null);
        mapVC.StartPioneerMode();
    }

    //--------------------------------------------------
    // Progress area.
    //--------------------------------------------------
    void OnProgress()
    {
        // The map and UI input are both locked while the fetch runs. Each error exit and the final
        // dialog turn them back on.
        mapVC.IsEnabled = false;
        UICamera.allowInput = false;
        StartCoroutine(_ProgressRoutine());
    }

    IEnumerator _ProgressRoutine()
    {
        // Update data.
        if (currentTeam.Logs == null || currentTeam.IsNeedUpdateLog(MCSystem.GetUnixServerTime()) == true) {
            // Each while(true) block runs once: success breaks out and failure leaves the
            // coroutine. The five requests therefore run strictly in order, and the first error
            // ends them all.
            while(true)
            {
                ReqApiPioneerLogGetList req = NetCommand.REQ_API_PIONEER_LOG_GET_LIST.ToRequest() as ReqApiPioneerLogGetList;
                req.team_no = currentTeam.Info.TeamNumber;
                req.Connect(null);
                while(req.IsConnecting) yield return null;
                if(req.Response.IsError == true)
                {
                    UICamera.allowInput = true;
                    mapVC.IsEnabled = true;
                    yield break;
                }
                break;
            }
            
            while(true)
            {
                ReqApiPioneerGetLandmarksQueueList req = NetCommand.REQ_API_PIONEER_GET_LANDMARKS_QUEUE_LIST.ToRequest() as ReqApiPioneerGetLandmarksQueueList;
                req.team_number = currentTeam.Info.TeamNumber;
                req.map_template_id = currentTeam.Info.MapTemplateId;
                req.Connect(null);
                while(req.IsConnecting) yield return null;
                if(req.Response.IsError == true)
                {
                    UICamera.allowInput = true;
                    mapVC.IsEnabled = true;
                    yield break;
                }
                break;
            }

            while(true)
            {
                ReqApiPioneerGetNormalQueueList req = NetCommand.REQ_API_PIONEER_GET_NORMAL_QUEUE_LIST.ToRequest() as ReqApiPioneerGetNormalQueueList;
                req.team_number = currentTeam.Info.TeamNumber;
                req.map_template_id = currentTeam.Info.MapTemplateId;
                req.Connect(null);
                while(req.IsConnecting) yield return null;
                if(req.Response.IsError == true)
                {
                    UICamera.allowInput = true;
                    mapVC.IsEnabled = true;
                    yield break;
                }
                break;
            }

            while(true)
            {
                ReqApiPioneerGetCloudQueueList req = NetCommand.REQ_API_PIONEER_GET_CLOUD_QUEUE_LIST.ToRequest() as ReqApiPioneerGetCloudQueueList;
                req.team_number = currentTeam.Info.TeamNumber;
                req.map_template_id = currentTeam.Info.MapTemplateId;
                req.Connect(null);
                while(req.IsConnecting) yield return null;
                if(req.Response.IsError == true)
                {
                    UICamera.allowInput = true;
                    mapVC.IsEnabled = true;
                    yield break;
                }
                break;
            }

            while(true)
            {
                ReqApiPioneerGetChapterList req = NetCommand.REQ_API_PIONEER_GET_CHAPTER_LIST.ToRequest() as ReqApiPioneerGetChapterList;
                req.team_number = currentTeam.Info.TeamNumber;
                req.Connect(null);
                while(req.IsConnecting) yield return null;
                if(req.Response.IsError == true)
                {
                    UICamera.allowInput = true;
                    mapVC.IsEnabled = true;
                    yield break;
                }
                break;
            }
        }
        // Collects reward entries only from logs whose execution time has already passed. Entries
        // dated in the future are skipped.
        ulong time = MCSystem.GetUnixServerTime();
        List<KeyValuePair<int, int>> tmp = new System.Collections.Generic.List<KeyValuePair<int, int>>();
        if (currentTeam.Logs != null) {
            foreach (RocPioneerLogInfo i in currentTeam.Logs) {
                if (time < (ulong)(long)i.ExecuteDate) {
                    continue;
                }

                // Each entry adds an (id, 0) pair. An enemy is included only when EventId is 9.
                // For example, a log with EnemyId 12, EventId 3, GainItemTemplateId0 = 5 and
                // GainItemTemplateId3 = 7 adds (5,0) and (7,0).
                if (i.EnemyId > 0 && i.EventId == 9) {
                    tmp.Add(new KeyValuePair<int, int>(i.EnemyId, 0));
                }
                if (i.GainItemTemplateId0 > 0) {
                    tmp.Add(new KeyValuePair<int, int>(i.GainItemTemplateId0, 0));
                }
                if (i.GainItemTemplateId1 > 0) {
                    tmp.Add(new KeyValuePair<int, int>(i.GainItemTemplateId1, 0));
                }
                if (i.GainItemTemplateId2 > 0) {
                    tmp.Add(new KeyValuePair<int, int>(i.GainItemTemplateId2, 0));
                }
                if (i.GainItemTemplateId3 > 0) {
                    tmp.Add(new KeyValuePair<int, int>(i.GainItemTemplateId3, 0));
                }
                if (i.GainItemTemplateId4 > 0) {
                    tmp.Add(new KeyValuePair<int, int>(i.GainItemTemplateId4, 0));
                }
            }
        }


        // Input comes back before the dialog opens, but the map stays disabled until the dialog's
        // OnReturn runs.
        UICamera.allowInput = true;
        
        progressDialog = MCUIManager.CreateChildWithComponent<PioneerResultDialog>(gameObject, dialogMapResultPrefab);
        progressDialog.Init(Localization.Localize("PIONEER_015"), Localization.Localize("PIONEER_016"), Localization.Localize("DIALOG_BUTTON_002"), null, tmp, null, null);
        progressDialog.OnReturn = delegate() {
            mapVC.IsEnabled = true;
            progressDialog = null;
        };
    }

    //--------------------------------------------------
    // Tap team.
    //--------------------------------------------------
    void OnTapTeam(MIRORIA.TeamInfo team)
    {
        // Only teams in state 2 react to a tap; all other states are ignored. On the success paths
        // the map stays disabled because the scene changes away.
        if (team.Info.State == 2)
        {
            mapVC.IsEnabled = false;
            // Data is refreshed only when the logs are stale. Otherwise the log scene opens
            // immediately with the cached data.
            if (team.IsNeedUpdateLog(MCSystem.GetUnixServerTime()) == true)
            {
                UICamera.allowInput = false;
                StartCoroutine(_ReqLog(team));
            }
            else
            {
                GoLog(team.Info.TeamNumber);
            }
        }
    }

    /// <summary>
    /// Fetches everything the log scene reads before switching to it; any error stops with input
    /// and the map restored.
    /// </summary>
    IEnumerator _ReqLog(MIRORIA.TeamInfo team)
    {
        // Eight requests run strictly in sequence: log, landmark queue, normal queue, cloud queue,
        // chapter list, battle log, landmark list and local-notification queue. Each block runs
        // once.
        while (true)
        {
            ReqApiPioneerLogGetList req = NetCommand.REQ_API_PIONEER_LOG_GET_LIST.ToRequest() as ReqApiPioneerLogGetList;
            req.team_no = team.Info.TeamNumber;
            req.Connect(null);
            while (req.IsConnecting) yield return null;
            if (req.Response.IsError == true)
            {
                UICamera.allowInput = true;
                mapVC.IsEnabled = true;
                yield break;
            }
            break;
        }

        while (true)
        {
            ReqApiPioneerGetLandmarksQueueList req = NetCommand.REQ_API_PIONEER_GET_LANDMARKS_QUEUE_LIST.ToRequest() as ReqApiPioneerGetLandmarksQueueList;
            req.team_number = team.Info.TeamNumber;
            req.map_template_id = team.Info.MapTemplateId;
            req.Connect(null);
            while (req.IsConnecting) yield return null;
            if (req.Response.IsError == true)
            {
                UICamera.allowInput = true;
                mapVC.IsEnabled = true;
                yield break;
            }
            break;
        }

        while (true)
        {
            ReqApiPioneerGetNormalQueueList req = NetCommand.REQ_API_PIONEER_GET_NORMAL_QUEUE_LIST.ToRequest() as ReqApiPioneerGetNormalQueueList;
            req.team_number = team.Info.TeamNumber;
            req.map_template_id = team.Info.MapTemplateId;
            req.Connect(null);
            while (req.IsConnecting) yield return null;
            if (req.Response.IsError == true)
            {
                UICamera.allowInput = true;
                mapVC.IsEnabled = true;
                yield break;
            }
            break;
        }

        while (true)
        {
            ReqApiPioneerGetCloudQueueList req = NetCommand.REQ_API_PIONEER_GET_CLOUD_QUEUE_LIST.ToRequest() as ReqApiPioneerGetCloudQueueList;
            req.team_number = team.Info.TeamNumber;
            req.map_template_id = team.Info.MapTemplateId;
            req.Connect(null);
            while (req.IsConnecting) yield return null;
            if (req.Response.IsError == true)
            {
                UICamera.allowInput = true;
                mapVC.IsEnabled = true;
                yield break;
            }
            break;
        }

        while (true)
        {
            ReqApiPioneerGetChapterList req = NetCommand.REQ_API_PIONEER_GET_CHAPTER_LIST.ToRequest() as ReqApiPioneerGetChapterList;
            req.team_number = team.Info.TeamNumber;
            req.Connect(null);
            while (req.IsConnecting) yield return null;
            if (req.Response.IsError == true)
            {
                UICamera.allowInput = true;
                mapVC.IsEnabled = true;
                yield break;
            }
            break;
        }

        while (true)
        {
            ReqApiPioneerBattleLogGetList req = NetCommand.REQ_API_PIONEER_BATTLE_LOG_GET_LIST.ToRequest() as ReqApiPioneerBattleLogGetList;
            req.team_number = team.Info.TeamNumber;
            req.Connect(null);
            while (req.IsConnecting) yield return null;
            if (req.Response.IsError == true)
            {
                UICamera.allowInput = true;
                mapVC.IsEnabled = true;
                yield break;
            }
            break;
        }

        while(true)
        {
            ReqApiPioneerLandmarksGetList req = NetCommand.REQ_API_PIONEER_LANDMARKS_GET_LIST.ToRequest() as ReqApiPioneerLandmarksGetList;
            // The landmark list is keyed only by the map template, unlike the team-scoped requests
            // around it.
            req.map_template_id = team.Info.MapTemplateId;
            req.Connect(null);
            while (req.IsConnecting) yield return null;
            if (req.Response.IsError == true)
            {
                UICamera.allowInput = true;
                mapVC.IsEnabled = true;
                yield break;
            }
            break;
        }


        while (true)
        {
            ReqApiPioneerGetLocalNotificationQueueList req = NetCommand.REQ_API_PIONEER_GET_LOCAL_NOTIFICATION_QUEUE_LIST.ToRequest() as ReqApiPioneerGetLocalNotificationQueueList;
            req.team_number = team.Info.TeamNumber;
            req.map_template_id = team.Info.MapTemplateId;
            req.Connect(null);
            while (req.IsConnecting) yield return null;
            if (req.Response.IsError == true)
            {
                UICamera.allowInput = true;
                mapVC.IsEnabled = true;
                yield break;
            }
            break;
        }
        // Input is restored just before the scene switch. The map is left disabled.
        UICamera.allowInput = true;
        GoLog(team.Info.TeamNumber);
    }

    void GoLog(int teamNumber)
    {
        System.Collections.Hashtable option = new System.Collections.Hashtable();
        // The team number and "Scene_Pioneer" go under the same NextScene key that Scene_UnitList
        // reads as its back target.
        option[IScene.OptionKey_TeamNumber] = teamNumber;
        option[IScene.OptionKey_NextScene] = "Scene_Pioneer";
        SceneManager.SharedInstance.GoToScene(
            "Scene_Log",
            option, true
        );
    }

    //--------------------------------------------------
    // Start pioneer.
    //--------------------------------------------------
    void OnStartPioneer(MIRORIA.Net.RocFoodInfo info)
    {
        
    }

    //--------------------------------------------------
    // Complete pioneer.
    //--------------------------------------------------
    void OnFinishPioneer(MIRORIA.TeamInfo team)
    {
        // The map is locked while the two-button dialog is open. The first button opens the team's
        // log through OnTapTeam, and the second runs the finish sequence.
        mapVC.IsEnabled = false;
        currentTeam = team;
        MIRORIA.DialogFactory.Create2ButtonLocalize(
            "PIONEER_000", "PIONEER_006",
            "DIALOG_BUTTON_000",
            delegate {
                OnTapTeam(currentTeam);
            },
            "DIALOG_BUTTON_001",
            delegate {
                StartCoroutine(PioneerFinish());
            },
            true);
    }
    /// <summary>
    /// Public entry to the finish sequence that skips the confirmation dialog.
    /// </summary>
    public void PioneerFinish(MIRORIA.TeamInfo team)
    {
        mapVC.IsEnabled = false;
        currentTeam = team;
        StartCoroutine(PioneerFinish());
    }

    IEnumerator PioneerFinish()
    {
        StoryMapClearID = 0;

        // Get some infos.
        GameObject go = null;
        Animation anm = null;
        int mapTemplateId = currentTeam.Info.MapTemplateId;

        // Input stays off for the whole sequence until the result screen is up. Each error exit
        // turns it back on.
        UICamera.allowInput = false;

        // Update data.
        if (currentTeam.IsNeedUpdateLog(MCSystem.GetUnixServerTime()) == true) {
            ReqApiPioneerLogGetList req = NetCommand.REQ_API_PIONEER_LOG_GET_LIST.ToRequest() as ReqApiPioneerLogGetList;
            req.team_no = currentTeam.Info.TeamNumber;
            req.Connect(null);
            while (req.IsConnecting) yield return null;
            if (req.Response.IsError == true)
            {
                UICamera.allowInput = true;
                mapVC.IsEnabled = true;
                yield break;
            }
        }


        // Request server.
        {
            // The wait request is sent first and the unit list is reloaded after it. A failure in
            // either stops the sequence before any overlay is shown.
            ReqApiPioneerWait req = NetCommand.REQ_API_PIONEER_WAIT.ToRequest() as ReqApiPioneerWait;
            req.team_no = currentTeam.Info.TeamNumber;
            req.Connect(null);
            while(req.IsConnecting) yield return null;
            if(req.Response.IsError == true)
            {
                UICamera.allowInput = true;
                mapVC.IsEnabled = true;
                yield break;
            }
        }

        {
            ReqApiUnitGetList req = NetCommand.REQ_API_UNIT_GET_LIST.ToRequest() as ReqApiUnitGetList;
            req.Connect(null);
            while(req.IsConnecting) yield return null;
            if(req.Response.IsError == true)
            {
                UICamera.allowInput = true;
                mapVC.IsEnabled = true;
                yield break;
            }
        }

        // Clear unnecessary infos.
        currentTeam.LandmarkQueues = null;
        currentTeam.NormalQueues = null;
        currentTeam.CloudQueues = null;
        currentTeam.LocalNotificationQueues = null;

        // Reclaim end display.
        go = MCUIManager.CreateChild(gameObject, currentTeam.TeamLifeNow > 0 ? reclaimEndPrefab : reclaimEndBadPrefab);
        anm = go.GetComponentInChildren<Animation>();
        if (anm != null)
        {
            // Waits until the animation stops or a click arrives. The click is checked only after
            // a frame has passed, so the click that started this flow is not counted.
            while (anm.isPlaying)
            {
                yield return null;
                if (Input.GetMouseButtonDown(0)) break;
            }
            Destroy(go);
        }

        // Base count display.
        if (currentTeam.PioneerRewardItemInfo != null && currentTeam.PioneerRewardItemInfo.RocBaseOpenInfo.Length > 0)
        {
            go = MCUIManager.CreateChild(gameObject, releaseBasePrefab);
            anm = go.GetComponentInChildren<Animation>();
            if (anm != null)
            {
                while (anm.isPlaying)
                {
                    yield return null;
                    if (Input.GetMouseButtonDown(0)) break;
                }
                Destroy(go);
            }
        }

        // 提督業達成.
        if (QuestClear.IsPlay())
        {
            bool bFinished = false;
            // Blocks until QuestClear reports that it has finished through its callback.
            QuestClear.Play(delegate { bFinished = true; });
            while (!bFinished) yield return null;
        }

        // 駐留偵察機解放 表示.
        if (currentTeam.IsReleaseScout())
        {
            go = MCUIManager.CreateChild(gameObject, releaseScoutPrefab);
            anm = go.GetComponentInChildren<Animation>();
            if (anm != null)
            {
                while (anm.isPlaying)
                {
                    yield return null;
                    if (Input.GetMouseButtonDown(0)) break;
                }
                Destroy(go);
            }
        }

        // Return to map.
        mapVC.StartTeamOut();

        // Request parameters.
        mapVC.UpdateParameters();

        // Result display.
        DisplayResult();
        
        UICamera.allowInput = true;
    }

    void DisplayResult()
    {
        // The log and progress delegates are removed, so team taps do nothing while the result is
        // shown. OnFinishResult continues the flow when the result screen closes.
        mapVC.SetLogDelegate(null);
        mapVC.SetProgressDelegate(null);

        PioneerResultController result = MCUIManager.CreateChildWithComponent<PioneerResultController>(gameObject, mapResultPrefab);
        result.Init(PioneerResultController.Mode.ResultItem, currentTeam, currentTeam.PioneerRewardItemInfo, false);
        result.OnFinish = OnFinishResult;
    }

    void OnFinishResult()
    {
        // Input is locked again while the end request and the per-map fetches run.
        UICamera.allowInput = false;
        StartCoroutine(_DispContinueDialog());
    }

    IEnumerator _DispContinueDialog()
    {
        // The flag is cleared before waiting. StartCoroutine with the method name is yielded, so
        // this resumes only after ReqPioneerEnd completes.
        bError = false;
        yield return StartCoroutine("ReqPioneerEnd");
        if (bError)
        {
            // On error, ReqPioneerEnd has already turned input back on. The map is not reset and
            // the tutorial passage does not advance.
            yield break;
        }

        UICamera.allowInput = true;
        mapVC.InitTeam(-1);
        mapVC.StartPioneerMode();
        mapVC.CenteredCurrentTeam();
        mapVC.SetMenuWindow(false);

        // The tutorial passage advances only after the end request and the map fetches have all
        // succeeded.
        TutorialController.UpdatePassage(TutorialController.Passage.PioneerFinish);
    }

    IEnumerator ReqPioneerEnd()
    {
        // World infos are read before the end request, so they reflect the team's state at the
        // moment the result closed.
        MIRORIA.Net.Tm_pioneer_world_info_list[] worldInfos = currentTeam.GetRewardMapWorldInfos();

        while (true)
        {
            MIRORIA.Net.ReqApiPioneerEnd req = MIRORIA.Net.NetCommand.REQ_API_PIONEER_END.ToRequest() as MIRORIA.Net.ReqApiPioneerEnd;
            req.team_no = currentTeam.Info.TeamNumber;
            req.Connect(null);
            while (req.IsConnecting) yield return null;
            if (req.Response.IsError == true)
            {
                UICamera.allowInput = true;
                bError = true;
                yield break;
            }
            break;
        }

        foreach (MIRORIA.Net.Tm_pioneer_world_info_list info in worldInfos)
        {
            // Maps unknown to MapList are skipped. Totals and landmarks are fetched only when they
            // are not already cached on the MapInfo.
            MapInfo mapInfo = MapList.Get(info.map_template_id);
            if (mapInfo == null) continue;

            if (mapInfo.TotalInfo == null)
            {
                while (true)
                {
                    MIRORIA.Net.ReqApiPioneerMapTotalGetList req = MIRORIA.Net.NetCommand.REQ_API_PIONEER_MAP_TOTAL_GET_LIST.ToRequest() as MIRORIA.Net.ReqApiPioneerMapTotalGetList;
                    req.map_template_id = mapInfo.Ro.MapTemplateId;
                    req.Connect(null);
                    while (req.IsConnecting) yield return null;
                    if (req.Response.IsError == true)
                    {
                        UICamera.allowInput = true;
                        bError = true;
                        yield break;
                    }
                    break;
                }
            }

            if (mapInfo.Landmarks == null)
            {
                while (true)
                {
                    MIRORIA.Net.ReqApiPioneerLandmarksGetList req = MIRORIA.Net.NetCommand.REQ_API_PIONEER_LANDMARKS_GET_LIST.ToRequest() as MIRORIA.Net.ReqApiPioneerLandmarksGetList;
                    req.map_template_id = mapInfo.Ro.MapTemplateId;
                    req.Connect(null);
                    while (req.IsConnecting) yield return null;
                    if (req.Response.IsError == true)
                    {
                        UICamera.allowInput = true;
                        bError = true;
                        yield break;
                    }
                    break;
                }
            }
        }

        if (StoryMapClearID != 0)
        {
            string key = string.Format("Map{0}_Clear", StoryMapClearID.ToString("x8"));
            // The fade-in runs only when the story reports no error.
            StoryController.Play(key, delegate(bool isError)
            {
                if (isError) return;
                AnimationFade.SharedInstance.In();
            });
        }
    }
}
