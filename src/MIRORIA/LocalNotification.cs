/*
 * Builds the local notifications to schedule from running team activity and the forest timer, then
 * hands them to the ElbeRix.Unity plugin in time order. Schedule reads the server clock once and
 * passes it to PushTeamLog and PushForest, which both append to one shared list; ScheduleNotif
 * then sorts that list and schedules each entry.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;


namespace MIRORIA {
	public class LocalNotification {

		/// <summary>
		/// Holds one pending notification: its fire time, its text and the user-info dictionary
		/// attached to it; a null userInfo becomes an empty dictionary, so UserInfo is never null.
		/// </summary>
		private class LocalNotifObject {

			public LocalNotifObject(UInt64 time, String text, Dictionary<String, object> userInfo)
			{
				this.Time							= time;
				this.Text							= text;

				if (userInfo == null) {
					this.UserInfo					= new Dictionary<String, object>();						
				} else {
					this.UserInfo					= userInfo;
				}
			}

			public UInt64 Time								{ get; private set; }
			public String Text								{ get; private set; }
			public Dictionary<String, object> UserInfo		{ get; private set; }
		}

        public static void Schedule()
        {
			var timeNow									= MCSystem.GetUnixServerTime();
			var notifObjs								= new List<LocalNotifObject>();

			PushTeamLog(timeNow, notifObjs);
			PushForest(timeNow, notifObjs);

			ScheduleNotif(notifObjs);
        }

		private static void PushTeamLog(UInt64 timeNow, List<LocalNotifObject> notifObjs)
		{
			// 実行中のチームのログ
			var teams									= TeamList.GetAll();

			foreach (var team in teams)
			{
				var notifInfos = team.GetLocalNotificationInfo(timeNow);

				foreach (var info in notifInfos) {
					// The 0x000F0000 mask keeps one hex digit of the id as its category;
					// categories 0x00010000 and 0x00040000 are dropped when their option flag is
					// set, and every other category is kept.
					var type							= info.LocalNotificationId & 0x000F0000;
					var strNotifId						= info.LocalNotificationId.ToString("x8");
					// Subtracts MCSystem.ServerTimeGap from the server-time StartDate to get the
					// fire time.
					var timeLocal						= (UInt64)info.StartDate - (UInt64)MCSystem.ServerTimeGap;

					switch (type) {
					case 0x00010000:
						if (MIRORIAApp.LocalData.OptionData.IsFlag(OptionFlagType.NotificationPioneerFinish)) {
							continue;
						}
						break;
					case 0x00040000:
						if (MIRORIAApp.LocalData.OptionData.IsFlag(OptionFlagType.NotificationSelect)) {
							continue;
						}
						break;
					}

					var userInfo						= new Dictionary<String, object>();
					// Key example: id 0x00010003 with leader person 5 gives
					// NOTIFICATION_00010003_05.
					var strValue						= Localization.Localize("NOTIFICATION_" + strNotifId + "_" + ((int)team.Info.LeaderPerson).ToString("d2"));

					// goLog is the key NotificationManager looks for to route a received
					// notification to the pioneer map; teamNumber travels with it.
					userInfo["goLog"]					= true;
					userInfo["teamNumber"]				= team.Info.TeamNumber;

					notifObjs.Add(new LocalNotifObject(timeLocal, strValue, userInfo));
				}
			}
		}

		private static void PushForest(UInt64 timeNow, List<LocalNotifObject> notifObjs)
		{
			if (MIRORIAApp.LocalData.OptionData.IsFlag(OptionFlagType.NotificationForest)) {
				return;
			}

			var timeForest								= ForestData.GetLastUnitGetTime();

			// Only a forest time still in the future is scheduled; the PlayerAsync offset is added
			// after this check.
			if (timeForest < timeNow) {
				return;
			}

			if (PlayerData.PlayerAsync != null) {
				timeForest								+= (UInt64) PlayerData.PlayerAsync.ForestLocalNotifTime;
			}

			var keys									= Localization.SearchKeys(@"FOREST_NOTIF_\d+");
			var count									= keys.Count;

			if (count <= 0) {
				return;
			}

			var index									= UnityEngine.Random.Range(0, count);
			var strValue								= Localization.Localize(keys[index]);

			notifObjs.Add(new LocalNotifObject(timeForest, strValue, null));
		}

		private static void ScheduleNotif(List<LocalNotifObject> notifObjs)
		{
			// Orders entries by ascending fire time, comparing the values as an int difference.
			notifObjs.Sort((a, b) => ((int) a.Time - (int) b.Time));	// IComparer を IComparison に適合できない

			for (var i = 0; i < notifObjs.Count; ++i) {
				var notifObj = notifObjs[i];
				// The same text fills all three text arguments; i + 1 is the entry's 1-based
				// position in time order.
				ElbeRix.Unity.LocalNotification.Schedule((int) notifObj.Time, notifObj.Text, notifObj.Text, notifObj.Text, notifObj.Time, notifObj.UserInfo, i + 1);
			}
		}
	}
}
