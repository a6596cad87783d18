/*
 * Forest unit master table. Parse builds one row per array element, and the table returns either
 * all rows or the first row whose unit_status_id matches. Each row holds level limits, a rarity,
 * the item template ids it uses, the unit status ids it yields, and an optional period.
 */
using System;

namespace MIRORIA.Net
{
	public class Tm_forest_unit_info : IMsgPack
	{
		public Tm_forest_unit_info_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_forest_unit_info_list>(obj);
		}
		
		#endregion

		public Tm_forest_unit_info_list[] GetForestUnitInfoList()
		{
			// Returns the stored array itself rather than a copy, so changes made by the caller
			// alter the table.
			return items;
		}

		public Tm_forest_unit_info_list GetForestUnitInfoFromID(int unitStatusID)
		{
			// Returns null when no row has that id.
			return Array.Find(items, (i) => i.unit_status_id == unitStatusID);
		}
	}

	public class Tm_forest_unit_info_list : IMsgPack
	{
		public int unit_status_id;
		public int level;
		public int limit_level;
		public int forest_rarity;
		public int add_point;
		public int use_item_template_id_0;
		public int use_item_template_id_1;
		public int use_item_template_id_2;
		public int get_unit_status_id_0;
		public int get_unit_status_id_1;
		public int get_unit_status_id_2;
		public ulong start_date;
		public ulong end_date;
		public Tm_forest_unit_info_list () {}
		public void Parse (object[] obj) {
			unit_status_id = System.Convert.ToInt32 (obj[0]);
			level = System.Convert.ToInt32 (obj[1]);
			limit_level = System.Convert.ToInt32 (obj[2]);
			forest_rarity = System.Convert.ToInt32 (obj[3]);
			add_point = System.Convert.ToInt32 (obj[4]);
			use_item_template_id_0 = System.Convert.ToInt32 (obj[5]);
			use_item_template_id_1 = System.Convert.ToInt32 (obj[6]);
			use_item_template_id_2 = System.Convert.ToInt32 (obj[7]);
			get_unit_status_id_0 = System.Convert.ToInt32 (obj[8]);
			get_unit_status_id_1 = System.Convert.ToInt32 (obj[9]);
			get_unit_status_id_2 = System.Convert.ToInt32 (obj[10]);
			// The dates are read as unsigned 64-bit values, unlike the int dates of the Roc shop
			// records.
			start_date = System.Convert.ToUInt64 (obj[11]);
			end_date = System.Convert.ToUInt64 (obj[12]);
		}

		/// <summary>
		/// Pickup (event) entries are the ones shown for a limited period.
		/// </summary>
		public bool IsEvent
		{
			// A row counts as limited when either bound is set. Zero on both sides means it is
			// always listed.
			get { return start_date != 0 || end_date != 0; }
		}
	}
}
