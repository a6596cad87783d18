/*
 * Weapon recipe master table. Parse builds one row per array element, and GetDataFromRecipeID
 * returns the first row with that recipe id, or null. A row names up to three weapon ids, up to
 * five consumed item id and count pairs, the money cost, a display priority, and an optional
 * period that IsTimeLimit checks against the server clock.
 */
using System;

namespace MIRORIA.Net
{
	public class Tm_weapon_recipe_list : IMsgPack
	{
		public Tm_weapon_recipe_list_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_weapon_recipe_list_list>(obj);
		}
		
		#endregion

		public Tm_weapon_recipe_list_list GetDataFromRecipeID(int recipeID)
		{
			return Array.Find(items, (i) => i.recipe_id == recipeID);
		}
	}

	public class Tm_weapon_recipe_list_list : IMsgPack
	{
		public int recipe_id;
		public int weapon_id_0;
		public int weapon_id_1;
		public int weapon_id_2;
		public int use_item_id_0;
		public int use_item_count_0;
		public int use_item_id_1;
		public int use_item_count_1;
		public int use_item_id_2;
		public int use_item_count_2;
		public int use_item_id_3;
		public int use_item_count_3;
		public int use_item_id_4;
		public int use_item_count_4;
		public int use_money;
		public int view_priority;
		public ulong start_date;
		public ulong end_date;
		public Tm_weapon_recipe_list_list () {}
		public void Parse (object[] obj) {
			recipe_id = System.Convert.ToInt32 (obj[0]);
			weapon_id_0 = System.Convert.ToInt32 (obj[1]);
			weapon_id_1 = System.Convert.ToInt32 (obj[2]);
			weapon_id_2 = System.Convert.ToInt32 (obj[3]);
			use_item_id_0 = System.Convert.ToInt32 (obj[4]);
			use_item_count_0 = System.Convert.ToInt32 (obj[5]);
			use_item_id_1 = System.Convert.ToInt32 (obj[6]);
			use_item_count_1 = System.Convert.ToInt32 (obj[7]);
			use_item_id_2 = System.Convert.ToInt32 (obj[8]);
			use_item_count_2 = System.Convert.ToInt32 (obj[9]);
			use_item_id_3 = System.Convert.ToInt32 (obj[10]);
			use_item_count_3 = System.Convert.ToInt32 (obj[11]);
			use_item_id_4 = System.Convert.ToInt32 (obj[12]);
			use_item_count_4 = System.Convert.ToInt32 (obj[13]);
			use_money = System.Convert.ToInt32 (obj[14]);
			view_priority = System.Convert.ToInt32 (obj[15]);
			start_date = System.Convert.ToUInt64 (obj[16]);
			end_date = System.Convert.ToUInt64 (obj[17]);
		}

		/// <summary>
		/// True outside the recipe's period: before start_date or from end_date on (0 leaves
		/// that side open).
		/// </summary>
		public bool IsTimeLimit()
		{
			// The server time is read once, so both bounds are judged against the same instant.
			ulong now = ElbeRix.Unity.MCSystem.GetUnixServerTime();
			// Example with start_date 1000 and end_date 2000: a time of 999 is outside the period,
			// 1000 through 1999 are inside, and 2000 is outside again. The start is inclusive and
			// the end exclusive, whereas RocPaymentShopInfo.IsDate also treats the end as
			// inclusive.
			if (start_date != 0 && now < start_date) return true;
			if (end_date != 0 && now >= end_date) return true;
			return false;
		}
	}
}
