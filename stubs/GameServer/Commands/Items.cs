// Game-server stand-in: items (list, use, sale), weapons (list, making, sale), recipes and tickets.
using System;
using System.Collections.Generic;
using GameServer.Data;
using GameServer.State;
using GameServer.Wire;

namespace GameServer.Commands
{
	internal static class ItemCommands
	{
		[Api("item_get_list")]
		static void GetList(Request q, Reply r)
		{
			r.Add(Out.ItemList(q.Me));
		}

		[Api("ticket_get_list")]
		static void TicketList(Request q, Reply r)
		{
			r.Add(Out.TicketList(q.Me));
		}

		[Api("weapon_get_list")]
		static void WeaponList(Request q, Reply r)
		{
			r.Add(Out.WeaponList(q.Me));
		}

		[Api("weapon_recipe_get_list")]
		static void RecipeList(Request q, Reply r)
		{
			r.Add(Out.RecipeList(q.Me));
		}

		static Rec Info(int templateId)
		{
			Rec info = Master.Find("Tm_item_info", "item_template_id", templateId);
			if (info == null) {
				throw new ApiError(ResultCode.ITEM, "no item " + templateId.ToString("x"));
			}
			return info;
		}

		/// <summary>
		/// Uses items by their use type: tank food (11 a number, 12 a share of the tank) fills the
		/// tank, unit food (1, 2) gives a unit exp, forest goods (17-19) are set into the forest slot
		/// of their kind (fan, dish, lure), staying held, and make the forest grow faster.
		/// </summary>
		[Api("item_use")]
		static void Use(Request q, Reply r)
		{
			Player p = q.Me;
			int templateId = q.Int("item_template_id");
			int count = q.Int("item_count", 1, 999);
			int unitIndex = q.Has("unit_index") ? q.Int("unit_index") : -1;
			Rec info = Info(templateId);
			Item it = p.Item(templateId);
			if (it == null || it.Count < count) {
				throw new ApiError(ResultCode.ITEM, "not enough " + templateId.ToString("x"));
			}
			long now = q.State.Now;
			var g = new Gains();
			var units = new List<Rec>();
			var forest = new List<Rec>();
			var slots = new List<Rec>();
			int value = info.Int("item_value_0");
			switch (info.Int("item_use_type")) {
			case 11:
			case 12:
				int add = (info.Int("item_use_type") == 11 ? value : p.FoodMax * value / 100) * count;
				if (p.Food >= p.FoodMax) {
					throw new ApiError(ResultCode.PLAYER, "the tank is full");
				}
				Rules.Give(p, Ids.Food, add, g, now);
				break;
			case 1:
			case 2:
				Unit u = p.Unit(unitIndex);
				if (u == null) {
					throw new ApiError(ResultCode.PLAYER, "no unit " + unitIndex);
				}
				Rules.AddExp(u, info.Int("exp_value") * count);
				units.Add(Out.Unit(p, u));
				break;
			case 17:
			case 18:
			case 19:
				int slot = info.Int("item_use_type") - 17;
				if (p.Forest.UseItems[slot] == templateId) {
					throw new ApiError(ResultCode.PLAYER, "already in use");
				}
				p.Forest.UseItems[slot] = templateId;
				count = 1;
				slots = ForestCommands.Hurry(p, now);
				forest.Add(ForestCommands.Info(p));
				break;
			default:
				throw new ApiError(ResultCode.ITEM, "item " + templateId.ToString("x") + " can't be used");
			}
			// forest goods stay held while set (the forest shop shows them owned and in use)
			if (!Shops.IsForestGood(templateId)) {
				Rules.Take(p, templateId, count, g);
			}
			BookEntry b;
			if (p.PictureBook.TryGetValue(templateId, out b)) {
				b.UseCount += count;
			}
			r.Add("RocItemUse", new { ItemList = g.ItemRecs(), UnitList = units, FoodInfo = new List<Rec> { Out.Food(p, g.Food) }, ForestInfo = forest, ForestUnitList = slots });
		}

		/// <summary>
		/// Sells items for their sale value.
		/// </summary>
		[Api("item_delete")]
		static void Delete(Request q, Reply r)
		{
			Player p = q.Me;
			int templateId = q.Int("item_template_id");
			int count = q.Int("item_count", 1, 9999);
			Rec info = Info(templateId);
			var g = new Gains();
			if (!Rules.Take(p, templateId, count, g)) {
				throw new ApiError(ResultCode.ITEM, "not enough " + templateId.ToString("x"));
			}
			int money = info.Int("sale_value") * count;
			Rules.Give(p, Ids.Money, money, g, q.State.Now);
			BookEntry b;
			if (p.PictureBook.TryGetValue(templateId, out b)) {
				b.SaleCount += count;
			}
			p.Count("SaleItemTotalCount", count);
			p.Count("SaleTotalMoney", money);
			r.Add("RocItemList", new { ItemList = g.ItemRecs() });
			r.Add(Out.Money(p, money));
		}

		/// <summary>
		/// Sells weapons for their sale value.
		/// </summary>
		[Api("weapon_delete")]
		static void WeaponDelete(Request q, Reply r)
		{
			Player p = q.Me;
			int id = q.Int("weapon_id");
			int count = q.Int("weapon_count", 1, 999);
			Weapon w = p.Weapons.Find(x => x.WeaponId == id);
			if (w == null || w.Count < count) {
				throw new ApiError(ResultCode.ITEM, "not enough weapons " + id.ToString("x"));
			}
			Rec info = Master.Find("Tm_weapon_info", "weapon_id", id);
			w.Count -= count;
			if (w.Count <= 0) {
				p.Weapons.Remove(w);
			}
			int money = info.Int("sale_value") * count;
			p.Money += money;
			r.Add("RocWeaponList", new { WeaponList = new List<Rec> { Out.Weapon(w) } });
			r.Add(Out.Money(p, money));
		}

		/// <summary>
		/// Makes weapons from a recipe the player holds: each costs the recipe's items and coins and
		/// comes out as one of its three weapons (70%, 25%, 5%).
		/// </summary>
		[Api("weapon_create")]
		static void Create(Request q, Reply r)
		{
			Player p = q.Me;
			int recipeId = q.Int("recipe_id");
			int count = q.Int("create_count", 1, 99);
			Recipe recipe = p.Recipes.Find(x => x.RecipeId == recipeId);
			Rec row = Master.Find("Tm_weapon_recipe_list", "recipe_id", recipeId);
			if (recipe == null || row == null) {
				throw new ApiError(ResultCode.NO_ITEM, "no recipe " + recipeId.ToString("x"));
			}
			int money = row.Int("use_money") * count;
			if (p.Money < money) {
				throw new ApiError(ResultCode.MONEY, "needs " + money + " coins");
			}
			for (int k = 0; k < 5; k++) {
				int item = row.Int("use_item_id_" + k);
				Item it = item == 0 ? null : p.Item(item);
				if (item != 0 && (it == null || it.Count < row.Int("use_item_count_" + k) * count)) {
					throw new ApiError(ResultCode.ITEM, "not enough " + item.ToString("x"));
				}
			}
			long now = q.State.Now;
			var g = new Gains();
			for (int k = 0; k < 5; k++) {
				Rules.Take(p, row.Int("use_item_id_" + k), row.Int("use_item_count_" + k) * count, g);
			}
			p.Money -= money;
			var made = new List<Weapon>();
			for (int i = 0; i < count; i++) {
				int roll = Rules.Random(100);
				int tier = roll < 70 ? 0 : roll < 95 ? 1 : 2;
				recipe.ResultCounts[tier]++;
				var wg = new Gains();
				Rules.Give(p, row.Int("weapon_id_" + tier), 1, wg, now);
				foreach (Weapon w in wg.Weapons) {
					if (!made.Contains(w)) {
						made.Add(w);
					}
				}
				p.Count("WeaponCreate" + tier + "TotalCount", 1);
			}
			p.Count("WeaponCreateTotalCount", count);
			r.Add("RocWeaponCreate", new { RecipeId = recipeId, ResultCount0 = recipe.ResultCounts[0], ResultCount1 = recipe.ResultCounts[1], ResultCount2 = recipe.ResultCounts[2],
				WeaponList = made.ConvertAll(Out.Weapon), ItemList = g.ItemRecs() });
			r.Add(Out.Recipe(recipe));
			r.Add(Out.Money(p, -money));
		}
	}
}
