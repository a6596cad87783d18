// Game-server stand-in: events (Tm_event_list): entry, points by event day, total and daily
// bonuses, the story step.
using System;
using System.Collections.Generic;
using GameServer.Data;
using GameServer.State;
using GameServer.Wire;

namespace GameServer.Commands
{
	internal static class Events
	{
		static Rec Row(int eventId)
		{
			return Master.Find("Tm_event_list", "event_id", eventId);
		}

		public static bool IsOpen(int eventId, long now)
		{
			Rec e = Row(eventId);
			return e != null && (ulong)now >= Convert.ToUInt64(e.Get("start_date")) && (ulong)now < Convert.ToUInt64(e.Get("end_date"));
		}

		/// <summary>
		/// Days since the event started, counted at midnight JST (Tm_event_list_list.Days).
		/// </summary>
		static int Day(Rec e, long now)
		{
			long start = (long)Convert.ToUInt64(e.Get("start_date"));
			return (int)((now + 32400) / 86400 - (start + 32400) / 86400);
		}

		static EventState State(Player p, int eventId)
		{
			EventState s;
			if (!p.Events.TryGetValue(eventId, out s)) {
				s = new EventState { EventId = eventId };
				p.Events[eventId] = s;
			}
			return s;
		}

		/// <summary>
		/// Points for the open map event the player entered (today's), or null.
		/// </summary>
		public static Rec AddPoints(Player p, int points, long now)
		{
			foreach (EventState s in p.Events.Values) {
				Rec e = Row(s.EventId);
				if (s.EntryFlag == 0 || e.Int("event_type") != 0 || !IsOpen(s.EventId, now)) {
					continue;
				}
				int day = Day(e, now);
				int had;
				s.PointsByDay.TryGetValue(day, out had);
				s.PointsByDay[day] = had + points;
				s.LastTime = now;
				return Rec.Of("RocEventPointInfo", new { EventId = s.EventId, EventDay = day, Point = had + points, LastTime = now });
			}
			return Rec.Of("RocEventPointInfo");
		}

		static Rec Info(EventState s)
		{
			return Rec.Of("RocEventInfo", new { EventId = s.EventId, EntryFlag = s.EntryFlag, LoginCount = s.LoginCount, LastTime = s.LastTime, Step = s.Step });
		}

		static Rec PointList(Player p)
		{
			var list = new List<Rec>();
			foreach (EventState s in p.Events.Values) {
				foreach (var kv in s.PointsByDay) {
					list.Add(Rec.Of("RocEventPointInfo", new { EventId = s.EventId, EventDay = kv.Key, Point = kv.Value, LastTime = s.LastTime }));
				}
			}
			return Rec.Of("RocEventPointList", new { EventPointList = list });
		}

		static Rec BonusList(Player p)
		{
			var list = new List<Rec>();
			foreach (EventState s in p.Events.Values) {
				foreach (int[] c in s.Claimed) {
					list.Add(Rec.Of("RocEventBonusInfo", new { EventId = s.EventId, Type = c[0], EventBonusIndex = c[1] }));
				}
			}
			return Rec.Of("RocEventBonusList", new { EventBonusList = list });
		}

		/// <summary>
		/// The events of the data set as the player stands in them, their points and the bonuses taken.
		/// </summary>
		[Api("event_get_list")]
		static void GetList(Request q, Reply r)
		{
			Player p = q.Me;
			var list = new List<Rec>();
			foreach (Rec e in Master.Rows("Tm_event_list")) {
				list.Add(Info(State(p, e.Int("event_id"))));
			}
			r.Add("RocEventList", new { EventList = list });
			r.Add(PointList(p));
			r.Add(BonusList(p));
		}

		/// <summary>
		/// Enters an event from its ready date (the entry screen) until its end: pays its entry items and
		/// opens its map.
		/// </summary>
		[Api("event_entry")]
		static void Entry(Request q, Reply r)
		{
			Player p = q.Me;
			long now = q.State.Now;
			int eventId = q.Int("event_id");
			Rec e = Row(eventId);
			if (e == null || (ulong)now < Convert.ToUInt64(e.Get("ready_date")) || (ulong)now >= Convert.ToUInt64(e.Get("end_date"))) {
				throw new ApiError(ResultCode.EVENT_ENTRY_TIME_OVER, "event " + eventId.ToString("x") + " can't be entered now");
			}
			EventState s = State(p, eventId);
			var g = new Gains();
			if (s.EntryFlag == 0) {
				int item = e.Int("entry_item_template_id"), count = e.Int("entry_item_count");
				if (item != 0 && !Rules.Take(p, item, count, g)) {
					throw new ApiError(ResultCode.ITEM, "entry needs " + count + " of " + item.ToString("x"));
				}
				s.EntryFlag = 1;
				s.LastTime = now;
				foreach (Rec w in Master.Rows("Tm_pioneer_world_info")) {
					if (w.Int("event_id") == eventId) {
						Rules.Give(p, w.Int("map_template_id"), 1, g, now);
					}
				}
				foreach (Rec quest in Master.Rows("Tm_event_quest_list")) {
					if (p.Maps.ContainsKey(quest.Int("map_template_id"))) {
						Quests.Open(p, quest.Int("quest_group_id"), now);
					}
				}
			}
			r.Add(Info(s));
			foreach (Item it in g.Items) {
				r.Add(Out.Item(it));
			}
			foreach (int map in g.Maps) {
				r.Add(Out.Map(p.Maps[map]));
			}
			r.Add(Quests.List(p));
		}

		/// <summary>
		/// Takes the bonuses reached: type 1 by the event's total points, 2 by each day's; one
		/// (event_index) or, with all_flag 1, all of them. They go to the present box.
		/// </summary>
		[Api("event_bonus_gain")]
		static void BonusGain(Request q, Reply r)
		{
			Player p = q.Me;
			long now = q.State.Now;
			int type = q.Int("type", 1, 2);
			bool all = q.Int("all_flag") != 0;
			int eventId = q.Int("event_id");
			int index = all ? -1 : q.Int("event_index");
			Rec e = Row(eventId);
			if (e == null || now >= (long)Convert.ToUInt64(e.Get("close_date"))) {
				throw new ApiError(ResultCode.EVENT_TIME_OVER, "event " + eventId.ToString("x") + " is over");
			}
			EventState s = State(p, eventId);
			int total = 0;
			foreach (int v in s.PointsByDay.Values) {
				total += v;
			}
			var claimed = new List<Rec>();
			var presents = new List<Rec>();
			string table = type == 1 ? "Tm_event_bonus_total_list" : "Tm_event_bonus_daily_list";
			foreach (Rec b in Master.Rows(table)) {
				int bi = b.Int("event_bonus_index");
				if (b.Int("event_id") != eventId || (!all && bi != index) || s.Claimed.Exists(c => c[0] == type && c[1] == bi)) {
					continue;
				}
				int have = total;
				if (type == 2) {
					s.PointsByDay.TryGetValue(b.Int("day"), out have);
				}
				if (have < b.Int("point")) {
					continue;
				}
				s.Claimed.Add(new[] { type, bi });
				claimed.Add(Rec.Of("RocEventBonusInfo", new { EventId = eventId, Type = type, EventBonusIndex = bi }));
				Present pr = Presents.Bonus(p, 23, b, "item_template_id", "item_count", now);
				if (pr != null) {
					presents.Add(Out.Present(pr));
				}
			}
			if (claimed.Count == 0) {
				throw new ApiError(ResultCode.EVENT_BONUS, "no bonus to take");
			}
			r.Add("RocEventBonusGain", new { EventBonusList = claimed, PresentList = presents });
			r.Add(BonusList(p));
			r.Add(PointList(p));
		}

		/// <summary>
		/// The event's story step: 1 once its opening was seen, 20 once its ending was.
		/// </summary>
		[Api("event_step")]
		static void Step(Request q, Reply r)
		{
			Player p = q.Me;
			int eventId = q.Int("event_id");
			if (Row(eventId) == null) {
				throw new ApiError(ResultCode.PLAYER, "no event " + eventId.ToString("x"));
			}
			EventState s = State(p, eventId);
			s.Step = s.Step == 0 ? 1 : 20;
			r.Add(Info(s));
		}
	}
}
