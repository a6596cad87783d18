/*
 * Item master table with lookup by item template id and filtering by category. Both are linear
 * scans over the rows Parse builds.
 */
using System;

namespace MIRORIA.Net
{
	public class Tm_item_info : IMsgPack
	{
		public Tm_item_info_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_item_info_list>(obj);
		}
		
		#endregion

		/// <summary>
		/// The row of that item template id, or null.
		/// </summary>
		public Tm_item_info_list Get(int itemTemplateID)
		{
			return Array.Find(items, (i) => i.item_template_id == itemTemplateID);
		}

		public Tm_item_info_list[] GetDataAllFromCategory(int category)
		{
			// Returns an empty array when no item has that category.
			return Array.FindAll(items, (i) => i.category == category);
		}
	}
}
