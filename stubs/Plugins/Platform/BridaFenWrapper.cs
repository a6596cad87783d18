// Stand-in for the platform SDK's façade BridaFenWrapper (sign-in, payment, analytics, web pages).
// The service is not rebuilt. Sign-in signs in one fixed local user: OpenID names that user and the
// verifier that authorize(token) leaves is "<token>.<OpenID>". As the SDK keeps its session on the
// device, a user signed in once is known at the next start until Logout. DebugDisabled and isDebugDisabled are
// one value. Payment sends BRIDAFEN_PAYMENT_START through the game's RequestManager, then asks the
// bank stand-in (BridaFenBankManager.Pay), which answers unpaid unless a test said otherwise; only a
// paid order is closed with BRIDAFEN_PAYMENT_END. Analytics and the SDK's pages and buttons only
// print what they would do.
using System;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

public class BridaFenWrapper
{
	public enum PaymentErrorType
	{
		None,
		Error,
	}

	// The one user this device signs in as, and where the device keeps the session.
	const string LocalUser = "local-user";
	const string SessionKey = "BridaFenOpenID";

	static BridaFenWrapper instance;
	static bool debugDisabled = false;
	static string verifier = string.Empty;

	bool loginFinish = false;
	bool loginSuccess = false;
	bool authorizeFinish = false;
	bool authorizeSuccess = false;

	public static BridaFenWrapper getInstance()
	{
		if (instance == null)
		{
			instance = new BridaFenWrapper();
		}
		return instance;
	}

	/// <summary>
	/// While true the title skips the platform login and uses the dummy login.
	/// </summary>
	public static bool DebugDisabled
	{
		get { return debugDisabled; }
		set { debugDisabled = value; }
	}
	public static bool isDebugDisabled { get { return debugDisabled; } }

	public static string OpenID { get { return PlayerPrefs.GetString(SessionKey, string.Empty); } }
	public static string Verifier { get { return verifier; } }

	public void init()
	{
		Log("init");
	}

	public void Login()
	{
		PlayerPrefs.SetString(SessionKey, LocalUser);
		loginSuccess = true;
		loginFinish = true;
	}
	public bool isLoginFinish() { return loginFinish; }
	public bool isLoginSuccess() { return loginSuccess; }

	public void Logout()
	{
		PlayerPrefs.DeleteKey(SessionKey);
		verifier = string.Empty;
		loginFinish = false;
		loginSuccess = false;
		authorizeFinish = false;
		authorizeSuccess = false;
	}

	/// <summary>
	/// Authorizes the server's temporary credential for the signed-in user.
	/// </summary>
	public void authorize(string token)
	{
		authorizeSuccess = loginSuccess && !string.IsNullOrEmpty(token);
		verifier = authorizeSuccess ? token + "." + OpenID : string.Empty;
		authorizeFinish = true;
	}
	public bool isAuthorizeFinish() { return authorizeFinish; }
	public bool isAuthorizeSuccess() { return authorizeSuccess; }

	/// <summary>
	/// Buys one shop item: the server opens an order, the bank is asked to take the payment, and a
	/// paid order is closed on the server, whose reply is handed back. Any other end hands back null
	/// with PaymentErrorType.Error.
	/// </summary>
	public void callRestBankTransaction(int shopItemId, Action<RocBridafenPaymentEnd, PaymentErrorType> callback, RocPaymentShopInfo info)
	{
		ReqApiBridafenPaymentStart req = NetCommandExtension.ToRequest(NetCommand.REQ_API_BRIDAFEN_PAYMENT_START) as ReqApiBridafenPaymentStart;
		req.shop_item_id = shopItemId;
		req.Connect(delegate(NetResponse res) {
			RocBridafenPaymentStart order = Find<RocBridafenPaymentStart>(res, ServerClassCode.RocBridafenPaymentStart);
			if (order == null || !BridaFenBankManager.Pay(shopItemId, order.OrderId, order.PaymentId, info))
			{
				callback(null, PaymentErrorType.Error);
				return;
			}
			ReqApiBridafenPaymentEnd end = NetCommandExtension.ToRequest(NetCommand.REQ_API_BRIDAFEN_PAYMENT_END) as ReqApiBridafenPaymentEnd;
			end.order_id = order.OrderId;
			end.Connect(delegate(NetResponse endRes) {
				RocBridafenPaymentEnd ro = Find<RocBridafenPaymentEnd>(endRes, ServerClassCode.RocBridafenPaymentEnd);
				callback(ro, ro == null ? PaymentErrorType.Error : PaymentErrorType.None);
			});
		});
	}

	static T Find<T>(NetResponse res, ServerClassCode code) where T : class, IMsgPack
	{
		IMsgPack value;
		if (res == null || res.IsError || res.Result == null || !res.Result.TryGetValue(code, out value))
		{
			return null;
		}
		return value as T;
	}

	public void AnalyticsReportTTRL(int step) { Log("analytics TTRL step " + step); }
	public void SendCustomEvent(CustomEventID id) { Log("custom event " + id); }

	public void openLegal() { Log("would open the legal notes page"); }
	public void openContact() { Log("would open the contact page"); }
	public void openPortal() { Log("would open the portal page"); }
	public void openAgreement() { Log("would open the user agreement page"); }

	public void showBalanceButton() { Log("would show the balance button"); }
	public void hideBalanceButton() { Log("would hide the balance button"); }
	public void showCommunityButton() { Log("would show the community button"); }
	public void hideCommunityButton() { Log("would hide the community button"); }

	public void showAdOfferwallC() { Log("would open the offerwall"); }

	public void shareMessage(string title, string message, string url)
	{
		Log("would share \"" + title + "\": " + message + " " + url);
	}

	static void Log(string text)
	{
		UnityEngine.Debug.Log("[BridaFen stand-in] " + text);
	}
}
