/*
 * Boot scene: on start it initialises the app's services in order and then hands over to the title
 * scene.
 */
using System.Collections;

using UnityEngine;
using MIRORIA;

public class Scene_Boot : IScene
{
	void Start() {
		StatusBarController.Hidden();
		StartCoroutine( _Init() );
		BridaFenWrapper.getInstance().init();
		BridaFenWrapper.getInstance().AnalyticsReportTTRL(0);
	}
	
	
	//起動時の提唱情報の読み込み処理をここで行う。
	//条件分岐なども可能な為、ゲームの起動処理以外には使わないようにして下さい
	IEnumerator _Init() {
		//起動時の画面向きを指定。
		UnityEngine.Screen.orientation = UnityEngine.ScreenOrientation.Portrait;

		while (! MIRORIAApp.IsInitialized) {
			yield return null;
		}

		ElbeRix.Unity.KeyChainBinding.Init( ElbeRix.Unity.MCSystem.CachesDirectoryPath + "/keychain", ClientDefine.DesKey_KeyChain );
		
		// SceneManager.Init must run before GoToScene. It stops all of the manager's coroutines,
		// so calling it afterwards would cancel the LoadScene already started.
		SceneManager.SharedInstance.Init();
		RequestManager.SharedInstance.Init();

		MIRORIA.Net.NetCache.SharedInstance.Init();
		
		Localization.instance.currentLanguage = NCLanguage.Japanese.ToString();
		
		MIRORIAApp.IsEnableGetServerTime = false;
		
		// This object is passed as the outgoing scene, so it is destroyed once Scene_Title has
		// activated.
		GoToScene( "Scene_Title" );
		
		yield break;
	}
}
