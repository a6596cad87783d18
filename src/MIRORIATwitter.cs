/*
 * Twitter support on Android for the SNS layer. Login, logout, login state and OAuth credentials
 * come from a Java plugin class that Awake creates and initialises with the consumer key and
 * secret. Create attaches the component to a new child object. TweetRequest builds a server post
 * request with the token, secret and time-stamped, URL-escaped message.
 */
using UnityEngine;
using ElbeRix.Unity;
using MIRORIA;
using MIRORIA.Net;

public class MIRORIATwitter  : SNSBase
{
	/// <summary>
	/// Per instance, unlike the Facebook class; it is null until Awake, so any member called
	/// earlier throws.
	/// </summary>
	AndroidJavaClass m_plugin;
	
	public override TypeName Type
	{
		get { return TypeName.Twitter; }
	}	
	
	public override bool IsLogin
	{
		get { return m_plugin.CallStatic<bool>("isLogin"); }
	}
	
	public override string DefaultTweetMessage
	{
		get { return string.Format(Localization.Localize("SNS_DEFUALT_TWEET_TWITTER_Android"), PlayerData.InviteCode); }
	}
	
	public override string DefaultInviteMessage
	{
		get { return string.Format(Localization.Localize("SNS_DEFUALT_INVITE_TWITTER_Android"), PlayerData.InviteCode);  }
	}
	
	public string AccessToken
	{
		// Each read calls the plugin again; nothing is cached here.
		get { return m_plugin.CallStatic<string>("getAccessToken"); }
	}
	
	public string AccessSecret
	{
		get { return m_plugin.CallStatic<string>("getAccessSecret"); }
	}	
	
	public MIRORIATwitter()
	{
		
	}
	
	public override void Login()
	{
		// Passes the callback URL the plugin needs for the browser login flow.
		m_plugin.CallStatic("login", ClientDefine.TWITTER_CALLBACK_URL);
	}
	
	public override void Logout()
	{
		m_plugin.CallStatic("logout");
	}
	
	public static MIRORIATwitter Create(GameObject parent)
	{
		GameObject obj = new GameObject("TwitterControl");
		MCUIManager.AddChild(parent, obj);
		
		// Awake runs during AddComponent, so the plugin exists before Init.
		MIRORIATwitter control = obj.AddComponent<MIRORIATwitter>();
		control.Init();
		
		return control;
	}
	
	void Awake()
	{
		string consumarKey = ClientDefine.TWITTER_CONSUMAR_KEY;
		string consumarSecret = ClientDefine.TWITTER_CONSUMAR_SECRET;
		
		m_plugin = new AndroidJavaClass("jp.co.meldavel.twitterplugin.TwitterPlugin");
		
		m_plugin.CallStatic("init", consumarKey, consumarSecret);
	}
	
	public override ReqApiBase TweetRequest(string message)
	{
		ReqApiSnsPostMessage req = MIRORIA.Net.NetCommand.REQ_API_SNS_POST_MESSAGE.ToRequest() as ReqApiSnsPostMessage;
		// 0 selects Twitter; Facebook sends 1.
		req.sns_type = 0;
		
		req.tw_oauth_token = AccessToken;
		req.tw_oauth_token_secret = AccessSecret;
		
		System.DateTime dateTime = MCSystem.GetLocalizedDateTime(MCSystem.GetUnixServerTime());
		
		// Appends the localized server time on a new line, then URL-escapes the whole text.
		req.message = WWW.EscapeURL(message + "\n"+ dateTime.ToString("yyyy/MM/dd HH:mm:ss"));
		
		return req;
	}
}
