/*
 * Holds one news-ticker message and decides whether it may be shown at a given Unix time.
 */
using System;
using System.Text;
using ElbeRix.Unity;

namespace MIRORIA.Net
{
	public class RocStreamNewsInfo : IMsgPack
	{
		public int ClassCode { get; protected set; }
		public int StreamNewsId { get; protected set; }
		public int IsImpossible { get; protected set; }
		public int ViewPriority { get; protected set; }
		public ulong StartTime { get; protected set; }
		public ulong EndTime { get; protected set; }
		public int FontType { get; protected set; }
		public string Message { get; protected set; }
		public int OfTheWeek { get; protected set; }
		public ulong DailyLoopStartTime { get; protected set; }
		public ulong DailyLoopEndTime { get; protected set; }
		public int TextType { get; protected set; }


		public RocStreamNewsInfo()
		{
		}

		public bool IsValidTime(ulong time)
		{
			// A zero StartTime or EndTime leaves that side open, and both bounds are inclusive.
			if((StartTime != 0UL) && (time < StartTime))
			{
				return false;
			}
			if((EndTime != 0UL) && (time > EndTime))
			{
				return false;
			}

			// 日本時間
			ulong ts = time + 32400UL;
			// 当日の経過秒数
			ulong daily_ts = ts % 86400UL;
			// Daily bounds are inclusive seconds of the shifted day. A window of 32400 to 64800
			// accepts a daily_ts of 36000 and rejects 30000. A value of 0 disables that side.
			if((DailyLoopStartTime > 0) && (daily_ts < DailyLoopStartTime))
			{
				return false;
			}
			if((DailyLoopEndTime > 0) && (daily_ts > DailyLoopEndTime))
			{
				return false;
			}
			// OfTheWeek is a bit mask indexed by DayOfWeek, with Sunday as bit 0. A mask of 65
			// allows Sunday and Saturday, and a mask of 0 rejects every day.
			DateTime dts = MCSystem.UnixEpoch.AddSeconds(ts);
			if(((1 << (int)dts.DayOfWeek) & OfTheWeek) == 0)
			{
				return false;
			}
			return true;
		}

		public void Parse( object[] obj )
		{
			ClassCode            = System.Convert.ToInt32( obj[0] );
			StreamNewsId         = System.Convert.ToInt32( obj[1] );
			IsImpossible         = System.Convert.ToInt32( obj[2] );
			ViewPriority         = System.Convert.ToInt32( obj[3] );
			StartTime            = System.Convert.ToUInt64( obj[4] );
			EndTime              = System.Convert.ToUInt64( obj[5] );
			FontType             = System.Convert.ToInt32( obj[6] );
			Message              = System.Text.Encoding.UTF8.GetString(obj[7] as byte[]);
			OfTheWeek           = System.Convert.ToInt32( obj[8] );
			DailyLoopStartTime   = System.Convert.ToUInt64( obj[9] );
			DailyLoopEndTime     = System.Convert.ToUInt64( obj[10] );
			TextType             = System.Convert.ToInt32( obj[11] );
		}
	}
}
