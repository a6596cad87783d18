/*
 * Sends API requests one at a time. EnqueueConnect appends each request with an increasing order
 * number, and Update sends only the head while no request is in flight. The callback built by
 * ConnectFinished removes that entry, parses the reply into a NetResponse, and then either
 * releases the busy flag, stops everything, or shows an error dialog. bRequesting is the gate for
 * sending, and StopRequest clears it together with the queue and connections under the tag.
 * SharedInstance is set in Awake and cleared in OnDestroy, so IsRequest is false when no instance
 * exists.
 */
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;


public class RequestManager : MonoBehaviour 
{
    public static RequestManager SharedInstance { get; private set; }

    public static bool IsRequest {
        get{return SharedInstance != null && SharedInstance.reqQueue.Count > 0;}
    }
    public int RequestCount {get { return reqQueue.Count ;} }

    public int CurrentPlayerId { get; set; }

    static readonly string NET_TAG = "RequestManager";

    /// <summary>
    /// Order number given to each queued request, starting at 0 and then 1, 2 and so on.
    /// RemoveQueue matches entries by this number, and Init sets it back to 0.
    /// </summary>
    private int addOrder = 0;
    /// <summary>
    /// True from the moment the head request is sent until its outcome releases it or StopRequest
    /// runs. While it is true, UpdateRequest sends nothing.
    /// </summary>
    private bool bRequesting = false;

    private List<ReqInfo> reqQueue = new List<ReqInfo>();

    void Awake(){
        addOrder = 0;
        bRequesting = false;
        SharedInstance = this;
    }

    void OnDestroy(){
        SharedInstance = null;
    }

    void Update () {

        UpdateRequest();
    }

    public void Init(){
        StopRequest();
        addOrder = 0;
        CurrentPlayerId = 0;
    }

    public void EnqueueConnect(ReqApiBase req){
        // When the close flag is set, the request is not queued. The dialog button stops all
        // requests and loads the boot scene.
        if(MIRORIAApp.LocalData.CloseTimeData.IsApplicationClose){
            DialogFactory.CreateSystemError
            (
                string.Empty,
                MIRORIAApp.LocalData.CloseTimeData.ApplicationCloseText,
                Localization.Localize("DIALOG_BUTTON_002"),
                () =>
                {
                    StopRequest();
                    Application.LoadLevel("Scene_Boot");
                },
                true
            );
            return;
        }

        // The loading indicator is shown at enqueue time, and RemoveQueue hides it again when this
        // entry leaves the queue.
        if (req.IsDisplayLoading)
        {
            View_NowLoading.SharedInstance.IsDisp = true;
        }
        reqQueue.Add(new ReqInfo(req, addOrder++, req.IsDisplayLoading));
    }

    public void StopRequest(){
        reqQueue.Clear();
        MCNetManager.SharedInstance.StopForTag(NET_TAG);
        bRequesting = false;

        // The loading view is reset here because RemoveQueue can no longer find the cleared
        // entries to hide the indicator itself.
        View_NowLoading.SharedInstance.Init();
    }

    public bool IsExistRequest(NetCommand cmd){
        foreach(ReqInfo info in reqQueue){
            // This also matches the request currently in flight, because the head stays in the
            // queue until its callback runs.
            if(info.req.Command == cmd)
                return true;
        }
        return false;
    }

    private void UpdateRequest(){
        if(bRequesting) return;

        if(reqQueue.Count <= 0)
            return;

        // The User-Agent is rebuilt before every send in the form "miroria/<version> <os> unity".
        MCNetManager.SharedInstance.HttpHeaders["User-Agent"] = "miroria/" + MIRORIAApp.VersionManager.CurrentVersion
                                                              + " " + SystemInfo.operatingSystem + " unity";

        bRequesting = true;

        // The head is only read here, not removed. The completion callback removes it.
        ReqInfo info = reqQueue[0];
        ReqApiBase apb = info.req;
        apb.debug = 0;
        apb.player_id = CurrentPlayerId;
        apb.SetVersions();

        string server = string.Empty;
        // The version-check request goes to the version URL. All other requests go to the pioneer
        // or the normal API server, depending on IsPioneerApi.
        if(apb is ReqApiSystemGetVersion){
            server = MIRORIAApp.VersionManager.VersionUrl;
        }
        else {
            server = apb.IsPioneerApi ? MIRORIAApp.VersionManager.GetPioneerApiServer()
                                      : MIRORIAApp.VersionManager.GetApiServer();
        }
        if(string.IsNullOrEmpty(server)){
            return;
        }
        // The body is the request's post data with hash, UTF-8 encoded. Completion goes to the
        // closure built for this entry.
        MCNetManager.SharedInstance.StartConnect(
              NET_TAG
            , DownloadDataType.NetCommand.GetNetPriority()
            , server + apb.RemotePath
            , Encoding.UTF8.GetBytes(apb.ToPostDataWithHash())
            , DownloadDataType.NetCommand.ToString()
            , ConnectFinished(info)
            );
    }

	/// <summary>
	/// Builds a callback that captures info, so the callback can find and remove exactly this
	/// request's entry.
	/// </summary>
	private Action<MCNetConnection> ConnectFinished(ReqInfo info)
	{
		return con => {

			// The entry is removed first, whatever the outcome turns out to be.
			RemoveQueue(info);

			NetResponse response = null;
			// On a transport error or an empty body, everything is stopped. The NetResponse is
			// built only when the dialog is closed, and then DidLoad runs before the reboot scene
			// loads.
			if(con.IsError || con.ResponseData == null || con.ResponseData.Length <= 0){
				StopRequest();

				string title     = Localization.Localize("DIALOG_TITLE_000");
				string btn_close = Localization.Localize("DIALOG_BUTTON_002");
                DialogFactory.CreateSystemError(title, title, btn_close,() => {
                        if(con.IsError 
                            ){

                            response = new NetResponse(con.ErrorString);
                        }
                        else {
                            response = new NetResponse("response length = 0");
                        }
                        info.req.DidLoad(con, response);
                        SceneManager.SharedInstance.GoToScene("Scene_Reboot", null, false);
                }, true);
				return;
			}
			// Constructing this response also updates NetCache with the reply.
			response = new NetResponse(info.req.Command, con.ResponseData);
            if (response.IsErrorResultCode)
            {
				ServerDefine def = response.ResultCode.ToType();

				string body      = info.req.GetErrorString(response.ResultCode);
				string title     = Localization.Localize("DIALOG_TITLE_000");
				string btn_close = Localization.Localize("DIALOG_BUTTON_002");

				// DLG_CONTINUE and NO_DLG_CONTINUE clear bRequesting so the next queued request
				// can be sent. The other listed cases call StopRequest, which drops all remaining
				// requests.
				switch(def){
					// An invalid player id is shown as an app-version error. Closing the dialog
					// opens the store URL and quits, but only when a URL is available.
					case ServerDefine.PLAYER_INVALID_ID :
						StopRequest();
						title = Localization.Localize("SYSTEM_ERROR_APP_VERSION_TITLE");
						body = Localization.Localize("ERR_VER_API");
						DialogFactory.CreateSystemError(title, body, btn_close, () => {
								info.req.DidLoad(con, response);
							    string store_url = MIRORIAApp.VersionManager.GetStore();
							    if(!string.IsNullOrEmpty(store_url)){
									Application.OpenURL(store_url);
									Application.Quit();
								}
						}, true);
						break;
					case ServerDefine.DLG_API_UPDATE    :
					case ServerDefine.DLG_BOOT          : 
					case ServerDefine.DLG_TITLE         :
						StopRequest();
						DialogFactory.CreateSystemError(title, body, btn_close, () => {
								info.req.DidLoad(con, response);
								SceneManager.SharedInstance.GoToScene("Scene_Reboot", null, false);
						},true);
						break;
					case ServerDefine.DLG_CONTINUE :
						bRequesting = false;
						// The queue resumes at once, so later requests may be sent while this
						// dialog is still open. DidLoad waits until the dialog closes.
						DialogFactory.CreateSystemError(title, body, btn_close, () => {
							info.req.DidLoad(con, response);
						}, true);
						break;
					case ServerDefine.DLG_MAINTENANCE :
						StopRequest();
						// When the result contains maintenance info, its title and message replace
						// the default dialog text.
						if(response.Result.ContainsKey(ServerClassCode.RocMaintenanceInfo)){
							RocMaintenanceInfo md = response.Result[ServerClassCode.RocMaintenanceInfo] as RocMaintenanceInfo;
							title = md.Title;
							body  = md.Message;
						}
						DialogFactory.CreateSystemError(title, body, btn_close, () => {
								info.req.DidLoad(con, response);
								SceneManager.SharedInstance.GoToScene("Scene_Reboot", null, false);
						},true);
						break;
					case ServerDefine.NO_DLG_CONTINUE :
						bRequesting = false;
						// No dialog is shown here, so DidLoad runs immediately.
						info.req.DidLoad(con, response);
						break;
				}

			}
			else{
				// On success, DidLoad runs before the gate is released, so the next request is
				// sent on a later Update.
				info.req.DidLoad(con, response);
				bRequesting = false;
			}
		};
	}
	/// <summary>
	/// Linear search by addOrder. If no entry matches, for example after StopRequest cleared the
	/// queue, nothing is removed and the loading flag is left alone.
	/// </summary>
	private void RemoveQueue(ReqInfo info){
		int index = -1;
		for(int i=0 ; i<reqQueue.Count ; i++){
			if(reqQueue[i].addOrder == info.addOrder){
				index = i;
				break;
			}
		}
		if(index >= 0){
			if(info.isDisplayLoading)
				View_NowLoading.SharedInstance.IsDisp = false;
			reqQueue.RemoveAt(index);
		}
	}

    /// <summary>
    /// Holds a request together with its order number and the loading flag captured at enqueue
    /// time.
    /// </summary>
    private class ReqInfo
    {
        public ReqInfo(ReqApiBase _req, int order, bool bDisplayLoading){
            req = _req;
            addOrder = order;
            isDisplayLoading = bDisplayLoading;
        }
        public ReqApiBase req {get;private set;}
        public int addOrder {get;private set;}
		public bool isDisplayLoading {get;private set;}
	}
}
