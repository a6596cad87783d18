// Game-server stand-in: the one small master-data set it serves (CDN param_other/0/Tm_*) and plays
// by. Rows are written by column name (Data/Tables.txt holds every table's column order); tables
// left out here are served empty. The English names of the things here feed the localisation file.
using System;
using System.Collections.Generic;
using GameServer.Wire;

namespace GameServer.Data
{
	internal static class Ids
	{
		// Maps and their landmarks (the tutorial uses 0x500002/0x500003 and the landmarks it points at).
		// World 0 holds the tutorial's maps; world 1 (the one the area select shows) the hill, the quarry the
		// hill's main slate opens, and the event's isle.
		public const int MapTutorial = 0x500002, MapForest = 0x500003, MapHill = 0x500004, MapQuarry = 0x500005, MapEvent = 0x510001;
		// Units (status ids); 0x10FFFE is the tutorial's skill-mix material with skill 0x300000, 0x10FFFF
		// the lesson's base unit with skill 0x30FFFF.
		public const int UnitTutorial = 0x10FFFE, UnitTutorialBase = 0x10FFFF;
		// Items, tickets, recipes, shops.
		public const int ItemMeat = 0x400001, ItemFeast = 0x400002, ItemSkillBook = 0x400010, ItemScoutHorn = 0x400020;
		public const int ItemStone = 0x410001, ItemWood = 0x410002, ItemHerb = 0x410003, ItemOil = 0x440001;
		public const int ItemFan = 0x480001, ItemDish = 0x490001, ItemLure = 0x4A0001;
		// Strengthening food (0x42....: what the level-up screen feeds).
		public const int ItemBerry = 0x420001;
		public const int Ticket = 0xA00001;
		public const int RecipeFirst = 0xC00000, RecipeSecond = 0xC00001;
		public const int Gacha = 0x900001, GachaEvent = 0x900002;
		public const int ShopGachaTutorial = 0xB20015, ShopGacha = 0xB20016, ShopGachaEvent = 0xB20017, ShopPaidGacha = 0xB00001;
		public const int Money = 0xF00000, Food = 0xF00001;
		// Slates: the hill's main (0x880000, the tutorial waits for its clear) and sub, the quarry's main.
		public const int QuestMainHill = 0x880000, QuestSubHill = 0x880001, QuestMainQuarry = 0x880002, QuestEvent = 0x890000;
		public const int EventMap = 0xE00001, EventForest = 0xE00002;
	}

	internal static class Master
	{
		public static readonly Dictionary<string, List<Rec>> Tables = new Dictionary<string, List<Rec>>();
		/// <summary>
		/// Texts of the things in this set, by localisation key.
		/// </summary>
		public static readonly SortedDictionary<string, string> Names = new SortedDictionary<string, string>();
		/// <summary>
		/// Unix seconds the event dates count from (the server's start).
		/// </summary>
		public static readonly long Epoch = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		static void T(string table, object row)
		{
			List<Rec> rows;
			if (!Tables.TryGetValue(table, out rows)) {
				rows = new List<Rec>();
				Tables[table] = rows;
			}
			rows.Add(Rec.Row(table, row));
		}

		static void Name(string key, string text)
		{
			Names[key] = text;
		}

		static string X8(int id)
		{
			return id.ToString("x8");
		}

		public static List<Rec> Rows(string table)
		{
			List<Rec> rows;
			return Tables.TryGetValue(table, out rows) ? rows : new List<Rec>();
		}

		public static Rec Find(string table, string column, int value)
		{
			return Rows(table).Find(r => r.Int(column) == value);
		}

		static Master()
		{
			Units();
			Items();
			Maps();
			Quests();
			Events();
			Forest();
			Bonuses();
		}

		// --- units -------------------------------------------------------------------------

		/// <summary>
		/// Units in the set: status id, looks id (tribe = the second byte), rarity, status type, skill, name.
		/// </summary>
		public static readonly int[][] UnitSet = {
			new[] { 0x100001, 0x110101, 0, 0, 0x300001 },
			new[] { 0x100002, 0x110201, 0, 1, 0x300002 },
			new[] { 0x100003, 0x110301, 1, 2, 0x300003 },
			new[] { 0x100004, 0x110401, 1, 0, 0x300004 },
			new[] { 0x100005, 0x110501, 2, 1, 0x300005 },
			new[] { 0x100006, 0x110601, 3, 2, 0x300001 },
			new[] { Ids.UnitTutorial, 0x11FF01, 0, 0, 0x300000 },
			new[] { Ids.UnitTutorialBase, 0x11FF02, 0, 0, 0x30FFFF },
			new[] { 0x101000, 0x110701, 0, 0, 0x300001 },
			new[] { 0x101001, 0x110702, 0, 1, 0x300002 },
			new[] { 0x101002, 0x110703, 1, 2, 0x300003 },
			new[] { 0x101003, 0x110704, 2, 0, 0x300004 },
		};
		static readonly string[] UnitNames = { "Pip", "Moss", "Fennel", "Rook", "Sable", "Aurora", "Tutor", "Pupil", "Mogu", "Puff", "Nib", "Bramble" };
		static readonly string[] TribeNames = { "Sprout", "Pebble", "Leaf", "Ember", "Mist", "Star", "Dawn", "Burrow" };

		public static int[] UnitRow(int statusId)
		{
			return Array.Find(UnitSet, u => u[0] == statusId);
		}

		static void Units()
		{
			for (int r = 0; r <= 5; r++) {
				T("Tm_unit_rarity_info", new { rarity = r, level_max = 20 + 10 * r, get_ticket_id = Ids.Ticket, get_ticket_count = r + 1,
					skill_acquire_item_id = Ids.ItemSkillBook, skill_acquire_item_count = 1, skill_acquire_item_id_max = Ids.ItemSkillBook, skill_acquire_item_count_max = 3 });
			}
			for (int lv = 1; lv <= 71; lv++) {
				T("Tm_unit_lvup_info", new { level = lv, exp = 50 * (lv - 1) * lv, skill_acquire_discount = Math.Max(500, 1000 - 10 * (lv - 1)) });
			}
			int[] forms = { 800, 900, 1000, 1100, 1200 };
			for (int f = 0; f < forms.Length; f++) {
				T("Tm_unit_status_form_info", new { form = f, percentage_9 = forms[f] });
			}
			T("Tm_unit_status_type_info", new { status_type = 0, life_form = 3, attack_form = 2, defense_form = 2, search_form = 1, move_form = 2 });
			T("Tm_unit_status_type_info", new { status_type = 1, life_form = 2, attack_form = 4, defense_form = 1, search_form = 2, move_form = 1 });
			T("Tm_unit_status_type_info", new { status_type = 2, life_form = 1, attack_form = 1, defense_form = 2, search_form = 4, move_form = 3 });
			for (int i = 0; i < UnitSet.Length; i++) {
				int[] u = UnitSet[i];
				int r = u[2];
				// a row for the unit's own rarity and the one above (a unit's rarity can rise)
				for (int rr = r; rr <= Math.Min(5, r + 1); rr++) {
					T("Tm_unit_status_info", new { unit_status_id = u[0], rarity = rr, life = 100 + 20 * rr, life_max = 400 + 80 * rr, attack = 30 + 6 * rr, attack_max = 150 + 30 * rr,
						defense = 20 + 5 * rr, defense_max = 100 + 25 * rr, search = 20 + 5 * rr, search_max = 120 + 20 * rr, move = 20 + 4 * rr, move_max = 90 + 15 * rr,
						sale_value = 100 * (rr + 1), skill_open_level_0 = 1, skill_open_level_1 = 10, skill_open_level_2 = 20 });
				}
				T("Tm_unit_looks_info", new { unit_status_id = u[0], unit_looks_id = u[1], evolve_index = 0, change_level = 1, stamina = 800 + 100 * r });
				Name("UNIT_LOOKS_NAME_" + X8(u[1]), UnitNames[i]);
				int tribe = (u[1] >> 8) & 0xFF;
				if (tribe < TribeNames.Length) {
					Name("UNIT_TRIBE_NAME_" + tribe.ToString("d3"), TribeNames[tribe]);
				}
			}
			// evolutions by looks id (Pip's look to Aurora's), as the client's unit data compares them
			T("Tm_unit_evolve_list", new { base_unit_id = 0x110101, evolve_unit_id_0 = 0x110601, evolve_unit_id_1 = 0 });

			// skills: id, type (ServerDefine SKILL_TYPE_*; Define.Skill for the status ones), rarity, value, invocation rate, name,
			// per mille chance to learn it from a sacrifice below its max level
			object[][] skills = {
				new object[] { 0x300000, 10, 0, 10, 0, "Brave Heart", 1000 },
				new object[] { 0x300001, 48, 0, 20, 0, "Sturdy", 500 },
				new object[] { 0x300002, 12, 0, 8, 0, "Thick Skin", 500 },
				new object[] { 0x300003, 14, 1, 10, 0, "Keen Eye", 400 },
				new object[] { 0x300004, 50, 1, 6, 0, "Swift Feet", 400 },
				new object[] { 0x300005, 4, 2, 15, 30, "War Cry", 300 },
				new object[] { 0x30FFFF, 12, 0, 2, 0, "Soft Skin", 1000 },
			};
			foreach (object[] s in skills) {
				int id = (int)s[0];
				T("Tm_skill_info", new { skill_id = id, type = s[1], rarity = s[2], value00 = s[3], invocation_rate = s[4], event_id = (int)s[4] > 0 ? 1 : 0,
					skill_acquire_money = 300, skill_acquire_probability = s[6], skill_acquire_probability_max = 1000 });
				Name("SKILL_NAME_" + X8(id), (string)s[5]);
				Name("SKILL_INFO_" + X8(id), "Raises a status of the unit by " + s[3] + ".");
			}
		}

		// --- items, weapons, recipes, tickets ------------------------------------------------

		static void Items()
		{
			// id, category (0 food: the tank's, 1 material, 2 protein: a unit's, 3 scout, 4 skill mix), rarity, use type, value, exp, sale, name
			object[][] items = {
				new object[] { Ids.ItemMeat, 2, 0, 1, 0, 100, 10, "Meat" },
				new object[] { Ids.ItemFeast, 2, 1, 2, 1, 300, 30, "Feast" },
				new object[] { Ids.ItemSkillBook, 4, 1, 15, 200, 0, 50, "Skill Book" },
				new object[] { Ids.ItemScoutHorn, 3, 1, 13, 10, 0, 20, "Scout Horn" },
				new object[] { Ids.ItemStone, 1, 0, 0, 0, 0, 5, "Stone" },
				new object[] { Ids.ItemWood, 1, 0, 0, 0, 0, 5, "Wood" },
				new object[] { Ids.ItemHerb, 1, 0, 0, 0, 0, 8, "Herb" },
				new object[] { Ids.ItemOil, 0, 0, 11, 50, 0, 10, "Tank Oil" },
				new object[] { Ids.ItemFan, 2, 0, 17, 2, 0, 0, "Leaf Fan" },
				new object[] { Ids.ItemDish, 2, 0, 18, 2, 0, 0, "Sweet Dish" },
				new object[] { Ids.ItemLure, 2, 0, 19, 2, 0, 0, "Lure" },
				new object[] { Ids.ItemBerry, 2, 0, 1, 0, 150, 10, "Growth Berry" },
			};
			int priority = 1;
			foreach (object[] i in items) {
				int id = (int)i[0];
				T("Tm_item_info", new { item_template_id = id, category = i[1], rarity = i[2], item_use_type = i[3], item_value_0 = i[4], exp_value = i[5],
					sale_value = i[6], use_money_type = 1, view_priority = priority++, item_count_max = 999, is_delete = 0 });
				Name("ITEM_NAME_" + X8(id), (string)i[7]);
				Name("ITEM_INFO_" + X8(id), "A " + ((string)i[7]).ToLowerInvariant() + ".");
				Name("ITEM_NAME_NOTFOUND_" + X8(id), "???");
			}
			T("Tm_item_use_money_list", new { use_money_type = 1, level = 1, use_money = 10 });
			T("Tm_item_use_money_list", new { use_money_type = 1, level = 20, use_money = 30 });
			T("Tm_ticket_info", new { ticket_id = Ids.Ticket, ticket_count_max = 999 });
			Name("ITEM_NAME_" + X8(Ids.Ticket), "Scout Ticket");
			Name("ITEM_INFO_" + X8(Ids.Ticket), "Calls a new unit at the scout tent.");
			Name("ITEM_NAME_" + X8(Ids.Money), "Coins");
			Name("ITEM_NAME_" + X8(Ids.Food), "Food");
			Name("ITEM_NAME_" + X8(Ids.Gacha), "a scouted unit");
			Name("ITEM_NAME_" + X8(Ids.GachaEvent), "a festival unit");

			// weapons: id, looks, type, rarity, sale, skill, name
			object[][] weapons = {
				new object[] { 0x200001, 0x200001, 0, 0, 50, 0x300002, "Stone Axe" },
				new object[] { 0x200002, 0x200002, 0, 1, 80, 0x300002, "Fine Stone Axe" },
				new object[] { 0x200003, 0x200003, 0, 2, 120, 0x300002, "Great Stone Axe" },
				new object[] { 0x200004, 0x200004, 1, 0, 60, 0x300003, "Wood Bow" },
				new object[] { 0x200005, 0x200005, 1, 1, 90, 0x300003, "Long Bow" },
				new object[] { 0x200006, 0x200006, 1, 2, 130, 0x300003, "Hunter's Bow" },
			};
			foreach (object[] w in weapons) {
				int id = (int)w[0];
				T("Tm_weapon_info", new { weapon_id = id, weapon_looks_id = w[1], type = w[2], rarity = w[3], sale_value = w[4], view_priority = id & 0xFF, weapon_count_max = 99, skill_id_0 = w[5] });
				Name("ITEM_NAME_" + X8(id), (string)w[6]);
				Name("ITEM_INFO_" + X8(id), "A weapon: " + ((string)w[6]).ToLowerInvariant() + ".");
			}
			T("Tm_weapon_recipe_list", new { recipe_id = Ids.RecipeFirst, weapon_id_0 = 0x200001, weapon_id_1 = 0x200002, weapon_id_2 = 0x200003,
				use_item_id_0 = Ids.ItemStone, use_item_count_0 = 2, use_item_id_1 = Ids.ItemWood, use_item_count_1 = 1, use_money = 100, view_priority = 1 });
			T("Tm_weapon_recipe_list", new { recipe_id = Ids.RecipeSecond, weapon_id_0 = 0x200004, weapon_id_1 = 0x200005, weapon_id_2 = 0x200006,
				use_item_id_0 = Ids.ItemWood, use_item_count_0 = 2, use_item_id_1 = Ids.ItemHerb, use_item_count_1 = 1, use_money = 150, view_priority = 2 });
			Name("ITEM_NAME_" + X8(Ids.RecipeFirst), "Axe Recipe");
			Name("ITEM_NAME_" + X8(Ids.RecipeSecond), "Bow Recipe");
			Name("ITEM_INFO_" + X8(Ids.RecipeFirst), "How to make stone axes.");
			Name("ITEM_INFO_" + X8(Ids.RecipeSecond), "How to make bows.");
		}

		// --- maps ---------------------------------------------------------------------------

		/// <summary>
		/// Landmarks: map, landmark id, type (0 hunting 1 village 2 ruins 3 battle 4 cave 5 ark), enemy,
		/// x, y, base from the start (1) or opened by a visit (2), reward id.
		/// </summary>
		public static readonly int[][] LandmarkSet = {
			new[] { Ids.MapTutorial, 0x600001, 1, 0, 120, 490, 1, 0x7000F1 },
			new[] { Ids.MapTutorial, 0x600003, 0, 0, 505, 500, 0, 0x7000F2 },
			new[] { Ids.MapTutorial, 0x600002, 2, 0, 320, 800, 0, 0x7000F2 },
			new[] { Ids.MapForest, 0x600101, 1, 0, 326, 70, 1, 0x7000F1 },
			new[] { Ids.MapForest, 0x600104, 0, 0, 505, 262, 0, 0x7000F2 },
			new[] { Ids.MapForest, 0x600108, 1, 0, 119, 704, 2, 0x7000F3 },
			new[] { Ids.MapForest, 0x600105, 3, 0xD00001, 480, 760, 0, 0x7000F3 },
			new[] { Ids.MapHill, 0x600201, 1, 0, 100, 100, 1, 0x7000F1 },
			new[] { Ids.MapHill, 0x600207, 0, 0, 500, 600, 0, 0x7000F2 },
			new[] { Ids.MapHill, 0x600208, 4, 0xD00002, 300, 850, 0, 0x7000F3 },
			new[] { Ids.MapHill, 0x600209, 2, 0, 520, 200, 0, 0x7000F2 },
			new[] { Ids.MapHill, 0x60020A, 2, 0, 150, 500, 0, 0x7000F3 },
			new[] { Ids.MapQuarry, 0x600301, 1, 0, 320, 900, 1, 0x7000F1 },
			new[] { Ids.MapQuarry, 0x600302, 0, 0, 200, 400, 0, 0x7000F2 },
			new[] { Ids.MapQuarry, 0x600303, 3, 0xD00001, 500, 200, 0, 0x7000F3 },
			new[] { Ids.MapEvent, 0x610001, 1, 0, 100, 100, 1, 0x7000F1 },
			new[] { Ids.MapEvent, 0x610002, 3, 0xD00002, 500, 700, 0, 0x7000F3 },
		};

		/// <summary>
		/// Remains that open at set times (draw type 5): landmark, division type (1 daily, 2
		/// guerrilla), its division times; and those times: id, open and close (seconds after
		/// midnight JST, every day).
		/// </summary>
		public static readonly int[][] Remains = {
			new[] { 0x600209, 1, 1, 2 },
			new[] { 0x60020A, 2, 3 },
		};
		public static readonly int[][] DivisionTimes = {
			new[] { 1, 0, 43200 },
			new[] { 2, 43200, 86400 },
			new[] { 3, 43200, 46800 },
		};

		public static int[] Landmark(int landmarkId)
		{
			return Array.Find(LandmarkSet, l => l[1] == landmarkId);
		}

		/// <summary>
		/// Maps: id, world, area (stage), name.
		/// </summary>
		public static readonly object[][] MapSet = {
			new object[] { Ids.MapTutorial, 0, 0, "Training Grounds" },
			new object[] { Ids.MapForest, 0, 1, "Whisper Forest" },
			new object[] { Ids.MapHill, 1, 0, "Windy Hill" },
			new object[] { Ids.MapQuarry, 1, 1, "Old Quarry" },
			new object[] { Ids.MapEvent, 1, 9, "Festival Isle" },
		};

		static void Maps()
		{
			for (int m = 0; m < MapSet.Length; m++) {
				int map = (int)MapSet[m][0];
				string mapName = (string)MapSet[m][3];
				bool isEvent = map == Ids.MapEvent;
				T("Tm_pioneer_map_info", new { map_template_id = map, vector_w = 640, vector_h = 960, first_x = 320, first_y = 480, bg_type = m });
				T("Tm_pioneer_world_info", new { world_no = MapSet[m][1], stage_no = MapSet[m][2], map_template_id = map, draw_flag = 1, stamina_scale = 100, use_stamina = 10,
					landmark_asset_id = map, event_id = isEvent ? Ids.EventMap : 0, event_bg_type = 0 });
				// chapters along the way: a walk with a find, and a meeting with a stray unit
				T("Tm_pioneer_map_chapter", new { map_template_id = map, chapter_id = 0x700001, chapter_rate = 60, enemy_id = 0, map_event_template_id = 0, division_time_id = 0, local_notification_id = 0 });
				T("Tm_pioneer_map_chapter", new { map_template_id = map, chapter_id = 0x700002, chapter_rate = 40, enemy_id = 0, map_event_template_id = 0, division_time_id = 0, local_notification_id = 0 });
				for (int rank = 1; rank <= 3; rank++) {
					T("Tm_pioneer_evaluation_reward", new { map_template_id = map, rank = rank, gain_item_template_id_total = Ids.ItemMeat, gain_item_count_total = rank,
						gain_item_template_id_battle = Ids.ItemStone, gain_item_count_battle = rank, gain_item_template_id_search = Ids.ItemWood, gain_item_count_search = rank,
						gain_item_template_id_skill = Ids.ItemHerb, gain_item_count_skill = 1 });
				}
				Name("MAP_NAME_" + X8(map), mapName);
				Name("MAP_DETAIL_" + X8(map), "Explore " + mapName + " and read its slates.");
				Name(string.Format("MAP_AREA_{0:d3}_{1:d3}", MapSet[m][1], MapSet[m][2]), mapName);
			}
			Name("MAP_AREA_999_999", "???");
			string[] landmarkKinds = { "Hunting Ground", "Village", "Old Ruins", "Battlefield", "Deep Cave", "Ark" };
			foreach (int[] l in LandmarkSet) {
				int[] remains = Array.Find(Remains, d => d[0] == l[1]) ?? new int[2];
				T("Tm_pioneer_landmark_info", new { landmark_id = l[1], type = l[2], enemy_id = l[3], resurrection_time = 60, healing_time = 60UL, healing_life = 10, enemy_draw_type = 0,
					draw_type = remains[0] == 0 ? 1 : 5, draw_value0 = remains.Length > 2 ? remains[2] : 0, draw_value1 = remains.Length > 3 ? remains[3] : 0,
					appearance_time = 0, landmark_asset_id = l[1], division_type = remains[1], event_bg_type = 0, visible_direction_type = 0, enemy_silhouette_flag = 0 });
				T("Tm_pioneer_landmark_points", new { map_template_id = l[0], position_x = l[4], position_y = l[5], position_left = l[4] - 40, position_bottom = l[5] - 40,
					vector_w = 80, vector_h = 80, collision_x = -40, collision_y = -40, collision_w = 80, collision_h = 80, landmark_id = l[1], cloud_type = 0 });
				T("Tm_pioneer_map_landmark_chapter", new { map_template_id = l[0], landmark_id = l[1], chapter_id = l[7], chapter_rate = 100, next_map_template_id = 0, map_event_template_id = 0, division_time_id = 0 });
				Name("RANDMARK_NAME_" + X8(l[1]), landmarkKinds[l[2]] + " " + (l[1] & 0xFF));
				Name("RANDMARK_INFO_" + X8(l[1]), "A " + landmarkKinds[l[2]].ToLowerInvariant() + (l[3] != 0 ? " guarded by a monster." : "."));
			}
			foreach (int[] d in DivisionTimes) {
				T("Tm_pioneer_division_info", new { division_time_id = d[0], open_clear_map_template_id = 0, open_dayoftheweek = 0, open_time = d[1], close_time = d[2] });
			}
			T("Tm_pioneer_enemy_info", new { enemy_id = 0xD00001, enemy_asset_id = 0xD00001, life = 120, map_scale = 100 });
			T("Tm_pioneer_enemy_info", new { enemy_id = 0xD00002, enemy_asset_id = 0xD00002, life = 200, map_scale = 100 });
			Name("MONSTER_NAME_" + X8(0xD00001), "Horned Boar");
			Name("MONSTER_NAME_" + X8(0xD00002), "Cave Bear");
			Name("ITEM_NAME_NOTFOUND_" + X8(0xD00001), "???");
			Name("ITEM_NAME_NOTFOUND_" + X8(0xD00002), "???");
			// chapters: id, reward; 0x700002 asks a question (select 0x7000A1) whose answers lead to 0x700003/0x700004
			T("Tm_pioneer_chapter", new { chapter_id = 0x700001, event_type = 0, map_event_template_id = 0, pioneer_reward_id = 1, pioneer_select_id = 0 });
			T("Tm_pioneer_chapter", new { chapter_id = 0x700002, event_type = 0, map_event_template_id = 0, pioneer_reward_id = 0, pioneer_select_id = 0x7000A1 });
			T("Tm_pioneer_chapter", new { chapter_id = 0x700003, event_type = 0, map_event_template_id = 0, pioneer_reward_id = 2, pioneer_select_id = 0 });
			T("Tm_pioneer_chapter", new { chapter_id = 0x700004, event_type = 0, map_event_template_id = 0, pioneer_reward_id = 1, pioneer_select_id = 0 });
			T("Tm_pioneer_chapter", new { chapter_id = 0x7000F1, event_type = 0, map_event_template_id = 0, pioneer_reward_id = 1, pioneer_select_id = 0 });
			T("Tm_pioneer_chapter", new { chapter_id = 0x7000F2, event_type = 0, map_event_template_id = 0, pioneer_reward_id = 2, pioneer_select_id = 0 });
			T("Tm_pioneer_chapter", new { chapter_id = 0x7000F3, event_type = 0, map_event_template_id = 0, pioneer_reward_id = 3, pioneer_select_id = 0 });
			T("Tm_pioneer_select", new { pioneer_select_id = 0x7000A1, ans_a_chapter_id = 0x700003, ans_b_chapter_id = 0x700004, ans_c_chapter_id = 0, ans_d_chapter_id = 0 });
			T("Tm_pioneer_reward", new { pioneer_reward_id = 1, gain_item_template_id_0 = Ids.ItemStone, gain_item_count_0 = 2, gain_item_rate_0 = 100,
				gain_item_template_id_1 = Ids.ItemWood, gain_item_count_1 = 1, gain_item_rate_1 = 100, gain_exp_count = 30 });
			T("Tm_pioneer_reward", new { pioneer_reward_id = 2, gain_item_template_id_0 = Ids.ItemMeat, gain_item_count_0 = 1, gain_item_rate_0 = 100,
				gain_item_template_id_1 = Ids.ItemHerb, gain_item_count_1 = 1, gain_item_rate_1 = 100, gain_item_template_id_2 = Ids.Money, gain_item_count_2 = 100, gain_item_rate_2 = 100,
				gain_item_template_id_3 = Ids.ItemScoutHorn, gain_item_count_3 = 1, gain_item_rate_3 = 100, gain_exp_count = 50 });
			T("Tm_pioneer_reward", new { pioneer_reward_id = 3, gain_item_template_id_0 = Ids.ItemStone, gain_item_count_0 = 3, gain_item_rate_0 = 100,
				gain_item_template_id_1 = Ids.RecipeSecond, gain_item_count_1 = 1, gain_item_rate_1 = 100, gain_item_template_id_2 = Ids.Money, gain_item_count_2 = 200, gain_item_rate_2 = 100, gain_exp_count = 80 });
			// the texts of a won (type 0) and lost (type 1) fight: LOG_SYSTEM_<log_text_id>, by damage taken
			T("Tm_pioneer_battle_log_info", new { type = 0, damage_rate = 50, log_text_id = 16 });
			T("Tm_pioneer_battle_log_info", new { type = 0, damage_rate = 0, log_text_id = 1 });
			T("Tm_pioneer_battle_log_info", new { type = 1, damage_rate = 0, log_text_id = 17 });
		}

		/// <summary>
		/// Texts of the exploration logs (RocPioneerLogInfo.EventLogId; "LOG_<id x8>_<tribe>_<person>").
		/// </summary>
		public static readonly Dictionary<int, string> LogTexts = new Dictionary<int, string> {
			{ 0x02700000, "We set out from the base." },
			{ 0x03700000, "We are back at the base." },
			{ 0x00700001, "We walked on and found something on the way." },
			{ 0x00700002, "A strange sign. Shall we follow it?" },
			{ 0x00700003, "We followed the sign and found treasure." },
			{ 0x00700004, "We went around it and found some stones." },
			{ 0x007000F1, "We rested at the village." },
			{ 0x007000F2, "We reached the place and looked around." },
			{ 0x007000F3, "We reached the place and fought what was there." },
			{ 0x0070000C, "Someone was watching us from the bushes." },
		};

		// --- quests (slates) -----------------------------------------------------------------

		static void Quests()
		{
			// quest: id, clear type (0 get), clear id (what the map totals count), value, reward item, count
			object[][] quests = {
				new object[] { 0x800001, 0, Ids.ItemStone, 2, Ids.ItemMeat, 2, "Find 2 stones" },
				new object[] { 0x800002, 0, Ids.ItemWood, 1, Ids.Ticket, 1, "Find wood" },
				new object[] { 0x800003, 0, Ids.ItemHerb, 1, Ids.Money, 200, "Find a herb" },
				new object[] { 0x800004, 0, Ids.ItemMeat, 1, Ids.ItemSkillBook, 1, "Find meat" },
			};
			foreach (object[] q in quests) {
				T("Tm_quest_info", new { quest_id = q[0], quest_type = 0, difficulty = 0, clear_type = q[1], clear_id = q[2], clear_value = q[3],
					get_item_template_id_0 = q[4], get_item_count_0 = q[5] });
			}
			// slates: group, map, landmark whose totals count (0 the map), type (0 main, 1 sub, 2 event main), quests, reward, next
			T("Tm_map_quest_list", new { quest_group_id = Ids.QuestMainHill, map_template_id = Ids.MapHill, landmark_id = 0, type = 0, draw_flag = 1, last_flag = 0,
				quest_id_00 = 0x800001, quest_id_01 = 0x800002, get_item_template_id_0 = Ids.Ticket, get_item_count_0 = 1, next_quest_group_id_0 = Ids.QuestMainQuarry });
			T("Tm_map_quest_list", new { quest_group_id = Ids.QuestSubHill, map_template_id = Ids.MapHill, landmark_id = 0, type = 1, draw_flag = 1, last_flag = 0,
				quest_id_00 = 0x800003, get_item_template_id_0 = Ids.ItemSkillBook, get_item_count_0 = 1 });
			T("Tm_map_quest_list", new { quest_group_id = Ids.QuestMainQuarry, map_template_id = Ids.MapQuarry, landmark_id = 0, type = 0, draw_flag = 1, last_flag = 1,
				quest_id_00 = 0x800004, get_item_template_id_0 = Ids.RecipeSecond, get_item_count_0 = 1 });
			T("Tm_event_quest_list", new { quest_group_id = Ids.QuestEvent, map_template_id = Ids.MapEvent, landmark_id = 0, type = 2, draw_flag = 1, last_flag = 1,
				quest_id_00 = 0x800001, get_item_template_id_0 = Ids.Ticket, get_item_count_0 = 2 });
		}

		// --- gacha ----------------------------------------------------------------------------

		/// <summary>
		/// The units a gacha draws from.
		/// </summary>
		public static int[] GachaPool(int gachaId)
		{
			// The pools are fixed here rather than read from a master table: the event gacha draws
			// from two units, and every other id, unknown ones included, draws from the same five.
			if (gachaId == Ids.GachaEvent) {
				return new[] { 0x100005, 0x100006 };
			}
			return new[] { 0x100001, 0x100002, 0x100003, 0x100004, 0x100005 };
		}

		// --- events ---------------------------------------------------------------------------

		static void Events()
		{
			// The map event is entered on its ready day (the day before it opens).
			ulong ready = (ulong)(Epoch - 86400), start = (ulong)(Epoch - 86400), end = (ulong)(Epoch + 30 * 86400), close = (ulong)(Epoch + 31 * 86400);
			T("Tm_event_list", new { event_id = Ids.EventMap, event_type = 0, ready_date = ready - 86400, start_date = start, end_date = end, close_date = close,
				entry_item_template_id = Ids.ItemMeat, entry_item_count = 3, name = "", present_code_flag = 0, story_flag = 0 });
			T("Tm_event_list", new { event_id = Ids.EventForest, event_type = 1, ready_date = ready, start_date = start, end_date = end, close_date = close,
				entry_item_template_id = 0, entry_item_count = 0, name = "", present_code_flag = 0, story_flag = 0 });
			int[] points = { 100, 300, 600 };
			for (int i = 0; i < points.Length; i++) {
				T("Tm_event_bonus_total_list", new { event_id = Ids.EventMap, event_bonus_index = i, point = points[i], pickup_flag = i == 2 ? 1 : 0,
					item_template_id = i == 2 ? 0x100005 : Ids.ItemMeat, item_count = i == 2 ? 1 : 2, name = i == 2 ? "Sable" : "", value00 = 1, value05 = 2, value06 = 1 });
			}
			for (int day = 0; day < 3; day++) {
				T("Tm_event_bonus_daily_list", new { event_id = Ids.EventMap, day = day, event_bonus_index = day, point = 50, item_template_id = Ids.ItemFeast, item_count = 1, name = "" });
			}
			for (int c = 1; c <= 5; c++) {
				T("Tm_event_bonus_login_list", new { event_id = Ids.EventMap, count = c, gain_item_template_id = c == 5 ? Ids.Ticket : Ids.ItemMeat, gain_item_count = 1, special_flag = c == 5 ? 1 : 0, name = "" });
			}
			Name("ITEM_NAME_" + X8(0xE00001), "Festival Points");
		}

		// --- forest ---------------------------------------------------------------------------

		/// <summary>
		/// Forest units: status id, forest level it needs, rarity, points (and exp) a catch brings,
		/// the unit that must have been caught first (0 none).
		/// 0x101000 is the forest tutorial's first catch, worth a level.
		/// </summary>
		public static readonly int[][] ForestSet = {
			new[] { 0x101000, 1, 0, 100, 0 },
			new[] { 0x101001, 1, 0, 20, 0 },
			new[] { 0x101002, 2, 1, 40, 0x101000 },
			new[] { 0x101003, 3, 2, 80, 0x101001 },
		};

		static void Forest()
		{
			ulong[] exp = { 0, 100, 300, 600, 1000 };
			for (int i = 0; i < exp.Length; i++) {
				T("Tm_forest_lvup_info", new { level = i + 1, exp = exp[i] });
			}
			foreach (int[] f in ForestSet) {
				T("Tm_forest_unit_info", new { unit_status_id = f[0], level = 1, limit_level = f[1], forest_rarity = f[2], add_point = f[3],
					use_item_template_id_0 = Ids.ItemFan, use_item_template_id_1 = Ids.ItemDish, use_item_template_id_2 = Ids.ItemLure, get_unit_status_id_0 = f[4] });
			}
		}

		// --- bonuses --------------------------------------------------------------------------

		static void Bonuses()
		{
			for (int i = 0; i < 10; i++) {
				T("Tm_login_bonus_list", new { table_no = 0, index = i, gain_item_template_id = i == 4 || i == 9 ? Ids.Ticket : Ids.Money, gain_item_count = i == 4 || i == 9 ? 1 : 100, name = "" });
			}
			for (int c = 1; c <= 10; c++) {
				T("Tm_beginner_bonus_list", new { count = c, gain_item_template_id = c == 5 || c == 10 ? Ids.Ticket : Ids.ItemMeat, gain_item_count = 1, name = "" });
			}
			T("Tm_invitation_bonus_list", new { count = 1, money = 500, item_template_id = Ids.Ticket, item_count = 1, present_item_template_id = Ids.Ticket, present_item_count = 1, name = "" });
			T("Tm_invitation_bonus_list", new { count = 3, money = 1000, item_template_id = Ids.Ticket, item_count = 3, present_item_template_id = Ids.Ticket, present_item_count = 1, name = "" });
			// The other bonuses, by ServerDefine BONUS_* type: 0 being invited, 1 and 2 a post to Twitter or
			// Facebook, 3 the review, 4 a LINE post, 5 and 6 an account set up, 7 a mail sent.
			int[][] others = { new[] { 0, Ids.Ticket, 1 }, new[] { 1, Ids.Money, 100 }, new[] { 2, Ids.Money, 100 }, new[] { 3, Ids.Ticket, 1 },
				new[] { 4, Ids.Money, 100 }, new[] { 5, Ids.Ticket, 1 }, new[] { 6, Ids.Ticket, 1 }, new[] { 7, Ids.Money, 100 } };
			foreach (int[] o in others) {
				T("Tm_other_bonus_list", new { type = o[0], gain_item_template_id = o[1], gain_item_count = o[2], start_date = 0UL, end_date = 0UL });
			}
		}
	}
}
