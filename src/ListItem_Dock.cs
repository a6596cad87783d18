/*
 * A dock icon component. Each instance is set in the inspector to one DockIconType. A tap on it
 * either changes scene, opens a web page, opens or closes a sub-dock on the parent Screen_Dock, or
 * opens a portal. Start finds the parent Screen_Dock and, for the shop-related and Forest icons,
 * creates a hidden exclamation badge, which Update then shows or hides every frame through the
 * static IsBadge using cached server lists and local badge data. Drags on an icon are passed to
 * the parent panel, and DidTapIcon is the tap entry point that runs DidTapIconEx, after a
 * confirmation dialog when a team edit is pending.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// アイコン押下時の遷移リストコンポーネント
/// </summary>
public class ListItem_Dock : MCView
{
    /// <summary>
    /// Static, so subscribers hear taps from every dock icon. It is raised only when a tap leads to
    /// a scene change, after the current-scene check and before disabled scenes are removed.
    /// </summary>
    public static event System.Action OnTapDock;

    /// <summary>よく使う遷移先</summary>
    public enum DockIconType
    {
        //よく使う導線
        Mypage = 0,
        Search = 1,
        Gacha = 2,
        UnitList = 3,
        TeamEdit = 4,
        Shop = 5,
        Friend = 6,
        Option = 7,

        //デバッグ用
        Debug = 8,
        ItemList = 9,
        MaterialList = 10,
        Quest = 11,
        UnitShop = 12,
        Tank = 13,
        PresentBox = 14,
        LevelUpUnit = 15,
        DismissUnit = 16,
        News = 17,
        Help = 18,

        //アイコン配列 サブメニュー
        SubUnit = 19,
        SubItem = 20,
        SubOther = 21,
        Invite = 22,
        SkillMix = 23,
        EquipmentCreate = 24,
        SubShop = 25,
        MainLithograph = 26,
        SubLithograph = 27,
        SubPioneer = 28,
        EquipmentList = 29,
        Mobage = 30,
        Forest = 31,
    }

    /// <summary>
    /// Passed to Screen_Dock.SubOpen by the sub-menu icons to choose which sub-dock opens; None is
    /// not used in this class.
    /// </summary>
    public enum SubDockType
    {
        None,
        Unit,
        Item,
        Other,
        Shop,
        Pioneer,
    }

    public DockIconType IconType { get { return dockIconType; } }
    /// <summary>
    /// Set per prefab in the inspector. Unity stores the enum by its integer value, so renumbering
    /// DockIconType would silently change which icon existing prefabs act as.
    /// </summary>
    [SerializeField]
    private DockIconType dockIconType;

    /// <summary>
    /// Mirrors the last NGUI press state. isDrag is cleared on each new press and set by any drag,
    /// so after release it tells whether the touch was a drag rather than a tap.
    /// </summary>
    public bool isPress { get; private set; }
    public bool isDrag { get; private set; }

    /// <summary>
    /// Created only in Start and only for Shop, UnitShop, SubShop and Forest; it stays null for
    /// every other type.
    /// </summary>
    private BadgeBase badge = null;
    /// <summary>
    /// Parent dock found in Start; OnDrag calls into it, so a drag on an icon with no Screen_Dock
    /// ancestor would fail.
    /// </summary>
    private Screen_Dock m_base;

    #region Base Function

    public static void Dispose()
    {
    }

    // Use this for initialization
    void Awake()
    {
        //この画像を消すと、パネル奥側に見えない壁（BoxCollider）を形成している Dockパネルの外側のTapに触れず中に入れるのでレイキャスト（タッチ）が地味に通っていく というか実害がある
        //color.aを0にしていると項目が表示されないので、一つDepth下に画像`InternalCollider`作って、見えない画像での当たり判定を作ってこの問題を回避し、ついでに、Dock背面の当たり判定を防ぐ壁の役割を持たせる
        InitInternalSprite();
    }

    // Use this for initialization
    void Start()
    {
        InitInternalLabel();

        m_base = NGUITools.FindInParents<Screen_Dock>(gameObject);
        badge = null;

        // These four types must match the four in UpdateDisp, which uses badge without a null
        // check for exactly these types.
        switch (dockIconType)
        {
            case DockIconType.Shop:
            case DockIconType.UnitShop:
            case DockIconType.SubShop:
            case DockIconType.Forest:
                // Requires a child object named BadgeAnchor under this icon. The badge starts
                // hidden, and UpdateDisp decides its visibility from the next frame on.
                badge = BadgeManager.CreateBadge(transform.Find("BadgeAnchor").gameObject, BadgeType.Exclamation);
                badge.AddWidgetDepth(10);
                badge.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// NGUI press callback. A press clears isDrag so a new touch starts as a tap; a release leaves
    /// isDrag as it was.
    /// </summary>
    void OnPress( bool isFlag )
    {
        isPress = isFlag;

        if (isFlag)
        {
            isDrag = false;
        }
        else
        {
            if (isDrag == true)
            {
                return;
            }
        }
    }

    /// <summary>
    /// NGUI drag callback. The delta goes to the parent dock, so dragging on an icon scrolls the
    /// dock panel.
    /// </summary>
    void OnDrag( Vector2 delta )
    {
        isDrag = true;
        m_base.MovePanel(delta);
    }

    public void SetButtonActive( bool bFlag )
    {
        // Does nothing when the icon has no UIImageButton.
        UIImageButton imageButton = gameObject.GetComponent<UIImageButton>();
        if ( imageButton != null )
        {
            imageButton.isEnabled = bFlag;
        }
    }

    public void SetSelect( bool bSelect )
    {
    }

    void Update()
    {
        // Badge visibility is recomputed every frame, so it follows changes in the cached server
        // lists and seen-item data without an explicit refresh.
        UpdateDisp();
    }

    public void UpdateDisp()
    {
        switch (dockIconType)
        {
            case DockIconType.Shop:
            case DockIconType.UnitShop:
            case DockIconType.SubShop:
            case DockIconType.Forest:
                // IsBadge runs for each badged icon every frame; for SubShop this means both the
                // UnitShop and Shop checks run each time.
                badge.gameObject.SetActive(IsBadge(dockIconType));
                break;
            default:
                break;
        }

    }

    #endregion

    /// <summary>
    /// バッジ表示 共通化
    /// </summary>
    /// <param name="type"></param>
    /// <returns>true:表示</returns>
    public static bool IsBadge(DockIconType type)
    {
        // Master switch: until the player has unlocked dock badges, every type reports false,
        // including SubShop's combined check.
        if (!PlayerData.IsUnlockDockBadge)
        {
            return false;
        }

        switch (type)
        {
            // The sub-shop menu icon shows a badge when either child would. For example, with one
            // unseen valid gacha and all shop tickets seen, UnitShop returns true, so this returns
            // true.
            case DockIconType.SubShop:

                //ルーム家具追加があったので、レアガチャを含む
                if (MIRORIAApp.LocalData.ForestData.MypageBadgeState == ForestSaveData.BadgeState.On)
                {
                    return false;
                }

                return IsBadge(DockIconType.UnitShop) || IsBadge(DockIconType.Shop);

            case DockIconType.UnitShop:

                //ルーム家具追加があったので、レアガチャを除く ICON_CHAR_BADGE_000
                if (MIRORIAApp.LocalData.ForestData.MypageBadgeState == ForestSaveData.BadgeState.On)
                {
                    return false;
                }

                {
                    // Reads only the cached gacha list. If nothing has been fetched yet, the badge
                    // stays off until a later frame finds data.
                    var list = NetCache.SharedInstance.Get(ServerClassCode.RocGachaUnitList)
                        as RocGachaUnitList;

                    if (list == null)
                    {
                        return false;
                    }

                    BadgeData gachaBadge = MIRORIAApp.LocalData.GachaBadgeData;

                    // Returns true as soon as one valid gacha has a ShopItemId not yet marked in
                    // GachaBadgeData; if all are marked, it falls through to false.
                    foreach (var gacha in list.GetValidGachaList())
                    {
                        if (!gachaBadge.IsAlready(gacha.ShopItemId))
                        {
                            return true;
                        }
                    }
                }

                break;

            case DockIconType.Shop:

                //ルーム家具追加があったので、ゴールドショップ、ダイヤショップを除く
                if (MIRORIAApp.LocalData.ForestData.MypageBadgeState == ForestSaveData.BadgeState.On)
                {
                    return false;
                }

                // GetFull gives the cached responses for the payment-shop list request, keyed by
                // class code; only the RocPaymentShopList entry is examined.
                var netCacheFull = NetCache.SharedInstance.GetFull(NetCommand.REQ_API_PAYMENT_SHOP_GET_LIST);
                if (netCacheFull == null)
                {
                    return false;
                }

                foreach (var kv in netCacheFull)
                {
                    //ルーム家具追加があったので、ゴールドショップ、ダイヤショップを除く
                    if (kv.Key != ServerClassCode.RocPaymentShopList)
                    {
                        continue;
                    }

                    var paymentShopList = kv.Value as RocPaymentShopList;

                    BadgeData badgeData = MIRORIAApp.LocalData.ShopBadgeData;

                    // Returns true on the first ticket whose ShopItemId is not in ShopBadgeData;
                    // otherwise it returns false right after that list, without looking at later
                    // entries.
                    foreach (var ticket in paymentShopList.PaymentShopList)
                    {
                        if (!badgeData.IsAlready(ticket.ShopItemId))
                        {
                            return true;
                        }
                    }
                    return false;
                }
                break;

            case DockIconType.Forest:
                // The Forest badge depends only on ForestData.IsAllAppear, not on the
                // MypageBadgeState check used by the shop cases.
                return ForestData.IsAllAppear();

            default:
                break;
        }
        return false;
    }

    #region 遷移制御

    public void DidTapIcon()
    {

        // Sub-menu icons only open a sub-dock and stay in the scene, so they skip the pending-team
        // check below.
        if ( dockIconType == DockIconType.SubUnit ||
            dockIconType == DockIconType.SubItem ||
            dockIconType == DockIconType.SubOther ||
            dockIconType == DockIconType.SubShop ||
            dockIconType == DockIconType.SubPioneer )
        {
            DidTapIconEx();
            return;
        }

        //編成変更お知らせポップアップ
        if( UnitList.IsChangeTeam())
        {
            // Cancel closes the dialog with no navigation and leaves the team edit in place.
            // Confirm discards the edit with ResetTeam and then navigates.
            DialogFactory.Create2Button(string.Empty, Localization.Localize("TEAM_EDIT_DIALOG_CANCEL_BODY"), Localization.Localize("DIALOG_BUTTON_000"),
            () => {
                UnitList.ResetTeam();
                DidTapIconEx();
            }, Localization.Localize("DIALOG_BUTTON_001"),() => {});
        }
        else
        {
            DidTapIconEx();
        }
    }

    public void DidTapIconEx()
    {
        // Types with no case here (Debug, MaterialList, Quest, MainLithograph, SubLithograph) and
        // the empty Search and Gacha cases do nothing on tap.
        switch (dockIconType)
        {
            case DockIconType.Mypage:
                // Unlike most cases, tapping MyPage or Forest while already in that scene does
                // nothing and does not close the sub-dock.
                if (!SceneManager.SharedInstance.IsCurrentScene("Scene_MyPage"))
                {
                    if (OnTapDock != null) OnTapDock();

                    SceneManager.SharedInstance.RemoveAllDisabledScene();
                    // Input is turned off before the scene change, and this path does not turn it
                    // back on itself.
                    UICamera.allowInput = false;

                    SceneManager.SharedInstance.GoToScene("Scene_MyPage", null);
                }
                break;

            case DockIconType.Forest:
                if (!SceneManager.SharedInstance.IsCurrentScene("Scene_Forest"))
                {
                    if (OnTapDock != null) OnTapDock();

                    SceneManager.SharedInstance.RemoveAllDisabledScene();
                    UICamera.allowInput = false;

                    SceneManager.SharedInstance.GoToScene("Scene_Forest", null);
                }
                break;

            case DockIconType.Search:
                break;

            case DockIconType.Gacha:
                break;

            case DockIconType.UnitList:
                GoToSceneEX("Scene_UnitList");
                break;

            case DockIconType.TeamEdit:
                GoToSceneEX("Scene_TeamEdit");
                break;

            case DockIconType.Shop:
                if (!SceneManager.SharedInstance.IsCurrentScene("Scene_Shop"))
                {
                    if (OnTapDock != null) OnTapDock();

                    SceneManager.SharedInstance.RemoveAllDisabledScene();
                    UICamera.allowInput = false;

                    // Scenes with a SceneRequest fetch their data first. The callback restores
                    // input either way and changes scene only on success, so a failed request
                    // leaves the player in the current scene with input working again.
                    Scene_Shop.SceneRequest((bool bSuccess) =>
                    {
                        UICamera.allowInput = true;
                        if (!bSuccess)
                        {
                            return;
                        }

                        SceneManager.SharedInstance.GoToScene("Scene_Shop", null);
                    });
                }
                else
                {
                    // Already in the shop: the tap only closes the open sub-dock.
                    Screen_Dock.SharedInstance.SubClose();
                }
                break;

            case DockIconType.Friend:
                if (!SceneManager.SharedInstance.IsCurrentScene("Scene_Friend"))
                {
                    if (OnTapDock != null) OnTapDock();

                    SceneManager.SharedInstance.RemoveAllDisabledScene();
                    UICamera.allowInput = false;

                    Scene_Friend.SceneRequest((bool bSuccess) =>
                    {
                        UICamera.allowInput = true;
                        if (!bSuccess)
                        {
                            return;
                        }

                        SceneManager.SharedInstance.GoToScene("Scene_Friend", null);
                    });
                }
                else
                {
                    Screen_Dock.SharedInstance.SubClose();
                }
                break;

            case DockIconType.Option:
                GoToSceneEX("Scene_Option");
                break;

            case DockIconType.ItemList:
                GoToSceneEX("Scene_ItemList");
                break;

            case DockIconType.UnitShop:
                if (!SceneManager.SharedInstance.IsCurrentScene("Scene_UnitShop"))
                {
                    if (OnTapDock != null) OnTapDock();

                    SceneManager.SharedInstance.RemoveAllDisabledScene();
                    UICamera.allowInput = false;

                    Scene_UnitShop.SceneRequest((bool bSuccess) =>
                    {
                        UICamera.allowInput = true;
                        if (!bSuccess)
                        {
                            return;
                        }

                        SceneManager.SharedInstance.GoToScene("Scene_UnitShop", null);
                    });
                }
                else
                {
                    Screen_Dock.SharedInstance.SubClose();
                }
                break;

            case DockIconType.Tank:
                GoToSceneEX("Scene_Tank");
                break;

            case DockIconType.PresentBox:
                if (!SceneManager.SharedInstance.IsCurrentScene("Scene_PresentBox"))
                {
                    if (OnTapDock != null) OnTapDock();

                    SceneManager.SharedInstance.RemoveAllDisabledScene();
                    UICamera.allowInput = false;

                    Scene_PresentBox.SceneRequest((bool bSuccess) =>
                    {
                        UICamera.allowInput = true;
                        if (!bSuccess)
                        {
                            return;
                        }

                        SceneManager.SharedInstance.GoToScene("Scene_PresentBox", null);
                    });
                }
                else
                {
                    Screen_Dock.SharedInstance.SubClose();
                }
                break;

            case DockIconType.LevelUpUnit:
                GoToSceneEX("Scene_LevelUpUnit");
                break;

            case DockIconType.DismissUnit:
                GoToSceneEX("Scene_DismissUnit");
                break;

            case DockIconType.News:
                // News and Help open a web view at a path on the CDN server from the version
                // manager, then close the sub-dock. No scene change happens, so OnTapDock is not
                // raised.
                Screen_WebView.Open(MIRORIAApp.VersionManager.GetCdnServer() + "/site/webview/index.php", null);
                Screen_Dock.SharedInstance.SubClose();
                break;

            case DockIconType.Help:
                Screen_WebView.Open(MIRORIAApp.VersionManager.GetCdnServer() + "/site/webview/help_top.php", null);
                Screen_Dock.SharedInstance.SubClose();
                break;

            case DockIconType.SubUnit:
                // The Sub icons open the matching sub-dock on the shared Screen_Dock instance
                // without raising OnTapDock.
                Screen_Dock.SharedInstance.SubOpen(SubDockType.Unit);
                break;

            case DockIconType.SubItem:
                Screen_Dock.SharedInstance.SubOpen(SubDockType.Item);
                break;

            case DockIconType.SubOther:
                Screen_Dock.SharedInstance.SubOpen(SubDockType.Other);
                break;

            case DockIconType.Invite:
                if (!SceneManager.SharedInstance.IsCurrentScene("Scene_Invite"))
                {
                    if (OnTapDock != null) OnTapDock();

                    SceneManager.SharedInstance.RemoveAllDisabledScene();
                    UICamera.allowInput = false;

                    Scene_Invite.SceneRequest((bool bSuccess) =>
                    {
                        UICamera.allowInput = true;
                        if (!bSuccess)
                        {
                            return;
                        }

                        SceneManager.SharedInstance.GoToScene("Scene_Invite", null);
                    });
                }
                else
                {
                    Screen_Dock.SharedInstance.SubClose();
                }
                break;

            case DockIconType.SkillMix:
                if (!SceneManager.SharedInstance.IsCurrentScene("Scene_SkillMix"))
                {
                    if (OnTapDock != null) OnTapDock();

                    SceneManager.SharedInstance.RemoveAllDisabledScene();
                    UICamera.allowInput = false;

                    Scene_SkillMix.SceneRequest((bool bSuccess) =>
                    {
                        UICamera.allowInput = true;
                        if (!bSuccess)
                        {
                            return;
                        }

                        SceneManager.SharedInstance.GoToScene("Scene_SkillMix", null);
                    });
                }
                else
                {
                    Screen_Dock.SharedInstance.SubClose();
                }
                break;

            case DockIconType.EquipmentCreate:
                if (!SceneManager.SharedInstance.IsCurrentScene("Scene_EquipmentCreate"))
                {
                    if (OnTapDock != null) OnTapDock();

                    SceneManager.SharedInstance.RemoveAllDisabledScene();
                    UICamera.allowInput = false;

                    Scene_EquipmentCreate.SceneRequest((bool bSuccess) =>
                    {
                        UICamera.allowInput = true;
                        if (!bSuccess)
                        {
                            return;
                        }

                        SceneManager.SharedInstance.GoToScene("Scene_EquipmentCreate", null);
                    });
                }
                else
                {
                    Screen_Dock.SharedInstance.SubClose();
                }
                break;

            case DockIconType.EquipmentList:
                if (!SceneManager.SharedInstance.IsCurrentScene("Scene_EquipmentList"))
                {
                    if (OnTapDock != null) OnTapDock();

                    SceneManager.SharedInstance.RemoveAllDisabledScene();
                    UICamera.allowInput = false;

                    Scene_EquipmentList.SceneRequest((bool bSuccess) =>
                    {
                        UICamera.allowInput = true;
                        if (!bSuccess)
                        {
                            return;
                        }

                        SceneManager.SharedInstance.GoToScene("Scene_EquipmentList", null);
                    });
                }
                else
                {
                    Screen_Dock.SharedInstance.SubClose();
                }
                break;

            case DockIconType.SubShop:
                Screen_Dock.SharedInstance.SubOpen(SubDockType.Shop);
                break;

            case DockIconType.SubPioneer:
                Screen_Dock.SharedInstance.SubOpen(SubDockType.Pioneer);
                break;

            case DockIconType.Mobage:
                // Opens the portal through the wrapper, with no scene change and no sub-dock
                // change.
                BridaFenWrapper.getInstance().openPortal();
                break;
        }
    }

    /// <summary>
    /// 遷移
    /// </summary>
    /// <param name="name"></param>
    private void GoToSceneEX( string name )
    {
        // Shared path for scenes that need no data request. It uses the same current-scene check,
        // event, cleanup and input lock as the inline cases, but goes to the scene at once; if
        // already there, it only closes the sub-dock.
        if (!SceneManager.SharedInstance.IsCurrentScene(name))
        {
            if (OnTapDock != null) OnTapDock();

            SceneManager.SharedInstance.RemoveAllDisabledScene();
            UICamera.allowInput = false;

            SceneManager.SharedInstance.GoToScene(name, null);
        }
        else
        {
            Screen_Dock.SharedInstance.SubClose();
        }
    }


    #endregion

}
