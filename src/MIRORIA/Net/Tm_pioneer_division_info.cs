using System;

namespace MIRORIA.Net
{
	public class Tm_pioneer_division_info : IMsgPack
	{
		public Tm_pioneer_division_info_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_division_info_list>(obj);
		}
		
		#endregion
	}

	public class Tm_pioneer_division_info_list : IMsgPack
	{
		public int division_time_id;
		public int open_clear_map_template_id;
		public int open_dayoftheweek;
		public int open_time;
		public int close_time;
		public Tm_pioneer_division_info_list () {}
		public void Parse (object[] obj) {
			division_time_id = System.Convert.ToInt32 (obj[0]);
			open_clear_map_template_id = System.Convert.ToInt32 (obj[1]);
			open_dayoftheweek = System.Convert.ToInt32 (obj[2]);
			open_time = System.Convert.ToInt32 (obj[3]);
			close_time = System.Convert.ToInt32 (obj[4]);
		}

		// A division time opens every day whose bit (1 << DayOfWeek) is set in open_dayoftheweek
		// (0: every day), from open_time to close_time, seconds after midnight JST.
		const ulong JST = 32400;
		const ulong DAY = 86400;

		bool IsOpenDay(DayOfWeek day)
		{
			return open_dayoftheweek == 0 || (open_dayoftheweek & (1 << (int)day)) != 0;
		}

		public bool IsValidTime(ulong time)
		{
			ulong t = time + JST;
			if (!IsOpenDay(ElbeRix.Unity.MCSystem.UnixEpoch.AddSeconds(t).DayOfWeek)) return false;
			ulong sec = t % DAY;
			return (ulong)open_time <= sec && sec < (ulong)close_time;
		}

		/// <summary>
		/// Seconds until this opening closes; 0 when it is not open.
		/// </summary>
		public long GetEndTimeSpan(ulong time)
		{
			if (!IsValidTime(time)) return 0;
			return (long)close_time - (long)((time + JST) % DAY);
		}

		/// <summary>
		/// The unix time of the next opening after time, looking a week ahead; 0 when none.
		/// </summary>
		public ulong GetNextStartTime(ulong time)
		{
			ulong t = time + JST;
			ulong today = t - t % DAY;
			for (ulong d = 0; d <= 7; d++)
			{
				ulong start = today + d * DAY + (ulong)open_time;
				if (start <= t) continue;
				if (!IsOpenDay(ElbeRix.Unity.MCSystem.UnixEpoch.AddSeconds(start).DayOfWeek)) continue;
				return start - JST;
			}
			return 0;
		}

		/// <summary>
		/// The opening of that day, seconds after midnight; 0 and 0 when it does not open then.
		/// </summary>
		public void GetDayOfWeekTime(DayOfWeek day, out int open, out int close)
		{
			if (!IsOpenDay(day))
			{
				open = 0;
				close = 0;
				return;
			}
			open = open_time;
			close = close_time;
		}
	}
}
