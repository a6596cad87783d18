using UnityEngine;

public class GCMManager : MonoBehaviour {
	
#if !UNITY_EDITOR && UNITY_ANDROID

    static AndroidJavaObject _androidObject;
	static AndroidJavaObject AndroidObj {
		get {
			if (_androidObject == null) {
				_androidObject = new AndroidJavaObject("jp.co.nc.gcmplugin.GCMPlugin");
				_androidObject.Call("Init", new object[] { typeof(GCMManager).Name });
			}
			return _androidObject;
		}
	}
	
	public static string RegistrationId {
		get {
			return AndroidObj.Call<string>("GetRegistrationId");
		}
	}
	
	void OnApplicationQuit() {
		AndroidObj.Call("Destroy");
	}
	
	public static void Register( string senderId ) {
		AndroidObj.Call("Register", senderId );
	}
	
	public static void SetRegisteredOnServer( bool bRegistered ) {
		AndroidObj.Call("SetRegisteredOnServer", bRegistered );
	}
	
	public static bool IsRegisteredOnServer() {
		return AndroidObj.Call<bool>("IsRegisteredOnServer" );
	}

	/// <summary>
	/// ログ出力用の設定
	/// </summary>
	public static void EnableLogging( bool flag ) {
		AndroidObj.Call("EnableLogging", flag );
	}

	
#endif
	
	// gcmコールバック：プッシュ登録解除(Androidのみ) 
	void onUnregistered( string registrationId )
	{
	}

}
