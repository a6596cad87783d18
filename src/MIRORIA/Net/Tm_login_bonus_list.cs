using System;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class Tm_login_bonus_list : IMsgPack
	{
		public Tm_login_bonus_list_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_login_bonus_list_list>(obj);
		}
		
		#endregion

		/// <summary>
		/// Every day of one bonus table, in index order (index 0 is the first day).
		/// </summary>
		public Tm_login_bonus_list_list[] GetDataAllFromTableNo(int tableNo)
		{
			List<Tm_login_bonus_list_list> list = new List<Tm_login_bonus_list_list>(Array.FindAll(items, (i) => i.table_no == tableNo));
			list.Sort((a, b) => a.index - b.index);
			return list.ToArray();
		}

		public Tm_login_bonus_list_list GetDataFromTableNoWithIndex(int tableNo, int index)
		{
			return Array.Find(items, (i) => i.table_no == tableNo && i.index == index);
		}

		/// <summary>
		/// The next milestone of the table, as in the beginner bonus but with 0-based indexes:
		/// below 4 gives index 4, 4 to 8 gives index 9, from 9 on there is none.
		/// </summary>
		public Tm_login_bonus_list_list GetDataFromNextSpecialBonus(int tableNo, int index)
		{
			if (index < 4)
			{
				return GetDataFromTableNoWithIndex(tableNo, 4);
			}
			else if (index < 9)
			{
				return GetDataFromTableNoWithIndex(tableNo, 9);
			}
			else {
				return null;
			}
		}
	}
}
