/*
 * The event bonus reward master table. Parse turns each element of the incoming array into a row.
 * GetDataFromEventID and GetDataFromPickupBonus filter the rows by event id. Each row checks its
 * own state against the RocEventBonusList and RocEventPointList cached in NetCache, so those
 * answers depend on that cache having been loaded.
 */
using System;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class Tm_event_bonus_total_list : IMsgPack
	{
		public Tm_event_bonus_total_list_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			// The whole array is the row list, with no class code slot in front, unlike the Roc
			// responses.
			items = MsgPackHelper.ParseArrayList<Tm_event_bonus_total_list_list>(obj);
		}
		
		#endregion

		/// <summary>
		/// The event's rewards in event_bonus_index order; empty when it has none.
		/// </summary>
		public Tm_event_bonus_total_list_list[] GetDataFromEventID(int eventID)
		{
			List<Tm_event_bonus_total_list_list> list = new List<Tm_event_bonus_total_list_list>(Array.FindAll(items, (i) => i.event_id == eventID));
			// The subtraction comparer sorts event_bonus_index in ascending order. List.Sort is
			// not stable, so rows sharing an index may come back in any order.
			list.Sort((a, b) => a.event_bonus_index - b.event_bonus_index);
			return list.ToArray();
		}

		/// <summary>
		/// The event's pickup reward (pickup_flag set), or null.
		/// </summary>
		public Tm_event_bonus_total_list_list GetDataFromPickupBonus(int eventID)
		{
			// If several rows are flagged, the first in table order is returned.
			return Array.Find(items, (i) => i.event_id == eventID && i.pickup_flag != 0);
		}
	}

	public class Tm_event_bonus_total_list_list : IMsgPack
	{
		public int event_id;
		public int event_bonus_index;
		public int point;
		public int pickup_flag;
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
		public Tm_event_bonus_total_list_list () {}
		public void Parse (object[] obj) {
			event_id = System.Convert.ToInt32 (obj[0]);
			event_bonus_index = System.Convert.ToInt32 (obj[1]);
			point = System.Convert.ToInt32 (obj[2]);
			pickup_flag = System.Convert.ToInt32 (obj[3]);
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
		/// Claimed: the bonus list holds this reward as type 1 (total).
		/// </summary>
		public bool IsReceipt()
		{
			// The as cast yields null when the cache holds another type under that code, and that
			// case is treated like an empty cache.
			RocEventBonusList bonusList = NetCache.SharedInstance.Get(ServerClassCode.RocEventBonusList) as RocEventBonusList;
			// With no bonus list cached, the reward reads as not received.
			if (bonusList == null) return false;
			return bonusList.GetData(1, event_id, event_bonus_index) != null;
		}

		/// <summary>
		/// Reached: the event's total points are at least point.
		/// </summary>
		public bool IsAchievement()
		{
			RocEventPointList pointList = NetCache.SharedInstance.Get(ServerClassCode.RocEventPointList) as RocEventPointList;
			// Without cached points the reward counts as not reached, even when point is zero.
			if (pointList == null) return false;
			return pointList.GetTotalEventPoint(event_id) >= point;
		}
	}
}
