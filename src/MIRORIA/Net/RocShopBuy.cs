/*
 * Unpacks a shop purchase reply of eighteen elements. A class code sits at index 0 and four shop
 * catalog lists at 1 to 4. Indices 5 to 17 hold thirteen lists: units, weapons, items, pioneer
 * maps, money, food, map quests, tickets, recipes, max values, forest points, presents and present
 * units. Every list element goes through MsgPackHelper.ParseArrayList with the record type
 * matching its property.
 */
using System;
using UnityEngine;

namespace MIRORIA.Net
{
	public class RocShopBuy : IMsgPack
	{
		public int ClassCode { get;protected set; }
		/// <summary>
		/// Despite their singular names, the four shop properties each hold an array of records, as
		/// do MoneyInfo, FoodInfo and ForestPointInfo.
		/// </summary>
		public RocPriceShopInfo[] PriceShopInfo { get;protected set; }
		public RocTicketShopInfo[] TicketShopInfo { get;protected set; }
		public RocPaymentShopInfo[] PaymentShopInfo { get;protected set; }
		public RocPointShopInfo[] PointShopInfo { get;protected set; }
		public RocUnitInfo[] UnitList { get;protected set; }
		public RocWeaponInfo[] WeaponList { get;protected set; }
		public RocItemInfo[] ItemList { get;protected set; }
		public RocPioneerMapInfo[] PioneerMapList { get;protected set; }
		public RocMoneyInfo[] MoneyInfo { get;protected set; }
		public RocFoodInfo[] FoodInfo { get;protected set; }
		public RocMapQuestInfo[] MapQuestList { get;protected set; }
		public RocTicketInfo[] TicketList { get;protected set; }
		public RocRecipeInfo[] RecipeList { get;protected set; }
		public RocMaxInfo[] MaxList { get;protected set; }
		public RocForestPointInfo[] ForestPointInfo { get;protected set; }
		public RocPresentInfo[] PresentList { get;protected set; }
		public RocPresentUnitInfo[] PresentUnitList { get;protected set; }

		#region IMsgPack implementation

		/// <summary>
		/// Positions are fixed by the sender, and the array must have at least eighteen elements.
		/// Reordering these lines without matching the wire order assigns each list to the wrong
		/// property.
		/// </summary>
		public void Parse (object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			// The as cast yields null for an element that is not an object[] instead of throwing
			// here.
			PriceShopInfo = MsgPackHelper.ParseArrayList<RocPriceShopInfo>(obj[1] as object[]);
			TicketShopInfo = MsgPackHelper.ParseArrayList<RocTicketShopInfo>(obj[2] as object[]);
			PaymentShopInfo = MsgPackHelper.ParseArrayList<RocPaymentShopInfo>(obj[3] as object[]);
			PointShopInfo = MsgPackHelper.ParseArrayList<RocPointShopInfo>(obj[4] as object[]);
			this.UnitList = MsgPackHelper.ParseArrayList<RocUnitInfo>(obj[5] as object[]);
			WeaponList = MsgPackHelper.ParseArrayList<RocWeaponInfo>(obj[6] as object[]);
			this.ItemList = MsgPackHelper.ParseArrayList<RocItemInfo>(obj[7] as object[]);
			PioneerMapList = MsgPackHelper.ParseArrayList<RocPioneerMapInfo>(obj[8] as object[]);
			MoneyInfo = MsgPackHelper.ParseArrayList<RocMoneyInfo>(obj[9] as object[]);
			FoodInfo = MsgPackHelper.ParseArrayList<RocFoodInfo>(obj[10] as object[]);
			this.MapQuestList = MsgPackHelper.ParseArrayList<RocMapQuestInfo>(obj[11] as object[]);
			this.TicketList = MsgPackHelper.ParseArrayList<RocTicketInfo>(obj[12] as object[]);
			this.RecipeList = MsgPackHelper.ParseArrayList<RocRecipeInfo>(obj[13] as object[]);
			MaxList = MsgPackHelper.ParseArrayList<RocMaxInfo>(obj[14] as object[]);
			ForestPointInfo = MsgPackHelper.ParseArrayList<RocForestPointInfo>(obj[15] as object[]);
			PresentList = MsgPackHelper.ParseArrayList<RocPresentInfo>(obj[16] as object[]);
			PresentUnitList = MsgPackHelper.ParseArrayList<RocPresentUnitInfo>(obj[17] as object[]);
		}
		#endregion
	}
}
