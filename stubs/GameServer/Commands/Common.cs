// Game-server stand-in: what several areas share: the records that describe a player's things
// (Out) and the rules that change them (Rules: units and their stats, gains by template id).
using System;
using System.Collections.Generic;
using GameServer.Data;
using GameServer.State;
using GameServer.Wire;

namespace GameServer.Commands
{
	/// <summary>
	/// Things a call granted, to be answered in the shape of the reply (RocShopBuy, RocPresentGain, ...).
	/// </summary>
	internal sealed class Gains
	{
		public readonly List<Unit> Units = new List<Unit>();
		public readonly List<Present> PresentUnits = new List<Present>();	// units that went to the present box
		public readonly List<Item> Items = new List<Item>();
		public readonly List<Weapon> Weapons = new List<Weapon>();
		public readonly List<Ticket> Tickets = new List<Ticket>();
		public readonly List<Recipe> Recipes = new List<Recipe>();
		public readonly List<int> Maps = new List<int>();
		public readonly List<int[]> EventPoints = new List<int[]>();	// event id, points
		public readonly List<int[]> Max = new List<int[]>();		// template id, added, total
		public int Money, Food;

		public List<Rec> UnitRecs(Player p) { return Out.Units(p, Units); }
		public List<Rec> ItemRecs() { return Items.ConvertAll(Out.Item); }
		public List<Rec> WeaponRecs() { return Weapons.ConvertAll(Out.Weapon); }
		public List<Rec> TicketRecs() { return Tickets.ConvertAll(Out.Ticket); }
		public List<Rec> RecipeRecs() { return Recipes.ConvertAll(Out.Recipe); }
		public List<Rec> MapRecs(Player p) { return Maps.ConvertAll(m => Out.Map(p.Maps[m])); }
		public List<Rec> MoneyRecs(Player p) { return Money == 0 ? new List<Rec>() : new List<Rec> { Out.Money(p, Money) }; }
		public List<Rec> FoodRecs(Player p) { return Food == 0 ? new List<Rec>() : new List<Rec> { Out.Food(p, Food) }; }
		public List<Rec> MaxRecs() { return Max.ConvertAll(m => Rec.Of("RocMaxInfo", new { TemplateId = m[0], AddCount = m[1], TotalCount = m[2] })); }
		public List<Rec> PresentUnitRecs() { return PresentUnits.ConvertAll(Out.PresentUnit); }
		public List<Rec> PresentRecs() { return PresentUnits.ConvertAll(Out.Present); }
	}

	internal static class Rules
	{
		public const int TEAM_STAND = 1, TEAM_PLAY = 2, TEAM_WAIT = 3;
		public const int FoodHealingTime = 300;		// the tank fills by 1 food every 5 minutes

		/// <summary>
		/// Brings the tank up to now (as the client's RocPlayerSync.FoodNow counts) and gives its food.
		/// </summary>
		public static int Food(Player p, long now)
		{
			if (p.FoodSince == 0 || p.Food >= p.FoodMax) {
				p.FoodSince = now;
				return p.Food;
			}
			long steps = (now - p.FoodSince) / FoodHealingTime;
			p.Food = (int)Math.Min(p.FoodMax, p.Food + steps);
			p.FoodSince = p.Food >= p.FoodMax ? now : p.FoodSince + steps * FoodHealingTime;
			return p.Food;
		}

		static readonly Random random = new Random();

		public static int Random(int max)
		{
			lock (random) {
				return random.Next(max);
			}
		}

		public static int LevelMax(int rarity)
		{
			Rec r = Master.Find("Tm_unit_rarity_info", "rarity", rarity);
			return r == null ? 20 : r.Int("level_max");
		}

		public static int ExpOf(int level)
		{
			Rec r = Master.Find("Tm_unit_lvup_info", "level", level);
			return r == null ? int.MaxValue : r.Int("exp");
		}

		/// <summary>
		/// A new unit of that status (not yet in the player's list).
		/// </summary>
		public static Unit NewUnit(Player p, int statusId, int level, long now)
		{
			int[] row = Master.UnitRow(statusId);
			if (row == null) {
				throw new ApiError(ResultCode.FAILURE, "no unit " + statusId.ToString("x"));
			}
			var u = new Unit();
			u.Index = p.NewUnitIndex();
			u.StatusId = statusId;
			u.LooksId = row[1];
			u.Rarity = row[2];
			u.StatusType = row[3];
			u.Skills[0] = row[4];
			u.Level = Math.Max(1, level);
			u.Exp = ExpOf(u.Level);
			u.Person = (u.Index * 7 + statusId) % 5;
			u.Attribute = statusId % 3;
			u.Name = Localisation.NameOf("UNIT_LOOKS_NAME_" + u.LooksId.ToString("x8"));
			u.GetTime = now;
			Recalculate(u);
			return u;
		}

		/// <summary>
		/// The unit's stats at its level: from the status row's base towards the type's share of its
		/// max (the client's OwnUnitData.MaxStatus), evenly over the levels.
		/// </summary>
		public static void Recalculate(Unit u)
		{
			Rec s = Master.Rows("Tm_unit_status_info").Find(r => r.Int("unit_status_id") == u.StatusId && r.Int("rarity") == u.Rarity);
			Rec type = Master.Find("Tm_unit_status_type_info", "status_type", u.StatusType);
			int levelMax = LevelMax(u.Rarity);
			Func<string, string, int> stat = (name, form) => {
				int b = s.Int(name);
				Rec f = Master.Find("Tm_unit_status_form_info", "form", type.Int(form));
				int max = b + (s.Int(name + "_max") - b) * f.Int("percentage_9") / 1000;
				return b + (max - b) * (u.Level - 1) / Math.Max(1, levelMax - 1);
			};
			u.Life = stat("life", "life_form");
			u.Attack = stat("attack", "attack_form");
			u.Defense = stat("defense", "defense_form");
			u.Search = stat("search", "search_form");
			u.Move = stat("move", "move_form");
			Rec looks = Master.Find("Tm_unit_looks_info", "unit_status_id", u.StatusId);
			u.Stamina = looks == null ? 800 : looks.Int("stamina");
			u.Luck = 10 + u.Rarity * 5;
		}

		/// <summary>
		/// Adds exp and raises the level while the exp reaches the next one. True when the level rose.
		/// </summary>
		public static bool AddExp(Unit u, int exp)
		{
			int levelMax = LevelMax(u.Rarity);
			int before = u.Level;
			u.Exp = Math.Min(u.Exp + exp, ExpOf(levelMax));
			while (u.Level < levelMax && u.Exp >= ExpOf(u.Level + 1)) {
				u.Level++;
			}
			if (u.Level != before) {
				Recalculate(u);
			}
			return u.Level != before;
		}

		/// <summary>
		/// Gives count of the template id, by its kind (the client's ItemData.Kind), and notes it in g.
		/// </summary>
		public static void Give(Player p, int templateId, int count, Gains g, long now, Present unitSource = null)
		{
			if (templateId == 0 || count == 0) {
				return;
			}
			if (templateId == Ids.Money) {
				p.Money += count;
				g.Money += count;
				return;
			}
			if (templateId == Ids.Food) {
				int add = Math.Min(count, Math.Max(0, p.FoodMax - Food(p, now)));
				p.Food += add;
				g.Food += add;
				return;
			}
			if ((templateId & 0xFFFFF0) == 0xF00000) {
				int total = 0;
				switch (templateId) {
				case 0xF00002: total = p.ItemMax += count; break;
				case 0xF00003: total = p.UnitMax += count; break;
				case 0xF00004: total = p.WeaponMax += count; break;
				case 0xF00005: total = p.FriendMax += count; break;
				case 0xF00006: total = p.FoodMax += count; break;
				case 0xF00007: total = p.FoodItemMax += count; break;
				case 0xF00008:
					p.Forest.Point += count;
					return;
				default: return;
				}
				g.Max.Add(new[] { templateId, count, total });
				return;
			}
			if ((templateId & 0xF00000) == 0x200000) {
				Weapon w = p.Weapons.Find(x => x.WeaponId == templateId);
				if (w == null) {
					w = new Weapon { Index = p.NewIndex(), WeaponId = templateId };
					p.Weapons.Add(w);
				}
				w.Count += count;
				Note(g.Weapons, w);
				return;
			}
			switch (templateId & 0xFF0000) {
			case 0x100000:
				for (int i = 0; i < count; i++) {
					Unit u = NewUnit(p, templateId, unitSource == null ? 1 : Math.Max(1, unitSource.Values[0]), now);
					if (unitSource != null && unitSource.Values[5] > 0) {
						u.Rarity = Math.Min(5, unitSource.Values[5]);
						Recalculate(u);
					}
					if (p.Units.Count >= p.UnitMax) {
						// no room: the unit waits in the present box
						Present pr = Presents.NewPresent(p, 6, templateId, 1, now);
						Presents.DescribeUnit(pr, u);
						g.PresentUnits.Add(pr);
						continue;
					}
					p.Units.Add(u);
					Book(p, u.LooksId, now);
					g.Units.Add(u);
				}
				return;
			case 0xA00000:
				Ticket t = p.Ticket(templateId);
				if (t == null) {
					t = new Ticket { Index = p.NewIndex(), TicketId = templateId };
					p.Tickets.Add(t);
				}
				t.Count += count;
				Note(g.Tickets, t);
				return;
			case 0xC00000:
			case 0xC10000:
				Recipe r = p.Recipes.Find(x => x.RecipeId == templateId);
				if (r == null) {
					r = new Recipe { Index = p.NewIndex(), RecipeId = templateId, GetTime = now };
					p.Recipes.Add(r);
					Note(g.Recipes, r);
				}
				return;
			case 0xE00000:
				g.EventPoints.Add(new[] { templateId, count });
				return;
			case 0x500000:
			case 0x510000:
				if (!p.Maps.ContainsKey(templateId)) {
					Pioneer.OpenMap(p, templateId);
					g.Maps.Add(templateId);
				}
				return;
			}
			Item it = p.Item(templateId);
			if (it == null) {
				it = new Item { Index = p.NewIndex(), TemplateId = templateId };
				p.Items.Add(it);
			}
			it.Count += count;
			Book(p, templateId, now);
			Note(g.Items, it);
		}

		static void Note<T>(List<T> list, T x)
		{
			if (!list.Contains(x)) {
				list.Add(x);
			}
		}

		/// <summary>
		/// Takes count of an item; false (and nothing taken) when the player holds fewer.
		/// </summary>
		public static bool Take(Player p, int templateId, int count, Gains g)
		{
			Item it = p.Item(templateId);
			if (count <= 0 || it == null || it.Count < count) {
				return count <= 0;
			}
			it.Count -= count;
			if (it.Count <= 0) {
				p.Items.Remove(it);
			}
			Note(g.Items, it);
			return true;
		}

		/// <summary>
		/// The picture book: what the player has got (items by template id, units by looks id).
		/// </summary>
		public static void Book(Player p, int id, long now)
		{
			BookEntry b;
			if (!p.PictureBook.TryGetValue(id, out b)) {
				b = new BookEntry { GetId = id, FirstGetTime = now };
				p.PictureBook[id] = b;
			}
			b.GetCount++;
			b.NewGetTime = now;
		}
	}

	/// <summary>
	/// The records of a player's things, in the client's Roc* layouts.
	/// </summary>
	internal static class Out
	{
		public static Rec Unit(Player p, Unit u)
		{
			Team t = p.TeamOf(u);
			return Rec.Of("RocUnitInfo", new {
				UnitIndex = u.Index, UnitStatusId = u.StatusId, UnitLooksId = u.LooksId, UnitName = u.Name, State = 0, Rarity = u.Rarity, StatusType = u.StatusType,
				Level = u.Level, Exp = u.Exp, Life = u.Life, Stamina = u.Stamina, Attribute = u.Attribute, Person = u.Person, Attack = u.Attack, Defense = u.Defense,
				Move = u.Move, Search = u.Search, Luck = u.Luck, Combination = u.Combination,
				SkillId0 = u.Skills[0], SkillState0 = 0, SkillId1 = u.Skills[1], SkillState1 = 0, SkillId2 = u.Skills[2], SkillState2 = 0,
				WeaponId0 = u.Weapons[0], WeaponId1 = u.Weapons[1], WeaponId2 = u.Weapons[2],
				TeamNumber = t == null ? -1 : t.Number, TeamLeader = t != null && t.Members[0] == u.Index ? t.Number : -1, GetTime = u.GetTime });
		}

		public static List<Rec> Units(Player p, IEnumerable<Unit> units)
		{
			var ret = new List<Rec>();
			foreach (Unit u in units) {
				ret.Add(Unit(p, u));
			}
			return ret;
		}

		public static Rec UnitList(Player p)
		{
			return Rec.Of("RocUnitList", new { UnitList = Units(p, p.Units) });
		}

		public static Rec Team(Player p, Team t)
		{
			Unit[] m = new Unit[5];
			for (int i = 0; i < 5; i++) {
				m[i] = t.Members[i] < 0 ? null : p.Unit(t.Members[i]);
			}
			int life = 0, stamina = int.MaxValue, attack = 0, defense = 0, move = int.MaxValue, search = 0, luck = 0, combination = 0;
			foreach (Unit u in m) {
				if (u == null) {
					continue;
				}
				life += u.Life;
				stamina = Math.Min(stamina, u.Stamina);
				attack += u.Attack;
				defense += u.Defense;
				move = Math.Min(move, u.Move);
				search += u.Search;
				luck += u.Luck;
				combination += u.Combination;
			}
			if (stamina == int.MaxValue) {
				stamina = 0;
				move = 0;
			}
			Func<int, int> idx = i => m[i] == null ? -1 : m[i].Index;
			Func<int, int> sid = i => m[i] == null ? 0 : m[i].StatusId;
			Func<int, int> lid = i => m[i] == null ? 0 : m[i].LooksId;
			Func<int, int> per = i => m[i] == null ? 0 : m[i].Person;
			int lifeNow = t.State == Rules.TEAM_STAND ? life : Math.Min(t.LifeNow, life);
			return Rec.Of("RocTeamInfo", new {
				TeamNumber = t.Number, TeamName = t.Name,
				LeaderUnitIndex = idx(0), LeaderUnitStatusId = sid(0), LeaderUnitLooksId = lid(0), LeaderPerson = per(0),
				MemberUnitIndex0 = idx(1), MemberUnitStatusId0 = sid(1), MemberUnitLooksId0 = lid(1), MemberPerson0 = per(1),
				MemberUnitIndex1 = idx(2), MemberUnitStatusId1 = sid(2), MemberUnitLooksId1 = lid(2), MemberPerson1 = per(2),
				MemberUnitIndex2 = idx(3), MemberUnitStatusId2 = sid(3), MemberUnitLooksId2 = lid(3), MemberPerson2 = per(3),
				MemberUnitIndex3 = idx(4), MemberUnitStatusId3 = sid(4), MemberUnitLooksId3 = lid(4), MemberPerson3 = per(4),
				LeaderPersonRatio = 100, State = t.State, ContinueCount = 0, TeamLifeNow = lifeNow, TeamLifeMax = life, TeamStamina = stamina,
				TeamAttack = attack, TeamDefense = defense, TeamMove = move, TeamSearch = search, TeamLuck = luck, TeamCombination = combination,
				MapTemplateId = t.MapTemplateId, StartDate = t.StartDate, EndDate = t.EndDate, EndDateReal = t.EndDate, MapClearFlag = 0 });
		}

		public static Rec TeamList(Player p)
		{
			var teams = new List<Rec>();
			foreach (Team t in p.Teams) {
				teams.Add(Team(p, t));
			}
			return Rec.Of("RocTeamList", new { TeamList = teams });
		}

		public static Rec Item(Item i)
		{
			return Rec.Of("RocItemInfo", new { ItemIndex = i.Index, ItemTemplateId = i.TemplateId, ItemCount = i.Count });
		}

		public static Rec ItemList(Player p)
		{
			return Rec.Of("RocItemList", new { ItemList = p.Items.ConvertAll(Item) });
		}

		public static Rec Weapon(Weapon w)
		{
			return Rec.Of("RocWeaponInfo", new { WeaponIndex = w.Index, WeaponId = w.WeaponId, WeaponCount = w.Count });
		}

		public static Rec WeaponList(Player p)
		{
			return Rec.Of("RocWeaponList", new { WeaponList = p.Weapons.ConvertAll(Weapon) });
		}

		public static Rec Recipe(Recipe r)
		{
			return Rec.Of("RocRecipeInfo", new { RecipeIndex = r.Index, RecipeId = r.RecipeId, ResultCount0 = r.ResultCounts[0], ResultCount1 = r.ResultCounts[1],
				ResultCount2 = r.ResultCounts[2], GetTime = r.GetTime });
		}

		public static Rec RecipeList(Player p)
		{
			return Rec.Of("RocRecipeList", new { RecipeList = p.Recipes.ConvertAll(Recipe) });
		}

		public static Rec Ticket(Ticket t)
		{
			return Rec.Of("RocTicketInfo", new { TicketIndex = t.Index, TicketId = t.TicketId, TicketCount = t.Count });
		}

		public static Rec TicketList(Player p)
		{
			return Rec.Of("RocTicketList", new { TicketList = p.Tickets.ConvertAll(Ticket) });
		}

		public static Rec Money(Player p, int added)
		{
			return Rec.Of("RocMoneyInfo", new { AddMoney = added, TotalMoney = p.Money, SkillAddCount = 0 });
		}

		public static Rec Food(Player p, int added)
		{
			return Rec.Of("RocFoodInfo", new { AddFood = added, TotalFood = p.Food, FoodMax = p.FoodMax, HealingFoodTime = p.FoodSince });
		}

		public static Rec PlayerSync(Player p)
		{
			return Rec.Of("RocPlayerSync", new { Money = p.Money, Food = p.Food, FoodMax = p.FoodMax, HealingFoodTime = p.FoodSince, TutorialCount = p.TutorialCount,
				FriendMax = p.FriendMax, UnitMax = p.UnitMax, ItemMax = p.ItemMax, FoodItemMax = p.FoodItemMax, WeaponMax = p.WeaponMax,
				ReturnDate = 0, BeginnerDate = 0, FoodHealingCount = 1, FoodHealingTime = Rules.FoodHealingTime });
		}

		public static Rec Map(MapState m)
		{
			return Rec.Of("RocPioneerMapInfo", new { MapTemplateId = m.MapTemplateId, PioneerRate = m.PioneerRate, PioneerCount = m.PioneerCount });
		}

		public static Rec MapList(Player p)
		{
			var maps = new List<Rec>();
			foreach (MapState m in p.Maps.Values) {
				maps.Add(Map(m));
			}
			return Rec.Of("RocPioneerMapList", new { PioneerMapList = maps });
		}

		public static Rec Landmark(MapState m, LandmarkState l)
		{
			return Rec.Of("RocPioneerLandmarksInfo", new { MapTemplateId = m.MapTemplateId, LandmarkId = l.LandmarkId, LandmarkIndex = l.Index, LifeNow = l.LifeNow,
				LifeMax = l.LifeMax, DeathTime = l.DeathTime, LastAppearTime = l.LastAppearTime, LastHealingTime = 0, BattleFlag = l.LifeMax > 0 ? 1 : 0,
				BattleWinFlag = l.BattleWin, BaseOpenFlag = l.BaseOpen, CloudOpenFlag = l.CloudOpen, ClearedDrawValue = 0, PioneerCount = l.PioneerCount });
		}

		public static List<Rec> Landmarks(MapState m)
		{
			var ret = new List<Rec>();
			foreach (LandmarkState l in m.Landmarks.Values) {
				ret.Add(Landmark(m, l));
			}
			return ret;
		}

		public static List<Rec> MapTotals(MapState m)
		{
			var ret = new List<Rec>();
			foreach (var kv in m.Totals) {
				int[] c = kv.Value;
				ret.Add(Rec.Of("RocPioneerMapTotalInfo", new { MapTemplateId = m.MapTemplateId, LandmarkId = (int)(kv.Key >> 32), GetId = (int)(kv.Key & 0xFFFFFFFF),
					GetCount = c[0], SaleCount = c[1], UseCount = c[2], GetCountCache = c[0], SaleCountCache = c[1], UseCountCache = c[2], FirstGetTime = c[3], NewGetTime = c[4] }));
			}
			return ret;
		}

		public static Rec Quest(Quest q)
		{
			return Rec.Of("RocMapQuestInfo", new { QuestGroupIndex = q.Index, QuestGroupId = q.GroupId, Step = q.Step, ClearFlag0 = q.ClearFlags[0], ClearFlag1 = q.ClearFlags[1],
				ClearFlag2 = q.ClearFlags[2], ClearFlag3 = q.ClearFlags[3], ClearFlag4 = q.ClearFlags[4], LastTime = q.LastTime });
		}

		public static Rec Present(Present pr)
		{
			return Rec.Of("RocPresentInfo", new { PresentIndex = pr.Index, State = pr.State, GetTime = pr.GetTime, DeleteTime = pr.DeleteTime, Type = pr.Type,
				TargetPlayerId = pr.TargetPlayerId, CommentId = pr.CommentId, CommentTitle = pr.Title, CommentText = pr.Text, GetItemTemplateId = pr.TemplateId,
				GetItemCount = pr.Count, Name = pr.Name, Value00 = pr.Values[0], Value01 = pr.Values[1], Value02 = pr.Values[2], Value03 = pr.Values[3], Value04 = pr.Values[4],
				Value05 = pr.Values[5], Value06 = pr.Values[6], Value07 = pr.Values[7], Value08 = pr.Values[8], Value09 = pr.Values[9] });
		}

		public static Rec PresentUnit(Present pr)
		{
			int[] row = Master.UnitRow(pr.TemplateId);
			var u = new Unit { StatusId = pr.TemplateId, LooksId = row == null ? 0 : row[1], Level = Math.Max(1, pr.Values[0]), Rarity = pr.Values[5], StatusType = pr.Values[6] };
			if (row != null) {
				Rules.Recalculate(u);
			}
			return Rec.Of("RocPresentUnitInfo", new { UnitStatusId = u.StatusId, UnitLooksId = u.LooksId, UnitName = pr.Name, Rarity = u.Rarity, StatusType = u.StatusType,
				Level = u.Level, Exp = 0, Life = u.Life, Stamina = u.Stamina, Attribute = 0, Person = pr.Values[1], Attack = u.Attack, Defense = u.Defense, Move = u.Move,
				Search = u.Search, Luck = u.Luck, Combination = 0, SkillId0 = pr.Values[2], SkillId1 = pr.Values[3], SkillId2 = pr.Values[4] });
		}
	}
}
