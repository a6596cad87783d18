/*
 * Shows a horizontally looping carousel of ad banners for one category, with page tabs,
 * auto-advance, drag and button control, and tap actions. Start may first refresh the banner list
 * from the server. Init then filters the cached list by category, hiding flag and time window,
 * creates a ListItem_Banner and a tab per entry, and lays them out. Update moves an empty "Base"
 * transform through drags and tweens, and ReSetPosition derives every item's x from that base,
 * wrapping it so the row loops. Taps come back through DidTapBanner, which acts on the banner's
 * ActionId.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;

public class Screen_Banner : MonoBehaviour
{
    public enum Category
    {
        Mypage = 0,     // マイページ
        /// <summary>
        /// UnitShop follows Mypage = 0 and so has the value 1; no member has the value 3.
        /// </summary>
        UnitShop,       // ユニットショップ
        Shop = 2,       // スキル購入
        Option = 4,     // オプション
        InviteTop = 5,  // 招待状（入力前）
        Inviteinput = 6,// 招待状（入力後）
        Forest = 7,     // 新森画面
    }

    public Category category;

    // バナー位置用のタブ
    public GameObject bannerTabAnchor;
    // タブのプレハブ
    public GameObject bannerTabPrefab;

    // 出現SE
    public AudioClip seKettei;

    // バナー表示用プレハブ
    public GameObject ListItem_Banner;
    // 各画面共通の静的なアクセスポイント
    public static Screen_Banner SharedInstance;

    /// <summary>
    /// Static, so all screens share it, and each Init replaces it with a new list.
    /// </summary>
    private static List<ListItem_Banner> itemList;

    public int cellWidth = 278;
    public int offsetX = -139;

    // 最低バナー表示数
    public int minimum = 2;

    private List<UISprite> bannerTabs;
    // スライド移動の基準
    private Transform m_base;

    private Camera m_camera;
    private Vector3 m_moveDelta;

    private float m_time;
    /// <summary>
    /// Seconds between automatic advances; every press or running tween restarts the wait.
    /// </summary>
    private float m_nextTime = 3.0f;

    void Awake()
    {
        if ( SharedInstance != null ) {
            Destroy( SharedInstance );
        }
        SharedInstance = this;


        // The camera for layer 0 is kept so MovePanel can turn screen drag deltas into viewport
        // fractions; with no camera, drags are ignored.
        var camera = UICamera.FindCameraForLayer( 0 );
        if ( camera != null ) {
            m_camera = camera.cachedCamera;
        }

        m_time = Time.time + m_nextTime;

        bannerTabs = new List<UISprite>();
    }

    void OnDestroy()
    {
    }

    void Start()
    {
        // 更新日が前回使っていないかをまずチェック
        if ( PlayerData.IsUpdateBanner() ) {
            // cache server から最新版の広告バナー情報を取って来る
            var req = NetCommand.REQ_API_AD_BANNER_GET_LIST.ToRequest() as ReqApiAdBannerGetList;
            req.Connect( ( res ) => {
                // On a failed request Init never runs, so m_base stays null and Update does
                // nothing.
                if ( res.IsError ) {
                    return;
                }

                Init();

                // 今読んだ事で呼んだことにする
                PlayerData.UpdateBannerTime();
            } );
        } else {
            // cache server を読んでいない場合。つまり "最新" です
            Init();
        }
    }

    // 初期化。重い
    private void Init()
    {
        // Unity's overloaded equality reports a destroyed object as null, so a response that
        // arrives after this screen is gone stops here.
        if ( this == null ) {
            return;
        }

        m_base = MCUIManager.AddChild( this.gameObject, new GameObject() ).transform;
        m_base.name = "Base";

        itemList = new List<ListItem_Banner>();

        var list = NetCache.SharedInstance.Get( ServerClassCode.RocAdBannerList ) as RocAdBannerList;

        foreach ( RocAdBannerInfo data in list.GetDataFromCategory( (int)category ) ) {

            // 常時表示しない日付表示を出したいデータについては強制的に表示しない
            if ( data.IsImpossible != 0 ) {
                continue;
            }

            // A zero StartTime or EndTime means no bound on that side; otherwise the banner shows
            // only while server time is inside the window.
            if ( data.StartTime != 0 ) {
                if ( data.StartTime > MCSystem.GetUnixServerTime() ) {
                    continue;
                }
            }

            if ( data.EndTime != 0 ) {
                if ( data.EndTime < MCSystem.GetUnixServerTime() ) {
                    continue;
                }
            }

            AddBanner( data );
        }

        ReSetPosition();

        // Tabs were placed from x 0 leftward in creation order; reversing makes index 0 the
        // leftmost, last-created tab.
        bannerTabs.Reverse();
    }

    private void AddBanner( RocAdBannerInfo info )
    {
        var item_banner = MCUIManager.CreateChild( this.gameObject, ListItem_Banner ).GetComponent<ListItem_Banner>();
        item_banner.Init( info, DidTapBanner );
        itemList.Add( item_banner );

        // タブ追加
        if ( bannerTabAnchor != null && bannerTabPrefab != null ) {
            var tab = MCUIManager.CreateChildWithComponent<UISprite>( bannerTabAnchor, bannerTabPrefab );
            // Each new tab sits one tab width left of the previous one, e.g. the third at -2 times
            // the width.
            tab.transform.localPosition = new Vector3( -tab.width * bannerTabs.Count, 0 );

            bannerTabs.Add( tab );
        }
    }

    void Update()
    {
        // まだ無理
        if ( m_base == null ) {
            return;
        }

        // 作成されてない
        if ( itemList == null ) {
            return;
        }
        // バナー数が足りない
        if ( itemList.Count <= minimum ) {
            return;
        }

        // The stored drag delta is doubled and consumed here, so each MovePanel call moves the
        // base once, and only the latest delta before this frame counts.
        m_base.localPosition += m_moveDelta * 2;
        m_moveDelta = Vector3.zero;

        ReSetPosition();
        SetTab( (int)m_base.localPosition.x );

        if ( IsPress() ) {
            MoveStop();

            m_time = Time.time + m_nextTime;
            return;
        }

        if ( IsPlaying() ) {
            m_time = Time.time + m_nextTime;
            return;
        }

        // The C# remainder keeps the dividend's sign, so diff is brought into about plus or minus
        // half a cell and the base snaps to the nearest cell. With cellWidth 278, x -400 gives
        // -122 and snaps to -278; x -450 gives -172, which becomes 106 and snaps to -556.
        int diff = (int)m_base.localPosition.x % cellWidth;
        if ( diff < -cellWidth / 2 ) {
            diff += cellWidth;
        } else if ( diff > cellWidth / 2 ) {
            diff -= cellWidth;
        }

        if ( diff != 0 ) {
            TweenPosition.Begin( m_base.gameObject, 0.1f, new Vector3( m_base.localPosition.x - diff, m_base.localPosition.y, m_base.localPosition.z ) );
        }

        // まだ次のアニメーション開始時間ではない
        if ( m_time > Time.time ) {
            return;
        }

        // After m_nextTime seconds with no press and no tween, the base slides one cell left over
        // 0.3 seconds.
        m_time = Time.time + m_nextTime;
        TweenPosition.Begin( m_base.gameObject, 0.3f, new Vector3( m_base.localPosition.x - cellWidth, m_base.localPosition.y, m_base.localPosition.z ) );
    }

    private void ReSetPosition()
    {
        if ( itemList == null ) {
            return;
        }

        var width = itemList.Count * cellWidth;
        var harf = width / 2;

        for ( int i = 0; i < itemList.Count; i++ ) {
            // An item's x is its slot plus the base offset, taken modulo the row width and shifted
            // by offsetX, then wrapped into plus or minus half the width. With 3 items, a width of
            // 834 and the base at -278, the items land at -417, -139 and 139.
            var pos = ( i * cellWidth + m_base.localPosition.x ) % width + offsetX;
            if ( pos < -harf ) {
                pos += width;
            }
            if ( pos > harf ) {
                pos -= width;
            }
            itemList[i].transform.localPosition = new Vector3( pos, 0, 0 );
        }
    }

    private void SetTab( int x )
    {
        if ( bannerTabs.Count < 2 ) {
            return;
        }

        var width = itemList.Count * cellWidth;

        // x is first brought into the range (-width, 0], and the index is then the number of whole
        // cells from zero. With 3 items of 278, x -300 lights tab 1, and x 100 becomes -734 and
        // lights tab 2.
        x = x % width;
        if ( x > 0 ) {
            x -= width;
        }
        if ( x < -width ) {
            x += width;
        }
        x = Mathf.Abs( x / cellWidth );
        x = x % bannerTabs.Count;


        for ( int i = 0; i < bannerTabs.Count; i++ ) {
            if ( x == i ) {
                // The selected tab gets the "B" sprite and every other tab gets "A".
                bannerTabs[i].spriteName = "Mp_BannerTab" + "B";
            } else {
                bannerTabs[i].spriteName = "Mp_BannerTab" + "A";
            }
        }
    }

    // 再生中
    private bool IsPlaying()
    {
        // True only while a TweenPosition exists and is enabled; MoveStop disables it to halt a
        // slide under the finger.
        var tween = m_base.gameObject.GetComponent<TweenPosition>();
        if ( tween == null ) {
        } else if ( tween.enabled ) {
            return true;
        }
        return false;
    }

    private void MoveStop()
    {
        var tween = m_base.gameObject.GetComponent<TweenPosition>();
        if ( tween != null ) {
            tween.enabled = false;
        }
    }

    public void MovePanel( Vector2 delta )
    {
        if ( m_camera == null ) {
            return;
        }

        // Subtracting the origin's viewport point turns the pixel delta into a fraction of the
        // screen; the x part is scaled to 640 units and y is dropped. It replaces the pending
        // delta instead of adding to it.
        Vector3 viewport = m_camera.ScreenToViewportPoint( new Vector3( delta.x, delta.y, 0.0f ) ) - m_camera.ScreenToViewportPoint( new Vector3( 0.0f, 0.0f, 0.0f ) );
        m_moveDelta = new Vector3( 640.0f * viewport.x, 0.0f, 0.0f );
    }

    private bool IsPress()
    {
        // Scanned every frame from Update; any pressed banner pauses auto-advance and snapping.
        foreach ( var banner in gameObject.GetComponentsInChildren<ListItem_Banner>() ) {
            if ( banner.isPress ) {
                return true;
            }
        }
        return false;
    }

    public void DidTapLButton()
    {
        // Ignored while a slide runs, so repeated taps do not stack targets. The left button moves
        // the base one cell right and the right button moves it one cell left.
        if ( m_base == null || IsPlaying() ) {
            return;
        }

        TweenPosition.Begin( m_base.gameObject, 0.1f, new Vector3( m_base.localPosition.x + cellWidth, m_base.localPosition.y, m_base.localPosition.z ) );
    }

    public void DidTapRButton()
    {
        if ( m_base == null || IsPlaying() ) {
            return;
        }

        TweenPosition.Begin( m_base.gameObject, 0.1f, new Vector3( m_base.localPosition.x - cellWidth, m_base.localPosition.y, m_base.localPosition.z ) );
    }

    private void DidTapBanner( ListItem_Banner item )
    {
        // チュートリアル中
        if ( TutorialController.IsPlayingTutorial ) {
            return;
        }

        if ( seKettei != null ) {
            NGUITools.PlaySound( seKettei );
        }

        var banner = item.BannerInfo;

        switch ( banner.ActionId ) {
            case 0:  // 未設定
                break;
            case 1:  // 専用ブラウザを起動
                var url = banner.Url;
                Screen_WebView.Open( url, () => {} );
                break;
            case 2:  // 他のシーンへの遷移
                break;
            case 3:  // ガチャ画面へ
                // Input is blocked while the scene request runs and restored in the callback
                // whether or not it succeeded; the scene changes only on success. Action ids 0, 2,
                // 6 and any other value do nothing beyond the sound.
                UICamera.allowInput = false;
                Scene_UnitShop.SceneRequest( ( bool bSuccess ) => {
                    UICamera.allowInput = true;
                    if ( !bSuccess ) {
                        return;
                    }
                    SceneManager.SharedInstance.GoToScene( "Scene_UnitShop" );
                } );
                break;
            case 4:  // ショップ画面へ
                UICamera.allowInput = false;
                Scene_Shop.SceneRequest( ( bool bSuccess ) => {
                    UICamera.allowInput = true;
                    if ( !bSuccess ) {
                        return;
                    }
                    SceneManager.SharedInstance.GoToScene( "Scene_Shop" );
                } );
                break;
            case 5:  // オプション画面へ
                SceneManager.SharedInstance.GoToScene( "Scene_Option" );
                break;
            case 6:  // 招待状トップへ
                break;
            case 7:  // 招待状入力画面へ
                UICamera.allowInput = false;
                Scene_Invite.SceneRequest( ( bool bSuccess ) => {
                    UICamera.allowInput = true;
                    if ( !bSuccess ) {
                        return;
                    }
                    SceneManager.SharedInstance.GoToScene( "Scene_Invite" );
                } );
                break;
        }
    }
}
