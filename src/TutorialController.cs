/*
 * Runs a server-stepped guided walkthrough and one-time help messages from a single scene-spanning
 * component. StartTutorial picks a coroutine from the stored step counters, and each pass of its
 * loop plays one step: it waits on screen points, passage bits, team state or server time, then
 * asks the server to advance the counter. Other screens report where the player is through the
 * static UpdatePoint, UpdatePassage and UpdateFrom calls, which fill m_point, m_passage,
 * mainScreen, mapVC and myPageVC, and the step code reads them. Inside a step, the Lock helpers
 * disable controls under mainScreen and the UnLock helpers re-enable the one being pointed at.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using ElbeRix.Unity;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// Scene-spanning driver for the guided steps. Step coroutines run on this component, so destroying
/// its GameObject stops any walkthrough or help message in progress, and the static helpers reach
/// it through SharedInstance.
/// </summary>
public class TutorialController : MCView
{
    /// <summary>
    /// Tag passed to MCNetManager.StartConnectGet when a movie file is fetched in MovieDownload.
    /// </summary>
    private const string NET_TAG = "Movie";

    /// <summary>
    /// Map controller of the pioneer screen. It is set by UpdateFrom, and also by a
    /// GetComponentInChildren lookup after Point.Pioneer is reached. Steps build arrows on
    /// mapVC.gameObject, so it must hold a live controller before those OpenArrow calls run.
    /// </summary>
    MapViewController mapVC;
    MyPageViewController myPageVC;
    /// <summary>
    /// Root that the Lock/UnLock, FindObject and arrow helpers search. UpdatePoint replaces it with
    /// the screen that reported the point, and it becomes null when that call passes no screen.
    /// </summary>
    public GameObject mainScreen;
    /// <summary>
    /// Holds the previous mainScreen for a one-level restore, used by UpdatePointPop and by
    /// _FirstTimeExp after its message ends.
    /// </summary>
    GameObject mainScreenCache;

    /// <summary>
    /// Arrow prefabs picked by the type argument of OpenArrow. The step code passes 0, 1 and 4, so
    /// the array needs at least five entries.
    /// </summary>
    public GameObject[] ArrowList;
    public GameObject Finger;
    public GameObject Line;
    public GameObject Push;
    public GameObject SelectEV;

    public GameObject NaviChara;
    public GameObject NaviCharaAnchor;
    /// <summary>
    /// Played by DidTapScreen each time a tap is accepted on the navigator message.
    /// </summary>
    public AudioClip SE_TapNaviMessage;
    /// <summary>
    /// Set by Awake to the most recent instance. The static entry points read it, and most of them
    /// return quietly while it is null.
    /// </summary>
    public static TutorialController SharedInstance;

    /// <summary>
    /// Gate that lets only one Tips or FirstTimeExp message run at a time. A waiting coroutine
    /// polls it every frame and claims it as soon as it reads false.
    /// </summary>
    bool bPlayingFirstTimeExp = false;
    bool bPlayingTutorial = false;

    /// <summary>
    /// True only while forest step 2 prepares and runs the group catch. Outside code reads it
    /// through IsForestRequestStop.
    /// </summary>
    bool bForestRequestStop = false;

    TutorialLine LineObject;
    TutorialArrow ArrowObject;
    TutorialFinger FingerObject;
    /// <summary>
    /// Set for one second after the navigator opens, so a tap that lands at the moment of opening
    /// does not skip the first message.
    /// </summary>
    bool NaviMessageLock = false;
    /// <summary>
    /// Set to true by MessageNaviChara and cleared by DidTapScreen. The message coroutine spins on
    /// it, so it is the only link between a tap and the next page of text.
    /// </summary>
    bool bTapScreen;
    bool bNaviTap;
    GameObject NaviCharaObject;

    /// <summary>
    /// The first team in TeamList, read when StartTutorialEX begins. WaitTeamState,
    /// WaitStartPionner and WaitEndPionner poll this reference's Info every frame, so they advance
    /// only when this object's fields change.
    /// </summary>
    TeamInfo m_teamInfo;
    /// <summary>
    /// Last screen point reported through UpdatePoint. WaitPoint compares against it every frame.
    /// </summary>
    Point m_point;
    /// <summary>
    /// Point that was current before the latest UpdatePoint, so UpdatePointPop can step back one
    /// level.
    /// </summary>
    Point m_pointCache;
    /// <summary>
    /// Bit set of passages seen. Bit n stands for the Passage member with value n, is set by
    /// UpdatePassage and stays set until PassageReset clears it.
    /// </summary>
    int m_passage;

    /// <summary>
    /// Like the two properties below, this returns false instead of failing when no instance exists
    /// yet, so other screens can query it at any time.
    /// </summary>
    public static bool IsPlayingFirstTimeExp 
    {
        get
        {
            if (SharedInstance == null)
                return false;
            return SharedInstance.bPlayingFirstTimeExp;
        }
    }

    public static bool IsPlayingTutorial
    {
        get
        {
            if (SharedInstance == null)
                return false;
            return SharedInstance.bPlayingTutorial;
        }
    }

    public static bool IsForestRequestStop
    {
        get
        {
            if (SharedInstance == null)
                return false;
            return SharedInstance.bForestRequestStop;
        }
    }

    /// <summary>
    /// Marks a walkthrough step as running, disables the dock buttons and hides every child named
    /// BadgeAnchor under the dock. TutorialClose undoes all three, so each open must be paired with
    /// a close on every exit path of a step.
    /// </summary>
    void TutorialOpen()
    {
        bPlayingTutorial = true;

        Screen_Dock.SharedInstance.SetButtonActive(false);
        SetActiveObject(Screen_Dock.SharedInstance.gameObject, "BadgeAnchor", false);
    }

    void TutorialClose()
    {
        bPlayingTutorial = false;

        Screen_Dock.SharedInstance.SetButtonActive(true);
        SetActiveObject(Screen_Dock.SharedInstance.gameObject, "BadgeAnchor", true);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// A newer instance destroys the whole GameObject of the older one before taking
    /// SharedInstance, so only the most recently awakened copy keeps running coroutines.
    /// </summary>
    void Awake()
    {
        if (SharedInstance != null)
        {
            Destroy(SharedInstance.gameObject);
        }

        SharedInstance = this;
    }

    //チュートリアルの開始
    public static void StartTutorial()
    {
        // This guard makes the call harmless before Awake has run. The main walkthrough takes
        // priority, and the forest walkthrough starts here only when the main one is finished.
        if (SharedInstance == null)
            return;

        //進行チュートリアル
        if (PlayerData.IsTutorial())
        {
            // StartCoroutine runs the coroutine up to its first yield before returning. The scene
            // change in the switch below therefore happens after the step has already begun and is
            // waiting.
            SharedInstance.StartCoroutine(SharedInstance.StartTutorialEX());
        }

        //もりもりチュートリアル
        else if (ForestData.IsTutorial())
        {
            SharedInstance.StartCoroutine(SharedInstance.StartForestTutorialEX());
        }

        // Moves the player to the screen the pending step waits on. At 17 it goes to MyPage. At
        // 18, 19, 21 and 22 it goes to MyPage while the forest walkthrough is still pending, and
        // otherwise to Scene_Forest with input blocked. For example, count 18 with the forest
        // walkthrough done loads Scene_Forest. Other counts leave the scene as it is.
        switch (PlayerData.TutorialCount)
        {
            case 17: Screen_Dock.SharedInstance.GoToSceneMyPage(); break;

            case 18:
            case 19:
            case 21:
            case 22:

                if (ForestData.IsTutorial())
                {
                    Screen_Dock.SharedInstance.GoToSceneMyPage();
                }
                else
                {

                    UICamera.allowInput = false;
                    SceneManager.SharedInstance.GoToScene("Scene_Forest");
                }
                break;
        }

    }

    /// <summary>
    /// Main step loop. Each pass reads PlayerData.TutorialCount, runs that case to its end and
    /// checks again, so a case that breaks without calling ReqAddTutorialCount runs again on the
    /// next pass. The loop ends when PlayerData.IsTutorial turns false, and the code after it sends
    /// the player to MyPage.
    /// </summary>
    IEnumerator StartTutorialEX()
    {

        // Team index 0 is the team the pioneer steps watch and pass to the pioneer and log scenes
        // as their team number.
        m_teamInfo = TeamList.Get(0);

        while (PlayerData.IsTutorial())
        {
            switch (PlayerData.TutorialCount)
            {
                //アプリ アイコンタップ直後
                case 0:

                    // Fades the music over 31 frames before stopping it. i runs from 30 down to 0,
                    // so the volume goes 1.0, about 0.97, and so on, with 0.5 at i = 15 and 0.0 at
                    // i = 0.
                    TutorialOpen();
                    for (int i = 30; i >= 0; --i)
                    {
                        BGMPlayer.SetVolume(i / 30.0f);
                        yield return null;
                    }

                    BGMPlayer.StopEX();

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(5);
                    yield return StartCoroutine(PlayMovie("MIRORIA_Op1", BGMPlayer.Name.Op1));

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(6);
                    BGMPlayer.PlayEX(BGMPlayer.Name.Title);
                    yield return StartCoroutine(PlayStory("Tutorial000"));
                    yield return StartCoroutine(ReqAddTutorialCount());

                    TutorialClose();
                    break;

                case 1:
                    // A team already in PIONEERING skips the guided start and only advances the
                    // counter. The same test opens steps 4, 7, 9 and 13.
                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        yield return StartCoroutine(ReqAddTutorialCount());
                    }
                    else
                    {
                        TutorialOpen();
                        yield return StartCoroutine(StartForestTutorial());
                        // Runs the whole forest walkthrough to its end first, with no completion
                        // callback, then opens the pioneer map with the map id used while the
                        // counter is below 3.
                        yield return StartCoroutine(StartUpScenePioneer(5242882));

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(14);
                        yield return StartCoroutine(NaviExp("TUTORIAL_PIONEER00_START_00", true, true));

                        // The line and the finger both go on layer 8 under this component. The
                        // finger is given two points, and the arrow is attached to the map child
                        // named by the landmark id in eight-digit hex. TapActive(false) is set on
                        // the arrow, and WaitStartPionner polls until the team state becomes
                        // PIONEERING.
                        OpenLine(this.gameObject, 8, new Vector3(160, 490, 0), -90);
                        OpenFinger(this.gameObject, 8);
                        FingerObject.AddPoint(new Vector3(87, 490, 0));
                        FingerObject.AddPoint(new Vector3(505, 500, 0));
                        OpenArrow(mapVC.gameObject, PioneerLandmarkID().ToString("x8"), 8, new Vector3(0, 0, 0), 1);
                        ArrowObject.TapActive(false);

                        yield return StartCoroutine(WaitStartPionner());

                        CloseLine();
                        CloseArrow();
                        CloseFinger();

                        yield return StartCoroutine(ReqAddTutorialCount());
                        TutorialClose();
                    }
                    break;

                case 2:
                    // A team already back in WAIT has nothing left to show at this step, so only
                    // the counter moves. Steps 5, 8, 10 and 14 open the same way.
                    if (m_teamInfo.Info.State == (int)TeamInfoState.WAIT)
                    {
                        yield return StartCoroutine(ReqAddTutorialCount());
                        break;
                    }

                    TutorialOpen();
                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        yield return StartCoroutine(StartUpSceneLog());

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(15);
                        yield return StartCoroutine(WaitEndPionner());

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(16);
                        OpenNaviChara(true);
                        yield return StartCoroutine(NaviExpMessage("TUTORIAL_PIONEER00_END_00"));

                        // Raises the Panel under mainScreen to depth 600 while the arrows point at
                        // the HP gauge and the panel, then sets it to 5 before control is handed
                        // back to the player.
                        GameObject top = FindObject(mainScreen, "Panel");
                        top.GetComponent<UIPanel>().depth = 600;
                        OpenArrow(mainScreen, "PGM_Hp", 0, new Vector3(87, 32, 0), 1);
                        ArrowObject.TapActive(false);
                        yield return StartCoroutine(NaviExpMessage("TUTORIAL_PIONEER00_END_01"));

                        OpenArrow(mainScreen, "Panel", 0, new Vector3(112, 862, 0), 0);
                        ArrowObject.TapActive(false);
                        yield return StartCoroutine(NaviExpMessage("TUTORIAL_PIONEER00_END_02"));

                        top.GetComponent<UIPanel>().depth = 5;
                        CloseNaviChara();
                        ArrowObject.TapActive(true);
                        // Re-enables only the EndButton image button, then waits for the pioneer
                        // map to report its point.
                        UnLockImageButton(mainScreen, "EndButton");
                        yield return StartCoroutine(WaitPoint(Point.Pioneer));

                        // Repeats the setup that StartUpScenePioneer does, because here the
                        // player, not this step, opened the map. It picks up the new controller,
                        // locks everything except StartButton and CancelButton, brings the dock
                        // back, fades in if the screen is faded out, and hides the map's scroll
                        // arrows and name label.
                        mapVC = mainScreen.GetComponentInChildren<MapViewController>();
                        LockButton(mainScreen);
                        LockImageButton(mainScreen);
                        Screen_Dock.SharedInstance.SetButtonActive(false);
                        Screen_Dock.SharedInstance.gameObject.SetActive(true);
                        EnableSprite(mapVC.gameObject, "ArrowLEf", false);
                        EnableSprite(mapVC.gameObject, "ArrowREf", false);

                        if (AnimationFade.SharedInstance.CurrentState == AnimationFade.State.Out)
                        {
                            AnimationFade.SharedInstance.In(null);
                        }

                        UnLockButton(mainScreen, "StartButton");
                        UnLockButton(mainScreen, "CancelButton");

                        GameObject label = FindObject(mainScreen, "Label_MapName");
                        if (label != null)
                        {
                            label.SetActive(false);
                        }
                    }
                    else
                    {
                        yield return StartCoroutine(StartUpScenePioneer(5242882));
                    }

                    // The state is checked again because the team may have left PIONEERING during
                    // the waits above. PioneerFinish runs only while the team is still PIONEERING.
                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(17);
                        PioneerFinish();
                    }
                    // After the result screen appears, SkillMoveButton is locked. The counter
                    // advances only once the team state is back to WAIT.
                    yield return StartCoroutine(WaitPoint(Point.PioneerResult));

                    LockButton(mainScreen, "SkillMoveButton");

                    yield return StartCoroutine(WaitTeamState((int)TeamInfoState.WAIT));
                    yield return StartCoroutine(ReqAddTutorialCount());
                    TutorialClose();
                    break;

                case 3:

                    TutorialOpen();
                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(18);
                    BGMPlayer.PlayEX(BGMPlayer.Name.Pioneer);
                    yield return StartCoroutine(PlayStory("Tutorial001"));
                    yield return StartCoroutine(ReqAddTutorialCount());
                    TutorialClose();
                    break;

                case 4:

                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        yield return StartCoroutine(ReqAddTutorialCount());
                    }
                    else
                    {
                        TutorialOpen();
                        BGMPlayer.PlayEX(BGMPlayer.Name.Pioneer);
                        yield return StartCoroutine(PlayStory("Tutorial002"));
                        // This step and the pioneer steps after it pass the second map id, the
                        // same value PioneerMapID returns once the counter is 3 or more.
                        yield return StartCoroutine(StartUpScenePioneer(5242883));

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(19);
                        yield return StartCoroutine(NaviExp("TUTORIAL_PIONEER01_START_00", true, true));

                        OpenFinger(this.gameObject, 8);
                        FingerObject.AddPoint(new Vector3(326, 70, 0));
                        FingerObject.AddPoint(new Vector3(505, 262, 0));
                        OpenArrow(mapVC.gameObject, PioneerLandmarkID().ToString("x8"), 8, new Vector3(0, 0, 0), 1);
                        ArrowObject.TapActive(false);
                        yield return StartCoroutine(WaitStartPionner());

                        CloseArrow();
                        CloseFinger();
                        yield return StartCoroutine(ReqAddTutorialCount());

                        TutorialClose();
                    }
                    break;

                case 5:

                    if (m_teamInfo.Info.State == (int)TeamInfoState.WAIT)
                    {
                        yield return StartCoroutine(ReqAddTutorialCount());
                        break;
                    }

                    TutorialOpen();
                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(20);
                        yield return StartCoroutine(StartUpSceneLog());

                        yield return StartCoroutine(WaitEndPionner());

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(21);
                        yield return StartCoroutine(NaviExp("TUTORIAL_PIONEER01_END_00", true, true));
                    }

                    // Runs whether or not the PIONEERING branch ran, so a player returning while
                    // the team is in another state still lands on the map before the result wait.
                    yield return StartCoroutine(StartUpScenePioneer(5242883));

                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(22);
                        PioneerFinish();

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(23);
                    }

                    yield return StartCoroutine(WaitPoint(Point.PioneerResult));

                    LockButton(mainScreen, "SkillMoveButton");

                    yield return StartCoroutine(WaitTeamState((int)TeamInfoState.WAIT));
                    yield return StartCoroutine(ReqAddTutorialCount());
                    TutorialClose();
                    break;

                case 6:

                    TutorialOpen();
                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(24);
                    BGMPlayer.PlayEX(BGMPlayer.Name.Title);
                    yield return StartCoroutine(PlayStory("Tutorial003"));

                    //パーティ変更
                    bool bSend = true;
                    bool bSendError = false;
                    // Team change request for team 0. Slots 0 to 3 take unit indexes 0 to 3, and
                    // the fifth slot takes -1. Input stays blocked until the response callback
                    // runs, and the callback records the error flag and ends the wait.
                    var METeamCheng = NetCommand.REQ_API_TEAM_CHENG.ToRequest() as ReqApiTeamCheng;
                    METeamCheng.team_no = 0;
                    METeamCheng.unit_index_0 = 0;
                    METeamCheng.unit_index_1 = 1;
                    METeamCheng.unit_index_2 = 2;
                    METeamCheng.unit_index_3 = 3;
                    METeamCheng.unit_index_4 = -1;

                    UICamera.allowInput = false;
                    METeamCheng.Connect((NetResponse res) =>
                    {
                        UICamera.allowInput = true;
                        bSendError = res.IsError;
                        bSend = false;
                    });

                    // The loop ends once a response arrives. On an error the step ends here without
                    // advancing the count, so it runs again.
                    while (bSend)
                        yield return null;

                    if (bSendError)
                    {
                        TutorialClose();
                        break;
                    }


                    yield return StartCoroutine(ReqAddTutorialCount());
                    TutorialClose();
                    break;

                case 7:

                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        yield return StartCoroutine(ReqAddTutorialCount());
                    }
                    else
                    {
                        TutorialOpen();
                        yield return StartCoroutine(StartUpScenePioneer(5242883));

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(25);
                        yield return StartCoroutine(NaviExp("TUTORIAL_PIONEER02_START_00", true, true));

                        OpenFinger(this.gameObject, 8);
                        FingerObject.AddPoint(new Vector3(505, 262, 0));
                        FingerObject.AddPoint(new Vector3(119, 704, 0));
                        OpenArrow(mapVC.gameObject, PioneerLandmarkID().ToString("x8"), 8, new Vector3(0, 0, 0), 1);
                        ArrowObject.TapActive(false);

                        yield return StartCoroutine(WaitStartPionner());

                        CloseArrow();
                        CloseFinger();

                        yield return StartCoroutine(ReqAddTutorialCount());
                        TutorialClose();
                    }
                    break;

                case 8:

                    if (m_teamInfo.Info.State == (int)TeamInfoState.WAIT)
                    {
                        yield return StartCoroutine(ReqAddTutorialCount());
                        break;
                    }

                    TutorialOpen();
                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(26);
                        yield return StartCoroutine(StartUpSceneLog());

                        yield return StartCoroutine(WaitEndPionner());

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(27);
                        yield return StartCoroutine(NaviExp("TUTORIAL_PIONEER02_END_00", true, true));
                    }

                    yield return StartCoroutine(StartUpScenePioneer(5242883));

                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(28);
                        PioneerFinish();

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(29);
                    }

                    yield return StartCoroutine(WaitPoint(Point.PioneerResult));

                    LockButton(mainScreen, "SkillMoveButton");

                    yield return StartCoroutine(WaitTeamState((int)TeamInfoState.WAIT));
                    yield return StartCoroutine(ReqAddTutorialCount());
                    TutorialClose();
                    break;

                case 9:

                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        yield return StartCoroutine(ReqAddTutorialCount());
                    }
                    else
                    {
                        TutorialOpen();
                        yield return StartCoroutine(StartUpScenePioneer(5242883));

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(30);
                        yield return StartCoroutine(NaviExp("TUTORIAL_PIONEER03_START_00", true, true));

                        // Two-stage pointing: the arrow first marks the base map landmark, and the
                        // step polls mapVC.Mode until it reports Pioneer. Then the arrow moves to
                        // the pioneer landmark and the finger is added.
                        OpenArrow(mapVC.gameObject, BasemapLandmarkID().ToString("x8"), 8, new Vector3(0, 0, 0), 1);
                        while (mapVC.Mode != MapViewController.ControllMode.Pioneer)
                        {
                            yield return null;
                        }
                        CloseArrow();

                        OpenFinger(this.gameObject, 8);
                        FingerObject.AddPoint(new Vector3(119, 704, 0));
                        FingerObject.AddPoint(new Vector3(543, 807, 0));
                        OpenArrow(mapVC.gameObject, PioneerLandmarkID().ToString("x8"), 8, new Vector3(0, 0, 0), 1);
                        ArrowObject.TapActive(false);

                        yield return StartCoroutine(WaitStartPionner());

                        CloseArrow();
                        CloseFinger();

                        yield return StartCoroutine(ReqAddTutorialCount());
                        TutorialClose();
                    }
                    break;

                case 10:

                    if (m_teamInfo.Info.State == (int)TeamInfoState.WAIT)
                    {
                        yield return StartCoroutine(ReqAddTutorialCount());
                        break;
                    }

                    TutorialOpen();
                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(31);
                        yield return StartCoroutine(StartUpSceneLog());

                        yield return StartCoroutine(WaitEndPionner());

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(32);
                        yield return StartCoroutine(NaviExp("TUTORIAL_PIONEER03_END_00", true, true));
                    }

                    yield return StartCoroutine(StartUpScenePioneer(5242883));

                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        PioneerFinish();
                    }

                    yield return StartCoroutine(WaitPoint(Point.PioneerResult));

                    // Locks every button and box collider on the result screen. The
                    // TutorialUIPanel added to the unit status item sets depth 600 while the HP
                    // arrow, type 4, is shown, and depth.Reset is called after the first message.
                    // Only NextButton is unlocked at the end.
                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(33);

                    //操作禁止
                    LockButton(mainScreen);
                    LockBoxCollider(mainScreen);
                    EnableSprite(mainScreen, "ArrowLEf", false);
                    EnableSprite(mainScreen, "ArrowREf", false);

                    OpenNaviChara();
                    {
                        TutorialUIPanel depth = FindObject(mainScreen, "Listitem_UnitStartus(Clone)").AddComponent<TutorialUIPanel>();
                        depth.Depth(600);

                        OpenArrow(mainScreen, "HpIcon", 0, new Vector3(0, 0, 0), 4);
                        ArrowObject.TapActive(false);
                        yield return StartCoroutine(NaviExpMessage("TUTORIAL_PIONEER03_END_01"));
                        CloseArrow();
                        depth.Reset();
                        yield return StartCoroutine(NaviExpMessage("TUTORIAL_PIONEER03_END_02"));
                    }
                    CloseNaviChara();
                    UnLockButton(mainScreen, "NextButton");

                    yield return StartCoroutine(WaitTeamState((int)TeamInfoState.WAIT));
                    yield return StartCoroutine(ReqAddTutorialCount());
                    TutorialClose();
                    break;

                case 11:

                    // Skips the scout lesson when the list from TicketList.GetDataFromID for this
                    // id has no entries. The guided path then needs each of ScoutDialog and
                    // ScoutResult to be reported in turn.
                    if (TicketList.GetDataFromID(10485761).Count <= 0)
                    {
                        yield return StartCoroutine(ReqAddTutorialCount());
                        break;
                    }

                    TutorialOpen();
                    yield return StartCoroutine(StartUpSceneScout());

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(34);
                    yield return StartCoroutine(NaviExp("TUTORIAL_UNIT_SCOUT_00", true, true));

                    // The arrow and the unlock name the same button. Between the waits, LockButton
                    // and LockImageButton disable the whole screen again, so the player can only
                    // press the control the next arrow points to.
                    OpenArrow(mainScreen, "BuyButton", 0, new Vector3(0, 0, 0), 1);
                    UnLockButton(mainScreen, "BuyButton");
                    yield return StartCoroutine(WaitPoint(Point.ScoutDialog));

                    LockButton(mainScreen);
                    LockImageButton(mainScreen);

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(35);
                    yield return StartCoroutine(NaviExp("TUTORIAL_UNIT_SCOUT_01", true, true));

                    OpenArrow(mainScreen, "Button1", 0, new Vector3(0, 0, 0), 1);
                    UnLockButton(mainScreen, "Button1");

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(36);
                    yield return StartCoroutine(WaitPoint(Point.ScoutResult));

                    LockButton(mainScreen);
                    LockImageButton(mainScreen);

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(37);
                    yield return StartCoroutine(NaviExp("TUTORIAL_UNIT_SCOUT_02", false, true));

                    yield return StartCoroutine(ReqAddTutorialCount());
                    TutorialClose();
                    break;

                case 12:

                    TutorialOpen();
                    // Team edit lesson. TeamEditMain is waited for twice, first after a team is
                    // chosen and again after the recommend dialog's OK, before the final OK
                    // reports TeamEdit.
                    yield return StartCoroutine(StartUpSceneTeamEdit());

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(38);
                    yield return StartCoroutine(NaviExp("TUTORIAL_TEAM_EDIT_MANUAL_00", true, true));

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(39);
                    OpenArrow(mainScreen, "Listitem_TeamSelect1(Clone)", 0, new Vector3(0, 0, 0), 0, false);
                    UnLockButton(mainScreen, "Listitem_TeamSelect1(Clone)");
                    yield return StartCoroutine(WaitPoint(Point.TeamEditMain));

                    LockButton(mainScreen);
                    LockImageButton(mainScreen);

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(40);
                    yield return StartCoroutine(NaviExp("TUTORIAL_TEAM_EDIT_MANUAL_01", true, true));

                    OpenArrow(mainScreen, "RecommendButton", 0, new Vector3(0, 0, 0), 1);
                    UnLockButton(mainScreen, "RecommendButton");
                    yield return StartCoroutine(WaitPoint(Point.TeamEditDialog));

                    CloseArrow();
                    LockButton(mainScreen);
                    LockImageButton(mainScreen);
                    LockBoxCollider(mainScreen, "Listitem_SortList(Clone)");

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(41);
                    yield return StartCoroutine(NaviExp("TUTORIAL_TEAM_EDIT_MANUAL_02", true, true));

                    OpenArrow(mainScreen, "OKButton", 0, new Vector3(0, 0, 0), 1);
                    UnLockButton(mainScreen, "OKButton");
                    yield return StartCoroutine(WaitPoint(Point.TeamEditMain));

                    LockButton(mainScreen);
                    LockImageButton(mainScreen);

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(42);
                    yield return StartCoroutine(NaviExp("TUTORIAL_TEAM_EDIT_MANUAL_03", true, true));

                    OpenArrow(mainScreen, "OKButton", 0, new Vector3(0, 0, 0), 1);
                    UnLockButton(mainScreen, "OKButton");
                    yield return StartCoroutine(WaitPoint(Point.TeamEdit));

                    LockButton(mainScreen);
                    LockImageButton(mainScreen);

                    // The counter is advanced before the last message, so closing the app during
                    // that message does not replay the lesson.
                    yield return StartCoroutine(ReqAddTutorialCount());

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(43);
                    yield return StartCoroutine(NaviExp("TUTORIAL_TEAM_EDIT_MANUAL_04", true, true));

                    TutorialClose();
                    break;

                case 13:

                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        yield return StartCoroutine(ReqAddTutorialCount());
                    }
                    else
                    {
                        TutorialOpen();
                        yield return StartCoroutine(StartUpScenePioneer(5242883));

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(44);
                        yield return StartCoroutine(NaviExp("TUTORIAL_PIONEER04_START_00", true, true));

                        OpenArrow(mapVC.gameObject, BasemapLandmarkID().ToString("x8"), 8, new Vector3(0, 0, 0), 1);
                        while (mapVC.Mode != MapViewController.ControllMode.Pioneer)
                        {
                            yield return null;
                        }
                        CloseArrow();

                        OpenFinger(this.gameObject, 8);
                        FingerObject.AddPoint(new Vector3(119, 704, 0));
                        FingerObject.AddPoint(new Vector3(543, 807, 0));
                        OpenArrow(mapVC.gameObject, PioneerLandmarkID().ToString("x8"), 8, new Vector3(0, 0, 0), 1);
                        ArrowObject.TapActive(false);

                        yield return StartCoroutine(WaitStartPionner());

                        CloseArrow();
                        CloseFinger();

                        yield return StartCoroutine(ReqAddTutorialCount());
                        TutorialClose();
                    }
                    break;

                case 14:

                    // Same flow as step 5, but with the second movie between the end message and
                    // the return to the map. Pioneer music is restarted after the movie, and a
                    // custom event is sent before the counter advances.
                    if (m_teamInfo.Info.State == (int)TeamInfoState.WAIT)
                    {
                        yield return StartCoroutine(ReqAddTutorialCount());
                        break;
                    }

                    TutorialOpen();
                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(45);
                        yield return StartCoroutine(StartUpSceneLog());

                        yield return StartCoroutine(WaitEndPionner());

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(46);
                        yield return StartCoroutine(NaviExp("TUTORIAL_PIONEER04_END_00", true, true));

                        //パイオニア音楽止める
                        for (int i = 30; i >= 0; --i)
                        {
                            BGMPlayer.SetVolume(i / 30.0f);
                            yield return null;
                        }
                        BGMPlayer.StopEX();

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(47);
                        yield return StartCoroutine(PlayMovie("MIRORIA_Op2", BGMPlayer.Name.Op2));

                        BGMPlayer.PlayEX(BGMPlayer.Name.Pioneer);
                    }

                    yield return StartCoroutine(StartUpScenePioneer(5242883));

                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(48);
                        PioneerFinish();
                    }

                    yield return StartCoroutine(WaitPoint(Point.PioneerResult));

                    LockButton(mainScreen, "SkillMoveButton");

                    yield return StartCoroutine(WaitTeamState((int)TeamInfoState.WAIT));
                    BridaFenWrapper.getInstance().SendCustomEvent(CustomEventID.custom_event_1);
                    yield return StartCoroutine(ReqAddTutorialCount());
                    TutorialClose();
                    break;

                case 15:

                    TutorialOpen();
                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(49);
                    BGMPlayer.PlayEX(BGMPlayer.Name.Title);
                    yield return StartCoroutine(PlayStory("Tutorial004"));

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(50);
                    // Clears the point before the player-create scene, so the MyPage wait below
                    // passes only on a fresh UpdatePoint(MyPage) and not on a value left over from
                    // earlier.
                    m_point = Point.None;
                    yield return StartCoroutine(StartUpScenePlayerCreate());

                    yield return StartCoroutine(WaitPoint(Point.MyPage));
                    yield return StartCoroutine(ReqAddTutorialCount());

                    TutorialClose();
                    break;

                case 17:

                    if (m_teamInfo.Info.State == (int)TeamInfoState.PIONEERING)
                    {
                        yield return StartCoroutine(ReqAddTutorialCount());
                        break;
                    }

                    // From here the player starts from MyPage. The step waits for both the
                    // MyPageStartUp passage bit and the MyPage point before it locks the screen.
                    PlayerData.IsNews = true;
                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(51);
                    yield return StartCoroutine(WaitPassage(Passage.MyPageStartUp));
                    yield return StartCoroutine(WaitPoint(Point.MyPage));

                    TutorialOpen();

                    LockButton(mainScreen);
                    LockImageButton(mainScreen);
                    LockMyPageButton(mainScreen);
                    // Hides CursolSet and unlocks only the building whose Kind is Team0. The arrow
                    // keeps its panel because deletePanel is false.
                    FindObject(mainScreen, "CursolSet").SetActive(false);

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(52);
                    yield return StartCoroutine(NaviExp("TUTORIAL_PIONEER05_START_00", true, true));

                    OpenArrow(mainScreen, "Tent1(Clone)", 8, new Vector3(0, 0, 0), 1, false);
                    UnLockMyPageButton(mainScreen, (int)BuildingBase.BuildingKind.Team0);

                    yield return StartCoroutine(WaitPoint(Point.MyPageTeamDialog));

                    LockButton(mainScreen);
                    LockImageButton(mainScreen);

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(53);
                    yield return StartCoroutine(NaviExp("TUTORIAL_PIONEER05_START_06", true, true));

                    OpenArrow(mainScreen, "AreaButton", 0, new Vector3(0, 0, 0), 1);
                    UnLockButton(mainScreen, "AreaButton");
                    yield return StartCoroutine(WaitPoint(Point.PioneerWorldSelect));

                    LockButton(mainScreen);
                    LockImageButton(mainScreen);

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(54);
                    yield return StartCoroutine(NaviExp("TUTORIAL_PIONEER05_START_01", true, true));

                    OpenArrow(mainScreen, "Map00ButtonA", 0, new Vector3(0, 0, 0), 1);
                    UnLockButton(mainScreen, "Map00ButtonA");
                    yield return StartCoroutine(WaitPoint(Point.PioneerStageSelect));

                    CloseArrow();
                    LockButton(mainScreen);
                    LockImageButton(mainScreen);

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(55);
                    yield return StartCoroutine(NaviExp("TUTORIAL_PIONEER05_START_02", true, true));

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(56);
                    OpenArrow(mainScreen, "ExplorerButton", 0, new Vector3(0, 0, 0), 0);
                    UnLockButton(mainScreen, "ExplorerButton");
                    yield return StartCoroutine(WaitPoint(Point.Pioneer));

                    // This step does not reassign mapVC after Point.Pioneer, so these delegate
                    // clears rely on the map having registered itself through UpdateFrom.
                    mapVC.OnFinishPioneer = null;
                    LockButton(mainScreen);
                    LockImageButton(mainScreen);
                    UnLockButton(mainScreen, "StartButton");
                    UnLockButton(mainScreen, "CancelButton");
                    mapVC.OnStart = null;
                    EnableSprite(mainScreen, "ArrowLEf", false);
                    EnableSprite(mainScreen, "ArrowREf", false);

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(57);
                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(58);
                    yield return StartCoroutine(NaviExp("TUTORIAL_PIONEER05_START_03", true, true));

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(59);
                    OpenArrow(this.mapVC.gameObject, PioneerLandmarkID().ToString("x8"), 8, new Vector3(0, 0, 0), 1);
                    ArrowObject.TapActive(false);
                    yield return StartCoroutine(WaitStartPionner());

                    CloseArrow();

                    OpenNaviChara(false);
                    // Installs a log handler that does nothing, before the arrow points at
                    // LogButton.
                    this.mapVC.SetLogDelegate((TeamInfo team) =>
                    {

                    });

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(60);
                    OpenArrow(mainScreen, "LogButton", 0, new Vector3(0, 0, 0), 0, false);
                    ArrowObject.TapActive(false);
                    yield return StartCoroutine(NaviExpMessage("TUTORIAL_PIONEER05_START_04"));
                    CloseArrow();
                    yield return StartCoroutine(NaviExpMessage("TUTORIAL_PIONEER05_START_05"));

                    CloseNaviChara();
                    yield return StartCoroutine(ReqAddTutorialCount());

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(61);
                    TutorialClose();
                    // The counter has already advanced, so this step ends by sending the player
                    // back to MyPage with the dock usable.
                    Screen_Dock.SharedInstance.GoToSceneMyPage();
                    Screen_Dock.SharedInstance.SetButtonActive(true);
                    break;

                case 18:

                    // A pending forest walkthrough is played first. Its callback restores the
                    // buttons and banner objects that StartUpSceneForest turned off.
                    yield return StartCoroutine(WaitPoint(Point.MyPage));
                    yield return StartCoroutine(WaitPassage(Passage.MyPageStartUp));

                    if (ForestData.IsTutorial())
                    {
                        TutorialOpen();
                        yield return StartCoroutine(StartForestTutorial(() =>
                        {
                            UnLockButton(mainScreen);
                            UnLockImageButton(mainScreen);
                            SetActiveObject(mainScreen, "Screen_Banner", true);
                            SetActiveObject(mainScreen, "BannerCursorL", true);
                            SetActiveObject(mainScreen, "BannerCursorR", true);
                            SetActiveObject(mainScreen, "BannerTabAnchor", true);
                            SetActiveObject(mainScreen, "Anchor_NumberIcon", true);
                        }));
                        TutorialClose();
                    }

                    // WaitMapQuestClear polls every frame until the quest group exists and reports
                    // IsClear, so the step can stay here across many scene changes.
                    yield return StartCoroutine(WaitMapQuestClear(8912896));
                    yield return StartCoroutine(WaitPoint(Point.MyPage));

                    TutorialOpen();
                    LockButton(mainScreen);
                    LockImageButton(mainScreen);
                    LockMyPageButton(mainScreen);
                    yield return new WaitForSeconds(0.5f);

                    {
                        // Scene_MyPage is optional here. The cursor tap and its half-second pause
                        // run only when that component sits on mainScreen.
                        var scene = mainScreen.GetComponent<Scene_MyPage>();
                        if (scene != null)
                        {
                            scene.OnTapCursorL();
                            yield return new WaitForSeconds(0.5f);
                        }
                    }
                    // Each unlock plays the squash animation and swaps the Locked child for the
                    // UnLock child at the flattened frame. Both tents animate one after the other
                    // before the counter advances.
                    yield return StartCoroutine(AnimeMyPageUnlock("Tent2(Clone)", (GameObject obj) =>
                    {
                        FindObject(obj, "Locked").SetActive(false);
                        FindObject(obj, "UnLock").SetActive(true);
                    }));
                    yield return StartCoroutine(AnimeMyPageUnlock("Tent3(Clone)", (GameObject obj) =>
                    {
                        FindObject(obj, "Locked").SetActive(false);
                        FindObject(obj, "UnLock").SetActive(true);
                    }));

                    yield return StartCoroutine(ReqAddTutorialCount());
                    yield return StartCoroutine(NaviExp("TUTORIAL_TEAM_UNLOCK_00", true, true));

                    TutorialClose();
                    break;

                case 19:

                    yield return StartCoroutine(WaitPassage(Passage.MyPageStartUp));
                    yield return StartCoroutine(WaitPoint(Point.MyPage));

                    TutorialOpen();
                    // Unlike step 18, this step navigates to MyPage itself and scrolls right
                    // before unlocking the building, swapping Locked for the child named Nomal.
                    yield return StartCoroutine(StartUpSceneMyPage());
                    yield return new WaitForSeconds(0.5f);

                    {
                        var scene = mainScreen.GetComponent<Scene_MyPage>();
                        if (scene != null)
                        {
                            scene.OnTapCursorR();
                            yield return new WaitForSeconds(0.5f);
                        }
                    }
                    yield return StartCoroutine(AnimeMyPageUnlock("Alchemy(Clone)", (GameObject obj) =>
                    {
                        FindObject(obj, "Locked").SetActive(false);
                        FindObject(obj, "Nomal").SetActive(true);
                    }));

                    yield return StartCoroutine(ReqAddTutorialCount());
                    yield return StartCoroutine(NaviExp("TUTORIAL_EQUIPMENT_CREATE_UNLOCK_00", true, true));

                    TutorialClose();
                    break;

                case 20:

                    //次のチュートリアルが発生するかどうか。
                    bool bNext = true;
                    // The recipe list is requested only to refresh the cache. The callback ignores
                    // errors and ends the wait either way, and the decision below reads NetCache.
                    var MERecipe = NetCommand.REQ_API_WEAPON_RECIPE_GET_LIST.ToRequest() as ReqApiWeaponRecipeGetList;
                    MERecipe.Connect((NetResponse res) =>
                    {
                        bNext = false;
                    });

                    while (bNext)
                        yield return null;

                    bNext = true;
                    var roc = NetCache.SharedInstance.Get(ServerClassCode.RocRecipeList) as RocRecipeList;
                    // Decides whether to run the lesson. A missing recipe keeps bNext true and
                    // skips. A recipe with all three ResultCount fields at 0 runs the lesson. For
                    // example, counts 0, 2, 0 keep bNext true, so the counter advances and the
                    // player goes to MyPage.
                    RocRecipeInfo info = Array.Find(roc.RecipeList, (i) => { return i.RecipeId == 12582912; });

                    if (info == null)
                    {

                    }
                    else if
                    (
                        info.ResultCount0 == 0 &&
                        info.ResultCount1 == 0 &&
                        info.ResultCount2 == 0
                    )
                        bNext = false;

                    if (bNext)
                    {
                        yield return StartCoroutine(ReqAddTutorialCount());
                        Screen_Dock.SharedInstance.GoToSceneMyPage();
                        break;
                    }

                    TutorialOpen();

                    yield return StartCoroutine(StartUpSceneEquipmentCreate());

                    yield return StartCoroutine(NaviExp("TUTORIAL_EQUIPMENT_CREATE_00", true, true));

                    OpenArrow(mainScreen, "ListItem_EquipmentCreate(Clone)", 0, new Vector3(0, 0, 0), 0);
                    UnLockButton(mainScreen, "ListItem_EquipmentCreate(Clone)");
                    yield return StartCoroutine(WaitPoint(Point.EquipmentCreateCheck));

                    CloseArrow();
                    LockButton(mainScreen);
                    LockImageButton(mainScreen);

                    yield return StartCoroutine(NaviExp("TUTORIAL_EQUIPMENT_CREATE_01", true, true));

                    OpenArrow(mainScreen, "NextButton", 0, new Vector3(0, 0, 0), 1);
                    UnLockButton(mainScreen, "NextButton");
                    yield return StartCoroutine(WaitPoint(Point.EquipmentCreateResult));

                    LockButton(mainScreen);
                    LockImageButton(mainScreen);
                    // The counter is advanced right after the result screen, so only the Button2
                    // tour and the last message follow it.
                    yield return StartCoroutine(ReqAddTutorialCount());

                    OpenArrow(mainScreen, "Button2", 0, new Vector3(0, 0, 0), 1);
                    UnLockButton(mainScreen, "Button2");
                    yield return StartCoroutine(WaitPoint(Point.EquipmentListUnit));

                    yield return StartCoroutine(NaviExp("TUTORIAL_EQUIPMENT_CREATE_02", true, true));

                    TutorialClose();
                    Screen_Dock.SharedInstance.GoToSceneMyPage();
                    Screen_Dock.SharedInstance.SetButtonActive(true);
                    break;

                case 22:

                    yield return StartCoroutine(WaitPoint(Point.MyPage));
                    yield return StartCoroutine(WaitPassage(Passage.MyPageStartUp));

                    if (ForestData.IsTutorial())
                    {
                        TutorialOpen();
                        yield return StartCoroutine(StartForestTutorial(() =>
                        {
                            UnLockButton(mainScreen);
                            UnLockImageButton(mainScreen);
                            SetActiveObject(mainScreen, "Screen_Banner", true);
                            SetActiveObject(mainScreen, "BannerCursorL", true);
                            SetActiveObject(mainScreen, "BannerCursorR", true);
                            SetActiveObject(mainScreen, "BannerTabAnchor", true);
                            SetActiveObject(mainScreen, "Anchor_NumberIcon", true);
                        }));
                        TutorialClose();
                    }

                    // Same pattern as step 18, with a different quest group and the SkillMix
                    // building shown after scrolling right.
                    yield return StartCoroutine(WaitMapQuestClear(8912897));

                    yield return StartCoroutine(WaitPoint(Point.MyPage));

                    TutorialOpen();
                    LockButton(mainScreen);
                    LockImageButton(mainScreen);
                    LockMyPageButton(mainScreen);
                    yield return new WaitForSeconds(0.5f);

                    {
                        var scene = mainScreen.GetComponent<Scene_MyPage>();
                        if (scene != null)
                        {
                            scene.OnTapCursorR();
                            yield return new WaitForSeconds(0.5f);
                        }
                    }
                    yield return StartCoroutine(AnimeMyPageUnlock("SkillMix(Clone)", (GameObject obj) =>
                    {
                        FindObject(obj, "Locked").SetActive(false);
                        FindObject(obj, "Nomal").SetActive(true);
                    }));

                    yield return StartCoroutine(ReqAddTutorialCount());

                    yield return StartCoroutine(NaviExp("TUTORIAL_SKILL_MIX_UNLOCK_00", true, true));
                    TutorialClose();
                    break;

                case 23:

                    bool bUnLock = false;
                    // Runs the lesson only when some unit has the given StatusID with the given
                    // SkillId0 in its first skill slot. The scan stops at the first match, and
                    // without a match the counter simply advances.
                    foreach (var i in UnitList.List)
                    {
                        if (i.StatusID != 1114110) continue;
                        if (i.SkillId0 == 3145728)
                        {
                            bUnLock = true;
                            break;
                        }
                    }

                    if (!bUnLock)
                    {
                        yield return StartCoroutine(ReqAddTutorialCount());
                        break;
                    }

                    TutorialOpen();
                    yield return StartCoroutine(StartUpSceneSkillMix());

                    yield return StartCoroutine(NaviExp("TUTORIAL_SKILL_MIX_00", true, true));

                    // The steps below alternate between list items and the next control. Each
                    // WaitPoint names the screen that the pressed item should lead to, so the
                    // order of the points must match the skill mix screens' own flow.
                    OpenArrow(mainScreen, "Listitem_UnitList(Clone)", 0, new Vector3(0, 0, 0), 0);
                    UnLockButton(mainScreen, "Listitem_UnitList(Clone)");
                    yield return StartCoroutine(WaitPoint(Point.SkillMixSacriSkillSelect));

                    CloseArrow();
                    LockButton(mainScreen);
                    LockImageButton(mainScreen);

                    yield return StartCoroutine(NaviExp("TUTORIAL_SKILL_MIX_01", true, true));

                    OpenArrow(mainScreen, "Listitem_SkillMixList(Clone)", 0, new Vector3(0, 0, 0), 0);
                    UnLockButton(mainScreen, "Listitem_SkillMixList(Clone)");
                    yield return StartCoroutine(WaitPoint(Point.SkillMixBaseUnitSelect));

                    LockButton(mainScreen);
                    LockImageButton(mainScreen);

                    yield return StartCoroutine(NaviExp("TUTORIAL_SKILL_MIX_02", true, true));

                    OpenArrow(mainScreen, "Listitem_UnitList(Clone)", 0, new Vector3(0, 0, 0), 0);
                    UnLockButton(mainScreen, "Listitem_UnitList(Clone)");
                    yield return StartCoroutine(WaitPoint(Point.SkillMixBaseSkillSelect));

                    CloseArrow();
                    LockButton(mainScreen);
                    LockImageButton(mainScreen);

                    yield return StartCoroutine(NaviExp("TUTORIAL_SKILL_MIX_03", true, true));

                    OpenArrow(mainScreen, "Listitem_SkillMixList(Clone)", 0, new Vector3(0, 0, 0), 0);
                    UnLockButton(mainScreen, "Listitem_SkillMixList(Clone)");
                    yield return StartCoroutine(WaitPoint(Point.SkillMixUseItemSelect));

                    LockButton(mainScreen);
                    LockImageButton(mainScreen);

                    yield return StartCoroutine(NaviExp("TUTORIAL_SKILL_MIX_04", true, true));

                    OpenArrow(mainScreen, "UseButton", 0, new Vector3(0, 0, 0), 0);
                    UnLockButton(mainScreen, "UseButton");
                    yield return StartCoroutine(WaitPoint(Point.SkillMixCheck));

                    LockButton(mainScreen);
                    LockImageButton(mainScreen);

                    yield return StartCoroutine(NaviExp("TUTORIAL_SKILL_MIX_05", true, true));

                    OpenArrow(mainScreen, "NextButton", 0, new Vector3(0, 0, 0), 1);
                    UnLockButton(mainScreen, "NextButton");
                    yield return StartCoroutine(WaitPoint(Point.SkillMixResult));

                    LockButton(mainScreen);
                    LockImageButton(mainScreen);
                    yield return StartCoroutine(ReqAddTutorialCount());

                    yield return StartCoroutine(NaviExp("TUTORIAL_SKILL_MIX_06", true, true));

                    TutorialClose();
                    break;

                // Counts with no case, such as 16 and 21, and any count past 23, only advance the
                // counter. Steps StartTutorial routes by number must therefore keep their case
                // here.
                default:
                    yield return StartCoroutine(ReqAddTutorialCount());
                    break;
            }
        }

        // Runs once PlayerData.IsTutorial reports false. If the forest walkthrough is still
        // pending, it waits for MyPage startup, then plays it with the same restore callback the
        // steps use.
        Screen_Dock.SharedInstance.GoToSceneMyPage();

        if (ForestData.IsTutorial())
        {
            yield return this.StartCoroutine(WaitPassage(Passage.MyPageStartUp));
            TutorialOpen();
            yield return StartCoroutine(StartForestTutorial(() =>
            {
                UnLockButton(mainScreen);
                UnLockImageButton(mainScreen);
                SetActiveObject(mainScreen, "Screen_Banner", true);
                SetActiveObject(mainScreen, "BannerCursorL", true);
                SetActiveObject(mainScreen, "BannerCursorR", true);
                SetActiveObject(mainScreen, "BannerTabAnchor", true);
                SetActiveObject(mainScreen, "Anchor_NumberIcon", true);
            }));
            TutorialClose();
        }
    }

    /// <summary>
    /// Entry used when only the forest walkthrough is pending. The callback turns back on the
    /// buttons and banner objects that StartUpSceneForest disabled.
    /// </summary>
    IEnumerator StartForestTutorialEX()
    {
        TutorialOpen();
        yield return StartCoroutine(StartForestTutorial(() =>
        {
            UnLockButton(mainScreen);
            UnLockImageButton(mainScreen);
            SetActiveObject(mainScreen, "Screen_Banner", true);
            SetActiveObject(mainScreen, "BannerCursorL", true);
            SetActiveObject(mainScreen, "BannerCursorR", true);
            SetActiveObject(mainScreen, "BannerTabAnchor", true);
            SetActiveObject(mainScreen, "Anchor_NumberIcon", true);
        }));

        TutorialClose();
    }

    /// <summary>
    /// Forest step loop keyed on ForestData.TutorialCount, with the same repeat rule as the main
    /// loop. didEnd runs only after the loop ends, so callers use it to undo the forest setup once.
    /// </summary>
    IEnumerator StartForestTutorial(System.Action didEnd = null)
    {
        while (ForestData.IsTutorial())
        {
            switch (ForestData.TutorialCount)
            {
                //もりもり署長 開始
                case 0:

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(7);
                    BGMPlayer.PlayEX(BGMPlayer.Name.Title);
                    yield return StartCoroutine(PlayStory("Tutorial005"));
                    yield return StartCoroutine(ReqAddForestTutorialCount());


                    break;

                //もりもり署長 初めてのキャッチ
                case 1:

                    // Skips the first catch lesson once the unit info for this status id reports a
                    // GetCount of at least 1.
                    if (IsForestGetUnitInfo(1052672, 1))
                    {
                        yield return StartCoroutine(ReqAddForestTutorialCount());
                    }
                    else
                    {
                        yield return StartCoroutine(StartUpSceneForest());

                        yield return StartCoroutine(NaviExp("TUTORIAL_FOREST_CATCH1_00", true, true));

                        // Forces grass index 13 through Phase_1, Phase_2 and Phase_Final at 0.1
                        // second intervals, so the target is ready when the next message ends.
                        ForestGrass grass = GetForestGrassObject(mainScreen, 13);
                        grass.TutorialState = ForestGrass.MoguState.Phase_1;
                        yield return new WaitForSeconds(0.1f);
                        grass.TutorialState = ForestGrass.MoguState.Phase_2;
                        yield return new WaitForSeconds(0.1f);
                        grass.TutorialState = ForestGrass.MoguState.Phase_Final;
                        yield return new WaitForSeconds(0.1f);

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(8);
                        yield return StartCoroutine(NaviExp("TUTORIAL_FOREST_CATCH1_01", true, true));

                        // Both bits are cleared before the catch. The passage waits below then
                        // pass only on events that happen after this point.
                        PassageReset(Passage.ForestGetUnit);
                        PassageReset(Passage.ForestLevelUp);

                        OpenArrow(grass.gameObject, "Grass", 0, new Vector3(0f, 40f), 1);

                        grass.IsTutorialTouch = true;

                        // Waits for the catch to start and then for the exit animation to end.
                        // Only after that are the level-up and get-unit passages checked.
                        while (!grass.IsCatching)
                        {
                            yield return null;
                        }

                        CloseArrow();
                        while (grass.IsExiting)
                        {
                            yield return null;
                        }

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(9);
                        yield return StartCoroutine(WaitPassage(Passage.ForestLevelUp));
                        yield return StartCoroutine(WaitPassage(Passage.ForestGetUnit));

                        BridaFenWrapper.getInstance().AnalyticsReportTTRL(10);
                        yield return StartCoroutine(NaviExp("TUTORIAL_FOREST_CATCH1_02", true, false));

                        yield return StartCoroutine(ReqAddForestTutorialCount());
                    }
                    break;

                //もりもり署長 オペレーションスクリーン開始
                case 2:

                    yield return StartCoroutine(StartUpSceneForest());

                    yield return StartCoroutine(NaviExp("TUTORIAL_FOREST_CATCH2_00", true, true));

                    // Sets the request stop flag before grass states are forced, and clears it
                    // just before the counter advances.
                    bForestRequestStop = true;

                    PassageReset(Passage.ForestGetUnit);
                    PassageReset(Passage.ForestLevelUp);
                    foreach (var i in mainScreen.GetComponentsInChildren<ForestGrass>(true))
                    {
                        if (i.ForestUnitIndex == 13)
                            continue;

                        // Skips grass index 13 and any grass whose GetTime is still ahead of
                        // server time. For example, GetTime 1500 with server time 1200 is skipped,
                        // while GetTime 1000 is set to Phase_Final.
                        if ((ulong)i.ForestUnitInfo.Ro.GetTime > ElbeRix.Unity.MCSystem.GetUnixServerTime())
                            continue;

                        i.TutorialState = ForestGrass.MoguState.Phase_Final;
                    }
                    yield return new WaitForSeconds(0.5f);

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(11);
                    yield return StartCoroutine(NaviExp("TUTORIAL_FOREST_CATCH2_01", false, true));

                    // Only the grasses put in Phase_Final above are made touchable, so the swipe
                    // can catch just those.
                    foreach (var i in mainScreen.GetComponentsInChildren<ForestGrass>(true))
                    {
                        if (i.TutorialState != ForestGrass.MoguState.Phase_Final)
                            continue;

                        i.IsTutorialTouch = true;
                    }

                    OpenLine(mainScreen, 0, new Vector3(-120f, 118f, 0f), 100);
                    OpenFinger(mainScreen, 0);
                    FingerObject.AddPoint(new Vector3(-144f, 112f, 0f));
                    FingerObject.AddPoint(new Vector3(147f, 112f, 0f));

                    while (!IsForestUnitCatch())
                    {
                        yield return null;
                    }

                    CloseLine();
                    CloseFinger();
                    // Waits until no grass is left in Phase_Final. The bits stay set once raised,
                    // so the two passage waits that follow pass in either order as long as both
                    // are set.
                    while (IsForestUnitState(ForestGrass.MoguState.Phase_Final))
                    {
                        yield return null;
                    }

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(12);
                    yield return StartCoroutine(WaitPassage(Passage.ForestGetUnit));
                    yield return StartCoroutine(WaitPassage(Passage.ForestLevelUp));

                    BridaFenWrapper.getInstance().AnalyticsReportTTRL(13);
                    yield return StartCoroutine(NaviExp("TUTORIAL_FOREST_CATCH2_02", true, true));

                    bForestRequestStop = false;
                    yield return StartCoroutine(ReqAddForestTutorialCount());
                    break;

                default:
                    yield return StartCoroutine(ReqAddForestTutorialCount());
                    break;
            }
        }

        if (didEnd != null)
            didEnd();
    }

    //一言ウィンドウのみ
    public static void Tips(string message, System.Action didEnd = null)
    {
        // Unlike FirstTimeExp, this does not check SharedInstance before using it. The message
        // waits its turn behind any other tip or first-time message.
        SharedInstance.StartCoroutine(SharedInstance._Tips(message, didEnd));
    }

    IEnumerator _Tips(string message, System.Action didEnd)
    {
        // Coroutines run on the main thread, so the check and the set below happen with no yield
        // between them, and only one waiting message claims the gate each time it is released.
        while (bPlayingFirstTimeExp == true)
        {
            yield return null;
        }

        bPlayingFirstTimeExp = true;

        OpenNaviChara(false);
        yield return StartCoroutine(MessageNaviChara(message));
        CloseNaviChara();

        bPlayingFirstTimeExp = false;

        if (didEnd != null)
            didEnd();
    }

    //初回起動演出
    public static void FirstTimeExp(GameObject screen, FirstTimeExpType type)
    {
        if (SharedInstance == null)
            return;

        // A message already marked in local data is not shown again.
        if (MIRORIAApp.LocalData.FirstTimeExpData.IsFlag(type) == true)
            return;

        SharedInstance.StartCoroutine(SharedInstance._FirstTimeExp(screen, type));
    }

    IEnumerator _FirstTimeExp(GameObject screen, FirstTimeExpType type)
    {
        while (bPlayingFirstTimeExp == true)
        {
            yield return null;
        }

        bPlayingFirstTimeExp = true;

        // Points mainScreen at the screen that asked for the message for as long as it plays, then
        // puts the earlier value back from mainScreenCache.
        mainScreenCache = mainScreen;
        mainScreen = screen;

        switch (type)
        {
            case FirstTimeExpType.PushNotification:
                yield return StartCoroutine(FirstTimeExpPushNotification());
                break;

            default:
                // The key is built from the enum member's name. A member named Foo would look up
                // FIRST_TIME_EXP_Foo, and NaviExpMessage shows every key that
                // Localization.SearchKeys returns for it.
                yield return StartCoroutine(FirstTimeExp_MessageOnly("FIRST_TIME_EXP_" + type.ToString()));
                break;
        }

        // The flag is written to local storage right away, so the message is not repeated after a
        // restart.
        MIRORIAApp.LocalData.FirstTimeExpData.SetFlag(type, true);
        MIRORIAApp.LocalData.WriteToFile();
        bPlayingFirstTimeExp = false;

        mainScreen = mainScreenCache;
    }

    //押すだけ。
    IEnumerator FirstTimeExp_MessageOnly(string key)
    {
        OpenNaviChara(false);
        yield return StartCoroutine(NaviExpMessage(key));
        CloseNaviChara();
        bPlayingFirstTimeExp = false;
    }

    IEnumerator FirstTimeExpPushNotification()
    {
        OpenNaviChara(false);
        yield return StartCoroutine(NaviExpMessage("FIRST_TIME_EXP_PUSH_NOTIFICATION_000"));

        //通知オンのチュートリアル
        {
            // Places the Push prefab over the screen during the second message, then the SelectEV
            // prefab during the third. Each one is destroyed as soon as its message is tapped
            // through.
            GameObject pushObject = MCUIManager.CreateChild(this.gameObject, Push).gameObject;

            yield return StartCoroutine(NaviExpMessage("FIRST_TIME_EXP_PUSH_NOTIFICATION_001"));
            DestroyObject(pushObject);
        }
        {
            GameObject selectObject = MCUIManager.CreateChild(this.gameObject, SelectEV).gameObject;

            yield return StartCoroutine(NaviExpMessage("FIRST_TIME_EXP_PUSH_NOTIFICATION_002"));
            DestroyObject(selectObject);
        }

        CloseNaviChara();
        bPlayingFirstTimeExp = false;
    }

    /// <summary>
    /// Returns true only for this one map id, when the map's Ro is present, its PioneerCount is
    /// exactly 1 and the push message has not been shown yet.
    /// </summary>
    public static bool IsFirstTimeExpPushNotification(int mapID)
    {
        var info = MapList.Get(mapID);
        if (mapID == 5242897)
        {
            if (info.Ro != null)
                if (info.Ro.PioneerCount == 1)
                    if (MIRORIAApp.LocalData.FirstTimeExpData.IsFlag(FirstTimeExpType.PushNotification) == false)
                        return true;
        }

        return false;
    }

    /// <summary>
    /// Blocks all input while the step request is in flight, polls IsConnecting each frame, then
    /// restores input. Callers continue after it whatever the response was.
    /// </summary>
    IEnumerator ReqAddTutorialCount()
    {
        UICamera.allowInput = false;

        //カウントを増やす
        var req = ((NetCommand)NetCommand.REQ_API_TUTORIAL_STEP).ToRequest() as MIRORIA.Net.ReqApiTutorialStep;
        req.Connect(null);
        while (req.IsConnecting)
            yield return null;

        UICamera.allowInput = true;

        if (req.Response.IsError)
            yield break;
    }

    IEnumerator ReqAddForestTutorialCount()
    {
        UICamera.allowInput = false;

        //カウントを増やす
        var req = ((NetCommand)NetCommand.REQ_API_FOREST_TUTORIAL_STEP).ToRequest() as MIRORIA.Net.ReqApiForestTutorialStep;
        req.Connect(null);
        while (req.IsConnecting)
            yield return null;

        UICamera.allowInput = true;

        if (req.Response.IsError)
            yield break;
    }

    /// <summary>
    /// The callback's error flag is ignored. The caller continues as soon as the story reports
    /// completion, failed or not.
    /// </summary>
    IEnumerator PlayStory(string name)
    {
        bool bWait = true;
        StoryController.Play(name, (bool isError) =>
        {
            bWait = false;
        });

        while (bWait)
            yield return null;
    }

    /// <summary>
    /// Goes to MyPage only if it is not the current scene. It then waits for the MyPage point,
    /// locks every button, image button and building, and turns the dock off.
    /// </summary>
    IEnumerator StartUpSceneMyPage()
    {
        if (!SceneManager.SharedInstance.IsCurrentScene("Scene_MyPage"))
        {
            Screen_Dock.SharedInstance.GoToSceneMyPage();

            while (true)
            {
                if (SceneManager.SharedInstance.IsCurrentScene("Scene_MyPage"))
                    break;
                yield return null;
            }
        }

        yield return StartCoroutine(WaitPoint(Point.MyPage));

        LockButton(mainScreen);
        LockImageButton(mainScreen);

        LockMyPageButton(mainScreen);

        Screen_Dock.SharedInstance.SetButtonActive(false);
    }

    IEnumerator StartUpSceneForest()
    {
        // Input is blocked only when a scene change is started here. The Forest point wait covers
        // both paths, and the banners and number icons are hidden before the touch handler is
        // enabled.
        if (!SceneManager.SharedInstance.IsCurrentScene("Scene_Forest"))
        {
            UICamera.allowInput = false;
            SceneManager.SharedInstance.GoToScene("Scene_Forest");
        }

        yield return StartCoroutine(WaitPoint(Point.Forest));

        LockButton(mainScreen);
        LockImageButton(mainScreen);
        SetActiveObject(mainScreen, "Screen_Banner", false);
        SetActiveObject(mainScreen, "BannerCursorL", false);
        SetActiveObject(mainScreen, "BannerCursorR", false);
        SetActiveObject(mainScreen, "BannerTabAnchor", false);
        SetActiveObject(mainScreen, "Anchor_NumberIcon", false);

        Scene_Forest scene = mainScreen.GetComponent<Scene_Forest>();
        if (scene != null)
        {
            scene.Touch.IsEnabled = true;
        }
    }

    IEnumerator StartUpScenePioneer(int mapID)
    {
        // Both branches pass the same map id and team number. A fresh load goes through GoToScene.
        // When the pioneer map is already current, it is reactivated with the new options and the
        // coroutine waits for its callback.
        if (!SceneManager.SharedInstance.IsCurrentScene("Scene_PioneerMap"))
        {
            System.Collections.Hashtable opt = new System.Collections.Hashtable();
            opt[IScene.OptionKey_MapId] = mapID;
            opt[IScene.OptionKey_TeamNumber] = m_teamInfo.Info.TeamNumber;

            SceneManager.SharedInstance.GoToScene("Scene_PioneerMap", opt);
        }
        else
        {
            System.Collections.Hashtable opt = new System.Collections.Hashtable();
            opt[IScene.OptionKey_MapId] = mapID;
            opt[IScene.OptionKey_TeamNumber] = m_teamInfo.Info.TeamNumber;

            bool bWait = true;
            SceneManager.SharedInstance.CurrentScene.OnActiveScene(opt, () => { bWait = false; });

            while (bWait)
                yield return null;
        }

        // If m_point already reads Pioneer when the map is reactivated, this wait passes at once.
        // mapVC is then read from mainScreen before any arrow uses it.
        yield return StartCoroutine(WaitPoint(Point.Pioneer));

        mapVC = mainScreen.GetComponentInChildren<MapViewController>();

        LockButton(mainScreen);
        LockImageButton(mainScreen);
        Screen_Dock.SharedInstance.SetButtonActive(false);
        Screen_Dock.SharedInstance.gameObject.SetActive(true);

        if (AnimationFade.SharedInstance.CurrentState == AnimationFade.State.Out)
        {
            AnimationFade.SharedInstance.In(null);
        }

        UnLockButton(mainScreen, "StartButton");
        UnLockButton(mainScreen, "CancelButton");
        EnableSprite(mainScreen, "ArrowLEf", false);
        EnableSprite(mainScreen, "ArrowREf", false);

        GameObject go = FindObject(mainScreen, "Label_MapName");
        if (go != null)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the log for team 0 and tells it to return to the pioneer map. DragPanel's box collider
    /// is disabled so the log cannot be scrolled during the lesson.
    /// </summary>
    IEnumerator StartUpSceneLog()
    {
        TeamInfo team = m_teamInfo;

        if (!SceneManager.SharedInstance.IsCurrentScene("Scene_Log"))
        {
            System.Collections.Hashtable opt = new System.Collections.Hashtable();
            opt[IScene.OptionKey_NextScene] = "Scene_PioneerMap";
            opt[IScene.OptionKey_TeamNumber] = team.Info.TeamNumber;

            SceneManager.SharedInstance.GoToScene("Scene_Log", opt);
        }

        yield return StartCoroutine(WaitPoint(Point.Log));

        LockButton(mainScreen);
        LockImageButton(mainScreen);
        LockBoxCollider(mainScreen, "DragPanel");

        Screen_Dock.SharedInstance.SetButtonActive(false);
        Screen_Dock.SharedInstance.gameObject.SetActive(true);
    }

    IEnumerator StartUpSceneScout()
    {
        if (!SceneManager.SharedInstance.IsCurrentScene("Scene_UnitShop"))
        {
            bool bWait = true;
            // The scene is entered only if the request succeeds. On failure the wait ends without
            // a scene change, and the coroutine stays in the Scout point wait until another screen
            // reports that point.
            Scene_UnitShop.SceneRequest((bool bSuccess) =>
            {
                bWait = false;
                if (!bSuccess)
                {
                    return;
                }
                SceneManager.SharedInstance.GoToScene("Scene_UnitShop");
            });
            while (bWait)
            {
                yield return null;
            }
        }

        yield return StartCoroutine(WaitPoint(Point.Scout));

        LockButton(mainScreen);
        LockImageButton(mainScreen);
        Screen_Dock.SharedInstance.SetButtonActive(false);
        Screen_Dock.SharedInstance.gameObject.SetActive(true);
    }

    IEnumerator StartUpSceneItemList()
    {
        if (!SceneManager.SharedInstance.IsCurrentScene("Scene_ItemList"))
        {
            UICamera.allowInput = false;
            SceneManager.SharedInstance.GoToScene("Scene_ItemList");
        }

        yield return StartCoroutine(WaitPoint(Point.ItemList));

        LockButton(mainScreen);
        LockImageButton(mainScreen);
        Screen_Dock.SharedInstance.gameObject.SetActive(true);
    }

    /// <summary>
    /// The player id comes from the cached login data, and MyPage is set as the next scene. No
    /// point is waited for here, so callers wait on MyPage themselves.
    /// </summary>
    IEnumerator StartUpScenePlayerCreate()
    {
        if (!SceneManager.SharedInstance.IsCurrentScene("Scene_PlayerCreate"))
        {
            UICamera.allowInput = false;
            System.Collections.Hashtable option = new System.Collections.Hashtable();

            var ro = NetCache.SharedInstance.Get(ServerClassCode.RocLoginPlayer) as RocLoginPlayer;
            option[IScene.OptionKey_PlayerId] = ro.PlayerId;
            option[IScene.OptionKey_NextScene] = "Scene_MyPage";
            SceneManager.SharedInstance.GoToScene("Scene_PlayerCreate", option);
        }

        Screen_Dock.SharedInstance.gameObject.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Input is blocked during the request and restored in the callback, whether or not the request
    /// succeeded.
    /// </summary>
    IEnumerator StartUpScenePresentBox()
    {
        Screen_Dock.SharedInstance.gameObject.SetActive(true);
        if (!SceneManager.SharedInstance.IsCurrentScene("Scene_PresentBox"))
        {
            bool bWait = true;
            UICamera.allowInput = false;
            Scene_PresentBox.SceneRequest((bool bSuccess) =>
           {
               bWait = false;
               UICamera.allowInput = true;
               if (!bSuccess)
               {
                   return;
               }
               SceneManager.SharedInstance.GoToScene("Scene_PresentBox");
           });
            while (bWait)
            {
                yield return null;
            }
        }

        yield return StartCoroutine(WaitPoint(Point.PresentBox));

        LockButton(mainScreen);
        LockImageButton(mainScreen);
    }

    IEnumerator StartUpSceneTeamEdit()
    {
        if (!SceneManager.SharedInstance.IsCurrentScene("Scene_TeamEdit"))
        {
            SceneManager.SharedInstance.GoToScene("Scene_TeamEdit");
        }

        yield return StartCoroutine(WaitPoint(Point.TeamEdit));

        LockButton(mainScreen);
        LockImageButton(mainScreen);
    }

    /// <summary>
    /// Waits on the first skill mix screen's point, SkillMixSacriUnitSelect, before locking it.
    /// </summary>
    IEnumerator StartUpSceneSkillMix()
    {
        if (!SceneManager.SharedInstance.IsCurrentScene("Scene_SkillMix"))
        {
            bool bWait = true;
            Scene_SkillMix.SceneRequest((bool bSuccess) =>
            {
                bWait = false;
                if (!bSuccess)
                {
                    return;
                }
                SceneManager.SharedInstance.GoToScene("Scene_SkillMix");
            });
            while (bWait)
            {
                yield return null;
            }
        }

        yield return StartCoroutine(WaitPoint(Point.SkillMixSacriUnitSelect));

        LockButton(mainScreen);
        LockImageButton(mainScreen);
    }

    IEnumerator StartUpSceneEquipmentCreate()
    {
        if (!SceneManager.SharedInstance.IsCurrentScene("Scene_EquipmentCreate"))
        {
            bool bWait = true;
            Scene_EquipmentCreate.SceneRequest((bool bSuccess) =>
            {
                bWait = false;
                if (!bSuccess)
                {
                    return;
                }
                SceneManager.SharedInstance.GoToScene("Scene_EquipmentCreate");
            });
            while (bWait)
            {
                yield return null;
            }
        }

        yield return StartCoroutine(WaitPoint(Point.EquipmentCreate));

        LockButton(mainScreen);
        LockImageButton(mainScreen);
    }

    IEnumerator StartUpSceneEquipmentList()
    {
        if (!SceneManager.SharedInstance.IsCurrentScene("Scene_EquipmentList"))
        {
            bool bWait = true;
            Scene_EquipmentCreate.SceneRequest((bool bSuccess) =>
            {
                bWait = false;
                if (!bSuccess)
                {
                    return;
                }
                SceneManager.SharedInstance.GoToScene("Scene_EquipmentList");
            });
            while (bWait)
            {
                yield return null;
            }
        }

        yield return StartCoroutine(WaitPoint(Point.EquipmentList));

        LockButton(mainScreen);
        LockImageButton(mainScreen);
    }

    IEnumerator StartUpSceneUnitList()
    {
        Screen_Dock.SharedInstance.gameObject.SetActive(true);
        if (!SceneManager.SharedInstance.IsCurrentScene("Scene_UnitList"))
        {
            SceneManager.SharedInstance.GoToScene("Scene_UnitList");
        }

        yield return StartCoroutine(WaitPoint(Point.UnitList));

        LockButton(mainScreen);
        LockImageButton(mainScreen);
    }

    /// <summary>
    /// Enables only the chosen dock icon, puts an arrow 64 units above it and waits for the point
    /// that icon leads to. Dock types not listed here skip the wait and close the arrow at once.
    /// </summary>
    IEnumerator WaitDockTap(ListItem_Dock.DockIconType dockType)
    {
        Screen_Dock.SharedInstance.SetButtonActive(true, (int)dockType);
        Screen_Dock.SharedInstance.SetButtonFlushLeft((int)dockType);

        var item = Screen_Dock.SharedInstance.GetListItem((int)dockType);

        OpenArrow(item.gameObject, null, 0, new Vector3(0f, 64f, 0f), 1, true);

        if (dockType == ListItem_Dock.DockIconType.Mypage)
        {
            yield return StartCoroutine(WaitPoint(TutorialController.Point.MyPage));
        }
        else if (dockType == ListItem_Dock.DockIconType.UnitShop)
        {
            yield return StartCoroutine(WaitPoint(TutorialController.Point.Scout));
        }
        else if (dockType == ListItem_Dock.DockIconType.TeamEdit)
        {
            yield return StartCoroutine(WaitPoint(TutorialController.Point.TeamEdit));
        }
        else if (dockType == ListItem_Dock.DockIconType.UnitList)
        {
            yield return StartCoroutine(WaitPoint(TutorialController.Point.UnitList));
        }
        else if (dockType == ListItem_Dock.DockIconType.Tank)
        {
            yield return StartCoroutine(WaitPoint(TutorialController.Point.Tank));
        }

        Screen_Dock.SharedInstance.SetButtonActive(false);
        CloseArrow();
    }

    /// <summary>
    /// Points at MapViewRect on the my-page controller and re-enables only its button message.
    /// After route selection it disables the landmark tap and leaves StartButton and CancelButton
    /// as the only enabled buttons on the map.
    /// </summary>
    IEnumerator WaitPioneerStart()
    {
        OpenArrow(myPageVC.gameObject, "MapViewRect", 0, new Vector3(0, -60, 0), 1);
        UnLockButtonMessage(myPageVC.gameObject, "MapViewRect");
        yield return StartCoroutine(WaitPoint(Point.PioneerRouteSelect));

        mapVC.OnTapLandmark = null;
        LockButton(mapVC.gameObject);
        UnLockButton(mapVC.gameObject, "StartButton");
        UnLockButton(mapVC.gameObject, "CancelButton");
        EnableSprite(mapVC.gameObject, "ArrowLEf", false);
        EnableSprite(mapVC.gameObject, "ArrowREf", false);
        CloseArrow();
    }

    IEnumerator WaitPioneerEnd()
    {
        OpenArrow(myPageVC.gameObject, "MapViewRect", 0, new Vector3(0, -60, 0), 1);
        UnLockButtonMessage(myPageVC.gameObject, "MapViewRect");
        // Waits first until the point leaves MyPage, then for route select. Clearing the finish,
        // landmark, team and progress handlers leaves the map with none of them until something
        // sets them again.
        yield return StartCoroutine(WaitPoint(Point.MyPage, false));
        CloseArrow();
        yield return StartCoroutine(WaitPoint(Point.PioneerRouteSelect));

        mapVC.OnFinishPioneer = null;
        mapVC.OnTapLandmark = null;
        mapVC.OnTapTeam = null;

        mapVC.SetProgressDelegate(null);
        LockButton(mapVC.gameObject);
        EnableSprite(mapVC.gameObject, "ArrowLEf", false);
        EnableSprite(mapVC.gameObject, "ArrowREf", false);
    }

    IEnumerator WaitObject(GameObject obj, string name, bool bFlag)
    {
        while (IsObject(obj, name) != bFlag)
            yield return null;
    }

    /// <summary>
    /// The time argument is not passed on, and the camera tween always lasts 0.5 seconds. The
    /// camera moves to the named object's local position with half the screen height as its size
    /// value, and the camera scroll is reset when it finishes.
    /// </summary>
    IEnumerator LookAtMapLandMark(float time, string name)
    {
        if (mapVC == null)
            yield break;

        //指定位置へ。
        GameObject target = FindObject(mainScreen, name);
        if (target == null)
            yield break;

        TweenMapCamera tween = TweenMapCamera.Begin(0.5f, mapVC.MapCamera, target.transform.localPosition, MCCameraResizer2D.ScreenSize.y * 0.5f, () =>
        {
            mapVC.ScrollCamera(Vector2.zero);
        });

        while (tween.enabled)
            yield return null;
    }

    /// <summary>
    /// Like SetActiveObject and FindObject, this walks the whole hierarchy, including inactive
    /// objects and obj itself, and matches names exactly.
    /// </summary>
    bool IsObject(GameObject obj, string name)
    {
        foreach (var tran in obj.GetComponentsInChildren<Transform>(true))
        {
            if (name == tran.gameObject.name)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Unlike FindObject, this changes every object with the name, not just the first.
    /// </summary>
    void SetActiveObject(GameObject obj, string name, bool bFlag)
    {
        foreach (var tran in obj.GetComponentsInChildren<Transform>(true))
        {
            if (name != tran.gameObject.name)
                continue;
            tran.gameObject.SetActive(bFlag);
        }
    }

    /// <summary>
    /// Returns the first match in GetComponentsInChildren order, or null when none exists. Callers
    /// that chain a call onto the result need the name to be present.
    /// </summary>
    GameObject FindObject(GameObject obj, string name)
    {
        foreach (var tran in obj.GetComponentsInChildren<Transform>(true))
        {
            if (name == tran.gameObject.name)
                return tran.gameObject;
        }
        return null;
    }

    IEnumerator WaitTeamState(int state)
    {
        while (m_teamInfo.Info.State != state)
        {
            yield return null;
        }
    }

    IEnumerator WaitStartPionner()
    {
        while (m_teamInfo.Info.State != (int)TeamInfoState.PIONEERING)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Compares the team's end time with server Unix time every frame. With EndDateReal 1000 it
    /// keeps waiting at server time 999 and stops at 1000.
    /// </summary>
    IEnumerator WaitEndPionner()
    {
        while (m_teamInfo.Info.EndDateReal > (long)ElbeRix.Unity.MCSystem.GetUnixServerTime())
        {
            yield return null;
        }
    }

    IEnumerator WaitCurrentScene(string name)
    {
        while (!SceneManager.SharedInstance.IsCurrentScene(name))
            yield return null;
    }

    /// <summary>
    /// Parsed as (m_point == point) != bFlag. With bFlag true it waits until the point equals the
    /// given one, and with false until it differs. For example, WaitPoint(MyPage, false) returns as
    /// soon as any other point is reported.
    /// </summary>
    IEnumerator WaitPoint(Point point, bool bFlag = true)
    {
        while (m_point == point != bFlag)
            yield return null;
    }

    IEnumerator WaitPointOut(Point point)
    {
        while (m_point == point)
            yield return null;
    }

    IEnumerator WaitPassage(Passage passage)
    {
        while (!IsPassage(passage))
            yield return null;
    }

    IEnumerator WaitMapQuestClear(int groupID)
    {
        while (true)
        {
            var info = MapQuestList.GetByQuestGroupId(groupID);
            if (info != null)
            {
                if (info.IsClear)
                    break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Same polling as WaitMapQuestClear, but it finishes when the group reports IsCurrentClear for
    /// the given index.
    /// </summary>
    IEnumerator WaitMapQuestCurrentClear(int groupID, int index)
    {
        while (true)
        {
            var info = MapQuestList.GetByQuestGroupId(groupID);
            if (info != null)
            {
                if (info.IsCurrentClear(index))
                    break;
            }
            yield return null;
        }
    }

    bool IsPassage(Passage passage)
    {
        // Masks the passage value to 0 to 31 so the shift stays inside an int. For example,
        // ForestLevelUp has value 2 and tests mask 4.
        return (m_passage & (1 << ((int)passage & 31))) != 0 ? true : false;
    }

    void PassageReset(Passage passage)
    {
        // Clears one bit so a later wait sees only a new UpdatePassage for that passage.
        m_passage &= ~(1 << (((int)passage) & 31));
    }

    IEnumerator NaviExp(string key, bool bBGDisp = true, bool bClose = true)
    {
        // With bClose false the overlay stays open. A later OpenNaviChara then returns early and
        // keeps the old background setting.
        OpenNaviChara(bBGDisp);
        yield return StartCoroutine(NaviExpMessage(key));
        if (bClose)
            CloseNaviChara();
    }

    IEnumerator NaviExpMessage(string key)
    {
        // Each key returned by Localization.SearchKeys is localized and shown as its own page,
        // waiting for a tap each time. An empty key list shows nothing and returns at once.
        List<string> keys = Localization.SearchKeys(key);
        foreach (string s in keys)
            yield return StartCoroutine(MessageNaviChara(Localization.Localize(s)));
    }

    /// <summary>
    /// A null name attaches the arrow to root itself, and otherwise to the first descendant with
    /// that name. Any earlier arrow is closed first, so only one arrow is managed at a time. The
    /// layer is applied to every descendant so the arrow renders with the camera that owns that
    /// layer.
    /// </summary>
    public void OpenArrow(GameObject root, string name, int layer, Vector3 pos, int type, bool deletePanel = true)
    {
        GameObject parent;
        if (name == null)
            parent = root;
        else
            parent = FindObject(root, name);

        CloseArrow();
        ArrowObject = MCUIManager.CreateChild(parent, ArrowList[type]).AddComponent<TutorialArrow>();
        ArrowObject.Init();
        ArrowObject.gameObject.transform.localPosition = pos;
        if (deletePanel)
            ArrowObject.DeletePanel();
        foreach (var i in ArrowObject.GetComponentsInChildren<Transform>(true))
            i.gameObject.layer = layer;
    }

    /// <summary>
    /// Hides the arrow by deactivating its GameObject, then passes the TutorialArrow component to
    /// DestroyObject.
    /// </summary>
    public void CloseArrow()
    {
        if (ArrowObject != null)
        {
            ArrowObject.gameObject.SetActive(false);
            DestroyObject(ArrowObject);
        }
    }

    public void OpenFinger(GameObject anchor, int layer)
    {
        // Closes any earlier finger first. Points are added by the caller through
        // FingerObject.AddPoint after this returns.
        CloseFinger();
        FingerObject = MCUIManager.CreateChild(anchor, Finger).AddComponent<TutorialFinger>();
        foreach (var i in FingerObject.gameObject.GetComponentsInChildren<Transform>(true))
            i.gameObject.layer = layer;
    }

    public void CloseFinger()
    {
        if (FingerObject != null)
            DestroyObject(FingerObject.gameObject);
    }

    /// <summary>
    /// The Line prefab must carry a UIPanel, since its depth is set from the depth argument without
    /// a null check.
    /// </summary>
    public void OpenLine(GameObject anchor, int layer, Vector3 pos, int depth = 100)
    {
        CloseLine();
        LineObject = MCUIManager.CreateChild(anchor, Line).AddComponent<TutorialLine>();
        LineObject.gameObject.transform.localPosition = pos;
        LineObject.GetComponent<UIPanel>().depth = depth;
        foreach (var i in LineObject.gameObject.GetComponentsInChildren<Transform>(true))
            i.gameObject.layer = layer;
    }

    public void CloseLine()
    {
        if (LineObject != null)
            DestroyObject(LineObject.gameObject);
    }

    public void OpenNaviChara(bool bgDisp = true)
    {
        // Only one navigator object exists at a time, and a call while it is open changes nothing.
        // The object is renamed NaviExp, the key its button is looked up by.
        if (NaviCharaObject != null)
            return;

        GameObject naviObject = MCUIManager.CreateChild(NaviCharaAnchor, NaviChara).gameObject;
        naviObject.name = "NaviExp";
        NaviCharaObject = naviObject;

        MCSimpleView view = naviObject.AddComponent<MCSimpleView>();
        view.InitButton();
        view.InitSprite();
        view.InitSysFontLabel();

        // Routes taps on the full-screen NaviExp button to DidTapScreen by name, so renaming that
        // method breaks every message wait.
        view.Buttons["NaviExp"].target = this.gameObject;
        view.Buttons["NaviExp"].functionName = "DidTapScreen";
        view.Sprites["Navi_Bg"].enabled = bgDisp;

        NaviMessageLock = true;
        // NaviMessageUnlock runs one second later and also turns UICamera input back on.
        Invoke("NaviMessageUnlock", 1);
    }

    void CloseNaviChara()
    {
        if (NaviCharaObject == null)
            return;

        NaviCharaObject.SetActive(false);
        DestroyObject(NaviCharaObject);
    }

    //会話中
    void NaviMessageUnlock()
    {
        UICamera.allowInput = true;
        NaviMessageLock = false;
    }

    void DidTapScreen()
    {
        // Taps during the one-second lock are dropped. Otherwise clearing bTapScreen releases the
        // MessageNaviChara wait at its next frame.
        if (NaviMessageLock)
            return;

        bTapScreen = false;
        NGUITools.PlaySound(SE_TapNaviMessage);
    }

    IEnumerator MessageNaviChara(string text)
    {
        // Needs the navigator to be open, since it reads the label from NaviCharaObject. It sets
        // the text, then waits until a tap clears bTapScreen.
        MCSimpleView sim = NaviCharaObject.GetComponent<MCSimpleView>();
        sim.SysFontLabels["PGM_Serif"].Text = text;

        bTapScreen = true;
        while (bTapScreen)
            yield return null;
    }

    /// <summary>
    /// Five 0.2 second tweens, one second in all. The first flattens the object to x 0 and y 2, and
    /// didChange swaps its children at that invisible width. The next three overshoot and settle,
    /// and the last returns the scale to 1, 1, 1.
    /// </summary>
    IEnumerator AnimeMyPageUnlock(string name, System.Action<GameObject> didChange = null)
    {
        GameObject obj = FindObject(mainScreen, name);

        yield return StartCoroutine(AnimeScale(obj, 0.2f, new Vector3(0, 2, 1)));
        if (didChange != null)
            didChange(obj);
        yield return StartCoroutine(AnimeScale(obj, 0.2f, new Vector3(1.3f, 0.7f, 1)));
        yield return StartCoroutine(AnimeScale(obj, 0.2f, new Vector3(0.8f, 1.2f, 1)));
        yield return StartCoroutine(AnimeScale(obj, 0.2f, new Vector3(1.1f, 0.9f, 1)));
        yield return StartCoroutine(AnimeScale(obj, 0.2f, new Vector3(1.0f, 1.0f, 1)));
    }

    IEnumerator AnimeScale(GameObject obj, float time, Vector3 sca)
    {
        TweenScale item = TweenScale.Begin(obj, time, sca);
        // TweenScale disables itself when done, so polling enabled is how the coroutine knows the
        // tween has finished.
        while (item.enabled)
        {
            yield return null;
        }
    }

    public void DialogNaviChara(string text, System.Action didEnd = null)
    {
        // Unlike Tips, this does not wait on the first-time gate, so it can overlap a running
        // message. Its overlay is opened with the background shown.
        StartCoroutine(DialogNaviCharaEX(text, didEnd));
    }

    IEnumerator DialogNaviCharaEX(string text, System.Action didEnd)
    {
        OpenNaviChara();
        yield return StartCoroutine(MessageNaviChara(text));
        CloseNaviChara();

        if (didEnd != null)
            didEnd();
    }

    public static void UpdateFrom(MapViewController vc)
    {
        if (SharedInstance == null)
            return;
        SharedInstance.mapVC = vc;
    }

    public static void UpdateFrom(MyPageViewController vc)
    {
        if (SharedInstance == null)
            return;
        SharedInstance.myPageVC = vc;
    }

    /// <summary>
    /// A null name affects every UIButton under obj, inactive ones included. Otherwise only exact
    /// name matches are affected. UpdateColor applies the disabled color at once rather than fading
    /// to it.
    /// </summary>
    void LockButton(GameObject obj, string name = null)
    {
        foreach (var i in obj.GetComponentsInChildren<UIButton>(true))
        {
            if (name == null)
            {
                i.isEnabled = false;
                i.UpdateColor(i.isEnabled, false);
            }
            else if (name == i.gameObject.name)
            {
                i.isEnabled = false;
                i.UpdateColor(i.isEnabled, false);
            }
            
        }
    }

    void UnLockButton(GameObject obj, string name = null)
    {
        foreach (var i in obj.GetComponentsInChildren<UIButton>(true))
        {
            if (name == null)
            {
                i.isEnabled = true;
                i.UpdateColor(i.isEnabled, false);
            }
            else if (name == i.gameObject.name)
            {
                i.isEnabled = true;
                i.UpdateColor(i.isEnabled, false);
            }
        }
    }

    /// <summary>
    /// Image buttons only toggle isEnabled. The same null-means-all rule applies here and in the
    /// button-message and box-collider helpers below.
    /// </summary>
    void LockImageButton(GameObject obj, string name = null)
    {
        foreach (var i in obj.GetComponentsInChildren<UIImageButton>(true))
        {
            if (name == null)
            {
                i.isEnabled = false;
            }
            else if (name == i.gameObject.name)
            {
                i.isEnabled = false;
            }
        }
    }

    void UnLockImageButton(GameObject obj, string name = null)
    {
        foreach (var i in obj.GetComponentsInChildren<UIImageButton>(true))
        {
            if (name == null)
            {
                i.isEnabled = true;
            }
            else if (name == i.gameObject.name)
            {
                i.isEnabled = true;
            }
        }
    }

    void LockButtonMessage(GameObject obj, string name = null)
    {
        foreach (var i in obj.GetComponentsInChildren<UIButtonMessage>(true))
        {
            if (name == null)
            {
                i.enabled = false;
            }
            else if (name == i.gameObject.name)
            {
                i.enabled = false;
            }
        }
    }

    void UnLockButtonMessage(GameObject obj, string name = null)
    {
        foreach (var i in obj.GetComponentsInChildren<UIButtonMessage>(true))
        {
            if (name == null)
            {
                i.enabled = true;
            }
            else if (name == i.gameObject.name)
            {
                i.enabled = true;
            }
        }
    }

    void LockBoxCollider(GameObject obj, string name = null)
    {
        foreach (var i in obj.GetComponentsInChildren<UnityEngine.BoxCollider>(true))
        {
            if (name == null)
            {
                i.enabled = false;
            }
            else if (name == i.gameObject.name)
            {
                i.enabled = false;
            }
        }
    }

    void UnLockBoxCollider(GameObject obj, string name = null)
    {
        foreach (var i in obj.GetComponentsInChildren<UnityEngine.BoxCollider>(true))
        {
            if (name == null)
            {
                i.enabled = true;
            }
            else if (name == i.gameObject.name)
            {
                i.enabled = true;
            }
        }
    }


    /// <summary>
    /// A kind of -1 affects every building, and any other value only buildings whose Kind converts
    /// to that number.
    /// </summary>
    void LockMyPageButton(GameObject obj, int kind = -1)
    {
        foreach (var i in obj.GetComponentsInChildren<BuildingBase>(true))
        {
            if (kind == -1)
            {
                i.bLockClick = true;
            }
            else if (kind == (int)i.Kind)
            {
                i.bLockClick = true;
            }
        }
    }

    void UnLockMyPageButton(GameObject obj, int kind = -1)
    {
        foreach (var i in obj.GetComponentsInChildren<BuildingBase>(true))
        {
            if (kind == -1)
            {
                i.bLockClick = false;
            }
            else if (kind == (int)i.Kind)
            {
                i.bLockClick = false;
            }
        }
    }

    void EnableSprite(GameObject obj, string name, bool flag)
    {
        foreach (var i in obj.GetComponentsInChildren<UISprite>(true))
        {
            // Only sprites whose name matches exactly are toggled. The GameObject stays active, so
            // children keep drawing.
            if (i.name != name)
                continue;
            i.enabled = flag;
        }
    }

    //パイオニアを終了する
    void PioneerFinish()
    {
        // Needs the pioneer map to be the current scene, since the component is looked up under
        // it.
        Scene_PioneerMap pi = SceneManager.SharedInstance.CurrentScene.gameObject.GetComponentInChildren<Scene_PioneerMap>();
        pi.PioneerFinish(m_teamInfo);
    }

    #region static

    //ポイントを切り替える。
    public static void UpdatePoint(Point point, GameObject screen = null)
    {
        // A one-level push. The earlier point and screen move into the caches, so a second
        // UpdatePoint overwrites them and UpdatePointPop can only step back once. Passing no
        // screen sets mainScreen to null.
        if (SharedInstance == null)
            return;
        SharedInstance.m_pointCache = SharedInstance.m_point;
        SharedInstance.mainScreenCache = SharedInstance.mainScreen;
        SharedInstance.m_point = point;
        SharedInstance.mainScreen = screen;
    }

    //ポイントを破棄する
    public static void UpdatePointPop()
    {
        // Restores the point and screen saved by the last UpdatePoint. Unlike the other static
        // entry points, it has no guard for a missing instance.
        SharedInstance.m_point = SharedInstance.m_pointCache;
        SharedInstance.mainScreen = SharedInstance.mainScreenCache;
    }

    //パッセージを更新
    public static void UpdatePassage(Passage passage)
    {
        if (SharedInstance == null)
            return;

        // Sets the passage's bit, for example MyPageStartUp with value 0 sets bit 1. Repeated
        // calls are harmless because setting a set bit changes nothing.
        SharedInstance.m_passage |= (1 << (((int)passage) & 31));
    }

    public static int PioneerMapID()
    {
        // Counts 0 to 2 give the first map id, and 3 onward the second. This matches the ids the
        // step code passes to StartUpScenePioneer.
        if (PlayerData.TutorialCount < 3)
            return 5242882;

        return 5242883;
    }

    public static bool IsPioneerGoToTank()
    {
        return PlayerData.TutorialCount == 14;
    }

    public static int PioneerLandmarkID()
    {
        // Landmark per step counter, used by the arrow code after ToString("x8") turns it into an
        // eight-digit lowercase hex object name. Counters with no case return 0, which would look
        // for a child named 00000000.
        switch (PlayerData.TutorialCount)
        {
            case 1: return 6291459;
                

            case 4: return 6291716;

            case 7: return 6291720;
            case 9: return 6291717;

            case 13: return 6291717;

            case 17: return 6291975;

            default: return 0;
        }
    }

    public static int BasemapLandmarkID()
    {
        switch (PlayerData.TutorialCount)
        {
            case 9: return 6291720;

            case 13: return 6291720;

            default: return 0;
        }
    }

    public static int AcceptQuestID()
    {
        switch (PlayerData.TutorialCount)
        {
            case 2: return 8392703;
        }

        return 0;
    }

    #endregion

    private string GetLocalDataDirectory()
    {
        // Movies are cached in a folder under the caches directory named by the MD5 hash of a
        // fixed string.
        return MCSystem.CachesDirectoryPath + "/" + MD5.ComputeHash("movie");
    }

    private string GetDataPath(string name)
    {
        return name + ".ogv";
    }

    private IEnumerator MovieDownload(string filename)
    {
        string url = string.Empty;

        // The server file carries a resolution suffix but the local copy does not. For a name
        // Name, the app fetches Name_320x480.ogv from the media_movie path and stores it as
        // Name.ogv.
        url = filename + "_320x480.ogv";
        string fileurl = MIRORIAApp.VersionManager.GetCdnServer() + "/data/common/media_movie/" + url;
        string dataPath = GetLocalDataDirectory() + "/" + GetDataPath(filename);

        // The folder is created if missing, and the download runs only when the local file is
        // absent, so a cached movie is never fetched again. The loading view is shown for the
        // duration of the request.
        if (!Directory.Exists(GetLocalDataDirectory()))
        {
            Directory.CreateDirectory(GetLocalDataDirectory());
        }

        //movieファイルが無ければダウンロード
        if (!File.Exists(dataPath))
        {
            View_NowLoading.SharedInstance.IsDisp = true;

            bool bWait = true;
            MCNetManager.SharedInstance.StartConnectGet(NET_TAG, DownloadDataType.Binary.GetNetPriority(), fileurl, DownloadDataType.Binary.ToString(),
                (MCNetConnection con) =>
                {
                    bWait = false;
                    // On a connection error or a failed write no file is left, so PlayMovie finds
                    // nothing and skips the movie.
                    if (con.IsError)
                        return;

                    try
                    {
                        File.WriteAllBytes(dataPath, con.WWW.bytes);
                    }
                    catch (System.Exception e)
                    {
                        if (e.GetType() == typeof(System.IO.IOException))
                        {
                            // 足りない問題の暫定対応
                        }
                    }
                });

            while (bWait)
                yield return null;

            View_NowLoading.SharedInstance.IsDisp = false;
        }
    }

    //動画とBGM
    private IEnumerator PlayMovie(string filename, BGMPlayer.Name bgmname)
    {
        yield return StartCoroutine(MovieDownload(filename));

        string datapath = GetLocalDataDirectory() + "/" + GetDataPath(filename);
        //動画ファイルがDLに失敗したら何も再生せず抜ける。
        if (!File.Exists(datapath))
        {
            yield break;
        }

        // The dock and the current scene are hidden while the movie plays, and both are shown
        // again once it reports completion. Pioneer music then starts whatever was playing before.
        Screen_Dock.SharedInstance.gameObject.SetActive(false);
        SceneManager.SharedInstance.CurrentScene.gameObject.SetActive(false);

        bool bWait = true;
        Screen_Movie.Play(datapath, () =>
        {
            bWait = false;
        });

        BGMPlayer.Play(bgmname);

        while (bWait)
        {
            yield return null;
        }

        BGMPlayer.Play(BGMPlayer.Name.Pioneer, true);

        Screen_Dock.SharedInstance.gameObject.SetActive(true);
        SceneManager.SharedInstance.CurrentScene.gameObject.SetActive(true);
    }

    //もりもり関連
    public ForestGrass GetForestGrassObject(GameObject obj, int index)
    {
        // Returns the first grass with this index, or null if none is under obj.
        foreach (var i in obj.GetComponentsInChildren<ForestGrass>(true))
        {
            if (i.ForestUnitIndex != index)
                continue;

            return i;
        }
        return null;
    }

    public void UpdateForestGrassState(GameObject obj, int index, ForestGrass.MoguState state)
    {
        foreach (var i in obj.GetComponentsInChildren<ForestGrass>(true))
        {
            if (i.ForestUnitIndex != index)
                continue;

            i.TutorialState = state;
        }
    }

    public bool IsForestGetUnitInfo(int statusID, int count)
    {
        var info = ForestData.GetForestGetUnitInfo(statusID);
        if (info == null)
            return false;

        // A status id with no info counts as not reached. For example, GetCount 0 with count 1
        // returns false.
        return info.GetCount >= count;
    }

    public bool IsForestUnitState(ForestGrass.MoguState state)
    {
        // True when any grass under mainScreen is in the given state. The forest step waits on it
        // until no grass is left in Phase_Final.
        foreach (var i in mainScreen.GetComponentsInChildren<ForestGrass>(true))
        {
            if (i.TutorialState != state)
                continue;

            return true;
        }
        return false;
    }

    public bool IsForestUnitCatch()
    {
        foreach (var i in mainScreen.GetComponentsInChildren<ForestGrass>(true))
        {
            if (!i.IsCatching)
                continue;
            return true;
        }
        return false;
    }

    IEnumerator WaitForestLevelUp(int level)
    {
        while (ForestData.Info.Level < level)
            yield return null;
    }

    /// <summary>
    /// Each member's value is its bit index in m_passage, so reordering members moves their bits. A
    /// 33rd member would have value 32, and 32 &amp; 31 = 0 would share MyPageStartUp's bit.
    /// </summary>
    public enum Passage
    {
        MyPageStartUp,
        ForestGetUnit,
        ForestLevelUp,
        QuestAccept,
        PioneerFinish,
        TankUse,
        LogAllReplay,
    }

    /// <summary>
    /// Reported by screens through UpdatePoint and compared by WaitPoint. Steps wait for a member
    /// to appear, so a screen that never reports its point leaves the step waiting.
    /// </summary>
    public enum Point
    {
        None,
        MyPage,
        MyPageTeamDialog,
        Pioneer,
        PioneerWorldSelect,
        PioneerStageSelect,
        PioneerRouteSelect,
        PioneerResult,
        Log,
        Quest,
        QuestAccept,
        QuestImport,
        QuestNormal,
        QuestData,
        Scout,
        ScoutDialog,
        ScoutResult,
        TeamEdit,
        TeamEditMain,
        TeamEditUnit,
        TeamEditDialog,
        SkillMixBaseUnitSelect,
        SkillMixBaseSkillSelect,
        SkillMixSacriUnitSelect,
        SkillMixSacriSkillSelect,
        SkillMixUseItemSelect,
        SkillMixCheck,
        SkillMixResult,
        EquipmentCreate,
        EquipmentCreateCheck,
        EquipmentCreateResult,
        EquipmentList,
        EquipmentListUnit,
        UnitList,
        LevelUp,
        LevelUpEvent,
        LevelUpResult,
        LevelUpDialog,
        PresentBox,
        Tank,
        TankDialog,
        ItemList,
        ItemListDialog,
        Forest,
    }
}
