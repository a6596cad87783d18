/*
 * Runs the title screen: it shows a one-time splash, then on the start tap resets the client data
 * lists and runs a fixed chain of coroutine steps before starting the tutorial or moving to
 * Scene_Forest. The steps are platform login, version check, asset prepare and download, player
 * login and creation, close-time check, game data requests and name fetch. Each step ends by
 * yielding a bool, and the caller reads it from co.Current once StartCoroutine has run it out; the
 * first false stops the chain and restores the start button. bLoading blocks a second start while
 * a chain runs. The cache-clear button reruns only the version and asset steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;

public class Scene_Title : IScene
{
	public GameObject titlePrefab;
	public GameObject screenSplashPrefab;
	public GameObject titleLoadingPrefab;

	private TitleViewController titleVC;
	private TitleLoadingViewController loadingVC;
	private bool bLoading;
	private bool bLoadingDisplayed;
	private Screen_Splash screenSplash;
	/// <summary>
	/// Static, so it outlives each Scene_Title instance: once a splash has finished, later
	/// activations no longer create one.
	/// </summary>
	private static bool bDisplayedLogo;

	/*
	 * public variable
	 */
	public static NetCommand[] GameDataCmds = {
			NetCommand.REQ_API_PLAYER_GET_SYNC
		,   NetCommand.REQ_API_UNIT_GET_LIST
		,   NetCommand.REQ_API_TEAM_GET_LIST
		,   NetCommand.REQ_API_ITEM_GET_LIST
		,   NetCommand.REQ_API_WEAPON_GET_LIST
		,   NetCommand.REQ_API_PIONEER_GET_LIST
		,   NetCommand.REQ_API_PIONEER_MAP_GET_LIST
		,   NetCommand.REQ_API_TICKET_GET_LIST
		,   NetCommand.REQ_API_PLAYER_SYSTEM_GET_INFO
		,   NetCommand.REQ_API_GACHA_UNIT_GET_LIST
		,   NetCommand.REQ_API_WEAPON_RECIPE_GET_LIST
		,   NetCommand.REQ_API_QUEST_GET_LIST
		,   NetCommand.REQ_API_EVENT_GET_LIST
		,   NetCommand.REQ_API_FOREST_GET_LIST
	};

	/// <summary>
	/// Turns off server-time fetching and notifications while the title is up; _Start turns server
	/// time back on only after every step has returned true. didFinished is called before the views
	/// are built, and the dock is hidden with its buttons reset to active.
	/// </summary>
	public override void OnActiveScene (Hashtable option, System.Action didFinished)
	{
		MIRORIAApp.IsEnableGetServerTime = false;
		if(NotificationManager.SharedInstance!=null)
		{
			NotificationManager.SharedInstance.IsEnableNotification = false;
		}
		// Finished Scene_Title create.
		if(didFinished!=null)
		{
			didFinished();
		}
		CreateViewIfNeed();
		if(Screen_Dock.SharedInstance!=null)
		{
			Screen_Dock.SharedInstance.gameObject.SetActive(false);
			Screen_Dock.SharedInstance.SetButtonActive(true, -1);
		}
		StartCoroutine(_OnActiveScene());

		// Analytics step 1 of the title flow; MobageLogin, DownloadAssets and LoginPlayer report
		// steps 2, 3 and 4.
		BridaFenWrapper.getInstance().AnalyticsReportTTRL(1);
	}

	/// <summary>
	/// Polls the splash each frame, destroys it once IsFinished is true and reveals the title view
	/// that CreateViewIfNeed hid. With no splash it goes straight to enabling input and starting
	/// the looped title BGM.
	/// </summary>
	private IEnumerator _OnActiveScene()
	{
		if(screenSplash!=null)
		{
			while( screenSplash.IsFinished == false )
			{
				yield return null;
			}

			Destroy(screenSplash.gameObject);
			screenSplash = null;
			bDisplayedLogo = true;
			titleVC.gameObject.SetActive(true);
		}
		UICamera.allowInput = true;
		BGMPlayer.Play(BGMPlayer.Name.Title, true);
		yield break;
	}

	void Start()
	{
		SceneManager.SharedInstance.RemoveAllDisabledScene();
	}

	/// <summary>
	/// Builds the title and loading views only on the first call, but reassigns the three button
	/// callbacks on every activation. The loading view starts hidden. The splash is created only
	/// while bDisplayedLogo is false and a prefab is assigned; in that case the title view stays
	/// hidden until _OnActiveScene reveals it.
	/// </summary>
	private void CreateViewIfNeed()
	{
		if(titleVC==null)
		{
			titleVC = MCUIManager.CreateChildWithComponent<TitleViewController>(gameObject, titlePrefab);
		}
		titleVC.OnStart = OnClickStart;
		titleVC.OnCacheClear = OnClickCacheClear;
		titleVC.OnInquiry = OnClickInquiry;

		if(loadingVC==null)
		{
			loadingVC = MCUIManager.CreateChildWithComponent<TitleLoadingViewController>(gameObject, titleLoadingPrefab);
		}
		loadingVC.gameObject.SetActive(false);


		if(bDisplayedLogo == false && screenSplashPrefab != null)
		{
			titleVC.gameObject.SetActive(false);
			screenSplash = MCUIManager.CreateChildWithComponent<Screen_Splash> (gameObject, screenSplashPrefab);
		}

		// フェードアウトしていたらフェードイン
		if(AnimationFade.SharedInstance.CurrentState == AnimationFade.State.Out)
		{
			AnimationFade.SharedInstance.In();
		}
	}
		
	/// <summary>
	/// The close check runs before the bLoading guard, so the close dialog appears even while a
	/// chain is running. Otherwise a tap while bLoading is true is ignored; the start button stays
	/// hidden and input blocked until _Start succeeds or fails.
	/// </summary>
	private void OnClickStart()
	{
		if(MIRORIAApp.LocalData.CloseTimeData.IsApplicationClose)
		{
			MIRORIA.DialogFactory.CreateOk(string.Empty
				, MIRORIAApp.LocalData.CloseTimeData.ApplicationCloseText
				, Localization.Localize("DIALOG_BUTTON_002")
				, null
				, true
			);
			return;
		}
		if(bLoading)
		{
			return;
		}
		titleVC.goStartButton.SetActive(false);
		bLoading = true;
		UICamera.allowInput = false;
		StartCoroutine(_Start());
	}

	/// <summary>
	/// Removes the local version record, then the asset bundle cache directory under the caches
	/// path, named by the MD5 hash of the string assetbundle. The recursive delete removes
	/// everything beneath it, and a missing directory is skipped. The redownload follows.
	/// </summary>
	private void OnClickCacheClear()
	{
		UICamera.allowInput = false;
		// キャッシュ削除.
		MIRORIAApp.VersionManager.RemoveLocal();
		string dirPath = ElbeRix.Unity.MCSystem.CachesDirectoryPath + "/" + ElbeRix.Unity.MD5.ComputeHash("assetbundle");
		if(System.IO.Directory.Exists(dirPath))
		{
			System.IO.Directory.Delete(dirPath, true);
		}
		// 更新再び.
		bLoading = true;
		UICamera.allowInput = false;
		StartCoroutine(RedownloadAsset());
	}

	// アセットを再ダウンロードする
	private IEnumerator RedownloadAsset()
	{
		// net cacheのクリア.
		NetCache.SharedInstance.Init();

		//AssetManagerのクリア.
		MIRORIAApp.MapAssetManager.ClearCache();
		MIRORIAApp.PioneerLogAssetManager.ClearCache();
		MIRORIAApp.IconAssetManager.ClearCache();
		MIRORIAApp.UnitAssetManager.ClearCache();
		
		//AssetVersionの初期化.
		MIRORIAApp.VersionManager.InitRemoteVersion();

		// Only the version file and asset steps run here, with no login. The first false result
		// restores input and bLoading and leaves the cache-clear button visible for another try;
		// on success the button is hidden.
		IEnumerator[] coroutines = {
			  DownloadVersionFile()
			, DownloadAssets()
		};

		foreach(IEnumerator co in coroutines)
		{
			yield return StartCoroutine(co);
			// co.Current holds the last value the step yielded; every step passed here ends with a
			// bool, so the cast holds.
			if((bool)(co.Current) == false)
			{
				UICamera.allowInput = true;
				bLoading = false;
				yield break;
			}
		}

		UICamera.allowInput = true;
		bLoading = false;
		titleVC.goCacheClearButton.SetActive(false);
	}

	private void OnClickInquiry()
	{
		StartCoroutine(_Inquiry());
	}

	/// <summary>
	/// Logs in first when the wrapper reports no successful login, then opens the contact screen. A
	/// failed login, which has already shown its own dialog, only restores input.
	/// </summary>
	private IEnumerator _Inquiry()
	{
		UICamera.allowInput = false;
		if(!BridaFenWrapper.getInstance().isLoginSuccess())
		{
			IEnumerator co = MobageLogin();
			yield return StartCoroutine(co);
			if((bool)co.Current == false)
			{
				UICamera.allowInput = true;
				yield break;
			}
		}
		BridaFenWrapper.getInstance().openContact();
		UICamera.allowInput = true;
	}

	/// <summary>
	/// Every data list, NetCache and the asset manager caches are reset before the chain, so a
	/// retry after a failure starts again from empty state.
	/// </summary>
	private IEnumerator _Start()
	{
		// ---------- ---------- ---------- ---------- ----------
		// データ初期化
		// ---------- ---------- ---------- ---------- ----------
		ItemList.Init();
		EquipmentList.Init();
		MapList.Init();
		PictureBookList.Init();
		PlayerData.Init();
		TeamList.Init();
		UnitList.Init();
		RecipeList.Init();
		MapQuestList.Init();
		ForestData.Init();
		EventList.Init();
		NetCache.SharedInstance.Init();

		//AssetManagerの初期化.
		MIRORIAApp.MapAssetManager.ClearCache();
		MIRORIAApp.PioneerLogAssetManager.ClearCache();
		MIRORIAApp.IconAssetManager.ClearCache();
		MIRORIAApp.UnitAssetManager.ClearCache();

		//AssetVersionの初期化.
		MIRORIAApp.VersionManager.InitRemoteVersion();

		// Cleared here and set by Download whenever some manager has files to fetch; the tutorial
		// branch below reads it.
		bLoadingDisplayed = false;

		// Order matters. CreatePlayer reads RocLoginPlayer from NetCache and fails when it is
		// absent, so it follows LoginPlayer. GetName reads PlayerData.TutorialCount and
		// NetCache.ResultBase, so it runs last.
		IEnumerator[] coroutines = {
			  MobageLogin()
			, DownloadVersionFile()
			, DownloadAssets()
			, LoginPlayer()
			, CreatePlayer()
			, UpdateCloseTime()
			, ReqGameDatas()
			, GetName()
		};

		foreach(IEnumerator co in coroutines)
		{
			yield return StartCoroutine(co);
			if((bool)(co.Current) == false)	// Current : IEnumerator自身の戻り値.
			{
				// The start button, input and bLoading are restored so the player can tap start
				// again; the failing step has already shown any dialog of its own.
				titleVC.goStartButton.SetActive(true);
				UICamera.allowInput = true;
				bLoading = false;
				yield break;
			}
		}

		// Reached only when all eight steps returned true.
		MapQuestList.SetSaveCurrentNumAll();

		MIRORIAApp.IsEnableGetServerTime = true;

		StatusBarController.Show();

		// チュートリアルor森.
		if(PlayerData.IsTutorial() == true || ForestData.IsTutorial() ==true)
		{
			// Adds a pause only when the download screen was shown, TutorialCount is 0 and team 0
			// exists with a state other than 2. The start button reappears and the tutorial waits
			// for a press anywhere. Example: downloads shown, TutorialCount 0 and team 0 in state
			// 1 waits; team 0 in state 2 starts at once.
			if(bLoadingDisplayed==true && PlayerData.TutorialCount == 0 && TeamList.Get(0)!=null && TeamList.Get(0).Info.State != 2)
			{
				titleVC.goStartButton.SetActive(true);
				while(Input.GetMouseButtonDown(0) == false)	// GetMouseButtonDown : 押した瞬間.
				{
					yield return null;
				}
			}
			TutorialController.StartTutorial();
		}
		else
		{
			GoToScene("Scene_Forest");
		}
	}

	/// <summary>
	/// Skips the platform login when BridaFenWrapper.isDebugDisabled is set. Otherwise it starts
	/// the login and polls isLoginFinish each frame; a failed login shows an error dialog and
	/// yields false. On success it reports analytics step 2 and requests push notifications with
	/// empty callbacks, without waiting for them.
	/// </summary>
	private IEnumerator MobageLogin()
	{
		// デバッグ実行時は通信処理を行わない
		if(BridaFenWrapper.isDebugDisabled)
		{
			yield return true;
			yield break;
		}

		// Loginを行います.
		BridaFenWrapper.getInstance().Login();

		while(!BridaFenWrapper.getInstance().isLoginFinish())
		{
			yield return null;
		}

		// login失敗の処理.
		if(!BridaFenWrapper.getInstance().isLoginSuccess())
		{
			UICamera.allowInput = true;
			MIRORIA.DialogFactory.CreateOk(string.Empty
				, Localization.Localize("SYSTEM_ERROR_LOGIN")
				, Localization.Localize("DIALOG_BUTTON_002")
				, null
				, true
			);
			yield return false;
			yield break;
		}

		BridaFenWrapper.getInstance().AnalyticsReportTTRL(2);

		// プッシュ通知機能有効化要求.
		// イベント機能を持たせていない.
		MobageSocialRemoteNotification.setRemoteNotificationsEnabled(true, 
			delegate() {
		}, delegate(MobageError error) 
		{
		});

		yield return true;
	}

	/// <summary>
	/// Loads the local version, starts the remote version download and polls IsConnecting;
	/// VersionManager.IsError after the wait decides the result.
	/// </summary>
	private IEnumerator DownloadVersionFile()
	{
		VersionManager mng = MIRORIAApp.VersionManager;

		// local version check.
		mng.LoadLocalVersion();

		// remote version check.
		mng.DownloadVersionFile(null);

		while(mng.IsConnecting)
		{
			yield return null;
		}

		if(mng.IsError)
		{
			yield return false;
			yield break;
		}

		yield return true;
	}

	/// <summary>
	/// bWait is cleared before the error check, so the wait loop also ends on a failed request. A
	/// fresh RocCloseTimeInfo is stored and written to the local file; on error the stored
	/// close-time data is kept. The close check then runs on the stored data either way, so a
	/// failed request fails this step only when that data already says closed.
	/// </summary>
	private IEnumerator UpdateCloseTime()
	{
		bool bWait = true;
		ReqApiSystemGetCloseTime req = NetCommandExtension.ToRequest(NetCommand.REQ_API_SYSTEM_GET_CLOSE_TIME) as ReqApiSystemGetCloseTime;
		req.Connect((NetResponse res) =>
		{
			bWait = false;
			if(res.IsError)
			{
				return;
			}
			RocCloseTimeInfo roc = res.Result[ServerClassCode.RocCloseTimeInfo] as RocCloseTimeInfo;
			if(roc != null)
			{
				MIRORIAApp.LocalData.CloseTimeData.Update(roc);
				MIRORIAApp.LocalData.WriteToFile();
			}
		});

		while(bWait)
		{
			yield return null;
		}


		if(MIRORIAApp.LocalData.CloseTimeData.IsApplicationClose)
		{
			// false
			UICamera.allowInput = true;
			MIRORIA.DialogFactory.CreateOk(string.Empty
				, Localization.Localize("SYSTEM_ERROR_APPLICATION_CLOSE")
				, Localization.Localize("DIALOG_BUTTON_002")
				, null
				, true
			);
			yield return false;
			yield break;
		}
		// true
		yield return true;
	}

	/// <summary>
	/// IsForceUpdate is set true exactly when LoadAll(true) returns false. The remote version is
	/// saved only after both prepare and download succeed, so any failure leaves the earlier saved
	/// version in place. Localization and item templates are loaded again after the downloads.
	/// </summary>
	private IEnumerator DownloadAssets()
	{
		BridaFenWrapper.getInstance().AnalyticsReportTTRL(3);

		// アイテムテンプレートの読み込み.
		MIRORIAApp.ItemTemplateManager.IsForceUpdate = (MIRORIAApp.ItemTemplateManager.LoadAll(true) == false);

		// PrepareDownloadを呼んで、各AssetManager.
		IEnumerator co = PrepareDownloads();
		yield return StartCoroutine(co);
		if((bool)co.Current == false)
		{
			yield return false;
			yield break;
		}

		// サーバから取得.
		co = DownloadFiles();
		yield return StartCoroutine(co);
		if((bool)co.Current == false)
		{
			yield return false;
			yield break;
		}

		MIRORIAApp.VersionManager.SaveRemoteVersion();

		// ローカライズ処理.
		MIRORIAApp.LocalizeManager.Load();
		// リソースから読む分はこっち.
		Localization.Reload(Localization.instance.currentLanguage);

		// ItemTemplateをローカルから読み込み.
		MIRORIAApp.ItemTemplateManager.LoadAll(false);
		MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_chapter>().Init();
		yield return true;
	}

	/// <summary>
	/// Prepares the five version-tracked managers in order and stops at the first false.
	/// ItemTemplateManager is prepared last with version 0 and its callback result ignored, so this
	/// step can fail only inside Prepare.
	/// </summary>
	private IEnumerator PrepareDownloads()
	{
		AbstractAssetManager[] list = {
			  MIRORIAApp.MapAssetManager
			, MIRORIAApp.PioneerLogAssetManager
			, MIRORIAApp.IconAssetManager
			, MIRORIAApp.UnitAssetManager
			, MIRORIAApp.LocalizeManager
		};

		// マップ、ガチャ画像、アンロック画像、ローカラズファイルをDLする準備
		foreach(AbstractAssetManager i in list)
		{
			IEnumerator co = Prepare(i);
			yield return StartCoroutine(co);
			if((bool)co.Current == false)
			{
				yield return false;
				yield break;
			}
		}

		// itemTemplateをDLする準備.
		bool bFinished = false;
		MIRORIAApp.ItemTemplateManager.PrepareDownload(MIRORIAApp.VersionManager.GetCdnServer(), 0, 
			(result) => {
				bFinished = true;
			}
		);

		while(bFinished == false)
		{
			yield return null;
		}
		yield return true;
	}

	/// <summary>
	/// Init runs for every manager, but PrepareDownload runs only when IsVersionUp is true for its
	/// Kind; otherwise the coroutine returns true with nothing prepared. On a non-Success Result
	/// the dialog shows the result code in parentheses, and the coroutine waits for the dialog's
	/// button callback before yielding false.
	/// </summary>
	private IEnumerator Prepare(AbstractAssetManager manager)
	{
		string cdnServer = MIRORIAApp.VersionManager.GetCdnServer();
		manager.Init();
		if(MIRORIAApp.VersionManager.IsVersionUp(manager.Kind))
		{
			bool bFinished = false;
			manager.PrepareDownload(cdnServer,
				MIRORIAApp.VersionManager.GetRemoteVersion(manager.Kind), 
				(result) => { bFinished = true; }
			);
			while(bFinished == false)
			{
				yield return null;
			}
			
			if(manager.Result != AbstractAssetManager.ResultCode.Success)
			{
				bFinished = false;
				MIRORIA.DialogFactory.CreateOk(
					  Localization.Localize("DIALOG_TITLE_000")
					, Localization.Localize("DIALOG_TITLE_000")+"("+manager.Result+")"
					, Localization.Localize("DIALOG_BUTTON_002")
					, ()=> {
						bFinished = true;
					}
					, true
				);
				while(bFinished == false)
				{
					yield return null;
				}
				yield return false;
				yield break;
			}
		}
		yield return true;
	}
	

	/// <summary>
	/// Six managers, ItemTemplateManager included, go to the loading view. Only those with a
	/// positive DownloadFileCount are downloaded and counted in CurrentDownloaderCount; for
	/// example, if only Map and Icon have files, the count goes 1 then 2. Input stays enabled for
	/// the downloads, including any error dialog in Download, and is disabled again on both exits.
	/// </summary>
	private IEnumerator DownloadFiles()
	{
		List<AbstractAssetManager> list = new List<AbstractAssetManager>();
		list.Add(MIRORIAApp.MapAssetManager);
		list.Add(MIRORIAApp.PioneerLogAssetManager);
		list.Add(MIRORIAApp.IconAssetManager);
		list.Add(MIRORIAApp.UnitAssetManager);
		list.Add(MIRORIAApp.LocalizeManager);
		list.Add(MIRORIAApp.ItemTemplateManager);

		UICamera.allowInput = true;
		loadingVC.StartProgress(list);

		foreach(AbstractAssetManager i in list)
		{
			if(i.DownloadFileCount <= 0)
			{
				continue;
			}
			loadingVC.CurrentDownloaderCount++;
			IEnumerator co = Download(i);
			yield return StartCoroutine(co);
			if((bool)co.Current == false)
			{
				loadingVC.StopProgress();
				UICamera.allowInput = false;
				yield return false;
				yield break;
			}
		}
		loadingVC.StopProgress();
		UICamera.allowInput = false;
		yield return true;
	}

	/// <summary>
	/// Repeats the zero-count check, so a manager with no files yields true without touching the
	/// loading view. Otherwise it sets bLoadingDisplayed, points the loading view at this manager
	/// and waits for the DownloadAssets callback. The result comes from manager.Result, not from
	/// the callback argument.
	/// </summary>
	private IEnumerator Download(AbstractAssetManager manager)
	{
		if(manager.DownloadFileCount <= 0)
		{
			yield return true;
			yield break;
		}
		bLoadingDisplayed = true;
		loadingVC.SetCurrentDownloader(manager);

		bool bFinished = false;
		manager.DownloadAssets(
			(result) => { bFinished = true; }
		);
		while(bFinished == false)
		{
			yield return null;
		}
		// エラーだったら.
		if(manager.Result != AbstractAssetManager.ResultCode.Success)
		{
			bFinished = false;
			MIRORIA.DialogFactory.CreateOk(
				  Localization.Localize("DIALOG_TITLE_000")
				, Localization.Localize("DIALOG_TITLE_000")+"("+manager.Result+")"
				, Localization.Localize("DIALOG_BUTTON_002")
				, ()=> {
					bFinished = true;
				}
				, true
			);

			while(bFinished == false)
			{
				yield return null;
			}
			yield return false;
			yield break;
		}
		yield return true;
	}

	/// <summary>
	/// Picks the dummy or the platform login by BridaFenWrapper.isDebugDisabled, then yields the
	/// inner coroutine's last value again so _Start can read it from this coroutine's Current.
	/// </summary>
	private IEnumerator LoginPlayer()
	{
		BridaFenWrapper.getInstance().AnalyticsReportTTRL(4);

		IEnumerator co;
		if(BridaFenWrapper.isDebugDisabled)
		{
			co = LoginPlayerDummy();
		}
		else
		{
			co = BridaFenLoginPlayer();
		}
		
		yield return StartCoroutine(co);
		yield return co.Current;
	}
	
	/// <summary>
	/// Sends the UUID stored under ClientDefine.UuidKey in the key chain, along with the system
	/// language and device model; the result is the negation of the response's IsError.
	/// </summary>
	private IEnumerator LoginPlayerDummy()
	{
		string device = SystemInfo.deviceModel;
		ReqApiDummyLoginPlayer req = NetCommandExtension.ToRequest(NetCommand.REQ_API_DUMMY_LOGIN_PLAYER) as ReqApiDummyLoginPlayer;
		req.dummy_id = ElbeRix.Unity.KeyChainBinding.GetItem(ClientDefine.UuidKey);
		
		req.language = NCLanguageHelper.GetApplicationSystemLanguage().ToString();
		req.device = device;

		req.Connect();


		while(req.IsConnecting)
		{
			yield return null ;
		}
		NetResponse resp = req.Response;
		yield return !(resp.IsError);
	}

	/// <summary>
	/// Runs in three stages: a temporary login with the open ID, then authorization with the
	/// temporary credential that request left in NetCache, then the real login with the open ID and
	/// verifier. A request error yields false without a dialog; only an authorization failure shows
	/// one.
	/// </summary>
	private IEnumerator BridaFenLoginPlayer()
	{
		string device = SystemInfo.deviceModel;

		// ステップ1
		{
			ReqApiBridafenTmpLoginPlayer req = NetCommandExtension.ToRequest(NetCommand.REQ_API_BRIDAFEN_TMP_LOGIN_PLAYER) as ReqApiBridafenTmpLoginPlayer;
			req.open_id = BridaFenWrapper.OpenID;
			req.Connect();

			while(req.IsConnecting)
			{
				yield return null ;
			}
			if(req.Response.IsError)
			{
				yield return false;
				yield break;
			}
		}

		// ステップ2
		RocTemporaryCredential roc = NetCache.SharedInstance.Get(ServerClassCode.RocTemporaryCredential) as RocTemporaryCredential;
		// MobageAuth's own bool is not read; success is checked directly on the wrapper below.
		yield return StartCoroutine(MobageAuth(roc.TemporaryCredential));

		// 認証失敗ならエラー
		if(!BridaFenWrapper.getInstance().isAuthorizeSuccess())
		{
			UICamera.allowInput = true;
			MIRORIA.DialogFactory.CreateOk(
				string.Empty
				, Localization.Localize("SYSTEM_ERROR_AUTHORIZE")
				, Localization.Localize("DIALOG_BUTTON_002")
				, null
				, true
			);
			yield return false;
			yield break;
		}
		// ステップ3
		{
			ReqApiBridafenLoginPlayer req = NetCommandExtension.ToRequest(NetCommand.REQ_API_BRIDAFEN_LOGIN_PLAYER) as ReqApiBridafenLoginPlayer;
			req.open_id = BridaFenWrapper.OpenID;
			req.verifier_code = BridaFenWrapper.Verifier;

			req.language = NCLanguageHelper.GetApplicationSystemLanguage().ToString();
			req.device = device;

			req.Connect();

			while(req.IsConnecting)
			{
				yield return null ;
			}
			if(req.Response.IsError)
			{
				yield return false;
				yield break;
			}
		}
		yield return true;
	}

	private IEnumerator MobageAuth(string token)
	{
		BridaFenWrapper.getInstance().authorize(token);
		
		while (!BridaFenWrapper.getInstance().isAuthorizeFinish())
		{
			yield return null;
		}
		
		if(!BridaFenWrapper.getInstance().isAuthorizeSuccess())
		{
			// false
			yield return false;
			yield break;
		}
		// true
		yield return true;
	}
	
	/// <summary>
	/// Fails when no RocLoginPlayer is cached. An IsCreatePlayer of 0 sends a player-create
	/// request; any other value goes straight to true.
	/// </summary>
	private IEnumerator CreatePlayer()
	{
		RocLoginPlayer ro = NetCache.SharedInstance.Get(ServerClassCode.RocLoginPlayer) as RocLoginPlayer;
		if(ro == null)
		{
			yield return false;
			yield break;
		}
		// 非作成.
		if(ro.IsCreatePlayer==0)
		{
			// 初プレイ.
			ReqApiPlayerCreate req = NetCommandExtension.ToRequest(NetCommand.REQ_API_PLAYER_CREATE) as ReqApiPlayerCreate;
			req.Connect();

			while(req.IsConnecting)
			{
				yield return null ;
			}
			
			if(req.Response.IsError)
			{
				yield return false;
				yield break;
			}
		}
		yield return true;
	}

	/// <summary>
	/// Skipped when TutorialCount is 15 or below and in debug mode. Otherwise it requests the name
	/// for the player ID held in NetCache.ResultBase. Every error yields false;
	/// BRIDAFEN_ERROR_NG_WORD_ADD also blocks input and moves to Scene_PlayerCreate with this
	/// player's ID and Scene_Title as the next scene.
	/// </summary>
	private IEnumerator GetName()
	{
		if(PlayerData.TutorialCount <= 15)	// 旧チュートリアルの時.
		{
			yield return true;
			yield break;
		}

		// デバッグ時は通信処理を行わない.
		if(BridaFenWrapper.isDebugDisabled)
		{
			yield return true;
			yield break;
		}

		ReqApiBridafenPlayerNameGet req = NetCommandExtension.ToRequest(NetCommand.REQ_API_BRIDAFEN_PLAYER_NAME_GET) as ReqApiBridafenPlayerNameGet;
		req.player_id_list = NetCache.SharedInstance.ResultBase.PlayerId.ToString();

		req.Connect();
		while(req.IsConnecting)
		{
			yield return null ;
		}

		if(req.Response.IsError)
		{
			switch((ServerResultCode)req.Response.ResultCode)		// NGワードだろうとエラー判定する.
			{
				case ServerResultCode.BRIDAFEN_ERROR_NG_WORD_ADD:		// NGワード登録エラー.
					UICamera.allowInput = false;

					Hashtable option = new Hashtable();
					option[IScene.OptionKey_PlayerId] = PlayerData.PlayerID;
					option[IScene.OptionKey_NextScene] = "Scene_Title";

					SceneManager.SharedInstance.GoToScene("Scene_PlayerCreate", option, false);
					break;
			}
			yield return false;
			yield break;
		}
		PlayerData.UpdateFrom(NetCache.SharedInstance.Get(ServerClassCode.RocPlayerNameList) as RocPlayerNameList);
		yield return true;
	}

	/// <summary>
	/// Sends each GameDataCmds request one at a time in array order, waiting for every response;
	/// the first error stops the rest. Team and map follow-up requests come next, then the story
	/// bundle, whose result is not checked, so that load never fails this step.
	/// </summary>
	private IEnumerator ReqGameDatas()
	{
		// GameDataCmds配列のコマンドを順番に実行.
		foreach(NetCommand c in GameDataCmds)
		{
			ReqApiBase req = NetCommandExtension.ToRequest(c);
			req.Connect();
		
			while(req.IsConnecting)
			{
				yield return null ;
			}
			
			NetResponse response = req.Response;
			if(response.IsError)
			{
				yield return false;
				yield break;
			}
		}
		// チームデータ通信.
		IEnumerator co = ReqTeamData();
		yield return StartCoroutine(co);
		if((bool)co.Current == false)
		{
			yield return false;
			yield break;
		}
		
		// マップデータ通信.
		co = ReqMapData();
		yield return StartCoroutine(co);
		if((bool)co.Current == false)
		{
			yield return false;
			yield break;
		}

		yield return StartCoroutine(LoadStoryAssets());
		
		yield return true;
	}
	
	/// <summary>
	/// The team's state picks the follow-up. State 2 passes null to UpdateBattleResult and sends
	/// nothing, state 3 fetches the pioneer log list by team number, and state 4 fetches the battle
	/// log list; other states are left alone. Each result is read from NetCache right after its own
	/// request, before the next team's request.
	/// </summary>
	private IEnumerator ReqTeamData()
	{
		List<TeamInfo> teams = new List<TeamInfo> ();
		teams = TeamList.GetAll() as List<TeamInfo>;

		foreach(TeamInfo t in teams)
		{
			switch(t.Info.State)
			{
			case 2 :
				t.UpdateBattleResult (null);	// バトル結果を通信しません
				break;
				
			case 3 :	// 勝利.
				ReqApiPioneerLogGetList req3 = NetCommandExtension.ToRequest(NetCommand.REQ_API_PIONEER_LOG_GET_LIST) as ReqApiPioneerLogGetList;
				req3.team_no = t.Info.TeamNumber;
				req3.Connect();	

				while(req3.IsConnecting)
				{
					yield return null ;
				}

				if(req3.Response.IsError == true)
				{
					yield return false;
					yield break;
				}
				
				t.UpdateBattleResult(NetCache.SharedInstance.Get(ServerClassCode.RocPioneerLogList));		// NetCacheからデータを抽出.
				break;
				
			case 4 :	// 敗北.
				ReqApiPioneerBattleLogGetList req4 = NetCommandExtension.ToRequest(NetCommand.REQ_API_PIONEER_BATTLE_LOG_GET_LIST) as ReqApiPioneerBattleLogGetList;
				req4.team_number = t.Info.TeamNumber;
				req4.Connect();	

				while(req4.IsConnecting)
				{
					yield return null ;
				}

				if(req4.Response.IsError == true)
				{
					yield return false;
					yield break;
				}
				
				t.UpdateBattleResult(NetCache.SharedInstance.Get(ServerClassCode.RocPioneerBattleLogList));	// NetCacheからデータを抽出.
				break;
			default :	// フォレストorチュートリアルならバトル結果/ログを更新しない.
		        break;
			}
		}
		yield return true;
	}

	/// <summary>
	/// Requests landmark data only for maps with a non-null Ro and a null Landmarks, one map at a
	/// time.
	/// </summary>
	private IEnumerator ReqMapData()
	{
		foreach(MapInfo i in MapList.GetAll())
		{
			if(i.Ro == null)
			{
				continue;
			}
			
			if(i.Landmarks == null)	// 置き場情報.
			{	
				ReqApiPioneerLandmarksGetList req = NetCommandExtension.ToRequest(NetCommand.REQ_API_PIONEER_LANDMARKS_GET_LIST) as ReqApiPioneerLandmarksGetList;
				req.map_template_id = i.Ro.MapTemplateId;
				req.Connect();
				
				while(req.IsConnecting)
				{
					yield return null ;
				}
				
				if(req.Response.IsError)
				{
					yield return false;
					yield break;
				}
			}
		}
		yield return true;
	}
	
	/// <summary>
	/// Waits for the story bundle callback; a load error or a null bundle only ends the wait. The
	/// this==null check uses Unity's overloaded equality, which is true once this component is
	/// destroyed, so nothing is created for a title scene that is gone.
	/// </summary>
	private IEnumerator LoadStoryAssets()
	{
		bool bFinished = false;
		MIRORIAApp.PioneerLogAssetManager.Load("story/StoryAssets",
			(UnityEngine.Object bundle, bool isError) => {
				bFinished = true;
				if(isError || bundle==null)
				{
					return;
				}
				if(this==null)
				{
					return;
				}
				MCUIManager.CreateChild(null, bundle as GameObject);
			}
		);
		while(bFinished==false)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Enables remote notifications with empty callbacks and yields true at once without waiting
	/// for either of them.
	/// </summary>
	private IEnumerator UpdateDeviceToken()
	{
		MobageSocialRemoteNotification.setRemoteNotificationsEnabled(true, 
			delegate() {
		}, delegate(MobageError error) 
		{
		});
		
		yield return true;
		yield break;
	}

}
