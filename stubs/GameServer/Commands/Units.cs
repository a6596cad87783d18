// Game-server stand-in: units (list, sale, level up, skill mix, equipment) and teams.
using System;
using System.Collections.Generic;
using GameServer.Data;
using GameServer.State;
using GameServer.Wire;

namespace GameServer.Commands
{
	internal static class UnitCommands
	{
		[Api("unit_get_list")]
		static void GetList(Request q, Reply r)
		{
			r.Add(Out.UnitList(q.Me));
		}

		/// <summary>
		/// The unit of that index and status, or a refusal.
		/// </summary>
		static Unit Find(Request q, Player p, string indexKey, string statusKey)
		{
			int index = q.Int(indexKey);
			Unit u = p.Unit(index);
			if (u == null || (statusKey != null && u.StatusId != q.Int(statusKey))) {
				throw new ApiError(ResultCode.PLAYER, "no unit " + index);
			}
			return u;
		}

		static void NotOut(Player p, Unit u)
		{
			Team t = p.TeamOf(u);
			if (t != null && t.State != Rules.TEAM_STAND) {
				throw new ApiError(ResultCode.TEAM, "unit " + u.Index + " is out exploring");
			}
		}

		static void Remove(Player p, Unit u)
		{
			Team t = p.TeamOf(u);
			if (t != null) {
				int i = Array.IndexOf(t.Members, u.Index);
				t.Members[i] = -1;
				if (i == 0) {
					// the next member leads
					int next = Array.FindIndex(t.Members, m => m >= 0);
					if (next > 0) {
						t.Members[0] = t.Members[next];
						t.Members[next] = -1;
					}
				}
			}
			p.Units.Remove(u);
		}

		/// <summary>
		/// Sells a unit: it goes (its weapon back to the weapons) and pays its sale value and its
		/// rarity's tickets. The last unit of team 0 can't go.
		/// </summary>
		[Api("unit_delete")]
		static void Delete(Request q, Reply r)
		{
			Player p = q.Me;
			Unit u = Find(q, p, "unit_index", "unit_status_id");
			NotOut(p, u);
			Team t = p.TeamOf(u);
			if (t != null && t.Number == 0 && Array.FindAll(t.Members, m => m >= 0).Length == 1) {
				throw new ApiError(ResultCode.TEAM, "team 0 needs a unit");
			}
			long now = q.State.Now;
			var g = new Gains();
			foreach (int w in u.Weapons) {
				Rules.Give(p, w, 1, g, now);
			}
			Rec status = Master.Rows("Tm_unit_status_info").Find(x => x.Int("unit_status_id") == u.StatusId && x.Int("rarity") == u.Rarity);
			Rec rarity = Master.Find("Tm_unit_rarity_info", "rarity", u.Rarity);
			Remove(p, u);
			Rules.Give(p, Ids.Money, status.Int("sale_value"), g, now);
			Rules.Give(p, rarity.Int("get_ticket_id"), rarity.Int("get_ticket_count"), g, now);
			BookEntry b;
			if (p.PictureBook.TryGetValue(u.LooksId, out b)) {
				b.SaleCount++;
			}
			p.Count("SaleTotalCount", 1);
			p.Count("SaleTotalMoney", status.Int("sale_value"));
			r.Add(Out.Money(p, g.Money));
			foreach (Ticket tk in g.Tickets) {
				r.Add(Out.Ticket(tk));
			}
			foreach (Weapon w in g.Weapons) {
				r.Add(Out.Weapon(w));
			}
			r.Add(Out.TeamList(p));
		}

		/// <summary>
		/// Equips the weapon in the slot; the weapon that was there goes back to the weapons.
		/// </summary>
		[Api("unit_cheng_weapon")]
		static void ChangeWeapon(Request q, Reply r)
		{
			Player p = q.Me;
			Unit u = Find(q, p, "unit_index", null);
			int pos = q.Int("set_weapon_pos", 0, 2);
			int set = q.Int("set_weapon_id");
			int old = q.Int("delete_weapon_id");
			NotOut(p, u);
			if (old != u.Weapons[pos]) {
				throw new ApiError(ResultCode.WEAPON_CHANGE, "slot " + pos + " holds " + u.Weapons[pos].ToString("x"));
			}
			var g = new Gains();
			if (set != 0) {
				Weapon w = p.Weapons.Find(x => x.WeaponId == set);
				if (w == null || w.Count <= 0) {
					throw new ApiError(ResultCode.WEAPON_CHANGE, "no weapon " + set.ToString("x"));
				}
				w.Count--;
				if (w.Count <= 0) {
					p.Weapons.Remove(w);
				}
				g.Weapons.Add(w);
			}
			if (old != 0) {
				Rules.Give(p, old, 1, g, q.State.Now);
			}
			u.Weapons[pos] = set;
			r.Add(Out.Unit(p, u));
			foreach (Weapon w in g.Weapons) {
				r.Add(Out.Weapon(w));
			}
		}

		/// <summary>
		/// Feeds items to a unit: each gives its exp (half again for a type 2 item of the unit's
		/// attribute) and costs the coins of its money type at the unit's level.
		/// </summary>
		[Api("unit_strengthen")]
		static void Strengthen(Request q, Reply r)
		{
			Player p = q.Me;
			Unit u = Find(q, p, "unit_index", "unit_status_id");
			NotOut(p, u);
			int exp = 0, cost = 0, used = 0;
			var g = new Gains();
			for (int i = 0; i < 3; i++) {
				string n = "_0" + i;
				int templateId = q.Int("item_template_id" + n);
				int count = q.Int("item_count" + n);
				if (templateId == 0 || count <= 0) {
					continue;
				}
				Rec info = Master.Find("Tm_item_info", "item_template_id", templateId);
				if (info == null || info.Int("exp_value") <= 0) {
					throw new ApiError(ResultCode.ITEM, "item " + templateId.ToString("x") + " gives no exp");
				}
				int each = info.Int("exp_value");
				if (info.Int("item_use_type") == 2 && info.Int("item_value_0") == u.Attribute) {
					each = each * 3 / 2;
				}
				exp += each * count;
				cost += UseMoney(info.Int("use_money_type"), u.Level) * count;
				used += count;
				if (p.Item(templateId) == null || p.Item(templateId).Count < count) {
					throw new ApiError(ResultCode.ITEM, "not enough " + templateId.ToString("x"));
				}
			}
			if (used == 0) {
				throw new ApiError(ResultCode.ITEM, "nothing to feed");
			}
			if (p.Money < cost) {
				throw new ApiError(ResultCode.MONEY, "needs " + cost + " coins");
			}
			for (int i = 0; i < 3; i++) {
				string n = "_0" + i;
				Rules.Take(p, q.Int("item_template_id" + n), q.Int("item_count" + n), g);
			}
			p.Money -= cost;
			Rules.AddExp(u, exp);
			p.Count("StrengthenTotalCount", 1);
			p.Count("StrengthenItemTotalCount", used);
			p.Count("StrengthenTotalMoney", cost);
			r.Add("RocUnitList", new { UnitList = new List<Rec> { Out.Unit(p, u) } });
			foreach (Item it in g.Items) {
				r.Add(Out.Item(it));
			}
			r.Add(Out.Money(p, -cost));
		}

		static int UseMoney(int type, int level)
		{
			Rec best = null;
			foreach (Rec x in Master.Rows("Tm_item_use_money_list")) {
				if (x.Int("use_money_type") == type && x.Int("level") <= level && (best == null || x.Int("level") > best.Int("level"))) {
					best = x;
				}
			}
			return best == null ? 0 : best.Int("use_money");
		}

		/// <summary>
		/// Skill mix: the sacrifice goes, the coins are paid (the skill's price at the sacrifice's
		/// level discount), and with the sacrifice skill's chance (per mille; its max at max level,
		/// raised by the item as the client's ItemData.UseSuccessRate shows it) the base unit learns
		/// the skill in the slot; the sacrifice's rarity leaves its bonus items (and its max ones from
		/// a unit at max level). RocUnitAcquireSkill.Result is 0x1000 on success.
		/// </summary>
		[Api("unit_acquire_skill")]
		static void AcquireSkill(Request q, Reply r)
		{
			Player p = q.Me;
			Unit b = Find(q, p, "base_unit_index", "base_unit_status_id");
			Unit s = Find(q, p, "use_unit_index", "use_unit_status_id");
			int add = q.Int("add_skill_id");
			int pos = q.Int("delete_skill_pos", 0, 2);
			int item = q.Int("item_template_id");
			int itemCount = q.Int("item_count");
			NotOut(p, b);
			NotOut(p, s);
			if (b == s || Array.IndexOf(s.Skills, add) < 0 || b.Skills[pos] != q.Int("delete_skill_id")) {
				throw new ApiError(ResultCode.PLAYER, "bad skill mix");
			}
			Rec skill = Master.Find("Tm_skill_info", "skill_id", add);
			Rec lv = Master.Find("Tm_unit_lvup_info", "level", s.Level);
			int price = skill.Int("skill_acquire_money") * (lv == null ? 1000 : lv.Int("skill_acquire_discount")) / 1000;
			if (p.Money < price) {
				throw new ApiError(ResultCode.MONEY, "needs " + price + " coins");
			}
			int rate = s.Level >= Rules.LevelMax(s.Rarity) ? skill.Int("skill_acquire_probability_max") : skill.Int("skill_acquire_probability");
			var g = new Gains();
			if (item != 0 && itemCount > 0) {
				Rec info = Master.Find("Tm_item_info", "item_template_id", item);
				if (info == null || !Rules.Take(p, item, itemCount, g)) {
					throw new ApiError(ResultCode.ITEM, "no item " + item.ToString("x"));
				}
				switch (info.Int("item_use_type")) {
				case 13:
				case 15:
					rate += info.Int("item_value_0") * 1000 / 100;
					break;
				case 12:
				case 14:
					rate += rate * info.Int("item_value_0") / 100;
					break;
				}
			}
			p.Money -= price;
			Remove(p, s);
			Rec rarity = Master.Find("Tm_unit_rarity_info", "rarity", s.Rarity);
			Rules.Give(p, rarity.Int("skill_acquire_item_id"), rarity.Int("skill_acquire_item_count"), g, q.State.Now);
			if (s.Level >= Rules.LevelMax(s.Rarity)) {
				Rules.Give(p, rarity.Int("skill_acquire_item_id_max"), rarity.Int("skill_acquire_item_count_max"), g, q.State.Now);
			}
			bool success = Rules.Random(1000) < rate;
			if (success) {
				b.Skills[pos] = add;
			}
			p.Count("SkillAcquireTotalCount", 1);
			p.Count("SkillAcquireTotalMoney", price);
			var teams = new List<Rec>();
			foreach (Team t in p.Teams) {
				teams.Add(Out.Team(p, t));
			}
			r.Add("RocUnitAcquireSkill", new { Result = success ? ResultCode.SUCCESS : 0, ItemList = g.ItemRecs(), UnitList = new List<Rec> { Out.Unit(p, b) },
				MoneyInfo = new List<Rec> { Out.Money(p, -price) }, TicketList = new List<Rec>(), TeamList = teams });
		}

		[Api("team_get_list")]
		static void TeamGetList(Request q, Reply r)
		{
			r.Add(Out.TeamList(q.Me));
		}

		/// <summary>
		/// Sets a team's members (unit_index_0 leads; -1 empty). A unit leaves any other team it was
		/// in; teams out exploring can't change.
		/// </summary>
		[Api("team_cheng")]
		static void TeamChange(Request q, Reply r)
		{
			Player p = q.Me;
			Team t = p.Teams[q.Int("team_no", 0, p.Teams.Length - 1)];
			int[] members = new int[5];
			for (int i = 0; i < 5; i++) {
				members[i] = q.Int("unit_index_" + i);
				if (members[i] >= 0 && p.Unit(members[i]) == null) {
					throw new ApiError(ResultCode.TEAM, "no unit " + members[i]);
				}
				if (members[i] >= 0 && Array.IndexOf(members, members[i]) < i) {
					throw new ApiError(ResultCode.TEAM, "unit " + members[i] + " twice");
				}
			}
			if (t.State != Rules.TEAM_STAND) {
				throw new ApiError(ResultCode.TEAM, "team " + t.Number + " is out");
			}
			// empty slots close up behind the leader
			var packed = new List<int>(Array.FindAll(members, m => m >= 0));
			if (packed.Count == 0 && t.Number == 0) {
				throw new ApiError(ResultCode.TEAM, "team 0 needs a unit");
			}
			var changed = new List<Team> { t };
			foreach (int m in packed) {
				Team other = p.TeamOf(p.Unit(m));
				if (other != null && other != t) {
					if (other.State != Rules.TEAM_STAND) {
						throw new ApiError(ResultCode.TEAM, "unit " + m + " is out exploring");
					}
					other.Members[Array.IndexOf(other.Members, m)] = -1;
					changed.Add(other);
				}
			}
			for (int i = 0; i < 5; i++) {
				t.Members[i] = i < packed.Count ? packed[i] : -1;
			}
			foreach (Team c in changed) {
				r.Add(Out.Team(p, c));
			}
			r.Add(Out.UnitList(p));
		}
	}
}
