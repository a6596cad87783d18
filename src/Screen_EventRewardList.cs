/*
 * Lists an event's bonus total rewards and lets the player claim all gainable ones at once. The
 * claim button and alert text follow IsBonusGain, which reads the cached event point list.
 * Claiming after the event has closed shows an error and returns to my page; otherwise a bonus
 * gain request is sent. On success a dialog is shown and the display refreshed at once, and when
 * the dialog closes each returned type 1 bonus for this event plays its stamp on the matching list
 * item.
 */
using UnityEngine;
using System;
using MIRORIA;
using Net = MIRORIA.Net;
using MIRORIA.Net;

public class Screen_EventRewardList : MCView
{
    public GameObject ListItemEventRewardList;
    public UIList UIListRoot;

    /// <summary>
    /// Set in Awake to the newest instance; a previous component is destroyed.
    /// </summary>
    public static Screen_EventRewardList SharedInstance;

    private Net.Tm_event_list_list m_info;
    /// <summary>
    /// Copied from m_info in Init and used for the template lookup, the request and filtering the
    /// response.
    /// </summary>
    private int m_eventID;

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
        m_eventID = m_info.event_id;

        // ready component
        InitInternalButton();
        InitInternalSysFontLabel();

        /*
        * リスト
        */
        foreach (Net.Tm_event_bonus_total_list_list data in MIRORIAApp.ItemTemplateManager.Get<Net.Tm_event_bonus_total_list>().GetDataFromEventID(m_eventID))
        {
            // リスト生成
            UIListItem item = UIListRoot.CreateItem(ListItemEventRewardList);
            item.GetComponent<ListItem_EventRewardList>().Init(data);
        }


        UIListRoot.Reposition();

        // event
        Buttons["GetButton"].target = gameObject;
        Buttons["GetButton"].functionName = "DidTapGetButton";

        Buttons["BackButton"].target = gameObject;
        Buttons["BackButton"].functionName = "DidTapCloseButton";

        UpdateDisp();

        AnimationFade.SharedInstance.In();
    }

    private void UpdateDisp()
    {
        bool flag = IsBonusGain();

        // The button is disabled and greyed when there is nothing to claim.
        Buttons["GetButton"].GetComponent<UIButton>().isEnabled = flag;
        Buttons["GetButton"].GetComponent<UIButton>().UpdateColor(flag, true);


        SysFontLabels["PGM_Arert"].Text = (flag) ? Localization.Localize("EVENT_BONUS_GAIN_ENABLE") : Localization.Localize("EVENT_BONUS_GAIN_DISABLE");
    }


    // 受け取りボタン
    private void DidTapGetButton()
    {
        // イベント期間
        if (m_info.State == Net.EventState.CLOSE)
        {
            // A closed event cannot be claimed; dismissing the dialog returns to my page.
            DialogFactory.CreateOk(string.Empty, Localization.Localize("EVENT_ERROR_PERIOD_END"),Localization.Localize("DIALOG_BUTTON_002"), delegate()
            {
                SceneManager.SharedInstance.GoToScene("Scene_MyPage");
            }, true);
            return;
        }

        Net.ReqApiEventBonusGain req = Net.NetCommand.REQ_API_EVENT_BONUS_GAIN.ToRequest() as Net.ReqApiEventBonusGain;
        // Type 1 with all_flag 1 claims every gainable bonus of this event in one request; the
        // response is filtered on the same type.
        req.type = 1;
        req.all_flag = 1;
        req.event_id = m_eventID;

        // Request
        req.Connect(delegate(Net.NetResponse res)
        {
            if (res.IsError == true)
            {
                return;
            }

            DialogFactory.CreateOk(string.Empty, Localization.Localize("EVENT_BONUS_GAIN_SUCCESS"),Localization.Localize("DIALOG_BUTTON_002"), delegate()
            {
                // Runs when the success dialog is dismissed, so stamps play after the player
                // closes it.
                foreach (var item in res.Result)
                {
                    if (item.Key != Net.ServerClassCode.RocEventBonusGain)
                    {
                        continue;
                    }
                    Net.RocEventBonusGain data = item.Value as Net.RocEventBonusGain;
                    foreach (var event_data in data.EventBonusList)
                    {
                        if (event_data.Type != 1)
                        {
                            continue;
                        }
                        if (event_data.EventId != m_eventID)
                        {
                            continue;
                        }
                        // Finds the row by event_bonus_index; entries with no matching row are
                        // skipped.
                        ListItem_EventRewardList listItem = GetListItemEventRewardList(event_data.EventBonusIndex);
                        if (listItem != null)
                        {
                            listItem.StampPlay();
                        }
                    }
                }
            }, true);
            // Runs as soon as the response arrives, before the dialog is dismissed, and re-reads
            // the cached point list.
            UpdateDisp();



        });
    }

    // 閉じる
    private void DidTapCloseButton()
    {
        // Returns to the event top screen through the scene's shared instance instead of changing
        // scenes.
        Scene_Event.SharedInstance.UpdateScreenTop();
    }
    // リストアイテム取得
    private ListItem_EventRewardList GetListItemEventRewardList(int index)
    {
        // Linear search; the first item whose bonus index matches is returned, or null if none
        // matches.
        foreach (UIListItem item in UIListRoot.Items)
        {
            ListItem_EventRewardList sim = item.GetComponent<ListItem_EventRewardList>();
            if (sim.Info.event_bonus_index != index)
            {
                continue;
            }
            return sim;
        }
        return null;
    }

    // ボーナス獲得状態
    private bool IsBonusGain()
    {
        // Claiming is possible only if the point list is cached and reports at least one gainable
        // bonus for this event; a count of 0 gives false.
        Net.RocEventPointList cache = Net.NetCache.SharedInstance.Get(Net.ServerClassCode.RocEventPointList) as Net.RocEventPointList;
        if (cache == null)
        {
            return false;
        }

        int count = cache.GetTotalBonusGainCount(m_eventID);
        if (count <= 0)
        {
            return false;
        }

        return true;
    }

}
