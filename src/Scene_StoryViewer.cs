/*
 * Prepares the app and then plays one named story over and over. Start runs Boot, which waits for
 * MIRORIAApp to be initialized and sets up the keychain, managers and language, and then Title.
 * Title loads the version file and templates, downloads assets, reloads localization, logs in and
 * fetches the sync data. Only after both finish does Start enable input and enter a loop that
 * plays StoryName and waits for each run to end. Each failing step sets the shared bError flag,
 * and DownloadAssets checks that flag between its two stages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;

public class Scene_StoryViewer : IScene
{
	/// <summary>
	/// Passed to StoryController.Play on every pass of the loop in Start, so it is read once per
	/// playback rather than once at startup.
	/// </summary>
	public string		StoryName;

	//====================================================
	//	
	//====================================================
	public static NetCommand[] GameDataCmds =
	{
		NetCommand.REQ_API_PLAYER_GET_SYNC,
	};

	/// <summary>
	/// Set to true by a failed login, version download, sync request or asset download.
	/// DownloadFiles and DownloadAssets read it to stop early.
	/// </summary>
	bool bError = false;

	//----------------------------------------------------
	//
	//----------------------------------------------------
	IEnumerator Start()
	{
		// Boot has to finish first, because Title uses the managers, the keychain and the language
		// that Boot sets up.
		yield return StartCoroutine( Boot() );

		yield return StartCoroutine( Title() );

		// Input stays off until Title is done, because DownloadFiles turns it off when it ends.
		UICamera.allowInput = true;

		// The story plays forever. Each pass waits for the completion callback, whatever its error
		// flag, and then restarts.
		while( true )
		{
			bool bWait = true;

			// The callback only clears bWait. isError is ignored, so a failed playback starts
			// again just as a finished one does.
			StoryController.Play( StoryName, delegate( bool isError ) {
				bWait = false;
			}, true, -1 );
			while( bWait ) yield return null;

				// One more frame passes between the end of a playback and the next Play call.
				yield return null;
		}
	}
	
	//----------------------------------------------------
	//
	//----------------------------------------------------
	IEnumerator Boot()
	{
		// Portrait is set before the wait, so it already applies while the app is still
		// initializing.
		Screen.orientation = ScreenOrientation.Portrait;

		while( !MIRORIAApp.IsInitialized ) yield return null;


		// The keychain file lives under the caches directory at "/keychain". LoginPlayer later
		// reads the UUID from it, so this has to run before login.
		ElbeRix.Unity.KeyChainBinding.Init( ElbeRix.Unity.MCSystem.CachesDirectoryPath + "/keychain" , ClientDefine.DesKey_KeyChain );

		// The scene and request managers are set up before any request is built.
		SceneManager.SharedInstance.Init();
		RequestManager.SharedInstance.Init();

		NetCache.SharedInstance.Init();

		// 言語の更新
		Localization.instance.currentLanguage = NCLanguage.Japanese.ToString();
		// Server time fetching stays off until the end of Title turns it back on.
		MIRORIAApp.IsEnableGetServerTime = false;

		yield break;
	}
	
	//----------------------------------------------------
	//
	//----------------------------------------------------
	IEnumerator Title()
	{
		// Player data, the unit list and the network cache are reset before the title sequence.
		// NetCache is set up a second time here, after Boot.
		PlayerData.Init();
		UnitList.Init();
		NetCache.SharedInstance.Init();

		yield return StartCoroutine( DownloadVersionFile() );

		// IsForceUpdate becomes true when the local template load with false fails, for example
		// when no local data exists yet. The result is checked after the version file arrives and
		// before the assets download.
		MIRORIAApp.ItemTemplateManager.IsForceUpdate = !MIRORIAApp.ItemTemplateManager.LoadAll(false);

		// Assetファイルのダウンロード
		yield return StartCoroutine( DownloadAssets() );

		// 最新の言語マスタを取得
		MIRORIAApp.LocalizeManager.Load();
		// ローカライズファイルのリロード
		Localization.Reload(Localization.instance.currentLanguage);
		// Templates are loaded again with true after the downloads, so any freshly fetched data is
		// picked up.
		MIRORIAApp.ItemTemplateManager.LoadAll(true);


		// ログイン処理
		yield return StartCoroutine( LoginPlayer() );

		// ゲームで必要なマスタ類の取得
		yield return StartCoroutine( GetGameDatas() );

		// タイトル更新開始
		MIRORIAApp.IsEnableGetServerTime = true;
	}

	//----------------------------------------------------
	//
	//----------------------------------------------------
	IEnumerator LoginPlayer()
	{
		// Builds the dummy-login request from the UUID stored in the keychain, the system language
		// and the device model. It then polls IsConnecting once per frame until the request
		// returns.
		string device = SystemInfo.deviceModel;
		ReqApiDummyLoginPlayer req = NetCommand.REQ_API_DUMMY_LOGIN_PLAYER.ToRequest() as ReqApiDummyLoginPlayer;
		req.dummy_id = ElbeRix.Unity.KeyChainBinding.GetItem( ClientDefine.UuidKey );
		req.language = NCLanguageHelper.GetApplicationSystemLanguage().ToString();
		req.device = device;
		req.Connect();

		while (req.IsConnecting) yield return null;

		NetResponse response = req.Response;

		// On an error response, bError is set and the coroutine ends. Title still goes on to
		// GetGameDatas.
		if(response.IsError)
		{
			bError = true;
			yield break;
		}
	}
	
	//----------------------------------------------------
	//
	//----------------------------------------------------
	IEnumerator DownloadVersionFile()
	{
		// The local version is loaded first, and then the remote version file is requested with a
		// null argument and polled until it finishes.
		VersionManager mng = MIRORIAApp.VersionManager;
		mng.LoadLocalVersion();
		mng.DownloadVersionFile( null );

		while (mng.IsConnecting) yield return null;

		// A failed version download only sets bError, and Title carries on to the template load.
		if (mng.IsError)
		{
			bError = true;
			yield break;
		}
	}

	//----------------------------------------------------
	//
	//----------------------------------------------------
	IEnumerator DownloadAssets()
	{
		// アセットファイルの取得
		yield return StartCoroutine( DownloadFiles() );
		// If any manager failed to download, the story assets are not loaded.
		if(bError)
			yield break;

		// アセットファイルのインスタンス化
		yield return StartCoroutine( LoadStoryAssets() );
	}

	//----------------------------------------------------
	//
	//----------------------------------------------------
	IEnumerator DownloadFiles()
	{
		// Managers are downloaded one at a time in this order. The first failure stops the
		// remaining ones.
		List<AbstractAssetManager> list = new List<AbstractAssetManager>();
		list.Add(MIRORIAApp.MapAssetManager);
		list.Add(MIRORIAApp.PioneerLogAssetManager);
		list.Add(MIRORIAApp.IconAssetManager);
		list.Add(MIRORIAApp.UnitAssetManager);
		list.Add(MIRORIAApp.LocalizeManager);
		list.Add(MIRORIAApp.ItemTemplateManager);

		// Input is on while downloads run and is off again on every exit path, on error or on
		// success.
		UICamera.allowInput = true;

		foreach (AbstractAssetManager manager in list)
		{
			yield return StartCoroutine(Download(manager));
			if(bError)
			{
				UICamera.allowInput = false;
				yield break;
			}
		}

		UICamera.allowInput = false;
	}

	//----------------------------------------------------
	//
	//----------------------------------------------------
	IEnumerator Download( AbstractAssetManager manager )
	{
		// A manager with nothing to download returns at once without starting a download.
		if ( manager.DownloadFileCount <= 0 ) yield break;

		bool bFinished = false;


		// Any result code ends the wait. bError is not changed here.
		manager.DownloadAssets(
			delegate(AbstractAssetManager.ResultCode result)
			{
				bFinished = true;
			}
		);

		while( !bFinished )
			yield return null;
	}

	//----------------------------------------------------
	//
	//----------------------------------------------------
	IEnumerator GetGameDatas()
	{
		// Each command in GameDataCmds is sent in turn and waited on. The first error response
		// sets bError and skips the rest, including the asset load below.
		foreach (NetCommand cmd in GameDataCmds)
		{
			ReqApiBase req = cmd.ToRequest();
			req.Connect();

			while( req.IsConnecting ) yield return null;

			NetResponse response = req.Response;

			if (response.IsError)
			{
				bError = true;
				yield break;
			}
		}

		// アセットファイルのインスタンス化
		yield return StartCoroutine( LoadStoryAssets() );
	}

	//----------------------------------------------------
	//
	//----------------------------------------------------
	IEnumerator LoadStoryAssets()
	{
		bool bWait = true;
		
		// Loads the story asset bundle. The callback clears bWait before any checks, so the wait
		// ends even when the load fails or the bundle is null.
		MIRORIAApp.PioneerLogAssetManager.Load("story/StoryAssets",
		                           delegate(Object bundle, bool isError) {
			bWait = false;
			if(isError || bundle == null) {
				return;
			}
			// Unity objects compare equal to null after they are destroyed. This check stops the
			// callback from building UI for a scene that is already gone.
			if(this == null) {
				return;
			}
			// The loaded prefab is created under a null parent, which puts it at the root of the
			// UI.
			MCUIManager.CreateChild(null, bundle as GameObject);
		} );
		while( bWait ) yield return null;
	}

}
