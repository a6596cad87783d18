/*
 * Schedules and reads local notifications through an Android Java plugin object. The object is
 * created on first use. Schedule turns the optional userInfo dictionary into a JSON string for the
 * plugin, and GetLocalNotificationUserInfo parses that string back by index. ClearBadge has an
 * empty body.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElbeRix.Unity
{
	public static class LocalNotification
	{
		static AndroidJavaObject _androidObject;
		static int _localNotificationCount;
		
		/// <summary>
		/// Every public member goes through this getter, so the plugin's Init call runs exactly
		/// once, before any other plugin call.
		/// </summary>
		static AndroidJavaObject AndroidObj {
			get {
				if (_androidObject == null) {
					_androidObject = new AndroidJavaObject("jp.co.nc.localnotificationplugin.LocalNotificationPlugin");
					_androidObject.Call("Init");
				}
				return _androidObject;
			}
		}
		
		public static void ClearLocalNotifications ()
		{
			AndroidObj.Call("ClearNotification");
		}
		
		public static void CancelAllLocalNotifications()
		{
			AndroidObj.Call("CancelNotification");
		}
		
		public static void Schedule(int id, string tickerText, string contentTitle, string contentText, ulong fireTime, Dictionary<string, object> userInfo, int badgeNumber = 0 )
		{
			// A null userInfo is sent as an empty string, and on the way back an empty string
			// becomes null.
			string userInfoString = string.Empty;
			
			if( null != userInfo )
			{
				userInfoString =  MiniJSON.Json.Serialize(userInfo);
			}
			
			// The unsigned fireTime is cast to a Java-compatible long, so values above
			// long.MaxValue wrap to negative numbers.
			AndroidObj.Call("ScheduleNotification", id, tickerText, contentTitle, contentText, (long)fireTime, userInfoString);
		}

		public static void ClearBadge()
		{
		}

		
		public static int localNotificationCount
		{
			get
			{
				return AndroidObj.Call<int>("GetLocalNotificationCount");
			}
		}

		public static Dictionary<string, object> GetLocalNotificationUserInfo(int index )
		{
			string userInfoString =  AndroidObj.Call<string>("GetLocalNotificationUserInfo", index);
			if (string.IsNullOrEmpty (userInfoString)) 
			{
				return null;
			}
			// The `as` cast yields null when the stored JSON is not an object, for example an
			// array.
			Dictionary<string, object> localNotificationUserInfo =  MiniJSON.Json.Deserialize(userInfoString) as Dictionary<string, object>;

			return localNotificationUserInfo;
		}
	}
}
