using System;
using ElbeRix.Unity;

namespace MIRORIA.Net
{
	public class Tm_event_list : IMsgPack
	{
		public Tm_event_list_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_event_list_list>(obj);
		}
		
		#endregion

		public Tm_event_list_list GetDataFromID(int eventID)
		{
			return Array.Find(items, (i) => i.event_id == eventID);
		}

		/// <summary>
		/// The first event of that type in that state, or null.
		/// </summary>
		public Tm_event_list_list GetEvent(int eventType, EventState state)
		{
			return Array.Find(items, (i) => i.event_type == eventType && i.State == state);
		}

		/// <summary>
		/// True while an event can be entered or played (READY or OPEN).
		/// </summary>
		public bool IsEvent()
		{
			return Array.Exists(items, (i) => i.State == EventState.OPEN || i.State == EventState.READY);
		}

		/// <summary>
		/// True when an event taking entries has not been entered yet.
		/// </summary>
		public bool IsEntry()
		{
			RocEventList eventList = NetCache.SharedInstance.Get(ServerClassCode.RocEventList) as RocEventList;
			foreach (Tm_event_list_list item in items)
			{
				if (item.State != EventState.READY) continue;
				
				RocEventInfo info = (eventList == null) ? null : eventList.GetDataFromID(item.event_id);
				if (info == null || info.EntryFlag == 0) return true;
			}
			return false;
		}

		/// <summary>
		/// The number of bonuses waiting to be claimed over every event still shown.
		/// </summary>
		public int GetGainBonusCount()
		{
			RocEventPointList pointList = NetCache.SharedInstance.Get(ServerClassCode.RocEventPointList) as RocEventPointList;
			if (pointList == null) return 0;

			int count = 0;
			foreach (Tm_event_list_list item in items)
			{
				if (item.State == EventState.NONE) continue;
				count += pointList.GetAllBonusGainCount(item.event_id);
			}
			return count;
		}

		/// <summary>
		/// The normal (map) event a team can go exploring in now, or null.
		/// </summary>
		public Tm_event_list_list GetPioneerPossibleEvent()
		{
			return GetEvent((int)ServerDefine.EVENT_TYPE_NORMAL, EventState.OPEN);
		}
	}

	public class Tm_event_list_list : IMsgPack
	{
		public int event_id;
		public int event_type;
		public ulong ready_date;
		public ulong start_date;
		public ulong end_date;
		public ulong close_date;
		public int entry_item_template_id;
		public int entry_item_count;
		public string name;
		public int value00;
		public int value01;
		public int value02;
		public int value03;
		public int value04;
		public int value05;
		public int value06;
		public int present_code_flag;
		public int story_flag;
		public Tm_event_list_list () {}
		public void Parse (object[] obj) {
			event_id = System.Convert.ToInt32 (obj[0]);
			event_type = System.Convert.ToInt32 (obj[1]);
			ready_date = System.Convert.ToUInt64 (obj[2]);
			start_date = System.Convert.ToUInt64 (obj[3]);
			end_date = System.Convert.ToUInt64 (obj[4]);
			close_date = System.Convert.ToUInt64 (obj[5]);
			entry_item_template_id = System.Convert.ToInt32 (obj[6]);
			entry_item_count = System.Convert.ToInt32 (obj[7]);
			name = System.Text.Encoding.UTF8.GetString (obj[8] as byte[]);
			value00 = System.Convert.ToInt32 (obj[9]);
			value01 = System.Convert.ToInt32 (obj[10]);
			value02 = System.Convert.ToInt32 (obj[11]);
			value03 = System.Convert.ToInt32 (obj[12]);
			value04 = System.Convert.ToInt32 (obj[13]);
			value05 = System.Convert.ToInt32 (obj[14]);
			value06 = System.Convert.ToInt32 (obj[15]);
			present_code_flag = System.Convert.ToInt32 (obj[16]);
			story_flag = System.Convert.ToInt32 (obj[17]);
		}

		/// <summary>
		/// READY from ready_date (entries), OPEN from start_date, CLOSE from end_date (results and
		/// rewards), NONE before ready_date and from close_date on. Dates are unix seconds.
		/// </summary>
		public EventState State
		{
			get
			{
				ulong now = MCSystem.GetUnixServerTime();
				if (now < ready_date || now >= close_date) return EventState.NONE;
				if (now < start_date) return EventState.READY;
				if (now < end_date) return EventState.OPEN;
				return EventState.CLOSE;
			}
		}

		/// <summary>
		/// The day of the event, 0 on the first day; days turn at midnight JST (+9h).
		/// </summary>
		public int Days
		{
			get
			{
				ulong now = MCSystem.GetUnixServerTime();
				if (now < start_date) return 0;
				return (int)((now + 32400ul) / 86400ul - (start_date + 32400ul) / 86400ul);
			}
		}

		// The banner image under <cdn>/data/common/event_banner/.
		public string GetBannerFileName
		{
			get { return event_id.ToString("x8") + ".png"; }
		}
	}
}
