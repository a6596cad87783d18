/*
 * Lists every event from the event template list that is not closed as a banner row, with a badge
 * for pending bonus gains, and lets a tap open that event's scene. OpenRequest sends the event
 * list request and reports only success or failure. Init then wires the close button and builds
 * the list. Closing runs OnFinish when it is set and destroys the dialog.
 */
using System;
using UnityEngine;
using MIRORIA.Net;

public class Dialog_EventList : MCView
{
	public GameObject ListItem_EventBanner = null;
	public UIList UIListRoot = null;
	
	private Action OnFinish;
	
	public static void OpenRequest(Action<bool> didEnd)
	{
		MIRORIA.Net.ReqApiEventGetList req = MIRORIA.Net.NetCommand.REQ_API_EVENT_GET_LIST.ToRequest() as MIRORIA.Net.ReqApiEventGetList;
		// didEnd gets false on any error response and true otherwise; nothing from the response is
		// read here.
		req.Connect(delegate( MIRORIA.Net.NetResponse res ){
			if (res.IsError) {
				didEnd(false);
				return;
			}
			
			didEnd(true);
		});
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public  void Init()
	{
		//イベントリストを見るリクエストを送ってからこの処理を呼ぶ必要がある
		InitInternalButton();

		UpdateList();
		
		Buttons["CloseButton"].target = gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";
	}
	
	public void UpdateList()
	{
		MIRORIA.Net.Tm_event_list_list[] list = MIRORIAApp.ItemTemplateManager.Get<MIRORIA.Net.Tm_event_list>().items;
		foreach (MIRORIA.Net.Tm_event_list_list data in list) {
			if( data.State == MIRORIA.Net.EventState.CLOSE ){
				continue;
			}
			ListItem_EventBanner item = UIListRoot.CreateItem(ListItem_EventBanner).gameObject.GetComponent<ListItem_EventBanner>();
			item.Init( data,
			          delegate( ListItem_EventBanner item2 ) {
				// State is read again at tap time, and a closed event shows the period-ended
				// message and closes this dialog instead of entering the event scene.
				if( item2.Info.State == MIRORIA.Net.EventState.CLOSE ){
					MIRORIA.DialogFactory.CreateOk (string.Empty, Localization.Localize ("EVENT_ERROR_PERIOD_END"), Localization.Localize ("DIALOG_BUTTON_002"), () => {
						DidTapCloseButton();
					}, true);
					return;
				}
				Scene_Event.Init(item2.Info);
				SceneManager.SharedInstance.GoToScene("Scene_Event", null, false);
			});

			MIRORIA.Net.RocEventPointList point = MIRORIA.Net.NetCache.SharedInstance.Get(MIRORIA.Net.ServerClassCode.RocEventPointList) as MIRORIA.Net.RocEventPointList;
			item.SetBadgeNumber(point.GetAllBonusGainCount(data.event_id));
		}
		
		UIListRoot.Reposition(true, true);
	}
	
	private void DidTapCloseButton()
	{
		if( OnFinish != null ){
			OnFinish();
		}
		Destroy( this.gameObject );
	}
}
