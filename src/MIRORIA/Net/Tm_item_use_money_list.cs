using System;

namespace MIRORIA.Net
{
	public class Tm_item_use_money_list : IMsgPack
	{
		public Tm_item_use_money_list_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_item_use_money_list_list>(obj);
		}
		
		#endregion

		/// <summary>
		/// The money one use of an item of that use_money_type costs on a unit of that level: the
		/// row of the type with the highest level not above it. 0 when the type has none.
		/// </summary>
		public int GetUseMoney(int useMoneyType, int level)
		{
			Tm_item_use_money_list_list data = null;
			foreach (Tm_item_use_money_list_list item in items)
			{
				if (item.use_money_type != useMoneyType || item.level > level) continue;
				if (data == null || item.level > data.level) data = item;
			}
			return (data == null) ? 0 : data.use_money;
		}
	}
}
