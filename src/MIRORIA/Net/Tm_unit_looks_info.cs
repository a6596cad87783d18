using System;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class Tm_unit_looks_info : IMsgPack
	{
		public Tm_unit_looks_info_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_unit_looks_info_list>(obj);
		}
		
		#endregion

		/// <summary>
		/// Every look of a unit status, in change_level order.
		/// </summary>
		public Tm_unit_looks_info_list[] GetDataAllFromStatusID(int unitStatusID)
		{
			List<Tm_unit_looks_info_list> list = new List<Tm_unit_looks_info_list>(Array.FindAll(items, (i) => i.unit_status_id == unitStatusID));
			list.Sort((a, b) => a.change_level - b.change_level);
			return list.ToArray();
		}

		/// <summary>
		/// The look a unit of that status has at that level: the last one whose change_level it
		/// has reached, leaving out looks from levelMax on (not reached at this rarity). The first
		/// look when none is reached yet; null when the status has none.
		/// </summary>
		public Tm_unit_looks_info_list GetDataAllFromStatusIDWithLevel(int unitStatusID, int level, int levelMax)
		{
			Tm_unit_looks_info_list[] list = GetDataAllFromStatusID(unitStatusID);
			if (list.Length <= 0) return null;

			Tm_unit_looks_info_list data = list[0];
			foreach (Tm_unit_looks_info_list item in list)
			{
				if (item.change_level <= level && item.change_level < levelMax) data = item;
			}
			return data;
		}

		/// <summary>
		/// The tribes ((looks id >> 8) & 0xFF) that have looks, in ascending order.
		/// </summary>
		public int[] GetTribeList()
		{
			List<int> list = new List<int>();
			foreach (Tm_unit_looks_info_list item in items)
			{
				int tribe = (item.unit_looks_id >> 8) & 0xFF;
				if (!list.Contains(tribe)) list.Add(tribe);
			}
			list.Sort();
			return list.ToArray();
		}

		/// <summary>
		/// The looks ids of one tribe, in ascending order.
		/// </summary>
		public int[] GetLooksListFromTribe(int tribe)
		{
			List<int> list = new List<int>();
			foreach (Tm_unit_looks_info_list item in items)
			{
				if (((item.unit_looks_id >> 8) & 0xFF) != tribe) continue;
				if (!list.Contains(item.unit_looks_id)) list.Add(item.unit_looks_id);
			}
			list.Sort();
			return list.ToArray();
		}
	}
}
