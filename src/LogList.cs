/*
 * Shows one team's exploration log as a scrolling list of entries and the scene that goes with the
 * latest one. A polling coroutine fetches the team's logs from the server and queues any entries
 * not yet shown, sorted by time. Each Update then moves the due entries into the list, adds
 * per-chapter summary lines, updates the counters and loads the matching scene, boss and skill
 * cut-ins from asset bundles. Tapping a summary line replays that chapter or opens a turn-by-turn
 * battle panel, and a finished team can replay its whole log. The coroutines and Update coordinate
 * through shared flags such as bMainScreenLoading, bCutinLoading, bAutoMove and bFinished. Init
 * must run before the first Update, because Update reads the team that Init loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using MIRORIA;
using MIRORIA.Net;

using ElbeRix.Unity;

/// <summary>
/// Sprites, SysFontLabels and the InitInternal methods used here are inherited from MCView, and
/// Start fills them before any code looks up keys in them.
/// </summary>
public class LogList : MCView
{
    /* public Config variables (visible by the GameDesigner) */
    public UIDraggablePanel listPanelNormal;
    /// <summary>
    /// Holds the side panel that is shown during a chapter replay or a battle breakdown.
    /// currentListPanel points at this panel or at listPanelNormal, and every scroll calculation
    /// goes through currentListPanel.
    /// </summary>
    public UIDraggablePanel listPanelBattle;

    /// <summary>
    /// BattleLog_In and BattleLog_Out slide this root 640 units to the left or right, which swaps
    /// the visible list panel.
    /// </summary>
    public GameObject goListPanelRoot;

    /// <summary>
    /// Shown by Update once the remaining time reaches zero, and hidden again in Awake.
    /// </summary>
    public GameObject goFinishStamp;
    /// <summary>
    /// Back and End are swapped once the exploration is over. The swap waits until the view is back
    /// in normal text mode, and BattleLog_In reverses it while the battle panel is open.
    /// </summary>
    public GameObject	goBackButton;
    public GameObject	goEndButton;

    /// <summary>
    /// MakeLogListItem chooses one of these prefabs for each log entry. The two system prefabs hold
    /// the summary lines, and MakeBattleLogItem uses the plain system prefab for battle rows.
    /// </summary>
    public GameObject	LogListItem_Normal;
    public GameObject	LogListItem_Battle;
    public GameObject	LogListItem_Skill;
    public GameObject	LogListItem_System;
    public GameObject	LogListItem_SystemBattle;

    /// <summary>
    /// Used by OnClickProgress for the result dialog, and by ExecuteAllReplay for the stop button
    /// on the entry that is playing.
    /// </summary>
    public GameObject	dialogMapResultPrefab;
    public GameObject	stopButtonPrefab;

    /// <summary>
    /// Parent of the live entries. Each child is named with a falling eight-digit number, so every
    /// new child gets a smaller name than the children added before it.
    /// </summary>
    public UIColliderGrid	gridNormal;
    public UIColliderGrid	gridBattle;

    /// <summary>
    /// Plays forward to show the enemy HP bar and at speed -1 to hide it, in UpdateMainScreen.
    /// </summary>
    public Animation animationEnemyHp;

    public AudioClip seGetLog;

    /* UI Widgets */
    public UILabel labelPioneerTime;
    /// <summary>
    /// Both labels are disabled in Awake. SetTeamHp turns on the team label the first time it
    /// writes a value, and Update turns on the enemy label only after time has run out.
    /// </summary>
    public UILabel labelTeamLifeNum;
    public UILabel labelEnemyLifeNum;

    /// <summary>
    /// Its draggablePanel is pointed at whichever list is visible, so that dragging scrolls the
    /// correct panel.
    /// </summary>
    public UIDragPanelContents dragPanel;

    /* Constants */
    private const int TEAM_STATE_FINISH = 2;
    /// <summary>
    /// Init treats this state and TEAM_STATE_FINISH as a finished exploration.
    /// </summary>
    private const int TEAM_STATE_EVENT = 3;

    /// <summary>
    /// These are compared with RocPioneerLogInfo.EventId to choose the prefab, the replay interval,
    /// the scene, the cut-in and the summary lines.
    /// </summary>
    private const int EVENT_ID_TEAM_LOSE = 4;
    private const int EVENT_ID_MOVE = 5;
    private const int EVENT_ID_DOWN = 7;
    private const int EVENT_ID_BATTLE = 8;
    private const int EVENT_ID_ENEMY_WIN = 9;
    private const int EVENT_ID_UNIT_FIND = 12;

    /// <summary>
    /// In MakeMainScreen these ids replace the event id of a move entry when the "main_screen/"
    /// asset is chosen.
    /// </summary>
    private const int MAIN_SCREEN_ID_TANK = 11;
    private const int MAIN_SCREEN_ID_CAVE = 37;
    private const int MAIN_SCREEN_ID_ARK = 38;

    /// <summary>
    /// MakeItem writes these into move entries once the team has reached an ark or a cave.
    /// </summary>
    private const int EVENT_LOG_ID_FIRST_CAVE = 0x2000002;
    private const int EVENT_LOG_ID_FIRST_ARK = 0x2000003;

    /// <summary>
    /// OnClickProgress uses this as the dialog key for each unit that was found.
    /// </summary>
    private const int UNIT_FOUND_RESULT_ID = 0x100000;

    /// <summary>
    /// Compared with the template type of a landmark in UpdateLogInfo, which records the last cave
    /// or ark landmark that was reached.
    /// </summary>
    private const int LANDMARK_TYPE_CAVE = 4;
    private const int LANDMARK_TYPE_ARK = 5;

    /// <summary>
    /// A battle row of this type uses the LOG_SYSTEM_036/037/038 texts in place of 012/013/014.
    /// </summary>
    private const int BATTLE_TYPE_TOWER = 1;

    /// <summary>
    /// When UpdateQueue fails with this code, a dialog sends the user back to the my-page scene.
    /// </summary>
    private const int RESULT_PIONEER_NOT_FOUND_TEAM = 347;

    /// <summary>
    /// Localization key whose text is appended to the name of a skill when IsSynthesis is not zero.
    /// </summary>
    private const string SKILL_NAME_SUFFIX_KEY = "SKILL_NAME_FFFFFFFB";

    /* Internal variables */
    private List<RocPioneerLogInfo> logs;
    /// <summary>
    /// Entries that are fetched but not shown yet, kept sorted by s_comparability. UpdateLogList
    /// rebuilds this list and SetItem takes entries from its front.
    /// </summary>
    private List<RocPioneerLogInfo> addLogs;
    /// <summary>
    /// The items that are shown, in the order they were created, with system summary lines mixed
    /// in. Index 0 is the earliest item, and scroll targets and replays read positions from this
    /// list.
    /// </summary>
    private List<LogListItem> nowLogList;
    private GameObject goMainScreen;
    private Transform currentPanelTrans;
    private UIDraggablePanel currentListPanel;
    /// <summary>
    /// The scene to return to after a replay. It is the newest shown non-skill entry, or the first
    /// entry while no other has been set.
    /// </summary>
    private RocPioneerLogInfo lastAnimationLog = null;
    private TeamInfo m_teamInfo;
    private Action finishedCallback;

    private int m_teamNumber;
    private int displayEnemyLife;
    private int displayTeamLife;
    private float initListY;
    private float autoMoveY;
    /// <summary>
    /// Set when leaving the view. Coroutines that waited on an asset load check it and stop, so
    /// they do not build objects afterwards.
    /// </summary>
    private bool bFinished;
    /// <summary>
    /// True while MakeMainScreen loads and builds a scene. Polling pauses during that time, and
    /// later MakeMainScreen calls wait for it to clear.
    /// </summary>
    private bool bMainScreenLoading;
    /// <summary>
    /// Makes sure only one MakeCutin sequence plays at a time, and makes later sequences wait for
    /// it.
    /// </summary>
    private bool bCutinLoading;
    /// <summary>
    /// Set once by Update when the time has run out outside battle mode. FinishReplay,
    /// RevertNormalLog and BattleLog_In read it to decide which of Back and End to show.
    /// </summary>
    private bool bPioneerFinished;
    /// <summary>
    /// Set by the callback of a list item. It makes the next poll request the server even when the
    /// team does not report a pending update.
    /// </summary>
    private bool bNeedUpdateLog;
    private bool bVisibleEnemyHp;
    private bool bLogReplay;
    /// <summary>
    /// Asks the next Update to call SetItem. SetItem runs in Update and not in the coroutine that
    /// sets this flag.
    /// </summary>
    private bool bNeedAddLog;
    /// <summary>
    /// Stays false until the first SetItem runs. Until then polling only drains the queue, and
    /// SetItem skips the scroll adjustment for new items.
    /// </summary>
    private bool bAlreadySet;
    /// <summary>
    /// While this is set, Update eases the panel toward autoMoveY and blocks UI input.
    /// </summary>
    private bool bAutoMove;
    /// <summary>
    /// True while every entry of a finished team is being replayed. It makes SetItem drop the rest
    /// of the queue and makes OnClickTop do nothing.
    /// </summary>
    private bool bAllReplay;
    private bool bPause;

    /// <summary>
    /// The scene that is on screen now, as event id, background and enemy. MakeMainScreen skips a
    /// reload when all three match.
    /// </summary>
    private int lastMainScreenId = -1;
    private int lastBgType = -1;
    private int lastEnemyId = -1;

    private PioneerLogInfo m_logInfo;

    /// <summary>
    /// Sorts by ExecuteDate and then by LogIndex. For example, two entries at date 500 with
    /// LogIndex 7 and 4 give 7 - 4 = 3, so the entry with LogIndex 4 comes first.
    /// </summary>
    private static readonly Comparison<RocPioneerLogInfo> s_comparability = (RocPioneerLogInfo a, RocPioneerLogInfo b)
                                                                            => {
                                                                                    if(a.ExecuteDate == b.ExecuteDate) {
                                                                                        return a.LogIndex - b.LogIndex;
                                                                                    } else {
                                                                                        return a.ExecuteDate - b.ExecuteDate;
                                                                                    }
                                                                                };

    /// <summary>
    /// Battle means the side panel is showing a replay or a breakdown. During Battle, SetItem adds
    /// nothing and Back returns to the normal list.
    /// </summary>
    private enum LogTextMode
    {
        Normal,
        Battle,
    }
    private LogTextMode textMode = LogTextMode.Normal;

    /// <summary>
    /// Binds the view to one team and queues every log entry of that team, because nowLogList is
    /// still empty here. It then takes one of two paths. A finished team whose real end time has
    /// passed gets a full-replay prompt and no polling. Any other team starts the polling
    /// coroutine.
    /// </summary>
    public void Init(int teamNumber, Action _finishedCallback)
    {
        m_teamNumber = teamNumber;
        m_teamInfo = TeamList.Get(m_teamNumber);
        finishedCallback = _finishedCallback;
        bFinished = false;
        nowLogList = new List<LogListItem>();
        lastAnimationLog = null;
        textMode = LogTextMode.Normal;
        displayEnemyLife = 0;
        displayTeamLife = 0;

        // Only fills addLogs. The entries appear when Update calls SetItem after bNeedAddLog is
        // set, either below or by polling.
        UpdateLogList(m_teamInfo.Logs);

        bool bPioneerFinish = (m_teamInfo.Info.State == TEAM_STATE_FINISH || m_teamInfo.Info.State == TEAM_STATE_EVENT);
        bool bPioneerTimeOver = ((ulong)m_teamInfo.Info.EndDateReal <= MCSystem.GetUnixServerTime());

        // During the tutorial the finished path is skipped, so the log keeps polling like a
        // running team.
        if(bPioneerFinish && bPioneerTimeOver && !TutorialController.IsPlayingTutorial) {
            // bAllReplay is already true when the first SetItem runs, so every due entry is added,
            // the rest of the queue is dropped and the view jumps to the first entry.
            bNeedAddLog = true;
            bAllReplay = true;

            string messge1 = "PIONEER_LOG_000";
            string messge2 = "PIONEER_LOG_001";
            string button1 = "DIALOG_BUTTON_000";
            string button2 = "DIALOG_BUTTON_001";
            DialogFactory.Create2ButtonLocalize(messge1, messge2, button1, delegate {
                                                                        StartCoroutine("ExecuteAllReplay");
                                                                    }, button2, delegate {
                                                                        // If the user declines, the panel scrolls by the
                                                                        // first item's offset plus the clip height minus
                                                                        // 128. This is the same formula ExecuteReplay uses
                                                                        // to place its first row, and afterwards the newest
                                                                        // scene is shown.
                                                                        float move_y = nowLogList[0].transform.localPosition.y + (currentPanelTrans.localPosition.y - initListY) + (listPanelNormal.panel.clipRange.w - 128.0f);
                                                                        autoMoveY = currentPanelTrans.localPosition.y - move_y;
                                                                        bAutoMove = true;

                                                                        if(lastAnimationLog != null) {
                                                                            SetMainScreen(lastAnimationLog);
                                                                        }
                                                                    });

            // A finished team shows End at once instead of waiting for Update to detect the
            // time-out.
            goBackButton.SetActive(false);
            goEndButton.SetActive(true);

        } else {
            // A running team polls the server and adds entries as their time arrives.
            StartCoroutine(RequestGetLogList());
            bAllReplay = false;
        }

        TutorialController.UpdatePoint(TutorialController.Point.Log, gameObject);
    }

    /// <summary>
    /// Points the scroll state at the normal list before Start records its position.
    /// </summary>
    void Awake()
    {
        currentListPanel = listPanelNormal;
        currentPanelTrans = currentListPanel.transform;

        // Adds a collider the size of the screen when the object has none.
        if(collider == null) {
            BoxCollider c = gameObject.AddComponent<BoxCollider>() as BoxCollider;
            c.center = Vector3.zero;
            c.size = new Vector3(MCCameraResizer2D.ScreenSize.x, MCCameraResizer2D.ScreenSize.y, 1);
        }

        if(goFinishStamp != null) {
            goFinishStamp.SetActive(false);
        }

        labelTeamLifeNum.enabled = false;
        labelEnemyLifeNum.enabled = false;

    }

    void Start()
    {
        // Created here and not in Init, so Update, which reads the counters, depends on Start
        // having run.
        m_logInfo = new PioneerLogInfo();

        InitInternalSprite();
        InitInternalButton();
        InitInternalSysFontLabel();

        // The counters start at "00", which matches the two-digit format that Update writes later.
        SysFontLabels["PGM_Item"].Text = "00";
        SysFontLabels["PGM_Monster"].Text = "00";
        SysFontLabels["PGM_Unit"].Text = "00";

        Sprites["PGM_ReplayIcon"].enabled = false;

        // The panel's resting y is the top reference for all scroll arithmetic. An offset of
        // (panel y - initListY) is how far the list has scrolled.
        initListY = currentPanelTrans.localPosition.y;
        autoMoveY = 0.0f;
        bAutoMove = false;

    }

    protected override void OnDestroy()
    {
        base.OnDestroy(); // call MCView.OnDestroy()

        View_NowLoading.IsUseMini = false;
    }

    /// <summary>
    /// Each frame this refreshes the countdown and the counters, eases the enemy HP bar, adds due
    /// entries and steps the auto-scroll.
    /// </summary>
    void Update()
    {
        // Remaining seconds, capped at the full duration. For example, with StartDate 1000,
        // EndDate 4600 and the server clock at 500, 4100 is capped to 3600.
        long second = m_teamInfo.Info.EndDate - (long)MCSystem.GetUnixServerTime();
        if(second > m_teamInfo.Info.EndDate - m_teamInfo.Info.StartDate) {
            second = m_teamInfo.Info.EndDate - m_teamInfo.Info.StartDate;
        }

        // 延長報酬中はLog更新しないように
        if((ulong)m_teamInfo.Info.EndDateReal < MCSystem.GetUnixServerTime()) {
            // Once the real end time has passed, the countdown reads zero.
            second = 0;
        }


        // Only redraws when one of the PioneerLogInfo setters changed a count, and then clears the
        // flag.
        if(m_logInfo.isUpdate == true) {
            SysFontLabels["PGM_Item"].Text = m_logInfo.ItemFoundCount.ToString("D2");
            SysFontLabels["PGM_Monster"].Text = m_logInfo.EnemyWinCount.ToString("D2");
            SysFontLabels["PGM_Unit"].Text = m_logInfo.UnitFoundCount.ToString("D2");
            m_logInfo.isUpdate = false;
        }

        if(labelPioneerTime != null) {
            labelPioneerTime.text = Util.TimeSpanToString(second);
        }

        if(goFinishStamp != null) {
            if(!goFinishStamp.activeSelf && second <= 0) {
                goFinishStamp.SetActive(true);
            }
        }

        // While the battle panel is open the swap to End waits, because this check only succeeds
        // in normal mode.
        if(second <= 0 && !bPioneerFinished && textMode != LogTextMode.Battle) {
            goBackButton.SetActive(false);
            goEndButton.SetActive(true);

            bPioneerFinished = true;
        }

        if(bVisibleEnemyHp && m_logInfo.EnemyInfo != null && Sprites.ContainsKey("EnemyHpBar")) {
            // A rising enemy life jumps at once. A falling one moves an eighth of the gap each
            // frame until integer division gives a zero step, then snaps. For example, 100 toward
            // 60 goes 95, 90, and so on, and snaps once the gap drops below 8.
            if(displayEnemyLife != m_logInfo.CurrentEnemyLife) {
                if(m_logInfo.CurrentEnemyLife > displayEnemyLife) {
                    displayEnemyLife = m_logInfo.CurrentEnemyLife;
                } else {
                    int old = displayEnemyLife;
                    displayEnemyLife += (m_logInfo.CurrentEnemyLife - displayEnemyLife) / 8;
                    if(old == displayEnemyLife) {
                        displayEnemyLife = m_logInfo.CurrentEnemyLife;
                    }
                }
            }
            // The fill is the shown life divided by the template's maximum life for this enemy.
            Sprites["EnemyHpBar"].fillAmount = (float)displayEnemyLife / (float)m_logInfo.EnemyInfo.life;

            // The exact number is shown only after the exploration time has run out.
            if(second > 0) {
                labelEnemyLifeNum.enabled = false;
            } else {
                labelEnemyLifeNum.enabled = true;
                labelEnemyLifeNum.text = string.Format("{0}/{1}", displayEnemyLife, m_logInfo.EnemyInfo.life);
            }
        }

        // SetItem is called here, on the main loop, for each request made by polling or Init.
        if(bNeedAddLog) {
            SetItem();
            bNeedAddLog = false;
        }

        // Each frame the panel moves 20% of the remaining distance and input is blocked. Within 1
        // unit of the target it jumps the rest of the way, and input comes back.
        if(bAutoMove) {
            UICamera.allowInput = false;

            currentListPanel.MoveRelative(new Vector3(0, (autoMoveY - currentPanelTrans.localPosition.y) * 0.2f, 0f));
            if(Mathf.Abs(autoMoveY - currentPanelTrans.localPosition.y) < 1.0f) {
                currentListPanel.MoveRelative(new Vector3(0, autoMoveY - currentPanelTrans.localPosition.y, 0f));

                UICamera.allowInput = true;
                bAutoMove = false;
            }
        }

    }

    /// <summary>
    /// Pausing the app stops polling and drops any SetItem request that is pending.
    /// </summary>
    void OnApplicationPause(bool _bPause)
    {
        bPause = _bPause;
        bNeedAddLog = false;
    }

    /// <summary>
    /// The OnEnable and OnDisable handlers are a pair, so the dock tap handler is only attached
    /// while this view is active.
    /// </summary>
    void OnEnable()
    {
        ListItem_Dock.OnTapDock += OnTapDock;
    }

    void OnDisable()
    {
        ListItem_Dock.OnTapDock -= OnTapDock;
    }

    /// <summary>
    /// Leaving through the dock stops every coroutine and marks the view finished, so callbacks
    /// from loads that are still running do nothing.
    /// </summary>
    private void OnTapDock()
    {
        bFinished = true;
        StopAllCoroutines();
    }

    /// <summary>
    /// In normal mode the first tap calls finishedCallback and later taps are ignored. In battle
    /// mode the tap only closes the side panel.
    /// </summary>
    void OnClickBack()
    {
        switch(textMode) {
        case LogTextMode.Normal:
            if(bFinished) {
                return;
            }

            bFinished = true;

            if(finishedCallback != null) {
                finishedCallback();
            }

            break;
        case LogTextMode.Battle:
            RevertNormalLog();

            break;
        }
    }

    /// <summary>
    /// Collects what the shown entries have earned so far: defeated enemies, units found and every
    /// gained item id above zero. Entries with a future ExecuteDate are skipped, and repeated ids
    /// are kept as separate pairs whose value is always 0.
    /// </summary>
    void OnClickProgress()
    {
        ulong time = MCSystem.GetUnixServerTime();

        List<KeyValuePair<int, int>> gots = new List<KeyValuePair<int, int>>();

        foreach(LogListItem item in nowLogList) {
            if(item.LogInfo == null) {
                continue;
            }

            if(time < (ulong)item.LogInfo.ExecuteDate) {
                continue;
            }

            if(item.LogInfo.EnemyId > 0 && item.LogInfo.EventId == EVENT_ID_ENEMY_WIN) {
                gots.Add(new KeyValuePair<int, int>(item.LogInfo.EnemyId, 0));
            }

            if(item.LogInfo.EventId == EVENT_ID_UNIT_FIND) {
                gots.Add(new KeyValuePair<int, int>(UNIT_FOUND_RESULT_ID, 0));
            }
            if(item.LogInfo.GainItemTemplateId0 > 0) {
                gots.Add(new KeyValuePair<int, int>(item.LogInfo.GainItemTemplateId0, 0));
            }
            if(item.LogInfo.GainItemTemplateId1 > 0) {
                gots.Add(new KeyValuePair<int, int>(item.LogInfo.GainItemTemplateId1, 0));
            }
            if(item.LogInfo.GainItemTemplateId2 > 0) {
                gots.Add(new KeyValuePair<int, int>(item.LogInfo.GainItemTemplateId2, 0));
            }
            if(item.LogInfo.GainItemTemplateId3 > 0) {
                gots.Add(new KeyValuePair<int, int>(item.LogInfo.GainItemTemplateId3, 0));
            }
            if(item.LogInfo.GainItemTemplateId4 > 0) {
                gots.Add(new KeyValuePair<int, int>(item.LogInfo.GainItemTemplateId4, 0));
            }
        }

        // show dialog
        PioneerResultDialog dlg = MCUIManager.CreateChildWithComponent<PioneerResultDialog>(transform.parent.gameObject, dialogMapResultPrefab);
        // The dialog is created under this view's parent and not under the view itself.
        dlg.Init(Localization.Localize("PIONEER_015"), Localization.Localize("PIONEER_016"), Localization.Localize("DIALOG_BUTTON_002"), null, gots, null, null);
    }
    /// <summary>
    /// Scrolls back to the first position. Ignored during a full replay, which drives the scroll
    /// itself.
    /// </summary>
    void OnClickTop()
    {
        if(bAllReplay) {
            return;
        }

        autoMoveY = initListY;
        bAutoMove = true;
    }

    /// <summary>
    /// Runs once per frame until bFinished is set. A server request is made only when the team
    /// reports a pending update or an item asked for one, and only after the first SetItem has run.
    /// </summary>
    private IEnumerator RequestGetLogList()
    {
        TeamInfo team = TeamList.Get(m_teamNumber);

        while(true) {
            yield return null;

            if(bFinished) {
                yield break;
            }

            // The two checks below skip a frame while the app is paused or a scene is loading,
            // without requesting anything.
            if(bPause) {
                continue;
            }

            if(bMainScreenLoading) {
                continue; //LOAD INTVL
            }

            ulong time = MCSystem.GetUnixServerTime();
            // When nothing needs fetching, or the first batch has not been shown yet, it only asks
            // Update to release any queued entries whose time has come.
            if(bAlreadySet == false || (!team.IsNeedUpdateLog(time) && bNeedUpdateLog == false)) {
                bNeedAddLog = true;
                continue;
            }

            // Waits while another request is in progress, so that requests do not overlap.
            if(RequestManager.IsRequest) {
                continue;
            }


            bNeedUpdateLog = false;
            // The mini loading indicator and the input block stay on until the update finishes or
            // fails.
            View_NowLoading.IsUseMini = true;
            UICamera.allowInput = false;

            // The last value that UpdateQueue yields is read as the server result code.
            IEnumerator co = team.UpdateQueue();
            yield return StartCoroutine(co);

            // Only the bits under RC_MASK are compared with SUCCESS.
            if((ServerResultCodeHelper.ToHexCode((ServerResultCode)co.Current) & ServerResultCodeHelper.ToHexCode(ServerResultCode.RC_MASK))
               != ServerResultCodeHelper.ToHexCode(ServerResultCode.SUCCESS)) {
                if((int)co.Current == RESULT_PIONEER_NOT_FOUND_TEAM) {
                    string textKey1 = "PIONEER_047";
                    string textKey2 = "PIONEER_048";
                    string textKeyBtn = "DIALOG_BUTTON_002";
                    DialogFactory.CreateOkLocalize
                    (textKey1, textKey2, textKeyBtn, delegate {
                        Screen_Dock.SharedInstance.GoToSceneMyPage();
                    });
                    yield break;
                }

                // Any other failure clears the loading state and tries again on a later frame.
                View_NowLoading.IsUseMini = false;
                UICamera.allowInput = true;
                continue;
            }

            if(bFinished) {
                yield break;
            }

            // Re-queues every log that is not yet shown. The next loop iteration sets bNeedAddLog
            // to display them.
            UpdateLogList(team.Logs);

            // If the team still reports a pending update, the loop waits one second before the
            // next request.
            if(team.IsNeedUpdateLog(time)) {
                yield return new WaitForSeconds(1.0f); //LOAD INTVL
            }

            UICamera.allowInput = true;
            View_NowLoading.IsUseMini = false;
        }
    }

    /// <summary>
    /// Replaces addLogs with every entry whose ExecuteDate and EventLogId pair is not on a shown
    /// item, then sorts them. Entries that were still pending from the last call are picked up
    /// again, because they are not in nowLogList.
    /// </summary>
    private void UpdateLogList(RocPioneerLogInfo[] ro)
    {
        addLogs = new List<RocPioneerLogInfo>();
        foreach(RocPioneerLogInfo info in ro) {
            // A local copy for the anonymous delegate below.
            RocPioneerLogInfo i = info;
            if(nowLogList.Find(
                   delegate(LogListItem l) {
                               return l.LogInfo != null &&
                                      l.LogInfo.ExecuteDate == i.ExecuteDate &&
                                      l.LogInfo.EventLogId == i.EventLogId;
                           }
                   ) != null) {
                continue;
            }
            addLogs.Add(i);
        }

        addLogs.Sort(s_comparability);
    }

    /// <summary>
    /// Moves due entries from the front of addLogs into the list. It does nothing if there is no
    /// queue, no grid, or the view is in battle mode.
    /// </summary>
    private void SetItem()
    {
        if(addLogs == null) {
            return;
        }
        if(addLogs.Count <= 0) {
            return;
        }
        if(gridNormal == null) {
            return;
        }

        if(textMode != LogTextMode.Normal) {
            return;
        }

        // Because the queue is sorted, the loop stops at the first entry whose ExecuteDate is
        // still in the future.
        int time = (int)MCSystem.GetUnixServerTime();


        // The number of items before this batch. The offset loop below measures only the items
        // after it.
        int count = nowLogList.Count;
        RocPioneerLogInfo sc_info = null;
        while(addLogs.Count > 0) {
            RocPioneerLogInfo info = addLogs[0];
            if(info.ExecuteDate > time) {
                break;
            }

            addLogs.RemoveAt(0);

            // Counters are updated before MakeItem, so the ark and cave ids recorded for this
            // entry already affect how MakeItem relabels a move entry.
            UpdateLogInfo(info);
            MakeItem(99999999 - nowLogList.Count, info);
            sc_info = info;

            // Skill entries become the scene only while no other entry has been recorded. Every
            // non-skill entry replaces it.
            if(lastAnimationLog == null || !info.IsSkillLog) {
                lastAnimationLog = info;
            }

            // Summary lines are added after the last due entry of a chapter, and only when the
            // next queued entry is in another chapter or the queue is empty. For example, with due
            // chapters 1, 1, 2, the summary for 1 comes after the second entry and the summary for
            // 2 after the third.
            if(addLogs.Count == 0 || info.ChapterIndex != addLogs[0].ChapterIndex) {
                AddSystemLog(info.ChapterIndex);
            }
        }

        // If nothing was due, the layout, sound and scroll steps are skipped.
        if(sc_info == null) {
            return;
        }

        gridNormal.hideInactive = false;
        gridNormal.Reposition();

        // Records the LogIndex of the last entry added in this batch.
        m_teamInfo.SetLastReadLog(sc_info.LogIndex);

        // The arrival sound plays only for live additions and not during any replay.
        if(bAllReplay == false && bLogReplay == false) {
            NGUITools.PlaySound(seGetLog);
        }

        // ログ再生かつログが増えた場合
        if(bAllReplay) {
            // In full-replay mode entries that arrive later are not shown. The view jumps at once
            // so that the first item sits at the top.
            addLogs.Clear();

            float move_y = nowLogList[0].transform.localPosition.y + (currentPanelTrans.localPosition.y - initListY);
            autoMoveY = currentPanelTrans.localPosition.y - move_y;
            currentListPanel.MoveRelative(new Vector3(0, (autoMoveY - currentPanelTrans.localPosition.y), 0f));

            if(nowLogList[0].LogInfo != null) {
                SetMainScreen(nowLogList[0].LogInfo);
            }
        } else if(bLogReplay == false) {
            // For live additions the scene follows the newest non-skill entry.
            if(lastAnimationLog != null) {
                SetMainScreen(lastAnimationLog);
            }
        }

        // Later batches push older items down. The panel moves up by the total collider height of
        // the new items to keep the view steady, and if the list was within 8 units of the top it
        // then eases back by the same amount so the new items scroll in. For example, two new
        // items of height 100 give offY = 200.
        if(bAlreadySet) {
            float offY = 0;
            for(int i = count; i < nowLogList.Count; i++) {
                BoxCollider item = nowLogList[i].GetComponent<BoxCollider>();
                if(item == null) {
                    continue;
                }
                offY += item.size.y;
            }

            bool bMove = Mathf.Abs(initListY - currentPanelTrans.localPosition.y) <= 8.0f;

            listPanelNormal.MoveRelative(new Vector3(0, offY, 0f));

            if(bMove) {
                autoMoveY = currentPanelTrans.localPosition.y - offY;
                bAutoMove = true;
            }
        }

        bAlreadySet = true;

    }

    /// <summary>
    /// Adds summary lines for one chapter from its shown entries, oldest first. The order is a
    /// battle result or the life and parameter changes, then notable items, then a downed line.
    /// </summary>
    private void AddSystemLog(int chapterIndex)
    {
        LogListItem[] items = nowLogList
                              .Where(p => p.LogInfo != null &&
                                     p.LogInfo.ChapterIndex == chapterIndex)
                              .OrderBy(p => p.LogInfo.ExecuteDate).ToArray();
        // A chapter with no shown entries gets no summary.
        if(items.Length == 0) {
            return;
        }

        bool addLinkLog = false;
        int offset = 0;
        // The sum of the steps is the last TeamLife minus the first. For example, 80, 70, 90 gives
        // -10 + 20 = 10.
        for(int i = 0; i < items.Length - 1; i++) {
            offset += items[i + 1].LogInfo.TeamLife - items[i].LogInfo.TeamLife;
        }

        bool addBattleResult = false;
        // Scanning stops at the first entry with an enemy that is either a win or a team loss.
        // Unit-find lines are added only for entries before that point.
        for(int i = 0; i < items.Length; i++) {
            RocPioneerLogInfo info = items[i].LogInfo;
            if(info.EnemyId > 0) {
                if(info.EventId == EVENT_ID_ENEMY_WIN) {
                    // The text key is "LOG_SYSTEM_" plus the three-digit id, filled in with the
                    // monster's name. The name key uses the enemy id in eight hex digits.
                    int logId = GetBattleWinLoseLogId(ServerDefine.PLAYER_INVALID_ID, items);
                    MakeItemSystem(99999999 - nowLogList.Count,
                                   chapterIndex,
                                   string.Format(Localization.Localize("LOG_SYSTEM_" + logId.ToString("d3")),
                                                 Localization.Localize("MONSTER_NAME_" + info.EnemyId.ToString("x8"))),
                                   true);

                    addBattleResult = true;
                    break;
                } else if(info.EventId == EVENT_ID_TEAM_LOSE) {
                    int logId = GetBattleWinLoseLogId(ServerDefine.DLG_API_UPDATE, items);
                    MakeItemSystem(99999999 - nowLogList.Count,
                                   chapterIndex,
                                   string.Format(Localization.Localize("LOG_SYSTEM_" + logId.ToString("d3")),
                                                 Localization.Localize("MONSTER_NAME_" + info.EnemyId.ToString("x8"))),
                                   true);

                    // A loss also suppresses the LOG_SYSTEM_011 line at the end.
                    addLinkLog = true;
                    addBattleResult = true;
                    break;
                }
            }

            if(info.EventId == EVENT_ID_UNIT_FIND) {
                MakeItemSystem(99999999 - nowLogList.Count,
                               chapterIndex,
                               Localization.Localize("LOG_SYSTEM_042"));
            }
        }

        // Life and parameter change lines are added only when the chapter had no battle result.
        if(addBattleResult == false) {
            if(offset > 0) {
                MakeItemSystem(99999999 - nowLogList.Count,
                               chapterIndex,
                               string.Format(Localization.Localize("LOG_SYSTEM_003"), offset));
            } else if(offset < 0) {
                MakeItemSystem(99999999 - nowLogList.Count,
                               chapterIndex,
                               string.Format(Localization.Localize("LOG_SYSTEM_004"), -offset));
            }
            // ChangeType 0 to 3 choose a pair of keys for a gain and a loss. A change of zero adds
            // no line. Types 4 and 5 always add a line, and type 5 adds a percent sign to the
            // value.
            if(m_teamInfo.LogParameters != null) {
                RocPioneerLogParameterInfo[] parameters = Array.FindAll(m_teamInfo.LogParameters,
                                                                        delegate(RocPioneerLogParameterInfo p) {
                       return p.ChapterIndex == chapterIndex;
                   });
                foreach(RocPioneerLogParameterInfo p in parameters) {
                    switch(p.ChangeType) {
                    case 0:
                        if(p.ChangeValue > 0) {
                            MakeItemSystem(99999999 - nowLogList.Count,
                                           chapterIndex,
                                           string.Format(Localization.Localize("LOG_SYSTEM_005"), p.ChangeValue));
                        } else if(p.ChangeValue < 0) {
                            MakeItemSystem(99999999 - nowLogList.Count,
                                           chapterIndex,
                                           string.Format(Localization.Localize("LOG_SYSTEM_006"), -p.ChangeValue));
                        }
                        break;
                    case 1:
                        if(p.ChangeValue > 0) {
                            MakeItemSystem(99999999 - nowLogList.Count,
                                           chapterIndex,
                                           string.Format(Localization.Localize("LOG_SYSTEM_007"), p.ChangeValue));
                        } else if(p.ChangeValue < 0) {
                            MakeItemSystem(99999999 - nowLogList.Count,
                                           chapterIndex,
                                           string.Format(Localization.Localize("LOG_SYSTEM_008"), -p.ChangeValue));
                        }
                        break;
                    case 2:
                        if(p.ChangeValue > 0) {
                            MakeItemSystem(99999999 - nowLogList.Count,
                                           chapterIndex,
                                           string.Format(Localization.Localize("LOG_SYSTEM_009"), p.ChangeValue));
                        } else if(p.ChangeValue < 0) {
                            MakeItemSystem(99999999 - nowLogList.Count,
                                           chapterIndex,
                                           string.Format(Localization.Localize("LOG_SYSTEM_010"), -p.ChangeValue));
                        }
                        break;
                    case 3:
                        if(p.ChangeValue > 0) {
                            MakeItemSystem(99999999 - nowLogList.Count,
                                           chapterIndex,
                                           string.Format(Localization.Localize("LOG_SYSTEM_039"), p.ChangeValue));
                        } else if(p.ChangeValue < 0) {
                            MakeItemSystem(99999999 - nowLogList.Count,
                                           chapterIndex,
                                           string.Format(Localization.Localize("LOG_SYSTEM_040"), -p.ChangeValue));
                        }
                        break;
                    case 4:
                        MakeItemSystem(99999999 - nowLogList.Count,
                                       chapterIndex,
                                       string.Format(Localization.Localize("LOG_SYSTEM_041"), p.ChangeValue));
                        break;
                    case 5:
                        MakeItemSystem(99999999 - nowLogList.Count,
                                       chapterIndex,
                                       string.Format(Localization.Localize("LOG_SYSTEM_041"), p.ChangeValue + "%"));
                        break;
                    }
                }
            }
        }

        // Each of the five gained item ids gets a LOG_SYSTEM_000 line when its bits under 0xF00000
        // equal one of the three values tested.
        for(int i = 0; i < items.Length; i++) {
            RocPioneerLogInfo info = items[i].LogInfo;
            if((info.GainItemTemplateId0 & 0xF00000) == 0x400000 || (info.GainItemTemplateId0 & 0xF00000) == 0xA00000 ||
               (info.GainItemTemplateId0 & 0xF00000) == 0xF00000) {
                MakeItemSystem(99999999 - nowLogList.Count,
                               chapterIndex,
                               string.Format(Localization.Localize("LOG_SYSTEM_000"),
                                             Localization.Localize("ITEM_NAME_" + info.GainItemTemplateId0.ToString("x8"))));
            }
            if((info.GainItemTemplateId1 & 0xF00000) == 0x400000 || (info.GainItemTemplateId1 & 0xF00000) == 0xA00000 ||
               (info.GainItemTemplateId1 & 0xF00000) == 0xF00000) {
                MakeItemSystem(99999999 - nowLogList.Count,
                               chapterIndex,
                               string.Format(Localization.Localize("LOG_SYSTEM_000"),
                                             Localization.Localize("ITEM_NAME_" + info.GainItemTemplateId1.ToString("x8"))));
            }
            if((info.GainItemTemplateId2 & 0xF00000) == 0x400000 || (info.GainItemTemplateId2 & 0xF00000) == 0xA00000 ||
               (info.GainItemTemplateId2 & 0xF00000) == 0xF00000) {
                MakeItemSystem(99999999 - nowLogList.Count,
                               chapterIndex,
                               string.Format(Localization.Localize("LOG_SYSTEM_000"),
                                             Localization.Localize("ITEM_NAME_" + info.GainItemTemplateId2.ToString("x8"))));
            }
            if((info.GainItemTemplateId3 & 0xF00000) == 0x400000 || (info.GainItemTemplateId3 & 0xF00000) == 0xA00000 ||
               (info.GainItemTemplateId3 & 0xF00000) == 0xF00000) {
                MakeItemSystem(99999999 - nowLogList.Count,
                               chapterIndex,
                               string.Format(Localization.Localize("LOG_SYSTEM_000"),
                                             Localization.Localize("ITEM_NAME_" + info.GainItemTemplateId3.ToString("x8"))));
            }
            if((info.GainItemTemplateId4 & 0xF00000) == 0x400000 || (info.GainItemTemplateId4 & 0xF00000) == 0xA00000 ||
               (info.GainItemTemplateId4 & 0xF00000) == 0xF00000) {
                MakeItemSystem(99999999 - nowLogList.Count,
                               chapterIndex,
                               string.Format(Localization.Localize("LOG_SYSTEM_000"),
                                             Localization.Localize("ITEM_NAME_" + info.GainItemTemplateId4.ToString("x8"))));
            }
        }

        // Adds at most one LOG_SYSTEM_011 line, for the first entry whose TeamLife is at or below
        // zero.
        if(addLinkLog == false) {
            for(int i = 0; i < items.Length; i++) {
                RocPioneerLogInfo info = items[i].LogInfo;
                if(info.TeamLife > 0) {
                    continue;
                }
                MakeItemSystem(99999999 - nowLogList.Count,
                               chapterIndex,
                               Localization.Localize("LOG_SYSTEM_011"));
                break;
            }
        }
    }

    /// <summary>
    /// Creates the list item for one log entry under gridNormal, names it with the given index and
    /// adds it to nowLogList.
    /// </summary>
    private LogListItem MakeItem(int index, RocPioneerLogInfo info)
    {
        GameObject go = MakeLogListItem(gridNormal.gameObject, info);
        go.name = index.ToString("D8");

        UIPanel panel = go.GetComponent<UIPanel>();
        if(panel != null) {
            // Removes any UIPanel from the new item.
            Destroy(panel);
        }

        // A move entry is relabelled as the first ark log once an ark landmark has been recorded,
        // or else as the first cave log. The ark check comes first.
        if(info.EventId == EVENT_ID_MOVE) {
            if(m_logInfo.ArkLandmarkId != 0) {
                info.ResetEventLogId(EVENT_LOG_ID_FIRST_ARK);
            } else if(m_logInfo.CaveLandmarkId != 0) {
                info.ResetEventLogId(EVENT_LOG_ID_FIRST_CAVE);
            }
        }

        LogListItem item = go.GetComponent<LogListItem>();
        if(item != null) {
            item.Init(info, null,
                      delegate {
                // The item can ask for a refresh, which makes the next poll call the server.
                bNeedUpdateLog = true;
            }
                      );
            // Items added during a replay start dimmed, like the entries that are not being
            // played.
            if(bLogReplay) {
                item.SetBlackOut(true);
            }

            nowLogList.Add(item);
        }

        return item;
    }
    /// <summary>
    /// Creates a summary line under gridNormal. Tapping it calls OnClickSystemLog, and bBattle
    /// marks lines that open the battle breakdown.
    /// </summary>
    private LogListItem MakeItemSystem(int index, int chapter_index, string text, bool bBattle = false)
    {
        GameObject go = MakeLogListItem_(gridNormal.gameObject, bBattle ? LogListItem_SystemBattle : LogListItem_System, string.Empty);
        go.name = index.ToString("D8");

        UIPanel panel = go.GetComponent<UIPanel>();
        if(panel != null) {
            Destroy(panel);
        }

        LogListItem item = go.GetComponent<LogListItem>();
        if(item != null) {
            item.Init(chapter_index, text, OnClickSystemLog);
            item.IsSystemLog = true;
            item.IsBattleLog = bBattle;
            if(bLogReplay) {
                item.SetBlackOut(true);
            }

            nowLogList.Add(item);

            // During the tutorial the replay button and the collider are disabled, so the line
            // cannot be tapped.
            if(TutorialController.IsPlayingTutorial) {
                item.SetReplayButtonActive(false);
                go.GetComponent<BoxCollider>().enabled = false;
            }
        }

        return item;
    }

    /// <summary>
    /// Starts a replay for the chapter of the tapped summary line. Taps are ignored while a replay
    /// is running or the tutorial is playing.
    /// </summary>
    void OnClickSystemLog(LogListItem item)
    {
        if(bLogReplay) {
            return;
        }
        if(TutorialController.IsPlayingTutorial) {
            return;
        }

        StopCoroutine("ExecuteReplay");

        bLogReplay = true;

        if(item.IsBattleLog) {
            // A battle summary resets the list state and then opens the turn-by-turn panel. That
            // panel starts its own looping ExecuteReplay.
            FinishReplay();

            Sprites["PGM_ReplayIcon"].enabled = true;
            DisplayBattleLog(item.ChapterIndex);
        } else {
            Sprites["PGM_ReplayIcon"].enabled = true;

            if(item.IsEnableReplayButton) {
                // Started by name with a boxed argument array, so that
                // StopCoroutine("ExecuteReplay") can cancel it.
                StartCoroutine("ExecuteReplay", new object[] { item.ChapterIndex, /*isBattle*/false });
            } else {
                FinishReplay();
            }
        }
    }

    /// <summary>
    /// Rules are checked in this order and the first match wins: skill, selection, move, down or
    /// battle, enemy win, then the default balloon.
    /// </summary>
    GameObject MakeLogListItem(GameObject parent, RocPioneerLogInfo info)
    {
        if(info.IsSkillLog) {
            return MakeLogListItem_(parent, LogListItem_Skill, "LogBalloon08");

        } else if(info.IsSelect != 0) {
            return MakeLogListItem_(parent, LogListItem_Normal, "LogBalloon01");

        } else if(info.EventId == EVENT_ID_MOVE) {
            return MakeLogListItem_(parent, LogListItem_Normal, "LogBalloon04");

        } else if(info.EventId == EVENT_ID_DOWN) {
            return MakeLogListItem_(parent, LogListItem_Battle, "LogBalloon05");

        } else if(info.EventId == EVENT_ID_BATTLE) {
            return MakeLogListItem_(parent, LogListItem_Battle, "LogBalloon05");

        } else if(info.EventId == EVENT_ID_ENEMY_WIN) {
            return MakeLogListItem_(parent, LogListItem_Battle, "LogBalloon06");

        }

        return MakeLogListItem_(parent, LogListItem_Normal, "LogBalloon00");
    }

    /// <summary>
    /// Replaces only the two background sprites with the given names. An empty sprite name keeps
    /// the prefab's own sprite.
    /// </summary>
    GameObject MakeLogListItem_(GameObject parent, GameObject prefab, string spriteName)
    {
        GameObject go = MCUIManager.CreateChild(parent, prefab);
        if(!string.IsNullOrEmpty(spriteName)) {
            foreach(UISprite sprite in go.GetComponentsInChildren<UISprite>(true)) {
                if(sprite.name == "LogListBGtest" || sprite.name == "LogListBGtest2") {
                    sprite.spriteName = spriteName;
                }
            }
        }
        return go;
    }

    /// <summary>
    /// The arguments come boxed in an array because the coroutine is started by name, and they are
    /// read back through ToString and Parse.
    /// </summary>
    IEnumerator ExecuteReplay(object[] objs)
    {
        int chapter_index = int.Parse(objs[0].ToString());
        bool bBattle = bool.Parse(objs[1].ToString());

        // The chapter's non-skill entries, sorted by date and then LogIndex, the same order as
        // s_comparability.
        LogListItem[] items = nowLogList.Where(p => p.LogInfo != null &&
                                               p.LogInfo.ChapterIndex == chapter_index &&
                                               p.LogInfo.IsSkillLog == false).ToArray();
        if(items.Length <= 0) {
            yield break;
        }

        Array.Sort(items, delegate(LogListItem a, LogListItem b) {
                       if(a.LogInfo.ExecuteDate == b.LogInfo.ExecuteDate) {
                           return a.LogInfo.LogIndex - b.LogInfo.LogIndex;
                       } else {
                           return a.LogInfo.ExecuteDate - b.LogInfo.ExecuteDate;
                       }
                   });

        // The battle form never ends by itself. It cycles the scenes until RevertNormalLog or
        // OnClickSystemLog stops it by name.
        if(bBattle) {
            while(true) {
                foreach(LogListItem item in items) {
                    if(item.LogInfo == null) {
                        continue;
                    }

                    float interval = GetReplayInterval(item.LogInfo);

                    SetMainScreen(item.LogInfo, interval);
                    yield return new WaitForSeconds(interval);

                }
            }

        } else {
            // The non-battle form copies each entry into gridBattle with falling names. Only the
            // first copy starts lit.
            List<LogListItem> replayItems = new List<LogListItem>();

            int count = items.Length;

            foreach(LogListItem item in items) {
                GameObject go = MakeLogListItem(gridBattle.gameObject, item.LogInfo);
                go.name = count.ToString("D8");

                LogListItem i = go.GetComponent<LogListItem>();
                i.Init(item.LogInfo, null, null);

                i.SetBlackOut((count == items.Length) ? false : true);

                replayItems.Add(i);

                count--;
            }

            gridBattle.Reposition();

            listPanelBattle.ResetPosition();
            listPanelBattle.repositionClipping = true;

            textMode = LogTextMode.Battle;

            currentListPanel = listPanelBattle;
            currentPanelTrans = currentListPanel.transform;

            // Waits one frame so the repositioned grid has its final positions before they are
            // read.
            yield return null;

            // Uses the same formula as the declined-replay scroll in Init. The panel moves only
            // when the result is negative.
            float move_y = replayItems[0].transform.localPosition.y + (currentPanelTrans.localPosition.y - initListY) + (listPanelNormal.panel.clipRange.w - 128.0f);
            if(move_y < 0) {
                autoMoveY = currentPanelTrans.localPosition.y - move_y;
                currentListPanel.MoveRelative(new Vector3(0, (autoMoveY - currentPanelTrans.localPosition.y), 0f));
            }

            UICamera.allowInput = false;
            // Input stays blocked until the panel finishes sliding in.
            yield return StartCoroutine(BattleLog_In());

            foreach(LogListItem item in replayItems) {
                if(item.LogInfo == null) {
                    continue;
                }

                // For each step the panel scrolls if the row is below the top, plays the sound,
                // changes the scene, lights only that row and waits the row's interval.
                move_y = item.transform.localPosition.y + (currentPanelTrans.localPosition.y - initListY);
                if(move_y > 0) {
                    autoMoveY = currentPanelTrans.localPosition.y - move_y;
                    bAutoMove = true;
                }

                NGUITools.PlaySound(seGetLog);

                float interval = GetReplayInterval(item.LogInfo);

                SetMainScreen(item.LogInfo, interval);

                foreach(LogListItem i in replayItems) {
                    i.SetBlackOut((item != i) ? true : false);
                }

                yield return new WaitForSeconds(interval);

            }
        }

        // After the last row the view slides back to the normal list and restores the list state.
        RevertNormalLog();

        FinishReplay();
    }

    /// <summary>
    /// Replays every shown entry in order for a finished team, following each one with the scroll.
    /// A stop button is placed on the entry that is playing.
    /// </summary>
    IEnumerator ExecuteAllReplay()
    {
        float oldScaleY = currentListPanel.scale.y;
        Sprites["PGM_ReplayIcon"].enabled = true;

        // The panel's scale.y is set to zero for the replay and restored at the end or when the
        // user presses stop.
        currentListPanel.scale.y = 0;

        // Jumps at once so the first item sits at the top.
        float move_y = nowLogList[0].transform.localPosition.y + (currentPanelTrans.localPosition.y - initListY);
        currentListPanel.MoveRelative(new Vector3(0, -move_y, 0f));

        int count = nowLogList.Count;

        for(int i = 0; i < count; ++i) {
            LogListItem item = nowLogList[i];
            // Only real non-skill entries are played. System lines and skill entries are passed
            // over.
            if(item.IsSystemLog) {
                continue;
            }
            if(item.LogInfo != null && item.LogInfo.IsSkillLog) {
                continue;
            }

            LogListItem scrollItem = item;
            // Finds the last item in the run of system lines and skill entries that follows the
            // current entry, so the scroll also brings that run into view.
            for(int j = i + 1; j < count; ++j) {
                if(nowLogList[j].IsSystemLog == false &&
                   nowLogList[j].LogInfo != null &&
                   nowLogList[j].LogInfo.IsSkillLog == false) {
                    break;
                }
                scrollItem = nowLogList[j];
            }

            move_y = scrollItem.transform.localPosition.y + (currentPanelTrans.localPosition.y - initListY);
            if(move_y > 0) {
                autoMoveY = currentPanelTrans.localPosition.y - move_y;
                // If scrolling to that run would push the current entry past the clip height minus
                // 128, the scroll stops short so the current entry stays in view.
                if(item.transform.localPosition.y + (autoMoveY - initListY) < -(currentListPanel.panel.clipRange.w - 128.0f)) {
                    move_y = item.transform.localPosition.y + (currentPanelTrans.localPosition.y - initListY) + (currentListPanel.panel.clipRange.w - 128.0f);
                    autoMoveY = currentPanelTrans.localPosition.y - move_y;
                }

                bAutoMove = true;
            }

            NGUITools.PlaySound(seGetLog);

            float interval = GetReplayInterval(item.LogInfo);

            SetMainScreen(item.LogInfo, interval);

            // Every item except the current one is dimmed, and only the current one carries the
            // stop button.
            for(int j = 0; j < count; ++j) {
                nowLogList[j].SetBlackOut((i != j) ? true : false);

                if(i == j) {
                    // Stop ends the replay early, restores the list state and the panel scale, and
                    // clears bAllReplay.
                    nowLogList[j].SetStopButton(stopButtonPrefab, delegate(LogListItem ii) {
                        if(TutorialController.IsPlayingTutorial) {
                            return;
                        }
                        StopCoroutine("ExecuteAllReplay");

                        FinishReplay();

                        currentListPanel.scale.y = oldScaleY;

                        bAllReplay = false;
                    });
                } else {
                    nowLogList[j].SetStopButton(null, null);
                }
            }

            yield return new WaitForSeconds(interval);
        }

        FinishReplay();

        currentListPanel.scale.y = oldScaleY;

        bAllReplay = false;

        TutorialController.UpdatePassage(TutorialController.Passage.LogAllReplay);
    }

    /// <summary>
    /// Restores the list after any replay. Dimming and stop buttons are cleared, system lines get
    /// their tap handler back, and the newest scene is shown.
    /// </summary>
    void FinishReplay()
    {
        foreach(LogListItem item in nowLogList) {
            Action<LogListItem> callback = null;
            if(item.IsSystemLog) {
                callback = OnClickSystemLog;
            }
            item.SetStopButton(null, callback);

            item.SetBlackOut(false);
        }

        if(lastAnimationLog != null) {
            SetMainScreen(lastAnimationLog);
        }

        // The swap to End may have been put off during battle mode, so it is done here.
        if(bPioneerFinished) {
            goBackButton.SetActive(false);
            goEndButton.SetActive(true);
        }

        bLogReplay = false;
        Sprites["PGM_ReplayIcon"].enabled = false;
    }

    /// <summary>
    /// Fills gridBattle with the breakdown of a chapter: non-cure skills, then each turn, then cure
    /// skills, then the result. It does nothing if the chapter's earliest entry has no enemy or the
    /// chapter has no battle logs or battle info.
    /// </summary>
    void DisplayBattleLog(int chapter_index)
    {
        LogListItem[] items = nowLogList.Where(p => p.LogInfo != null &&
                                               p.LogInfo.ChapterIndex == chapter_index).OrderBy(p => p.LogInfo.ExecuteDate).ToArray();
        if(items.Length == 0) {
            return;
        }

        if(items[0].LogInfo.EnemyId <= 0) {
            return;
        }

        RocPioneerBattleLogInfo[] battleLogs = m_teamInfo.BattleLogs.
                                               Where(p => p.ChapterIndex == chapter_index).OrderBy(p => p.TurnCount).ToArray();
        if(battleLogs.Length <= 0) {
            return;
        }

        RocPioneerBattleInfo battleInfo = Array.Find(m_teamInfo.BattleInfos, delegate(RocPioneerBattleInfo p) {
            return p.ChapterIndex == chapter_index;
        });
        if(battleInfo == null) {
            return;
        }

        // Skill logs are gathered once for each distinct ExecuteDate among the chapter's entries,
        // which avoids duplicates when several entries share a date.
        List<RocPioneerSkillLogInfo> skillLogs = new List<RocPioneerSkillLogInfo>();
        if(m_teamInfo.SkillLogs != null) {
            foreach(LogListItem item in items) {
                LogListItem i = item; // for closure
                if(skillLogs.Find(delegate(RocPioneerSkillLogInfo p) {
                return p.ExecuteDate == i.LogInfo.ExecuteDate;
                }) != null) {
                    continue;
                }
                skillLogs.AddRange(Array.FindAll(m_teamInfo.SkillLogs, delegate(RocPioneerSkillLogInfo p) {
                return p.ExecuteDate == i.LogInfo.ExecuteDate;
                }));
            }
        }

        int enemyId = items[0].LogInfo.EnemyId;
        RocPioneerLogInfo endLogInfo = items[items.Length - 1].LogInfo;


        int index = 0;

        Tm_skill_info skillInfo = MIRORIAApp.ItemTemplateManager.Get<Tm_skill_info>();
        foreach(RocPioneerSkillLogInfo info in skillLogs) {
            Tm_skill_info_list data = skillInfo.GetDataFromSkillID(info.SkillId);
            if(data == null) {
                continue;
            }
            if(data.IsActiveCureSkill) {
                continue;
            }
            string skillName = data.GetSkillName(info.SkillLevel);
            if(info.IsSynthesis != 0) {
                skillName += Localization.Localize(SKILL_NAME_SUFFIX_KEY);
            }

            MakeBattleLogItem(index++, string.Format(Localization.Localize("LOG_SYSTEM_015"), skillName));
        }

        foreach(RocPioneerBattleLogInfo info in battleLogs) {
            // The side that attacked first is listed first within each turn. An attack of zero
            // gets no row.
            if(info.IsFirstAttack != 0) {
                if(info.TeamAttack > 0) {
                    MakeBattleLogItem(index++, string.Format(
                                          Localization.Localize(info.LogType == BATTLE_TYPE_TOWER ?
                                                                "LOG_SYSTEM_036" : "LOG_SYSTEM_012"), info.TeamAttack));
                }
                if(info.EnemyAttack > 0) {
                    MakeBattleLogItem(index++, string.Format(
                                          Localization.Localize(info.LogType == BATTLE_TYPE_TOWER ?
                                                                "LOG_SYSTEM_037" : "LOG_SYSTEM_013"), info.EnemyAttack));
                }
            } else {
                if(info.EnemyAttack > 0) {
                    MakeBattleLogItem(index++, string.Format(
                                          Localization.Localize(info.LogType == BATTLE_TYPE_TOWER ?
                                                                "LOG_SYSTEM_037" : "LOG_SYSTEM_013"), info.EnemyAttack));
                }
                if(info.TeamAttack > 0) {
                    MakeBattleLogItem(index++, string.Format(
                                          Localization.Localize(info.LogType == BATTLE_TYPE_TOWER ?
                                                                "LOG_SYSTEM_036" : "LOG_SYSTEM_012"), info.TeamAttack));
                }
            }

            if(info.CureValue > 0) {
                MakeBattleLogItem(index++, string.Format(
                                      Localization.Localize(info.LogType == BATTLE_TYPE_TOWER ?
                                                            "LOG_SYSTEM_038" : "LOG_SYSTEM_014"), info.CureValue));
            }
        }

        foreach(RocPioneerSkillLogInfo info in skillLogs) {
            Tm_skill_info_list data = skillInfo.GetDataFromSkillID(info.SkillId);
            if(data == null) {
                continue;
            }
            if(data.IsActiveCureSkill == false) {
                continue;
            }
            string skillName = data.GetSkillName(info.SkillLevel);
            if(info.IsSynthesis != 0) {
                skillName += Localization.Localize(SKILL_NAME_SUFFIX_KEY);
            }

            MakeBattleLogItem(index++, string.Format(Localization.Localize("LOG_SYSTEM_015"), skillName));
        }

        // The result is a win if the enemy's final life is zero or less, otherwise a loss if the
        // team's is, otherwise no row.
        if(endLogInfo.EnemyLife <= 0) {
            int logId = GetBattleWinLoseLogId(ServerDefine.PLAYER_INVALID_ID, items);
            MakeBattleLogItem(index++, string.Format(Localization.Localize("LOG_SYSTEM_" + logId.ToString("d3")),
                                                     Localization.Localize("MONSTER_NAME_" + enemyId.ToString("x8"))));
        } else if(endLogInfo.TeamLife <= 0) {
            int logId = GetBattleWinLoseLogId(ServerDefine.DLG_API_UPDATE, items);
            MakeBattleLogItem(index++, string.Format(Localization.Localize("LOG_SYSTEM_" + logId.ToString("d3")),
                                                     Localization.Localize("MONSTER_NAME_" + enemyId.ToString("x8"))));
        }

        gridBattle.Reposition();
        listPanelBattle.ResetPosition();
        listPanelBattle.repositionClipping = true;

        textMode = LogTextMode.Battle;

        currentListPanel = listPanelBattle;
        currentPanelTrans = currentListPanel.transform;

        // The looping battle form of ExecuteReplay cycles the chapter's scenes while the breakdown
        // is open.
        StartCoroutine("ExecuteReplay", new object[] { chapter_index, /*isBattle*/true });

        UICamera.allowInput = false;
        StartCoroutine(BattleLog_In());
    }

    /// <summary>
    /// Adds one row to gridBattle. The name "BATTLE_" plus 99999 minus the index falls as the index
    /// rises. The row has no tap handler and no replay button.
    /// </summary>
    void MakeBattleLogItem(int index, string text)
    {
        GameObject go = MCUIManager.CreateChild(gridBattle.gameObject, LogListItem_System);
        go.name = "BATTLE_" + (99999 - index).ToString("D8");

        UIPanel panel = go.GetComponent<UIPanel>();
        if(panel != null) {
            Destroy(panel);
        }

        LogListItem item = go.GetComponent<LogListItem>();
        if(item != null) {
            item.Init(0, text, null);
            item.SetReplayButtonActive(false);
        }
    }

    /// <summary>
    /// Leaves battle mode. It stops the chapter replay, shows the newest scene and slides the
    /// normal list back in.
    /// </summary>
    void RevertNormalLog()
    {
        textMode = LogTextMode.Normal;

        currentListPanel = listPanelNormal;
        currentPanelTrans = currentListPanel.transform;

        bLogReplay = false;
        Sprites["PGM_ReplayIcon"].enabled = false;
        StopCoroutine("ExecuteReplay");

        if(lastAnimationLog != null) {
            SetMainScreen(lastAnimationLog);
        }

        if(bPioneerFinished) {
            goBackButton.SetActive(false);
            goEndButton.SetActive(true);
        }

        UICamera.allowInput = false;
        StartCoroutine(BattleLog_Out());
    }

    /// <summary>
    /// Slides the root 640 units left over 0.3 seconds, truncating x to a whole number. It then
    /// hides the normal list, points dragging at the battle list and shows Back again if time had
    /// run out.
    /// </summary>
    IEnumerator BattleLog_In()
    {
        Vector3 pos = goListPanelRoot.transform.localPosition;
        pos.x = (int)(pos.x - 640f);

        TweenPosition tw = TweenPosition.Begin(goListPanelRoot, 0.3f, new Vector3(pos.x, pos.y, pos.z));
        tw.method = UITweener.Method.EaseOut;

        while(tw.enabled) {
            yield return null;
        }

        listPanelNormal.gameObject.SetActive(false);

        dragPanel.draggablePanel = listPanelBattle;

        if(bPioneerFinished) {
            goBackButton.SetActive(true);
            goEndButton.SetActive(false);
        }


        UICamera.allowInput = true;
    }

    /// <summary>
    /// Shows the normal list before sliding back, and destroys the battle rows only after the slide
    /// has finished.
    /// </summary>
    IEnumerator BattleLog_Out()
    {
        listPanelNormal.gameObject.SetActive(true);

        dragPanel.draggablePanel = listPanelNormal;

        Vector3 pos = goListPanelRoot.transform.localPosition;
        pos.x = (int)(pos.x + 640f);

        TweenPosition tw = TweenPosition.Begin(goListPanelRoot, 0.3f, new Vector3(pos.x, pos.y, pos.z));
        tw.method = UITweener.Method.EaseOut;

        while(tw.enabled) {
            yield return null;
        }

        foreach(Transform child in gridBattle.transform) {
            Destroy(child.gameObject);
        }
        UICamera.allowInput = true;
    }

    /// <summary>
    /// Picks a win or loss text id from the template rows of the given type, based on how much life
    /// was lost. The rows are tried from the highest damage_rate down, and the first row the rate
    /// reaches wins, with the lowest row as the fallback. With no rows the result is 0, so the key
    /// becomes "LOG_SYSTEM_000".
    /// </summary>
    int GetBattleWinLoseLogId(ServerDefine type, LogListItem[] items)
    {
        Tm_pioneer_battle_log_info tmBattleLog = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_battle_log_info>();

        Tm_pioneer_battle_log_info_list[] battleLossList =
            tmBattleLog.items.Where(p => p.type == (int)type).
            OrderByDescending(p => p.damage_rate).ToArray();
        if(battleLossList.Length == 0) {
            return 0;
        }

        int damageRate = 0;

        if(type == ServerDefine.PLAYER_INVALID_ID) {             // player win
            // The team's life lost across the chapter as a percentage of its maximum. For example,
            // 900 down to 650 with a maximum of 1000 gives 25.
            int damage = items[0].LogInfo.TeamLife - items[items.Length - 1].LogInfo.TeamLife;
            damageRate = damage * 100 / m_teamInfo.PioneerTeamLifeMax;
        } else if(type == ServerDefine.DLG_API_UPDATE) {         // player lose
            int enemy_id = 0;
            foreach(LogListItem item in items) {
                if(item.LogInfo != null && item.LogInfo.EnemyId > 0) {
                    enemy_id = item.LogInfo.EnemyId;
                    break;
                }
            }

            Tm_pioneer_enemy_info tmEnemyInfo = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_enemy_info>();
            Tm_pioneer_enemy_info_list enemyInfo = Array.Find(tmEnemyInfo.items,
                                                              delegate(Tm_pioneer_enemy_info_list p) {
                return p.enemy_id == enemy_id;
            });
            // The enemy's life lost as a percentage of its template life. With rows at 80, 50 and
            // 0, a rate of 60 selects the row at 50.
            int damage = items[0].LogInfo.EnemyLife - items[items.Length - 1].LogInfo.EnemyLife;
            damageRate = damage * 100 / enemyInfo.life;
        }

        foreach(Tm_pioneer_battle_log_info_list battleLog in battleLossList) {
            if(damageRate >= battleLog.damage_rate) {
                return battleLog.log_text_id;
            }
        }

        return battleLossList[battleLossList.Length - 1].log_text_id;
    }

    /// <summary>
    /// A battle, an enemy win, a team loss or a missing entry is held for 5 seconds, and every
    /// other entry for 2.5.
    /// </summary>
    float GetReplayInterval(RocPioneerLogInfo info)
    {
        if(info == null) {
            return 5f;
        }
        if(info.EventId == EVENT_ID_BATTLE ||
           info.EventId == EVENT_ID_ENEMY_WIN ||
           info.EventId == EVENT_ID_TEAM_LOSE) {
            return 5f;
        }
        return 2.5f;
    }

    /// <summary>
    /// Loads the scene for an entry and, except for team-loss and move entries, plays that moment's
    /// skill cut-ins. A zero interval means a live update and not a timed replay step.
    /// </summary>
    void SetMainScreen(RocPioneerLogInfo logInfo, float interval = 0)
    {
        StartCoroutine("MakeMainScreen", new object[] { logInfo, interval });

        if(logInfo.EventId != EVENT_ID_TEAM_LOSE && logInfo.EventId != EVENT_ID_MOVE) {
            StartCoroutine("MakeCutin", logInfo.ExecuteDate);
        }
    }
    /// <summary>
    /// Returns the first skill entry in the team's logs with the same ExecuteDate, or null.
    /// </summary>
    RocPioneerLogInfo GetCutinLog(RocPioneerLogInfo info)
    {
        foreach(RocPioneerLogInfo data in m_teamInfo.Logs) {
            if(!data.IsSkillLog) {
                continue;
            }
            if(data.ExecuteDate == info.ExecuteDate) {
                return data;
            }
        }
        return null;
    }


    /// <summary>
    /// Works out the scene, background and enemy for an entry, starts the team HP animation, then
    /// loads and builds the scene unless it matches the one already on screen.
    /// </summary>
    IEnumerator MakeMainScreen(object[] obj)
    {
        RocPioneerLogInfo logInfo = obj[0] as RocPioneerLogInfo;
        float interval = float.Parse(obj[1].ToString());

        // Calls made during a load wait here, so scenes are built one at a time.
        while(bMainScreenLoading) {
            yield return null;
        }

        MapInfo mapInfo = MapList.Get(m_teamInfo.Info.MapTemplateId);
        int bgType = (mapInfo != null) ? mapInfo.WorldInfo.event_bg_type : 0;
        int currentEventId = logInfo.EventId;

        if(logInfo.EventId == EVENT_ID_MOVE) {
            // A move entry shows the tank scene during that tutorial step. Otherwise it shows the
            // ark, then the cave, each with its landmark background.
            if(TutorialController.IsPioneerGoToTank()) {
                currentEventId = MAIN_SCREEN_ID_TANK;
            } else if(m_logInfo.ArkLandmarkId != 0) {
                LandmarkInfo landmark = MapList.GetLandmark(m_logInfo.ArkLandmarkId);
                bgType = landmark.Template.event_bg_type;
                currentEventId = MAIN_SCREEN_ID_ARK;
            } else if(m_logInfo.CaveLandmarkId != 0) {
                LandmarkInfo landmark = MapList.GetLandmark(m_logInfo.CaveLandmarkId);
                bgType = landmark.Template.event_bg_type;
                currentEventId = MAIN_SCREEN_ID_CAVE;
            } else {
                // Otherwise it finds this entry among the shown items, searching from the end. It
                // then takes the background from the nearest earlier item that has a log entry, if
                // that entry has a landmark.
                int index = -1;
                for(int i = nowLogList.Count - 1; i >= 0; i--) {
                    if(nowLogList[i].LogIndex != logInfo.LogIndex) {
                        continue;
                    }
                    index = i;
                    break;
                }
                for(int i = index - 1; i >= 0; i--) {
                    if(nowLogList[i].LogInfo == null) {
                        continue;
                    }

                    RocPioneerLogInfo info = nowLogList[i].LogInfo;

                    if(info.LandmarkId != 0) {
                        LandmarkInfo landmark = MapList.GetLandmark(info.LandmarkId);
                        bgType = landmark.Template.event_bg_type;
                    }

                    break;
                }
            }
        } else if(logInfo.LandmarkId != 0) {
            LandmarkInfo landmark = MapList.GetLandmark(logInfo.LandmarkId);
            bgType = landmark.Template.event_bg_type;
        }

        // ChangeTeamHp eases toward this value when it runs without an interval.
        m_logInfo.TeamHP = logInfo.TeamLife;

        if(logInfo.EventId == EVENT_ID_BATTLE) {
            // For a live battle entry the bar starts from the life of the nearest earlier entry at
            // a different time. It then moves over the seconds until the next entry at a different
            // time, for example 12 when that entry is due 12 seconds from now.
            if(interval <= 0) {
                for(int i = 0; i < m_teamInfo.Logs.Length; ++i) {
                    if(logInfo.LogIndex != m_teamInfo.Logs[i].LogIndex) {
                        continue;
                    }

                    for(int j = i - 1; j >= 0; --j) {
                        if(m_teamInfo.Logs[j].ExecuteDate == logInfo.ExecuteDate) {
                            continue;
                        }

                        displayTeamLife = m_teamInfo.Logs[j].TeamLife;
                        break;
                    }

                    for(int j = i + 1; j < m_teamInfo.Logs.Length; ++j) {
                        if(m_teamInfo.Logs[j].ExecuteDate == logInfo.ExecuteDate) {
                            continue;
                        }

                        interval = (ulong)(m_teamInfo.Logs[j].ExecuteDate - (long)MCSystem.GetUnixServerTime());
                        break;
                    }

                    break;
                }
            }
        } else if(logInfo.EventId == EVENT_ID_ENEMY_WIN) {
            // An enemy win animates over one second. Every other event eases at once.
            interval = 1f;
        } else {
            interval = 0f;
        }

        // Any HP animation already running is stopped, so the bar follows only the newest entry.
        StopCoroutine("ChangeTeamHp");
        StartCoroutine("ChangeTeamHp", new object[] { logInfo.TeamLife, interval });

        if(lastMainScreenId == currentEventId && lastBgType == bgType && lastEnemyId == logInfo.EnemyId) {
            yield break;
        }

        // From here until the scene is built, input stays blocked and polling is paused.
        UICamera.allowInput = false;
        bMainScreenLoading = true;

        lastMainScreenId = currentEventId;
        lastBgType = bgType;
        lastEnemyId = logInfo.EnemyId;

        GameObject go = null;
        bool bLoaded = false;
        MIRORIAApp.PioneerLogAssetManager.Load("main_screen/" + lastMainScreenId, delegate(UnityEngine.Object bundle, bool isError) {
            bLoaded = true;
            if(isError || bundle == null) {
                return;
            }
            go = bundle as GameObject;
        });
        while(!bLoaded) {
            yield return null;
        }
        if(bFinished) {
            yield break;
        }

        // A failed load releases the lock and the scene on screen stays.
        if(go == null) {
            UICamera.allowInput = true;
            bMainScreenLoading = false;
            yield break;
        }

        go = MCUIManager.CreateChild(gameObject, go);

        // The old scene is destroyed only after its replacement has loaded.
        if(goMainScreen != null) {
            Destroy(goMainScreen);
        }
        goMainScreen = go;

        foreach(AudioSource audio in goMainScreen.GetComponentsInChildren<AudioSource>(true)) {
            // Each sound source in the scene is muted according to the SoundSE option flag.
            audio.mute = MIRORIAApp.LocalData.OptionData.IsFlag(OptionFlagType.SoundSE);
        }

        yield return StartCoroutine(UpdateMainScreen(goMainScreen, logInfo, bgType));

        UICamera.allowInput = true;
        bMainScreenLoading = false;
    }

    /// <summary>
    /// Fills the loaded scene using the names of its children: BG sprites, up to five unit slots, a
    /// boss anchor, an ark box and the "Feel3" object. It then loads the background and units, and
    /// shows or hides the enemy HP bar.
    /// </summary>
    private IEnumerator UpdateMainScreen(GameObject obj, RocPioneerLogInfo logInfo, int bgType)
    {
        RocTeamInfo teamInfo = m_teamInfo.Info;

        // Reset here so that a scene without a boss hides the enemy bar.
        m_logInfo.EnemyInfo = null;

        List<GameObject> goBgs = new List<GameObject>();
        Dictionary<int, List<GameObject>> units = new Dictionary<int, List<GameObject>>();
        GameObject goFeel3 = null;
        foreach(Transform t in obj.GetComponentsInChildren<Transform>(true)) {
            if(t.name.IndexOf("BG1") >= 0 || t.name.IndexOf("BG2") >= 0 || t.name.IndexOf("BG3") >= 0 || t.name.IndexOf("BG4") >= 0) {
                goBgs.Add(t.gameObject);
                continue;
            }

            // A slot is filled only when the team has a looks id for it. Slots are grouped by
            // looks id, so each atlas is loaded once.
            if(t.name.IndexOf("Unit1") >= 0 && teamInfo.LeaderUnitLooksId != 0) {
                if(!units.ContainsKey(teamInfo.LeaderUnitLooksId)) {
                    units[teamInfo.LeaderUnitLooksId] = new List<GameObject>();
                }
                units[teamInfo.LeaderUnitLooksId].Add(t.gameObject);
                continue;
            }
            if(t.name.IndexOf("Unit2") >= 0 && teamInfo.MemberUnitLooksId0 != 0) {
                if(!units.ContainsKey(teamInfo.MemberUnitLooksId0)) {
                    units[teamInfo.MemberUnitLooksId0] = new List<GameObject>();
                }
                units[teamInfo.MemberUnitLooksId0].Add(t.gameObject);
                continue;
            }
            if(t.name.IndexOf("Unit3") >= 0 && teamInfo.MemberUnitLooksId1 != 0) {
                if(!units.ContainsKey(teamInfo.MemberUnitLooksId1)) {
                    units[teamInfo.MemberUnitLooksId1] = new List<GameObject>();
                }
                units[teamInfo.MemberUnitLooksId1].Add(t.gameObject);
                continue;
            }
            if(t.name.IndexOf("Unit4") >= 0 && teamInfo.MemberUnitLooksId2 != 0) {
                if(!units.ContainsKey(teamInfo.MemberUnitLooksId2)) {
                    units[teamInfo.MemberUnitLooksId2] = new List<GameObject>();
                }
                units[teamInfo.MemberUnitLooksId2].Add(t.gameObject);
                continue;
            }
            if(t.name.IndexOf("Unit5") >= 0 && teamInfo.MemberUnitLooksId3 != 0) {
                if(!units.ContainsKey(teamInfo.MemberUnitLooksId3)) {
                    units[teamInfo.MemberUnitLooksId3] = new List<GameObject>();
                }
                units[teamInfo.MemberUnitLooksId3].Add(t.gameObject);
                continue;
            }
            if(t.name.IndexOf("BossAnchor") >= 0) {
                // A boss is placed only when the enemy id's bits under 0xF00000 equal 0xD00000.
                // The enemy's life is also recorded for the bar that Update eases.
                if((logInfo.EnemyId & 0xF00000) != 0xD00000) {
                    continue;
                }
                Tm_pioneer_enemy_info enmInfo = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_enemy_info>();
                m_logInfo.EnemyInfo = Array.Find(enmInfo.items,
                                                 delegate(Tm_pioneer_enemy_info_list p) { return p.enemy_id == logInfo.EnemyId; });
                m_logInfo.CurrentEnemyLife = logInfo.EnemyLife;

                yield return StartCoroutine(UpdateMainScreenFromBoss(t.gameObject, m_logInfo.EnemyInfo.enemy_asset_id,
                                                                     logInfo.EventId == EVENT_ID_BATTLE ? true : false));
                continue;
            }
            if(lastMainScreenId == MAIN_SCREEN_ID_ARK && t.name.IndexOf("Box") >= 0) {
                UISprite sprite = t.GetComponent<UISprite>();
                if(sprite != null) {
                    int count = MapQuestList.GetSubQuestCount(m_teamInfo.Info.MapTemplateId);
                    // The box sprite is chosen by the map's sub-quest count, which is used as the
                    // index into this array.
                    string[] spriteNames = new string[] { "StBox01", "StBox06", "StBox03", "StBox04", "StBox05", "StBox02" };
                    sprite.spriteName = spriteNames[count];
                }
            }


            if(t.name == "Feel3") {
                goFeel3 = t.gameObject;
            }
        }

        if(goFeel3 != null) {
            // "Feel3" is shown when any member slot has an index of zero or more.
            bool visible = teamInfo.MemberUnitIndex0 >= 0 || teamInfo.MemberUnitIndex1 >= 0 ||
                           teamInfo.MemberUnitIndex2 >= 0 || teamInfo.MemberUnitIndex3 >= 0;
            goFeel3.SetActive(visible);
        }

        yield return StartCoroutine(UpdateMainScreenFromBg(bgType, goBgs));
        foreach(KeyValuePair<int, List<GameObject>> kv in units) {
            yield return StartCoroutine(UpdateMainScreenFromUnit(kv.Key, kv.Value));
        }

        // The bar animation plays forward only when the bar appears and in reverse only when it
        // disappears. The shown enemy life is reset when the bar is hidden.
        if(m_logInfo.EnemyInfo != null) {
            if(bVisibleEnemyHp == false) {
                foreach(AnimationState anm in animationEnemyHp) {
                    anm.speed = 1;
                }
                animationEnemyHp.Play();
            }

            bVisibleEnemyHp = true;
        } else {
            if(bVisibleEnemyHp == true) {
                foreach(AnimationState anm in animationEnemyHp) {
                    anm.speed = -1;
                }
                animationEnemyHp.Play();

                displayEnemyLife = 0;
            }

            bVisibleEnemyHp = false;
        }
    }


    /// <summary>
    /// Loads the atlas named after the background id and applies it to every BG sprite. Nothing
    /// changes if there are no targets or the load fails.
    /// </summary>
    IEnumerator UpdateMainScreenFromBg(int bgID, List<GameObject> targets)
    {
        if(targets.Count <= 0) {
            yield break;
        }

        string name = bgID.ToString();
        UIAtlas atlas = null;

        bool bLoaded = false;
        MIRORIAApp.PioneerLogAssetManager.Load("bg/" + name, delegate(UnityEngine.Object bundle, bool isError) {
            bLoaded = true;
            if(isError || bundle == null) {
                return;
            }
            atlas = (bundle as GameObject).GetComponent<UIAtlas>();
        });
        while(!bLoaded) {
            yield return null;
        }
        if(bFinished) {
            yield break;
        }

        if(atlas == null) {
            yield break;
        }

        foreach(GameObject go in targets) {
            go.GetComponent<UISprite>().atlas = atlas;
        }
    }

    /// <summary>
    /// Places the monster prefab, named by the id in eight hex digits, under the anchor and loops
    /// its animation. In battle scenes the first state whose name contains "Battle" is played.
    /// </summary>
    IEnumerator UpdateMainScreenFromBoss(GameObject anchor, int bossID, bool bBattle)
    {
        if(anchor == null) {
            yield break;
        }

        string name = bossID.ToString("x8");
        GameObject prefab = null;

        bool bLoaded = false;
        MIRORIAApp.PioneerLogAssetManager.Load("monster/" + name, delegate(UnityEngine.Object bundle, bool isError) {
            bLoaded = true;
            if(isError || bundle == null) {
                return;
            }
            prefab = bundle as GameObject;
        });
        while(!bLoaded) {
            yield return null;
        }
        if(bFinished) {
            yield break;
        }

        if(prefab == null) {
            yield break;
        }

        GameObject go = MCUIManager.CreateChild(anchor, prefab);

        Animation anm = go.animation;
        if(anm != null) {
            anm.wrapMode = WrapMode.Loop;

            if(bBattle) {
                foreach(AnimationState state in anm) {
                    if(state.name.Contains("Battle")) {
                        go.animation.Play(state.name);
                        break;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Loads the unit atlas for the looks id and gives it to each target sprite. The optional
    /// sprite name is used for the cut-in avatar. Sprite animations are rebuilt so that they pick
    /// up the frames of the new atlas.
    /// </summary>
    IEnumerator UpdateMainScreenFromUnit(int unitId, List<GameObject> targets, string spriteName = "")
    {
        if(targets.Count <= 0) {
            yield break;
        }

        UIAtlas atlas = null;

        bool bLoaded = false;
        MIRORIAApp.UnitAssetManager.Load(unitId.ToString("x8"), delegate(UnityEngine.Object bundle, bool isError) {
            bLoaded = true;
            if(isError || bundle == null) {
                return;
            }
            atlas = (bundle as GameObject).GetComponent<UIAtlas>();
        });
        while(!bLoaded) {
            yield return null;
        }
        if(bFinished) {
            yield break;
        }

        if(atlas == null) {
            yield break;
        }

        foreach(GameObject go in targets) {
            UISprite s = go.GetComponent<UISprite>();
            if(s != null) {
                s.atlas = atlas;
                if(string.IsNullOrEmpty(spriteName) == false) {
                    s.spriteName = spriteName;
                }
            }

            UISpriteAnimation spanm = go.GetComponent<UISpriteAnimation>();

            if(spanm != null) {
                spanm.RebuildSpriteList();
            }
        }

    }

    /// <summary>
    /// Without an interval, a rise in life jumps at once and a fall eases an eighth of the gap each
    /// frame toward m_logInfo.TeamHP. With an interval the change is linear. For example, 100 to 40
    /// over 5 seconds reads 70 after 2.5 seconds.
    /// </summary>
    IEnumerator ChangeTeamHp(object[] objs)
    {
        int life = int.Parse(objs[0].ToString());
        float interval = float.Parse(objs[1].ToString());

        if(interval <= 0) {
            if(life > displayTeamLife) {
                displayTeamLife = life;
                SetTeamHp();
                yield break;
            }

            while(true) {
                int old = displayTeamLife;
                displayTeamLife += (m_logInfo.TeamHP - displayTeamLife) / 8;
                if(old == displayTeamLife) {
                    displayTeamLife = m_logInfo.TeamHP;

                    SetTeamHp();

                    yield break;
                }

                SetTeamHp();

                yield return null;
            }
        } else {
            int startValue = displayTeamLife;
            float time = 0f;
            while(time < interval) {
                displayTeamLife = (int)((float)(life - startValue) * time / interval + startValue);
                SetTeamHp();
                time += Time.deltaTime;
                yield return null;
            }
            displayTeamLife = life;
            SetTeamHp();
        }

        yield break;
    }

    /// <summary>
    /// The fill is the shown life over the team's maximum life, and the label shows both numbers.
    /// </summary>
    void SetTeamHp()
    {
        Sprites["PGM_Hp"].fillAmount = (float)displayTeamLife / (float)m_teamInfo.PioneerTeamLifeMax;

        labelTeamLifeNum.enabled = true;
        labelTeamLifeNum.text = displayTeamLife + "/" + m_teamInfo.PioneerTeamLifeMax;
    }

    /// <summary>
    /// Plays up to three cut-ins for the skills at one ExecuteDate. The first has the lowest
    /// invocation_rate, then the highest rarity, then the lowest skill_id. The second is the rarest
    /// of the rest. The third is picked at random from what remains.
    /// </summary>
    IEnumerator MakeCutin(int executeDate)
    {
        if(m_teamInfo.SkillLogs == null) {
            yield break;
        }

        List<RocPioneerSkillLogInfo> skillLogs = new List<RocPioneerSkillLogInfo>(
            Array.FindAll(m_teamInfo.SkillLogs, p => p.ExecuteDate == executeDate));
        if(skillLogs.Count == 0) {
            yield break;
        }

        Tm_skill_info tmSkillInfo = MIRORIAApp.ItemTemplateManager.Get<Tm_skill_info>();
        List<RocPioneerSkillLogInfo> cutins = new List<RocPioneerSkillLogInfo>();

        skillLogs.Sort(delegate(RocPioneerSkillLogInfo a, RocPioneerSkillLogInfo b) {
            Tm_skill_info_list aa = tmSkillInfo.GetDataFromSkillID(a.SkillId);
            Tm_skill_info_list bb = tmSkillInfo.GetDataFromSkillID(b.SkillId);
            if(aa.invocation_rate == bb.invocation_rate) {
                if(aa.rarity == bb.rarity) {
                    return aa.skill_id - bb.skill_id;
                }
                return bb.rarity - aa.rarity;
            }
            return aa.invocation_rate - bb.invocation_rate;
        });

        cutins.Add(skillLogs[0]);
        skillLogs.RemoveAt(0);

        if(skillLogs.Count > 0) {
            skillLogs.Sort(delegate(RocPioneerSkillLogInfo a, RocPioneerSkillLogInfo b) {
                Tm_skill_info_list aa = tmSkillInfo.GetDataFromSkillID(a.SkillId);
                Tm_skill_info_list bb = tmSkillInfo.GetDataFromSkillID(b.SkillId);
                if(aa.rarity == bb.rarity) {
                    return aa.skill_id - bb.skill_id;
                }
                return bb.rarity - aa.rarity;
            });

            cutins.Add(skillLogs[0]);
            skillLogs.RemoveAt(0);
        }

        if(skillLogs.Count > 0) {
            cutins.Add(skillLogs[UnityEngine.Random.Range(0, skillLogs.Count)]);
        }

        // A later sequence waits until the current one finishes, and then the cut-ins play one
        // after another.
        while(bCutinLoading) {
            yield return null;
        }

        if(bFinished) {
            yield break;
        }

        bCutinLoading = true;

        foreach(RocPioneerSkillLogInfo info in cutins) {
            yield return StartCoroutine(_MakeCutin(info));

            yield return null;
        }

        bCutinLoading = false;
    }

    /// <summary>
    /// Loads the cut-in scene from the skill template's event_id. It puts the unit's avatar and the
    /// skill name into it, then waits for the animation to signal the end.
    /// </summary>
    IEnumerator _MakeCutin(RocPioneerSkillLogInfo skillLogInfo)
    {
        bool bLoaded = false;
        GameObject prefab = null;

        Tm_skill_info_list skillTemplate = MIRORIAApp.ItemTemplateManager.Get<Tm_skill_info>().GetDataFromSkillID(skillLogInfo.SkillId);

        MIRORIAApp.PioneerLogAssetManager.Load("main_screen/" + skillTemplate.event_id, delegate(UnityEngine.Object bundle, bool isError) {
            bLoaded = true;
            if(isError || bundle == null) {
                return;
            }
            prefab = bundle as GameObject;
        });
        while(!bLoaded) {
            yield return null;
        }
        if(bFinished) {
            yield break;
        }

        if(prefab == null) {
            yield break;
        }

        GameObject go = MCUIManager.CreateChild(gameObject, prefab);

        OwnUnitData unitData = UnitList.GetDataFromUnitIndex(skillLogInfo.UnitIndex);
        if(unitData != null) {
            List<GameObject> targets = new List<GameObject>();

            Transform transAvt = go.transform.Find("UnitEffect/CutinAvt");
            if(transAvt != null) {
                targets.Add(transAvt.gameObject);
                StartCoroutine(UpdateMainScreenFromUnit(unitData.RocUnitInfo.UnitLooksId, targets, "avt"));
            }
        }

        UISysFontLabel label = Array.Find(go.GetComponentsInChildren<UISysFontLabel>(),
                                          delegate(UISysFontLabel p) { return p.gameObject.name == "PGM_SkillName"; });
        if(label != null) {
            string skillName = skillTemplate.SkillName;
            skillName = skillTemplate.GetSkillName(skillLogInfo.SkillLevel);
            if(skillLogInfo.IsSynthesis != 0) {
                skillName += Localization.Localize(SKILL_NAME_SUFFIX_KEY);
            }
            label.Text = skillName;

            StartCoroutine(FixSkillText(go, label.transform.parent, label));
        }

        AnimationEventListener listener = go.GetComponent<AnimationEventListener>();
        yield return StartCoroutine(WaitCutinFinished(listener));
    }

    /// <summary>
    /// Destroys the cut-in object once its animation reports that it has finished, unless the view
    /// has been left in the meantime.
    /// </summary>
    IEnumerator WaitCutinFinished(AnimationEventListener listener)
    {
        bool finished = false;
        listener.Delegate += delegate() {
            finished = true;
        };
        while(!finished) {
            yield return null;
        }
        if(bFinished) {
            yield break;
        }

        Destroy(listener.gameObject);
    }

    /// <summary>
    /// Waits until the label has been drawn, stopping if the object has been destroyed. A name
    /// wider than 400 pixels shrinks its parent on the x axis, so 500 pixels gives a scale of 0.8.
    /// </summary>
    IEnumerator FixSkillText(GameObject go, Transform trans, UISysFontLabel label)
    {
        while((bool)go && label.IsNeedRedraw) {
            yield return null;
        }

        if(!(bool)go) {
            yield break;
        }

        if(label.TextWidthPixels > 400) {
            Vector3 s = trans.localScale;
            s.x = 400f / label.TextWidthPixels;
            trans.localScale = s;
        }
    }

    /// <summary>
    /// Updates the counters and landmark ids for one newly shown entry. Each gained item id above
    /// zero counts as one item.
    /// </summary>
    private void UpdateLogInfo(RocPioneerLogInfo info)
    {
        m_logInfo.TeamHP = info.TeamLife;

        if(info.EventId == EVENT_ID_ENEMY_WIN) {
            m_logInfo.EnemyWinCount++;
        } else if(info.EventId == EVENT_ID_UNIT_FIND) {
            m_logInfo.UnitFoundCount++;
        }

        if(info.GainItemTemplateId0 > 0) {
            m_logInfo.ItemFoundCount++;
        }
        if(info.GainItemTemplateId1 > 0) {
            m_logInfo.ItemFoundCount++;
        }
        if(info.GainItemTemplateId2 > 0) {
            m_logInfo.ItemFoundCount++;
        }
        if(info.GainItemTemplateId3 > 0) {
            m_logInfo.ItemFoundCount++;
        }
        if(info.GainItemTemplateId4 > 0) {
            m_logInfo.ItemFoundCount++;
        }

        // Only cave and ark landmarks are recorded. They later decide how move entries are
        // labelled and which scene they show.
        if(info.LandmarkId != 0) {
            LandmarkInfo landmark = MapList.GetLandmark(info.LandmarkId);
            if(landmark.Template.type == LANDMARK_TYPE_CAVE) {
                m_logInfo.CaveLandmarkId = info.LandmarkId;
            } else if(landmark.Template.type == LANDMARK_TYPE_ARK) {
                m_logInfo.ArkLandmarkId = info.LandmarkId;
            }
        }

    }

    /// <summary>
    /// Holds the counters and the live scene state for this view. Each count is clamped to 0..99 to
    /// fit the two-digit labels, and isUpdate tells Update to redraw them.
    /// </summary>
    public class PioneerLogInfo
    {
        public bool isUpdate = false;

        private int _enemyWinCount = 0;
        private int _itemFoundCount = 0;
        private int _unitFoundCount = 0;

        public Tm_pioneer_enemy_info_list EnemyInfo {
            get; set;
        }
        public int CurrentEnemyLife {
            get; set;
        }
        public int CaveLandmarkId {
            get; set;
        }
        public int ArkLandmarkId {
            get; set;
        }
        public int TeamHP {
            get; set;
        }
        public int EnemyWinCount {
            get {
                return _enemyWinCount;
            }
            set {
                int count = Mathf.Clamp(value, 0, 99);
                // The enemy-win and item counts raise isUpdate only when the clamped value
                // changes.
                if(_enemyWinCount != count) {
                    _enemyWinCount = count;
                    isUpdate = true;
                }
            }
        }
        public int ItemFoundCount {
            get {
                return _itemFoundCount;
            }
            set {
                int count = Mathf.Clamp(value, 0, 99);
                if(_itemFoundCount != count) {
                    _itemFoundCount = count;
                    isUpdate = true;
                }
            }
        }
        public int UnitFoundCount {
            get {
                return _unitFoundCount;
            }
            set {
                // This setter raises isUpdate on every write, even when the value stays the same.
                _unitFoundCount = Mathf.Clamp(value, 0, 99);
                isUpdate = true;
            }
        }

    }
}
