// Stand-in for the device's local-notification plugin, the Java class the game reaches through
// AndroidJavaObject (ElbeRix.Unity.LocalNotification). The device is not rebuilt: it keeps the
// notifications scheduled, prints each one, and a notification whose time (unix seconds on the
// device clock) has come counts as received, with its user info, until it is cleared.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace jp.co.nc.localnotificationplugin
{
	public class LocalNotificationPlugin
	{
		internal sealed class Notification
		{
			public int Id;
			public string Text;
			public long FireTime;
			public string UserInfo;
		}

		// The device's, kept whether the game runs or not.
		internal static readonly List<Notification> Scheduled = new List<Notification>();
		internal static readonly List<Notification> Received = new List<Notification>();

		public void Init()
		{
		}

		public void ScheduleNotification(int id, string tickerText, string contentTitle, string contentText, long fireTime, string userInfo)
		{
			Scheduled.Add(new Notification { Id = id, Text = contentText, FireTime = fireTime, UserInfo = userInfo });
			Debug.Log("[LocalNotification stand-in] " + id + " at " + fireTime + ": " + contentText + " " + userInfo);
		}

		public void CancelNotification()
		{
			Deliver();
			Scheduled.Clear();
		}

		public void ClearNotification()
		{
			Deliver();
			Received.Clear();
		}

		public int GetLocalNotificationCount()
		{
			Deliver();
			return Received.Count;
		}

		public string GetLocalNotificationUserInfo(int index)
		{
			Deliver();
			return index >= 0 && index < Received.Count ? Received[index].UserInfo : null;
		}

		/// <summary>
		/// Those whose time has come are received, in the order of their times.
		/// </summary>
		static void Deliver()
		{
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			List<Notification> due = Scheduled.FindAll(n => n.FireTime <= now);
			due.Sort((a, b) => a.FireTime.CompareTo(b.FireTime));
			Scheduled.RemoveAll(n => n.FireTime <= now);
			Received.AddRange(due);
		}
	}
}
