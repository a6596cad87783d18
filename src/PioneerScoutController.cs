/*
 * Runs the scout sequence for a team's unopened pioneer gacha entries (State 1) in a coroutine
 * started from Start, so Init must set the team before Start runs. It requests the shop list,
 * shows a tip with the count, then handles each unopened entry in turn. For each one it shows the
 * unit, the item screen and a confirmation dialog, then sends a catch request to the server. It
 * then plays the scout event and, on success, shows the result screen. Screens are created once,
 * reused, and switched on and off by SetView. Callers poll IsFinished and IsSuccess for the
 * outcome.
 */
using System.Collections;
using ElbeRix;
using MIRORIA;
using System.Collections.Generic;
using System;
using MIRORIA.Net;
using UnityEngine;

public class PioneerScoutController : MonoBehaviour {
    const int RESULT_ERROR = 0;
    const int RESULT_SUCCESS = 1;
    /// <summary>
    /// Shop type sent with the shop list request.
    /// </summary>
    const int SHOP_TYPE_USE = 1;

    public GameObject tipsGPrefab;
    public GameObject listItem_ExpScoutUnitPrefab;
    public GameObject screenExpScoutPrefab;
    public GameObject screenExpScoutResultPrefab;
    public GameObject screenUnitScoutEventPrefab;
    public GameObject dialogExpScoutPrefab;
    public GameObject rareUnitAddPrefab;
    public GameObject screenUnitDetailPrefab;

    TeamInfo teamInfo;

    /// <summary>
    /// Tip view. Execute destroys the first one after its tap, and ScoutRoutine then creates a new
    /// one that is reused for every entry.
    /// </summary>
    TipsViewController gabGTips;
    ListItem_UnitList unitList;
    Screen_ExpScout screenExpScout;
    Screen_ExpScoutResult screenExpScoutResult;
    MapViewController mapVC;

    /// <summary>
    /// Last view passed to SetView. OpenUnitDetail saves it so the view can be restored when the
    /// detail screen closes.
    /// </summary>
    Sequence currentSeq;

    /// <summary>
    /// Set on every exit path. IsSuccess is set only when there was nothing to scout or every entry
    /// was processed.
    /// </summary>
    public bool IsFinished { get; private set; }

    public bool IsSuccess { get; private set; }

    #region public methods

    public void Init ( TeamInfo info ) {
        this.teamInfo = info;
    }

    #endregion

    #region private methods

    void Start () {
        this.IsFinished = false;
        this.IsSuccess = false;

        StartCoroutine( "Execute" );
    }

    IEnumerator Execute () {
        // A null list, or one with no entry in State 1, counts as a success with nothing to do.
        if ( teamInfo.PioneerGachaInfos == null || Array.Find( teamInfo.PioneerGachaInfos, p => p.State == 1 ) == null ) {   //未開封の物がもう無い
            this.IsFinished = true;
            this.IsSuccess = true;
            yield break;
        }

        IEnumerator co = ReqShopList();
        yield return StartCoroutine( co );
        // co.Current is read as the last value ReqShopList yielded. On RESULT_ERROR the run ends
        // with IsFinished set and IsSuccess left false.
        if ( ( int )co.Current == RESULT_ERROR ) {
            this.IsFinished = true;
            yield break;
        }

        UICamera.allowInput = true;

        bool bFinished = false;
        //未開封の数をTipsに乗っけて
        MakeGabG( string.Format( Localization.Localize( "PIONEER_SCOUT_012" ), teamInfo.PioneerGachaInfos.Length ), () => {
            // The count shown is the full list length, which includes entries not in State 1.
            bFinished = true;
        } );
        while ( !bFinished ) {  //タップするまで待つ
            yield return null;
        }

        // The first tip is destroyed and the field cleared, so the next MakeGabG call creates a
        // new tip.
        gabGTips.gameObject.SetActive( false );
        Destroy( gabGTips.gameObject );
        gabGTips = null;

        // Input stays off between steps, and each step turns it on again while it waits for the
        // player.
        UICamera.allowInput = false;

        // The map view is found once here so SetView can hide it during item selection, the event
        // and the unit detail.
        mapVC = SceneManager.SharedInstance.CurrentScene.GetComponentInChildren<MapViewController>();

        //未開封の数だけ繰り返す
        foreach ( RocPioneerGachaInfo info in teamInfo.PioneerGachaInfos ) {
            // Entries are handled one after another. The next one starts only after the previous
            // ScoutRoutine has finished.
            if ( info.State != 1 ) { //未開封じゃなきゃ終わり
                continue;
            }

            co = ScoutRoutine( info );
            yield return StartCoroutine( co );  //1体ずつ処理
            if ( ( int )co.Current == RESULT_ERROR ) {
                this.IsFinished = true;
                yield break;
            }
        }

        // The list is cleared after all entries are handled, so a later run finishes at once with
        // success.
        teamInfo.PioneerGachaInfos = null;

        this.IsFinished = true;
        this.IsSuccess = true;
    }

    IEnumerator ReqShopList () {
        // Connects with no callback and polls IsConnecting each frame. Only IsError decides which
        // result is yielded.
        var req = NetCommand.REQ_API_SHOP_GET_LIST.ToRequest() as ReqApiShopGetList;
        req.shop_type = SHOP_TYPE_USE;
        req.Connect( null );
        while ( req.IsConnecting ) {
            yield return null;
        }
        if ( req.IsError ) {
            yield return RESULT_ERROR;
            yield break;
        }

        yield return RESULT_SUCCESS;
    }

    IEnumerator ScoutRoutine ( RocPioneerGachaInfo info ) {
        bool bScoutDecide = false;
        RocPioneerGachaCatch ro = null;
        int totalRate = 0;

        // The loop yields before reading input, so the rare animation runs at least one frame
        // before a tap can end it. Without an Animation component, the object is destroyed right
        // away.
        if ( info.IsWinner != 0 ) { //レアモーションで登場させてみた
            GameObject go = MCUIManager.CreateChild( this.gameObject, rareUnitAddPrefab );
            Animation anm = go.GetComponentInChildren<Animation>();
            if ( anm != null ) {
                while ( anm.isPlaying ) {
                    yield return null;
                    if ( Input.GetMouseButtonDown( 0 ) ) {  //レアモーションはタップで終わるようにしておいた
                        break;
                    }
                }
            }
            Destroy( go );
        }

        //スカウト可能な旨のTips表示をして
        MakeGabG( Localization.Localize( "PIONEER_SCOUT_000" ), () => {
            // Tapping the tip switches to item selection. The tip itself becomes visible later,
            // when SetView(UnitConfirm) runs.
            SetView( Sequence.SelectItem );
        } );

        //ユニット情報リストを出して
        MakeUnit( info );

        //アイテム選択画面表示、並びに確認ダイアログから順番に表示
        MakeExpScout( info, () => {
            // Returning from the item screen goes back to unit confirmation. Deciding on an item
            // sends the catch request below.
            SetView( Sequence.UnitConfirm );
        }, ( int itemTemplateId, int _totalRate ) => {  //デシジョン
            totalRate = _totalRate;
            UICamera.allowInput = false;
            //SEは鳴らしてない。本体選択時に鳴らしているのだろう
            ReqApiPioneerGachaCatch req = NetCommand.REQ_API_PIONEER_GACHA_CATCH.ToRequest() as ReqApiPioneerGachaCatch;
            req.team_no = teamInfo.Info.TeamNumber;
            req.pioneer_gacha_index = info.PioneerGachaIndex;
            req.item_template_id = itemTemplateId;
            // One item is used per scout attempt.
            req.item_count = 1;
            req.Connect( ( response ) => {
                if ( response.IsError ) {
                    UICamera.allowInput = true;
                    return;
                }
                if ( response.Result.ContainsKey( ServerClassCode.RocPioneerGachaCatch ) ) {
                    ro = response.Result[ServerClassCode.RocPioneerGachaCatch] as RocPioneerGachaCatch;
                }
                bScoutDecide = true;
            } );
        } );
        UICamera.allowInput = true;

        // UnitConfirm shows the tip with the unit list and keeps the item and result screens
        // hidden.
        SetView( Sequence.UnitConfirm );

        // Waits until a catch request comes back without error.
        while ( !bScoutDecide ) {
            yield return null;
        }

        SetView( Sequence.Event );

        // Success needs a response whose first gacha entry is in State 2. A null response counts
        // as failure.
        bool bSuccess = ro != null && ro.PioneerGachaInfo.Length > 0 && ro.PioneerGachaInfo[0].State == 2;
        yield return StartCoroutine( DisplayScoutEvent( ro, bSuccess, totalRate ) );    //スカウト演出
        //スカウトが成功したら結果演出
        if ( bSuccess ) {
            UICamera.allowInput = true;

            bool bFinish = false;

            // isPresent is true when the response carries at least one present.
            MakeResult( ro != null && ro.PresentList.Length > 0, totalRate, () => {
                bFinish = true;
            } );

            SetView( Sequence.Result );

            while ( !bFinish ) {
                yield return null;
            }

            UICamera.allowInput = false;
        }

        // None hides the tip and the item and result screens and shows the map again.
        SetView( Sequence.None );

        yield return RESULT_SUCCESS;
    }

    /// <summary>
    /// Hides the dock while the event screen is up. OnSkip turns input off, shows the dock again
    /// and ends the wait, after which the screen is destroyed.
    /// </summary>
    IEnumerator DisplayScoutEvent ( RocPioneerGachaCatch ro, bool bSuccess, int totalRate ) {
        bool bFinish = false;

        Screen_UnitScoutEvent screen = MCUIManager.CreateChildWithComponent<Screen_UnitScoutEvent>( this.gameObject, screenUnitScoutEventPrefab );
        screen.Init( this.teamInfo, ro, bSuccess, totalRate );
        screen.OnSkip = () => {
            UICamera.allowInput = false;
            Screen_Dock.SharedInstance.gameObject.SetActive( true );
            bFinish = true;
        };

        UICamera.allowInput = true;
        Screen_Dock.SharedInstance.gameObject.SetActive( false );
        while ( !bFinish ) {
            yield return null;
        }

        Destroy( screen.gameObject );
    }

    /// <summary>
    /// Each screen is active only in its own sequence, and the tip only in UnitConfirm. The map is
    /// hidden in SelectItem, Event and UnitDetail. Screens not yet created are skipped.
    /// </summary>
    void SetView ( Sequence seq ) {
        currentSeq = seq;

        if ( gabGTips != null ) {
            gabGTips.gameObject.SetActive( seq == Sequence.UnitConfirm );
        }
        if ( screenExpScout != null ) {
            screenExpScout.gameObject.SetActive( seq == Sequence.SelectItem );
        }
        if ( screenExpScoutResult != null ) {
            screenExpScoutResult.gameObject.SetActive( seq == Sequence.Result );
        }
        if ( mapVC != null ) {
            mapVC.gameObject.SetActive( seq != Sequence.SelectItem && seq != Sequence.Event && seq != Sequence.UnitDetail );
        }
    }

    /// <summary>
    /// Creates the tip the first time and reuses it after that. Every call runs Init with the new
    /// text and tap handler and turns the background on.
    /// </summary>
    void MakeGabG ( string text, Action onTap ) {
        if ( gabGTips == null ) {
            gabGTips = MCUIManager.CreateChildWithComponent<TipsViewController>( this.gameObject, tipsGPrefab );
        }
        else {
            gabGTips.gameObject.SetActive( true );
        }
        gabGTips.Init( text, string.Empty, null, onTap );
        if ( gabGTips.goBg != null ) {
            gabGTips.goBg.SetActive( true );
        }
        gabGTips.IsDestroySelf = false;
    }

    void MakeUnit ( RocPioneerGachaInfo info ) {
        GameObject goParent = this.gameObject;
        if ( gabGTips != null ) {
            goParent = gabGTips.gameObject;
        }
        if ( gabGTips.transAnchor != null ) {
            goParent = gabGTips.transAnchor.gameObject;
        }
        if ( unitList == null ) {
            unitList = MCUIManager.CreateChildWithComponent<ListItem_UnitList>( goParent, listItem_ExpScoutUnitPrefab );
            unitList.DidTapIcon += OpenUnitDetail;
        }
        else {
            unitList.gameObject.SetActive( true );
        }
        // A temporary unit built from the gacha entry, used only for display.
        OwnUnitData data = new OwnUnitData( info );
        unitList.Init( data, UnitListDispMode.None, 0 );
        unitList.UpdateDispRank();
        unitList.UpdateDispDetail();
        unitList.UpdateDispSkill();

        Transform trans = unitList.transform.Find( "Rate" );
        if ( trans != null ) {
            trans.gameObject.SetActive( true );
        }

        trans = unitList.transform.Find( "Rate/PGM_TotalRate" );
        if ( trans != null ) {
            UISysFontLabel label = trans.GetComponent<UISysFontLabel>();
            if ( label != null ) {
                // The probability is divided by 10 and kept within 1 to 100, e.g. 1234 shows 100
                // and 5 shows 1.
                label.Text = Mathf.Clamp( info.GetProbability / 10, 1, 100 ).ToString();
            }
        }
        if ( gabGTips != null ) {
            // Moves a reused list under the current tip parent.
            unitList.transform.parent = goParent.transform;
        }
        // The list always sits 180 units above its parent's origin.
        unitList.transform.localPosition = new Vector3( 0, 180, 0 );
    }

    //ユニットスカウト中のみ表示される、ユニットアイコンタップ時の詳細画面を表示
    void OpenUnitDetail ( ListItem_UnitList item ) {
        var side = MCUIManager.CreateChildWithComponent<Screen_UnitDetail>( this.gameObject, screenUnitDetailPrefab );
        // The saved view is restored in the close callback, after the fade-in starts.
        Sequence retSeq = currentSeq;
        this.SetView( Sequence.UnitDetail );
        side.Init( item.UnitData, () => {
            AnimationFade.SharedInstance.In( null );    //フェードインして
            this.SetView( retSeq ); //元の表示に戻して
        } );   //内部でフェードアウトして画面を破棄する
    }

    void MakeExpScout ( RocPioneerGachaInfo info, Action onReturn, Action<int, int> onDecide ) {
        if ( screenExpScout == null ) {
            screenExpScout = MCUIManager.CreateChildWithComponent<Screen_ExpScout>( this.gameObject, screenExpScoutPrefab );
        }
        else {
            screenExpScout.gameObject.SetActive( true );
        }
        screenExpScout.OnReturn = onReturn;
        // Picking an item opens a confirmation dialog. Only Yes passes the item's template id and
        // total rate on to onDecide.
        screenExpScout.OnSelectItem = ( ListItem_ExpScoutBase item ) => {
            MakeDialog( info, item.ItemTemplateId, item.ItemInfo, item.TotalRate, item.AddRate, () => {
                //使うのならデシジョンを呼ぶ
                if ( onDecide != null ) {
                    onDecide( item.ItemTemplateId, item.TotalRate );
                }
            } );
        };
        // The item rows receive the unit's raw probability and work out their own rates from it.
        screenExpScout.Init( info.GetProbability ); //ユニットの成功率を基準に初期化
    }

    void MakeDialog ( RocPioneerGachaInfo info, int itemTemplateId, Tm_item_info_list itemInfo, int totalRate, int addRate, Action onDecide ) {
        // The dialog is parented to the item screen when that screen exists, so switching the item
        // screen off also hides it.
        Dialog_ExpScout dialog = MCUIManager.CreateChildWithComponent<Dialog_ExpScout>( screenExpScout != null ? screenExpScout.gameObject : this.gameObject, dialogExpScoutPrefab );
        dialog.Init( info, itemTemplateId, itemInfo, totalRate, addRate ); //ユニット情報とアイテムのIDからスカウト確認ダイアログを表示
        dialog.OnYes = () => {  //はい
            if ( onDecide != null ) {   //デシジョン
                onDecide();
            }
            Destroy( dialog.gameObject );   //確認ダイアログを閉じる
        };
        dialog.OnNo = () => {   //いいえ
            Destroy( dialog.gameObject );   //確認ダイアログを閉じる
        };
    }

    void MakeResult ( bool isPresent, int totalRate, Action onNext ) {
        if ( screenExpScoutResult == null ) {
            screenExpScoutResult = MCUIManager.CreateChildWithComponent<Screen_ExpScoutResult>( this.gameObject, screenExpScoutResultPrefab );
        }
        else {
            screenExpScoutResult.gameObject.SetActive( true );
        }
        // Hides the Rate group on the unit list and writes the total rate that was sent with the
        // catch into its label.
        screenExpScoutResult.Init( unitList.transform, isPresent );
        screenExpScoutResult.OnNext = onNext;

        Transform trans = unitList.transform.Find( "Rate" );
        if ( trans != null ) {
            trans.gameObject.SetActive( false );
        }
        trans = unitList.transform.Find( "Rate/PGM_TotalRate" );
        if ( trans != null ) {
            UISysFontLabel label = trans.GetComponent<UISysFontLabel>();
            if ( label != null ) {
                label.Text = totalRate.ToString();
            }
        }
    }

    /// <summary>
    /// Each value selects which views SetView shows. UnitDetail only hides the map and the other
    /// screens while the detail screen is open.
    /// </summary>
    enum Sequence {
        None,
        UnitConfirm,
        SelectItem,
        Event,
        Result,
        UnitDetail,
    }

    #endregion
}
