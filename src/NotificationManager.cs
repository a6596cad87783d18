/*
 * Keeps a single live NotificationManager and reacts to the app going to and returning from
 * background. On pause it cancels and clears all notifications and schedules a fresh set through
 * MIRORIA.LocalNotification. On resume, if IsEnableNotification is set, it reads the last received
 * notification and routes the player to the pioneer map log.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using ElbeRix.Unity;

using MIRORIA;


/// <summary>
/// Handles in-game & pop up (i.e. when closed) notifications
/// </summary>
public class NotificationManager : MonoBehaviour {
	/// <summary>
	/// Set by the first Awake; any later instance destroys its own object, and OnDestroy clears
	/// this only when the destroyed object is the current one.
	/// </summary>
	public static NotificationManager SharedInstance			{ get; private set; }
	public static Dictionary<String, object> LastReceivedNotification			{ get; set; }

	public Boolean IsEnableNotification							{ get; set; }

	#region mono methods
	
	/// <summary>
	/// Unity's awake method.
	/// </summary>
	void Awake() {
		if (SharedInstance == null) {
			SharedInstance										= this;
		} else {
			Destroy(base.gameObject);
			return;
		}
		// Starts false, so resume handling stays off until other code enables it.
		IsEnableNotification									= false;
	}

	void OnDestroy() {
		if (NotificationManager.SharedInstance == this) NotificationManager.SharedInstance = null;
	}
	
	/// <summary>
	/// Called when the game is paused or resumed from background.
	/// </summary>
	void OnApplicationPause(Boolean paused) {
		if (paused) {
			ElbeRix.Unity.LocalNotification.CancelAllLocalNotifications();
			ElbeRix.Unity.LocalNotification.ClearLocalNotifications();

			// 開いたときに通知を開くようにする
			LastReceivedNotification							= null;
			MIRORIA.LocalNotification.Schedule();
		} else if (IsEnableNotification) {
			SaveReceivedLocalNotificationAndClear();
		}
	}


	#endregion

	#region public methods
	public Boolean SaveReceivedLocalNotificationAndClear() {
		var ret = false;

		LastReceivedNotification							= null;
		if (ElbeRix.Unity.LocalNotification.localNotificationCount > 0) {
			// Only the entry at index count - 1 is read; the rest are cleared below without being
			// handled.
			LastReceivedNotification						= ElbeRix.Unity.LocalNotification.GetLocalNotificationUserInfo(ElbeRix.Unity.LocalNotification.localNotificationCount - 1);

			if (LastReceivedNotification != null && LastReceivedNotification.ContainsKey("goLog")) {
				// On the map scene the log opens directly and its result is returned; elsewhere
				// the notification is put in the scene options and true is returned once the scene
				// change is requested.
				if (SceneManager.SharedInstance.IsCurrentScene("Scene_PioneerMap")) {
					var sceneCurrent							= SceneManager.SharedInstance.CurrentScene as Scene_PioneerMap;
					ret 										= sceneCurrent.GoLogFromNotification(LastReceivedNotification, null);
				} else {
					var options									= new System.Collections.Hashtable();
					options[IScene.OptionKey_NotificationObject]	= LastReceivedNotification;
					SceneManager.SharedInstance.GoToScene("Scene_PioneerMap", options, false);

					ret											= true;
				}
			}
		}

		// Runs whether or not anything was routed, so each call ends with no pending notifications
		// and no badge.
		ElbeRix.Unity.LocalNotification.CancelAllLocalNotifications();
		ElbeRix.Unity.LocalNotification.ClearLocalNotifications();
		ElbeRix.Unity.LocalNotification.ClearBadge();

		return ret;
	}

	#endregion

}
