/*
 * Pioneer tips master table. Get collects the tips of one map from the rows Parse built and sorts
 * them before returning.
 */
using System;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class Tm_pioneer_tips_info : IMsgPack
	{
		public Tm_pioneer_tips_info_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_tips_info_list>(obj);
		}
		
		#endregion

		/// <summary>
		/// The tips of a map, in priority order (lowest first).
		/// </summary>
		public Tm_pioneer_tips_info_list[] Get(int mapTemplateID)
		{
			List<Tm_pioneer_tips_info_list> list = new List<Tm_pioneer_tips_info_list>(Array.FindAll(items, (i) => i.map_template_id == mapTemplateID));
			// Sorting works on a copy, so items keeps its table order. Equal priorities may come
			// back in any order, since List.Sort is not stable.
			list.Sort((a, b) => a.priority - b.priority);
			return list.ToArray();
		}
	}
}
