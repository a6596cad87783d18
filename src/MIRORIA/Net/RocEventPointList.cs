/*
 * Holds event point records and counts how many event rewards can still be claimed. Points are
 * summed over every record matching an event, and a day for daily points, so several records for
 * the same pair add up. The gain counts walk the master reward lists, keep rewards whose required
 * point is reached, and drop those already found in the cached RocEventBonusList.
 */
using System;

namespace MIRORIA.Net
{
	/// <summary>
	/// イベントポイント(イベント・日毎)。報酬の受け取れる数はマスタの必要ポイントと受け取り済み報酬
	/// (RocEventBonusList)から数える
	/// </summary>
	public class RocEventPointList : IMsgPack
	{
		public RocEventPointList(){}

		/// <summary>
		/// 累計ポイント
		/// </summary>
		public int GetTotalEventPoint(int eventId)
		{
			int total = 0;
			foreach (RocEventPointInfo info in EventPointList) {
				if (info.EventId == eventId) {
					total += info.Point;
				}
			}
			return total;
		}

		/// <summary>
		/// その日(0から)のポイント
		/// </summary>
		public int GetDailyEventPoint(int eventId, int day)
		{
			int point = 0;
			foreach (RocEventPointInfo info in EventPointList) {
				if (info.EventId == eventId && info.EventDay == day) {
					point += info.Point;
				}
			}
			return point;
		}

		/// <summary>
		/// 受け取れる累計報酬の数
		/// </summary>
		public int GetTotalBonusGainCount(int eventId)
		{
			RocEventBonusList bonus = NetCache.SharedInstance.Get(ServerClassCode.RocEventBonusList) as RocEventBonusList;
			int point = GetTotalEventPoint(eventId);
			int count = 0;
			foreach (Tm_event_bonus_total_list_list item in MIRORIAApp.ItemTemplateManager.Get<Tm_event_bonus_total_list>().GetDataFromEventID(eventId)) {
				// A reward needs at most the total: needing 100 with 100 points counts, needing
				// 101 does not.
				if (item.point > point) continue;
				// With no cached bonus list nothing counts as claimed, so every reached reward is
				// counted.
				if (bonus != null && bonus.GetData(1, eventId, item.event_bonus_index) != null) continue;
				++count;
			}
			return count;
		}

		/// <summary>
		/// 受け取れるデイリー報酬の数(全日分)
		/// </summary>
		public int GetDailyBonusGainCount(int eventId)
		{
			RocEventBonusList bonus = NetCache.SharedInstance.Get(ServerClassCode.RocEventBonusList) as RocEventBonusList;
			Tm_event_bonus_daily_list daily = MIRORIAApp.ItemTemplateManager.Get<Tm_event_bonus_daily_list>();
			int count = 0;
			// Each day from 0 up to the event's day count is compared with that day's own points
			// only, so 50 points on day 1 do not unlock a day-0 reward.
			for (int day = 0; day < daily.GetTotalDayCount(eventId); ++day) {
				Tm_event_bonus_daily_list_list[] items = daily.GetData(eventId, day);
				int point = GetDailyEventPoint(eventId, day);
				foreach (Tm_event_bonus_daily_list_list item in items) {
					if (item.point > point) continue;
					if (bonus != null && bonus.GetData(2, eventId, item.event_bonus_index) != null) continue;
					++count;
				}
			}
			return count;
		}

		public int GetAllBonusGainCount(int eventId)
		{
			// Sum of both counts; each one reads the bonus cache on its own.
			return GetTotalBonusGainCount(eventId) + GetDailyBonusGainCount(eventId);
		}

        // クラス種別
        public int ClassCode { get; protected set; }
        // イベントポイント一覧
        public RocEventPointInfo[] EventPointList { get; protected set; }

		public void Parse( object[] obj )
		{
			ClassCode = Convert.ToInt32( obj[ 0 ] );
            EventPointList = MsgPackHelper.ParseArrayList<RocEventPointInfo>(obj[1] as object[]);
		}
	}
}
