/*
 * Facebook support on Android for the SNS layer, forwarding login, logout, login state and access
 * token calls to a Java plugin class. Create attaches the component to a new child object; Awake
 * loads and initialises the plugin with the app id. TweetRequest packs a message and the access
 * token into a server post request.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;

public class MIRORIAFacebook : SNSBase
{
	/// <summary>
	/// Static, so every instance shares it and each Awake replaces it; all members use it and throw
	/// if it is null.
	/// </summary>
	static AndroidJavaClass m_plugin = null;
	
	public override TypeName Type
	{
		get { return TypeName.Facebook; }
	}
	
	public override bool IsLogin
	{
		get { return m_plugin.CallStatic<bool>("isLogin"); }
	}
	
	public override string DefaultTweetMessage
	{
		// Fills the localized template with the player's invite code.
		get { return string.Format(Localization.Localize("SNS_DEFUALT_TWEET_Facebook_Android"), PlayerData.InviteCode); }
	}
	
	public override string DefaultInviteMessage
	{
		get { return string.Format(Localization.Localize("SNS_DEFUALT_INVITE_Facebook_Android"), PlayerData.InviteCode); }
	}
	
	public MIRORIAFacebook()
	{
		
	}
	
	public override void Login()
	{
		m_plugin.CallStatic("login");
	}
	
	public override void Logout()
	{
		m_plugin.CallStatic("logout");
	}
	
	public static MIRORIAFacebook Create(GameObject parent)
	{
		GameObject obj = new GameObject("FacebookControl");
		MCUIManager.AddChild(parent, obj);
		
		// AddComponent runs Awake on the new active object, so the plugin is ready before Init.
		MIRORIAFacebook control = obj.AddComponent<MIRORIAFacebook>();
		control.Init();
		
		return control;
	}
	
	void Awake()
	{
		string key = ClientDefine.FACEBOOK_APP_ID;
		
		m_plugin = new AndroidJavaClass("jp.co.meldavel.facebookplugin.FacebookPlugin");
		m_plugin.CallStatic("init", key);
	}
	
	public override ReqApiBase TweetRequest(string message)
	{
		ReqApiSnsPostMessage req = MIRORIA.Net.NetCommand.REQ_API_SNS_POST_MESSAGE.ToRequest() as ReqApiSnsPostMessage;
		// 1 selects Facebook here; the Twitter class sends 0.
		req.sns_type = 1;
		
		req.fb_access_token = m_plugin.CallStatic<string>("getAccessToken");
		
		System.DateTime dateTime = MCSystem.GetLocalizedDateTime(MCSystem.GetUnixServerTime());
		// The localized server time goes on a new line after the message, and then the whole text
		// is URL-escaped.
		req.message = WWW.EscapeURL(message + "\n"+ dateTime.ToString("yyyy/MM/dd HH:mm:ss"));
		
		return req;
	}
}
