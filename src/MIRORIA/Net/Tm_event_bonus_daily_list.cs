using System;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class Tm_event_bonus_daily_list : IMsgPack
	{
		public Tm_event_bonus_daily_list_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_event_bonus_daily_list_list>(obj);
		}
		
		#endregion

		/// <summary>
		/// The rewards of one day of the event (day 0 is the first), in event_bonus_index order.
		/// </summary>
		public Tm_event_bonus_daily_list_list[] GetData(int eventID, int day)
		{
			List<Tm_event_bonus_daily_list_list> list = new List<Tm_event_bonus_daily_list_list>(Array.FindAll(items, (i) => i.event_id == eventID && i.day == day));
			list.Sort((a, b) => a.event_bonus_index - b.event_bonus_index);
			return list.ToArray();
		}

		/// <summary>
		/// How many days of rewards the event has: its last day plus one, 0 when it has none.
		/// </summary>
		public int GetTotalDayCount(int eventID)
		{
			int count = 0;
			foreach (Tm_event_bonus_daily_list_list item in items)
			{
				if (item.event_id == eventID && item.day + 1 > count) count = item.day + 1;
			}
			return count;
		}
	}

	public class Tm_event_bonus_daily_list_list : IMsgPack
	{
		public int event_id;
		public int day;
		public int event_bonus_index;
		public int point;
		public int item_template_id;
		public int item_count;
		public string name;
		public int value00;
		public int value01;
		public int value02;
		public int value03;
		public int value04;
		public int value05;
		public int value06;
		public Tm_event_bonus_daily_list_list () {}
		public void Parse (object[] obj) {
			event_id = System.Convert.ToInt32 (obj[0]);
			day = System.Convert.ToInt32 (obj[1]);
			event_bonus_index = System.Convert.ToInt32 (obj[2]);
			point = System.Convert.ToInt32 (obj[3]);
			item_template_id = System.Convert.ToInt32 (obj[4]);
			item_count = System.Convert.ToInt32 (obj[5]);
			name = System.Text.Encoding.UTF8.GetString (obj[6] as byte[]);
			value00 = System.Convert.ToInt32 (obj[7]);
			value01 = System.Convert.ToInt32 (obj[8]);
			value02 = System.Convert.ToInt32 (obj[9]);
			value03 = System.Convert.ToInt32 (obj[10]);
			value04 = System.Convert.ToInt32 (obj[11]);
			value05 = System.Convert.ToInt32 (obj[12]);
			value06 = System.Convert.ToInt32 (obj[13]);
		}

		/// <summary>
		/// Claimed: the bonus list holds this reward as type 2 (daily).
		/// </summary>
		public bool IsReceipt()
		{
			RocEventBonusList bonusList = NetCache.SharedInstance.Get(ServerClassCode.RocEventBonusList) as RocEventBonusList;
			if (bonusList == null) return false;
			return bonusList.GetData(2, event_id, event_bonus_index) != null;
		}

		/// <summary>
		/// Reached: the points of that day are at least point.
		/// </summary>
		public bool IsAchievement()
		{
			RocEventPointList pointList = NetCache.SharedInstance.Get(ServerClassCode.RocEventPointList) as RocEventPointList;
			if (pointList == null) return false;
			return pointList.GetDailyEventPoint(event_id, day) >= point;
		}
	}
}
