using System;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class Tm_event_bonus_login_list : IMsgPack
	{
		public Tm_event_bonus_login_list_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_event_bonus_login_list_list>(obj);
		}
		
		#endregion

		/// <summary>
		/// Every day of the event's login bonus, in count order (count 1 is the first day).
		/// </summary>
		public Tm_event_bonus_login_list_list[] GetData(int eventID)
		{
			List<Tm_event_bonus_login_list_list> list = new List<Tm_event_bonus_login_list_list>(Array.FindAll(items, (i) => i.event_id == eventID));
			list.Sort((a, b) => a.count - b.count);
			return list.ToArray();
		}

		public Tm_event_bonus_login_list_list GetDataFromCount(int eventID, int count)
		{
			return Array.Find(items, (i) => i.event_id == eventID && i.count == count);
		}

		/// <summary>
		/// The first special day (special_flag 1) at or after count, or null.
		/// </summary>
		public Tm_event_bonus_login_list_list GetDataFromNextSpecialBonus(int eventID, int count)
		{
			foreach (Tm_event_bonus_login_list_list item in GetData(eventID))
			{
				if (item.count >= count && item.special_flag == 1) return item;
			}
			return null;
		}
	}
}
