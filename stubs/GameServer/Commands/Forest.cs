// Game-server stand-in: the forest mini-game. Thirty grass slots (0-29) where forest units appear
// (AddTime), grow (ChangeTime) and can be caught (GetTime); a catch brings points and exp (the
// forest's level), the unit itself the first time, and a new unit in the slot. The goods in use
// (fan, dish, lure) make units come sooner.
using System;
using System.Collections.Generic;
using GameServer.Data;
using GameServer.State;
using GameServer.Wire;

namespace GameServer.Commands
{
	internal static class ForestCommands
	{
		public const int Slots = 30;

		/// <summary>
		/// A new player's forest: the tutorial's unit in slot 13, eight more ready to catch, the
		/// rest on their way.
		/// </summary>
		public static void Start(Player p, long now)
		{
			Forest f = p.Forest;
			f.Units.Clear();
			for (int i = 0; i < Slots; i++) {
				var u = new ForestUnit { Index = i };
				f.Units.Add(u);
				if (i == 13) {
					u.StatusId = 0x101000;
					u.AddTime = now - 30;
					u.ChangeTime = now - 20;
					u.GetTime = now - 10;
				}
				else if (i % 3 == 0) {
					Fill(p, u, now - 60);
				}
				else {
					Fill(p, u, now + 10 * i);
				}
			}
		}

		/// <summary>
		/// A new unit for the slot, appearing from the time on: a forest unit the forest's level
		/// allows (and, for some, once the unit they follow has been caught), the rarer ones less often.
		/// </summary>
		static void Fill(Player p, ForestUnit u, long from)
		{
			var pool = new List<int>();
			foreach (int[] f in Master.ForestSet) {
				if (f[1] <= p.Forest.Level && (f[4] == 0 || p.Forest.Got.ContainsKey(f[4]))) {
					for (int w = 0; w < 4 - f[2]; w++) {
						pool.Add(f[0]);
					}
				}
			}
			int grow = Grow(p);
			u.StatusId = pool[Rules.Random(pool.Count)];
			u.AddTime = from;
			u.ChangeTime = from + grow;
			u.GetTime = from + 2 * grow;
		}

		/// <summary>
		/// Seconds from one growth phase to the next: 20, less 5 for each good in use.
		/// </summary>
		static int Grow(Player p)
		{
			int n = 0;
			foreach (int id in p.Forest.UseItems) {
				if (id != 0) {
					n++;
				}
			}
			return 20 - 5 * n;
		}

		/// <summary>
		/// After a new good is put to use: the units still growing come sooner. The changed slots.
		/// </summary>
		public static List<Rec> Hurry(Player p, long now)
		{
			var ret = new List<Rec>();
			int grow = Grow(p);
			foreach (ForestUnit u in p.Forest.Units) {
				if (u.StatusId != 0 && u.GetTime > now + 2 * grow) {
					u.AddTime = Math.Min(u.AddTime, now);
					u.ChangeTime = now + grow;
					u.GetTime = now + 2 * grow;
					ret.Add(Slot(u));
				}
			}
			return ret;
		}

		public static Rec Info(Player p)
		{
			Forest f = p.Forest;
			return Rec.Of("RocForestInfo", new { Level = f.Level, Exp = f.Exp, Point = f.Point, TutorialCount = f.TutorialCount,
				UseItemTemplateId0 = f.UseItems[0], UseItemTemplateId1 = f.UseItems[1], UseItemTemplateId2 = f.UseItems[2] });
		}

		static Rec Slot(ForestUnit u)
		{
			return Rec.Of("RocForestUnitInfo", new { ForestUnitIndex = u.Index, UnitStatusId = u.StatusId, AddTime = u.AddTime, ChangeTime = u.ChangeTime, GetTime = u.GetTime });
		}

		static Rec Got(Forest f, int statusId)
		{
			int[] c = f.Got[statusId];
			long[] t = f.GotTimes[statusId];
			return Rec.Of("RocForestGetUnitInfo", new { ForestGetUnitIndex = c[1], GetUnitStatusId = statusId, GetCount = c[0], FirstGetTime = t[0], NewGetTime = t[1] });
		}

		[Api("forest_get_list")]
		static void GetList(Request q, Reply r)
		{
			Player p = q.Me;
			if (p.Forest.Units.Count == 0) {
				Start(p, q.State.Now);
			}
			var got = new List<Rec>();
			foreach (int status in p.Forest.Got.Keys) {
				got.Add(Got(p.Forest, status));
			}
			r.Add("RocForestAllInfo", new { ForestInfo = new List<Rec> { Info(p) }, ForestUnitList = p.Forest.Units.ConvertAll(Slot), ForestGetUnitList = got });
		}

		[Api("forest_tutorial_step")]
		static void TutorialStep(Request q, Reply r)
		{
			Player p = q.Me;
			p.Forest.TutorialCount++;
			r.Add("RocForestTutorialStep", new { TutorialCount = p.Forest.TutorialCount });
		}

		/// <summary>
		/// Catches the units of the comma separated slots.
		/// </summary>
		[Api("forest_unit_get")]
		static void UnitGet(Request q, Reply r)
		{
			Player p = q.Me;
			Forest f = p.Forest;
			long now = q.State.Now;
			var caught = new List<string>();
			var slots = new List<Rec>();
			var got = new List<Rec>();
			var g = new Gains();
			int addPoint = 0, level = f.Level;
			foreach (string s in q.Str("forest_unit_index").Split(',', StringSplitOptions.RemoveEmptyEntries)) {
				int index;
				if (!int.TryParse(s, out index) || index < 0 || index >= f.Units.Count) {
					throw new ApiError(ResultCode.ERR_VALIDATION + 0x0C, "bad slot " + s);
				}
				ForestUnit u = f.Units[index];
				if (u.StatusId == 0 || u.AddTime > now + 2) {
					continue;
				}
				int[] row = Array.Find(Master.ForestSet, x => x[0] == u.StatusId);
				addPoint += row[3];
				int[] c;
				if (!f.Got.TryGetValue(u.StatusId, out c)) {
					c = new[] { 0, f.Got.Count };
					f.Got[u.StatusId] = c;
					f.GotTimes[u.StatusId] = new long[] { now, now };
					// the first of its kind joins the player
					Rules.Give(p, u.StatusId, 1, g, now);
				}
				c[0]++;
				f.GotTimes[u.StatusId][1] = now;
				got.Add(Got(f, u.StatusId));
				caught.Add(s);
				Fill(p, u, now + 5);
				slots.Add(Slot(u));
			}
			f.Point += addPoint;
			f.Exp += addPoint;
			foreach (Rec lv in Master.Rows("Tm_forest_lvup_info")) {
				if (Convert.ToInt64(lv.Get("exp")) <= f.Exp && lv.Int("level") > f.Level) {
					f.Level = lv.Int("level");
				}
			}
			r.Add("RocForestUnitGet", new { ForestUnitIndex = string.Join(",", caught), ForestUnitList = slots, ForestGetUnitList = got, UnitList = g.UnitRecs(p),
				PresentList = g.PresentRecs(), ForestPointInfo = new List<Rec> { Rec.Of("RocForestPointInfo", new { AddPoint = addPoint, TotalPoint = f.Point,
				AddExp = addPoint, TotalExp = f.Exp, AddLv = f.Level - level, TotalLv = f.Level }) } });
		}

		/// <summary>
		/// The forest shop: the goods and prizes, each with what the player holds of it.
		/// </summary>
		[Api("forest_item_get_list")]
		static void ItemGetList(Request q, Reply r)
		{
			Player p = q.Me;
			var list = new List<Rec>();
			foreach (Rec offer in Shops.Offers(p)) {
				int shop = offer.Int("ShopItemId") & 0xFF0000;
				if (shop != 0xB30000 && shop != 0xB10000) {
					continue;
				}
				if (shop == 0xB10000 && !Shops.IsForestGood(offer.Int("GetItemTemplateId00"))) {
					continue;
				}
				Item held = p.Item(offer.Int("GetItemTemplateId00"));
				var none = new List<Rec>();
				list.Add(Rec.Of("RocForestItemInfo", new { ItemInfo = held == null ? Rec.Of("RocItemInfo") : Out.Item(held),
					price = shop == 0xB10000 ? new List<Rec> { offer } : none, ticket = none, payment = none, point = shop == 0xB30000 ? new List<Rec> { offer } : none }));
			}
			r.Add("RocForestItemList", new { ForestItemList = list });
		}
	}
}
