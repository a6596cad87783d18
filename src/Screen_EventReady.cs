/*
 * Shows an event's pre-entry screen: it downloads the event banner from the CDN, fills a list with
 * an entry item and, when allowed, a present-code item, and wires the data and back buttons.
 * Registering sends an event entry request and, on success, fetches the event list again before
 * confirming and redrawing each list item. The newest instance is kept in SharedInstance.
 */
using UnityEngine;
using MIRORIA;
using Net = MIRORIA.Net;
using MIRORIA.Net;

public class Screen_EventReady : MCView
{
    public GameObject ListItemEventReady;
    public GameObject ListItemEventPresentCode;
    public GameObject DialogPresentCode;
    public UIList UIListRoot;
    public UITexture textureAnchor;

    /// <summary>
    /// Set in Awake to the newest instance.
    /// </summary>
    public static Screen_EventReady SharedInstance;

    private Net.Tm_event_list_list m_info;
    private ListItem_EventReady m_objEventReady;
    private ListItem_EventPresentCode m_objEventPresentCode;

    //=========================================================================
    // MonoBehaviour methods
    //=========================================================================

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    // Awake instance
    void Awake()
    {
        if (SharedInstance != null)
        {
            // Destroy on a component removes only that component, not the previous screen's
            // GameObject.
            GameObject.Destroy(SharedInstance);
        }
        SharedInstance = this;
    }

    //=========================================================================
    // methods
    //=========================================================================

    // Initialize
    public void Init(Net.Tm_event_list_list info)
    {
        // set info
        m_info = info;

        // ready component
        InitInternalButton();
        InitInternalSysFontLabel();

        // make banner
        string url = MIRORIAApp.VersionManager.GetCdnServer() + "/data/common/event_banner/" + m_info.GetBannerFileName;
        // The banner texture stays hidden until the download callback assigns and enables it.
        DownloadTexture downloadTexture = gameObject.AddComponent<DownloadTexture>();
        downloadTexture.Download(url, (tex) =>
        {
            textureAnchor.mainTexture = tex;
            textureAnchor.enabled = true;
            return;
        });

        /*
        * リスト
        */
        // イベント終了告知
        UIListItem objEndNotice = UIListRoot.CreateItem(ListItemEventReady);
        ListItem_EventReady scrEventReady = objEndNotice.gameObject.AddComponent<ListItem_EventReady>();
        // The entry item calls back into DidTapRegisterButton.
        scrEventReady.Init(m_info, DidTapRegisterButton);

        // The present-code item is added only when the player has not hidden present codes and the
        // event sets present_code_flag.
        if (!MIRORIA.PlayerData.IsHidePresentCode() && m_info.present_code_flag != 0)
        {
            // プレゼントコード入力
            UIListItem objInputPresent = UIListRoot.CreateItem(ListItemEventPresentCode);
            ListItem_EventPresentCode scrEventPresentCode = objInputPresent.gameObject.AddComponent<ListItem_EventPresentCode>();
            scrEventPresentCode.Init(DidTapInputButton);
        }


        // Reposition runs after all items exist so the layout covers each of them.
        UIListRoot.Reposition();

        // event
        Buttons["DataButton"].target = gameObject;
        Buttons["DataButton"].functionName = "DidTapDataButton";

        Buttons["BackButton"].target = gameObject;
        Buttons["BackButton"].functionName = "DidTapCloseButton";

        // UpdateDisp runs after the list is built so every item receives it.
        UpdateDisp();

        AnimationFade.SharedInstance.In();
    }

    private void UpdateDisp()
    {
        foreach (UIListItem item in UIListRoot.Items)
        {
            // SendMessage with default options requires a receiver, so each list item GameObject
            // needs an UpdateDisp method or Unity logs an error.
            item.gameObject.SendMessage("UpdateDisp");
        }
    }


    // イベントデータボタン
    private void DidTapDataButton()
    {
        // The event ID is written as eight lowercase hex digits in the detail page URL.
        Screen_WebView.Open(string.Format(MIRORIAApp.VersionManager.GetCdnServer() + "/site/webview/event_{0}_detail.php", m_info.event_id.ToString("x8")));
    }

    // 参戦ボタン
    private void DidTapRegisterButton()
    {
        // イベント期間
        if (m_info.State != Net.EventState.READY)
        {
            // Entry is refused unless the event state is READY.
            DialogFactory.CreateOk(string.Empty, Localization.Localize("EVENT_ERROR_PERIOD_ENTRY"),Localization.Localize("DIALOG_BUTTON_002"), ()=>{}, true);
            return;
        }

        // Input is blocked while the entry request runs.
        Net.ReqApiEventEntry req = Net.NetCommand.REQ_API_EVENT_ENTRY.ToRequest() as Net.ReqApiEventEntry;
        req.event_id = m_info.event_id;

        // Request
        UICamera.allowInput = false;
        req.Connect(delegate(Net.NetResponse res)
        {
            // Re-enabled before the error check so a failed request does not leave input blocked.
            UICamera.allowInput = true;

            if (res.IsError == true)
            {
                return;
            }

            // After entry the event list is fetched again; the success dialog and redraw follow
            // only if that fetch succeeds.
            Dialog_EventList.OpenRequest(delegate(bool bSuccess)
            {
                if(!bSuccess){
                    return;
                }
                DialogFactory.CreateOk(string.Empty, Localization.Localize("EVENT_ENTRY_SUCCESS"), Localization.Localize("DIALOG_BUTTON_002"), ()=>{}, true);
                UpdateDisp();
            });
        });
    }

    // コード入力ボタン
    private void DidTapInputButton()
    {
        // The present-code dialog is created as a child of this screen.
        GameObject obj = MCUIManager.CreateChild(this.gameObject, DialogPresentCode);
        Dialog_PresentCode dialog = obj.GetComponent<Dialog_PresentCode>();
        dialog.Init();
    }

    // 閉じる
    private void DidTapCloseButton()
    {
        // Leaves this screen for the my-page scene.
        SceneManager.SharedInstance.GoToScene("Scene_MyPage");
    }


}
