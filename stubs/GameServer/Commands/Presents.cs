// Game-server stand-in: the present box (list, receive, log) and the present codes.
using System;
using System.Collections.Generic;
using GameServer.Data;
using GameServer.State;
using GameServer.Wire;

namespace GameServer.Commands
{
	internal static class Presents
	{
		/// <summary>
		/// Codes the option screen accepts, once each per player: code, template id, count.
		/// </summary>
		static readonly object[][] Codes = {
			new object[] { "WELCOME", Ids.Ticket, 1 },
			new object[] { "FOREST", Ids.Money, 300 },
		};

		/// <summary>
		/// A new present (type: ServerDefine PRESENT_*) in the player's box.
		/// </summary>
		public static Present NewPresent(Player p, int type, int templateId, int count, long now)
		{
			var pr = new Present { Index = p.NewIndex(), State = 0, Type = type, TemplateId = templateId, Count = count, GetTime = now, DeleteTime = now + 30 * 86400 };
			p.Presents.Add(pr);
			return pr;
		}

		/// <summary>
		/// A unit present carries the unit's make: level, person, skills, rarity, status type.
		/// </summary>
		public static void DescribeUnit(Present pr, Unit u)
		{
			pr.Name = u.Name;
			pr.Values[0] = u.Level;
			pr.Values[1] = u.Person;
			pr.Values[2] = u.Skills[0];
			pr.Values[3] = u.Skills[1];
			pr.Values[4] = u.Skills[2];
			pr.Values[5] = u.Rarity;
			pr.Values[6] = u.StatusType;
		}

		/// <summary>
		/// A bonus row (login, event, ...) as a present; its name and value00..06 describe a unit prize.
		/// </summary>
		public static Present Bonus(Player p, int type, Rec row, string idColumn, string countColumn, long now)
		{
			if (row == null || row.Int(idColumn) == 0) {
				return null;
			}
			Present pr = NewPresent(p, type, row.Int(idColumn), row.Int(countColumn), now);
			pr.Name = (string)row.Get("name");
			for (int i = 0; i <= 6; i++) {
				pr.Values[i] = row.Int("value0" + i);
			}
			if ((pr.TemplateId & 0xFF0000) == 0x100000 && pr.Name.Length == 0) {
				pr.Name = Localisation.NameOf("UNIT_LOOKS_NAME_" + Master.UnitRow(pr.TemplateId)[1].ToString("x8"));
			}
			return pr;
		}

		[Api("present_get_list")]
		static void GetList(Request q, Reply r)
		{
			r.Add("RocPresentList", new { PresentList = q.Me.Presents.ConvertAll(Out.Present) });
		}

		[Api("present_log_get_list")]
		static void GetLog(Request q, Reply r)
		{
			var log = q.Me.PresentLog.ConvertAll(pr => Rec.Of("RocPresentLogInfo", new { PresentIndex = pr.Index, LogState = 1, LogTime = pr.LogTime, Type = pr.Type,
				TargetPlayerId = pr.TargetPlayerId, CommentId = pr.CommentId, CommentTitle = pr.Title, CommentText = pr.Text, GetItemTemplateId = pr.TemplateId,
				GetItemCount = pr.Count, Name = pr.Name, Value00 = pr.Values[0], Value01 = pr.Values[1], Value02 = pr.Values[2], Value03 = pr.Values[3],
				Value04 = pr.Values[4], Value05 = pr.Values[5], Value06 = pr.Values[6], Value07 = pr.Values[7], Value08 = pr.Values[8], Value09 = pr.Values[9] }));
			log.Reverse();
			r.Add("RocPresentLogList", new { PresentLogList = log });
		}

		/// <summary>
		/// Receives the presents of the comma separated indexes: each goes into the player's things and
		/// from the box into the log. A unit present needs room in the unit list.
		/// </summary>
		[Api("present_gain")]
		static void Gain(Request q, Reply r)
		{
			Player p = q.Me;
			long now = q.State.Now;
			var taken = new List<string>();
			var g = new Gains();
			foreach (string s in q.Str("present_index").Split(',', StringSplitOptions.RemoveEmptyEntries)) {
				int index;
				Present pr = int.TryParse(s, out index) ? p.Presents.Find(x => x.Index == index) : null;
				if (pr == null) {
					throw new ApiError(ResultCode.NO_ITEM, "no present " + s);
				}
				bool isUnit = (pr.TemplateId & 0xFF0000) == 0x100000;
				if (isUnit && p.Units.Count + pr.Count > p.UnitMax) {
					if (taken.Count == 0) {
						throw new ApiError(ResultCode.PLAYER, "unit list full");
					}
					break;
				}
				Rules.Give(p, pr.TemplateId, pr.Count, g, now, isUnit ? pr : null);
				p.Presents.Remove(pr);
				pr.LogTime = now;
				pr.State = 1;
				p.PresentLog.Add(pr);
				taken.Add(pr.Index.ToString());
			}
			var points = new List<Rec>();
			foreach (int[] e in g.EventPoints) {
				points.Add(Events.AddPoints(p, e[1], now));
			}
			var forest = new List<Rec>();
			r.Add("RocPresentGain", new { PresentIndex = string.Join(",", taken), UnitList = g.UnitRecs(p), WeaponList = g.WeaponRecs(), ItemList = g.ItemRecs(),
				PioneerMapList = g.MapRecs(p), MoneyInfo = g.MoneyRecs(p), FoodInfo = g.FoodRecs(p), MapQuestList = new List<Rec>(), TicketList = g.TicketRecs(),
				RecipeList = g.RecipeRecs(), MaxList = g.MaxRecs(), EventPointList = points, ForestPointInfo = forest });
		}

		/// <summary>
		/// A present code: a known one, not used before by this player, puts its present in the box.
		/// </summary>
		[Api("present_code_check")]
		static void CodeCheck(Request q, Reply r)
		{
			Player p = q.Me;
			string code = q.Str("present_code").Trim().ToUpperInvariant();
			object[] c = Array.Find(Codes, x => (string)x[0] == code);
			if (c == null || p.UsedPresentCodes.Contains(code)) {
				throw new ApiError(ResultCode.PRESENT_CODE, "present code " + code + " unknown or used");
			}
			p.UsedPresentCodes.Add(code);
			Present pr = NewPresent(p, 14, (int)c[1], (int)c[2], q.State.Now);
			r.Add("RocPresentList", new { PresentList = p.Presents.ConvertAll(Out.Present) });
		}
	}
}
