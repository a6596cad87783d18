// Stand-ins for the Java plugins the game ships for Twitter, Facebook and the mail composer, which
// the device bridge (AndroidJavaClass/AndroidJavaObject) reaches by their Java class names. The
// services are not rebuilt: a sign-in signs in one fixed local user at once and tells the game, as
// the plugin does, by a message to the game's control object (TwitterControl, FacebookControl); its
// token is made from what init was given. The mail composer prints the mail it would open.
using UnityEngine;

namespace jp.co.meldavel.twitterplugin
{
	public static class TwitterPlugin
	{
		static string s_ConsumerKey = "";
		static bool s_Login;

		public static void init(string consumerKey, string consumerSecret)
		{
			s_ConsumerKey = consumerKey;
		}

		public static void login(string callbackUrl)
		{
			s_Login = true;
			Debug.Log("[Twitter stand-in] signed in as local-user");
			GameObject control = GameObject.Find("TwitterControl");
			if (control != null) {
				control.SendMessage("DidLoginSuccess", string.Empty, SendMessageOptions.DontRequireReceiver);
			}
		}

		public static void logout()
		{
			s_Login = false;
		}

		public static bool isLogin()
		{
			return s_Login;
		}

		public static string getAccessToken()
		{
			return s_Login ? "local-user." + s_ConsumerKey : string.Empty;
		}

		public static string getAccessSecret()
		{
			return s_Login ? "local-user.secret" : string.Empty;
		}
	}
}

namespace jp.co.meldavel.facebookplugin
{
	public static class FacebookPlugin
	{
		static string s_AppId = "";
		static bool s_Login;

		public static void init(string appId)
		{
			s_AppId = appId;
		}

		public static void login()
		{
			s_Login = true;
			Debug.Log("[Facebook stand-in] signed in as local-user");
			GameObject control = GameObject.Find("FacebookControl");
			if (control != null) {
				control.SendMessage("DidLoginSuccess", string.Empty, SendMessageOptions.DontRequireReceiver);
			}
		}

		public static void logout()
		{
			s_Login = false;
		}

		public static bool isLogin()
		{
			return s_Login;
		}

		public static string getAccessToken()
		{
			return s_Login ? "local-user." + s_AppId : string.Empty;
		}
	}
}

namespace jp.co.meldavel.mailclientview
{
	public class MailClientView
	{
		public void popUpMailDialogWithMessage(string message, string subject, string recipients, string imagePath)
		{
			Debug.Log("[mail stand-in] would open a mail to '" + recipients + "': " + subject + " / " + message);
		}
	}
}
