// Game-server stand-in: the shops. One catalogue of offers, by the kind of its id: 0xB0.... paid
// (through the platform's bank: BRIDAFEN_PAYMENT_START/END), 0xB1.... coins, 0xB2.... tickets
// (the unit gacha), 0xB3.... forest points. An offer whose item is a gacha (0x90....) draws a unit.
using System;
using System.Collections.Generic;
using GameServer.Data;
using GameServer.State;
using GameServer.Wire;

namespace GameServer.Commands
{
	internal static class Shops
	{
		/// <summary>
		/// Offers: shop item id, item, count, price, first price, first count (0: none), rest count
		/// (-1 unlimited), forest level, title.
		/// </summary>
		static readonly object[][] Catalogue = {
			new object[] { Ids.ShopGachaTutorial, Ids.Gacha, 1, 1, 1, 0, -1, 0, "First Scout" },
			new object[] { Ids.ShopGacha, Ids.Gacha, 1, 1, 1, 0, -1, 0, "Scout" },
			new object[] { Ids.ShopGachaEvent, Ids.GachaEvent, 1, 3, 1, 1, -1, 0, "Festival Scout" },
			new object[] { Ids.ShopPaidGacha, Ids.Gacha, 1, 300, 100, 1, -1, 0, "Scout (paid)" },
			new object[] { 0xB00002, Ids.Ticket, 5, 500, 500, 0, -1, 0, "5 Scout Tickets" },
			new object[] { 0xB00003, Ids.Money, 10000, 120, 120, 0, -1, 0, "10000 Coins" },
			new object[] { 0xB00010, Ids.ItemScoutHorn, 1, 100, 100, 0, -1, 0, "Scout Horn" },
			new object[] { 0xB00011, Ids.ItemSkillBook, 1, 100, 100, 0, -1, 0, "Skill Book" },
			new object[] { 0xB10001, Ids.ItemFan, 1, 100, 100, 0, -1, 1, "Leaf Fan" },
			new object[] { 0xB10002, Ids.ItemOil, 1, 50, 50, 0, -1, 0, "Tank Oil" },
			new object[] { 0xB10003, Ids.ItemMeat, 3, 100, 100, 0, -1, 0, "3 Meat" },
			new object[] { 0xB30001, Ids.ItemFan, 1, 30, 30, 0, -1, 1, "Leaf Fan" },
			new object[] { 0xB30002, Ids.ItemDish, 1, 50, 50, 0, -1, 2, "Sweet Dish" },
			new object[] { 0xB30003, Ids.ItemLure, 1, 80, 80, 0, -1, 3, "Lure" },
			new object[] { 0xB30004, Ids.Ticket, 1, 300, 300, 0, 5, 2, "Scout Ticket" },
		};

		public static bool IsForestGood(int templateId)
		{
			int kind = templateId & 0xFF0000;
			return kind == 0x480000 || kind == 0x490000 || kind == 0x4A0000;
		}

		static string RecordOf(int shopItemId)
		{
			switch (shopItemId & 0xFF0000) {
			case 0xB00000: return "RocPaymentShopInfo";
			case 0xB10000: return "RocPriceShopInfo";
			case 0xB20000: return "RocTicketShopInfo";
			case 0xB30000: return "RocPointShopInfo";
			}
			return null;
		}

		/// <summary>
		/// Every offer, with the player's buy count and what is left.
		/// </summary>
		public static List<Rec> Offers(Player p)
		{
			var ret = new List<Rec>();
			int priority = 1;
			foreach (object[] o in Catalogue) {
				ret.Add(Offer(p, o, priority++));
			}
			return ret;
		}

		static Rec Offer(Player p, object[] o, int priority)
		{
			int id = (int)o[0];
			int bought;
			p.ShopBuyCounts.TryGetValue(id, out bought);
			int rest = (int)o[6] < 0 ? -1 : Math.Max(0, (int)o[6] - bought);
			Rec r = Rec.Of(RecordOf(id), new { ShopItemId = id, GetItemTemplateId00 = o[1], GetItemCount00 = o[2], ViewPriority = priority, Title = o[8],
				Message = "Gives " + Localisation.NameOf("ITEM_NAME_" + ((int)o[1]).ToString("x8")) + " x" + o[2] + ".", Message2 = "", RestCount = rest, BuyCount = bought,
				FirstCount = o[5], LimitLevel = o[7] });
			switch (id & 0xFF0000) {
			case 0xB00000: r.Set("Payment", o[3]).Set("FirstPayment", o[4]); break;
			case 0xB10000: r.Set("Price", o[3]).Set("FirstPrice", o[4]); break;
			case 0xB20000: r.Set("TicketId", Ids.Ticket).Set("TicketCount", o[3]).Set("FirstTicketCount", o[4]); break;
			case 0xB30000: r.Set("Point", o[3]).Set("FirstPoint", o[4]); break;
			}
			return r;
		}

		static object[] Find(int shopItemId)
		{
			object[] o = Array.Find(Catalogue, x => (int)x[0] == shopItemId);
			if (o == null) {
				throw new ApiError(ResultCode.NO_ITEM, "no offer " + shopItemId.ToString("x"));
			}
			return o;
		}

		static List<Rec> Of(Player p, int kind, Func<int, bool> item = null)
		{
			return Offers(p).FindAll(r => (r.Int("ShopItemId") & 0xFF0000) == kind && (item == null || item(r.Int("GetItemTemplateId00"))));
		}

		static int Category(int templateId)
		{
			Rec info = Master.Find("Tm_item_info", "item_template_id", templateId);
			return info == null ? -1 : info.Int("category");
		}

		/// <summary>
		/// The offers of a shop type: 0 the shop (coins and paid goods), 1 the scout items sold after
		/// a run, 2 the skill-mix items, 3 the gacha, 4 the forest's point shop.
		/// </summary>
		[Api("shop_get_list")]
		static void GetList(Request q, Reply r)
		{
			Player p = q.Me;
			switch (q.Int("shop_type", 0, 4)) {
			case 0:
				r.Add("RocPriceShopList", new { PriceShopList = Of(p, 0xB10000) });
				r.Add("RocPaymentShopList", new { PaymentShopList = Of(p, 0xB00000) });
				break;
			case 1:
				r.Add("RocPaymentShopList", new { PaymentShopList = Of(p, 0xB00000, id => Category(id) == 3) });
				break;
			case 2:
				r.Add("RocPaymentShopList", new { PaymentShopList = Of(p, 0xB00000, id => Category(id) == 4) });
				break;
			case 3:
				r.Add("RocTicketShopList", new { TicketShopList = Of(p, 0xB20000) });
				r.Add("RocPaymentShopList", new { PaymentShopList = Of(p, 0xB00000, id => (id & 0xFF0000) == 0x900000) });
				break;
			case 4:
				r.Add("RocPointShopList", new { PointShopList = Of(p, 0xB30000) });
				break;
			}
		}

		[Api("payment_shop_get_list")]
		static void PaymentShopList(Request q, Reply r)
		{
			r.Add("RocPaymentShopList", new { PaymentShopList = Of(q.Me, 0xB00000) });
		}

		/// <summary>
		/// The unit shop: the lineups (1 the main scout, 2 the festival's), their ticket and paid
		/// offers, the festival's pickup unit and the main scout's promise (a rare unit at the 10th draw).
		/// </summary>
		[Api("gacha_unit_get_list")]
		static void GachaUnitList(Request q, Reply r)
		{
			Player p = q.Me;
			var gachas = new List<Rec> {
				Rec.Of("RocGachaInfo", new { GachaLineupId = 1, IconId = Ids.Gacha, ShopItemId00 = Ids.ShopGachaTutorial, Title = "First Scout", Message = "Your first companion." }),
				Rec.Of("RocGachaInfo", new { GachaLineupId = 1, IconId = Ids.Gacha, ShopItemId00 = Ids.ShopGacha, ShopItemId01 = Ids.ShopPaidGacha, Title = "Scout", Message = "Call a new unit." }),
				Rec.Of("RocGachaInfo", new { GachaLineupId = 2, IconId = Ids.GachaEvent, ShopItemId00 = Ids.ShopGachaEvent, Title = "Festival Scout", Message = "Rare units for the festival." }),
			};
			int[] pick = Master.UnitRow(0x100006);
			// its stats at level 1 and at its max level
			var low = new Unit { StatusId = pick[0], LooksId = pick[1], Rarity = pick[2], StatusType = pick[3], Level = 1 };
			var high = new Unit { StatusId = pick[0], LooksId = pick[1], Rarity = pick[2], StatusType = pick[3], Level = Rules.LevelMax(pick[2]) };
			Rules.Recalculate(low);
			Rules.Recalculate(high);
			var pickup = new List<Rec> { Rec.Of("RocGachaUnitPickupInfo", new { GachaId = Ids.GachaEvent, Rarity = pick[2], UnitLooksId = pick[1], Stamina = low.Stamina, StaminaMax = high.Stamina,
				Move = low.Move, MoveMax = high.Move, Life = low.Life, LifeMax = high.Life, Attack = low.Attack, AttackMax = high.Attack, Defense = low.Defense, DefenseMax = high.Defense,
				Search = low.Search, SearchMax = high.Search, Luck = low.Luck, LuckMax = high.Luck, SkillId0 = pick[4] }) };
			var decide = new List<Rec> { Rec.Of("RocGachaUnitDecideInfo", new { GachaId = Ids.Gacha, DecideCount = 10, UnitRarity = 2 }) };
			r.Add("RocGachaUnitList", new { GachaList = gachas, TicketShopList = Of(p, 0xB20000), PaymentShopList = Of(p, 0xB00000, id => (id & 0xFF0000) == 0x900000),
				GachaUnitPickupList = pickup, GachaUnitDecideList = decide });
		}

		/// <summary>
		/// A draw: a unit of the gacha's pool; at a promised count (RocGachaUnitDecideInfo) one of at
		/// least the promised rarity.
		/// </summary>
		static void Draw(Player p, int gachaId, int drawNumber, Gains g, long now)
		{
			int[] pool = Master.GachaPool(gachaId);
			int minRarity = gachaId == Ids.Gacha && drawNumber == 10 ? 2 : 0;
			int[] allowed = Array.FindAll(pool, s => Master.UnitRow(s)[2] >= minRarity);
			Rules.Give(p, allowed[Rules.Random(allowed.Length)], 1, g, now);
		}

		/// <summary>
		/// What an offer brings: a gacha draws, anything else is given.
		/// </summary>
		static void Deliver(Player p, object[] o, Gains g, long now)
		{
			int id = (int)o[0];
			int bought;
			p.ShopBuyCounts.TryGetValue(id, out bought);
			p.ShopBuyCounts[id] = bought + 1;
			int item = (int)o[1];
			for (int i = 0; i < (int)o[2] && (item & 0xFF0000) == 0x900000; i++) {
				Draw(p, item, bought + 1, g, now);
			}
			if ((item & 0xFF0000) != 0x900000) {
				Rules.Give(p, item, (int)o[2], g, now);
			}
		}

		static int Price(Player p, object[] o)
		{
			int bought;
			p.ShopBuyCounts.TryGetValue((int)o[0], out bought);
			return (int)o[5] > bought ? (int)o[4] : (int)o[3];
		}

		/// <summary>
		/// Buys an offer with tickets, coins or forest points (paid offers go through the bank).
		/// </summary>
		[Api("shop_item_buy")]
		static void Buy(Request q, Reply r)
		{
			Player p = q.Me;
			long now = q.State.Now;
			int id = q.Int("shop_item_id");
			object[] o = Find(id);
			int bought;
			p.ShopBuyCounts.TryGetValue(id, out bought);
			if ((int)o[6] >= 0 && bought >= (int)o[6]) {
				throw new ApiError(ResultCode.NO_ITEM, "sold out");
			}
			int price = Price(p, o);
			var g = new Gains();
			var forest = new List<Rec>();
			switch (id & 0xFF0000) {
			case 0xB20000:
				Ticket t = p.Ticket(Ids.Ticket);
				if (t == null || t.Count < price) {
					throw new ApiError(ResultCode.ITEM, "needs " + price + " tickets");
				}
				if (p.Units.Count >= p.UnitMax && ((int)o[1] & 0xFF0000) == 0x900000) {
					throw new ApiError(ResultCode.PLAYER, "unit list full");
				}
				t.Count -= price;
				g.Tickets.Add(t);
				break;
			case 0xB10000:
				if (p.Money < price) {
					throw new ApiError(ResultCode.MONEY, "needs " + price + " coins");
				}
				p.Money -= price;
				g.Money -= price;
				break;
			case 0xB30000:
				if (p.Forest.Point < price || p.Forest.Level < (int)o[7]) {
					throw new ApiError(ResultCode.FOREST_POINT, "needs " + price + " points at level " + o[7]);
				}
				p.Forest.Point -= price;
				forest.Add(Rec.Of("RocForestPointInfo", new { AddPoint = -price, TotalPoint = p.Forest.Point, AddExp = 0, TotalExp = p.Forest.Exp, AddLv = 0, TotalLv = p.Forest.Level }));
				break;
			default:
				throw new ApiError(ResultCode.NO_ITEM, "a paid offer goes through the bank");
			}
			Deliver(p, o, g, now);
			Rec offer = Offer(p, o, Array.IndexOf(Catalogue, o) + 1);
			var none = new List<Rec>();
			Func<int, List<Rec>> only = kind => (id & 0xFF0000) == kind ? new List<Rec> { offer } : none;
			r.Add("RocShopBuy", new { PriceShopInfo = only(0xB10000), TicketShopInfo = only(0xB20000), PaymentShopInfo = only(0xB00000), PointShopInfo = only(0xB30000),
				UnitList = g.UnitRecs(p), WeaponList = g.WeaponRecs(), ItemList = g.ItemRecs(), PioneerMapList = g.MapRecs(p), MoneyInfo = new List<Rec> { Out.Money(p, g.Money) },
				FoodInfo = new List<Rec> { Out.Food(p, g.Food) }, MapQuestList = none, TicketList = g.TicketRecs(), RecipeList = g.RecipeRecs(), MaxList = g.MaxRecs(),
				ForestPointInfo = forest, PresentList = g.PresentRecs(), PresentUnitList = g.PresentUnitRecs() });
		}

		/// <summary>
		/// A paid purchase starts: an order for the offer, which the bank pays or not.
		/// </summary>
		[Api("bridafen_payment_start")]
		static void PaymentStart(Request q, Reply r)
		{
			Player p = q.Me;
			int id = q.Int("shop_item_id");
			Find(id);
			if ((id & 0xFF0000) != 0xB00000) {
				throw new ApiError(ResultCode.NO_ITEM, "not a paid offer");
			}
			string order = "order-" + p.Id + "-" + p.NewIndex();
			p.Orders[order] = id;
			r.Add("RocBridafenPaymentStart", new { OrderId = order, PaymentId = "pay-" + id.ToString("x8") });
		}

		/// <summary>
		/// The bank paid the order: the offer is delivered.
		/// </summary>
		[Api("bridafen_payment_end")]
		static void PaymentEnd(Request q, Reply r)
		{
			Player p = q.Me;
			string order = q.Str("order_id");
			int id;
			if (!p.Orders.TryGetValue(order, out id)) {
				throw new ApiError(ResultCode.PAYMENT_END, "no order " + order);
			}
			p.Orders.Remove(order);
			object[] o = Find(id);
			var g = new Gains();
			Deliver(p, o, g, q.State.Now);
			r.Add("RocBridafenPaymentEnd", new { PaymentShopInfo = new List<Rec> { Offer(p, o, Array.IndexOf(Catalogue, o) + 1) }, UnitList = g.UnitRecs(p),
				WeaponList = g.WeaponRecs(), ItemList = g.ItemRecs(), PioneerMapList = g.MapRecs(p), MoneyInfo = new List<Rec> { Out.Money(p, g.Money) },
				FoodInfo = new List<Rec> { Out.Food(p, g.Food) }, MapQuestList = new List<Rec>(), TicketList = g.TicketRecs(), RecipeList = g.RecipeRecs(),
				MaxList = g.MaxRecs(), PresentList = g.PresentRecs(), PresentUnitList = g.PresentUnitRecs() });
		}
	}
}
