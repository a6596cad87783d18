using System;

namespace MIRORIA.Net
{
	public class Tm_forest_lvup_info : IMsgPack
	{
		public Tm_forest_lvup_info_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_forest_lvup_info_list>(obj);
		}
		
		#endregion

		/// <summary>
		/// The level reached with exp (the highest row whose exp is not above it) and how far it
		/// is towards the next level, 0 to 1; 1 at the last level.
		/// </summary>
		public void Get(ulong exp, out int level, out float fillAmount)
		{
			Tm_forest_lvup_info_list cur = null;
			Tm_forest_lvup_info_list next = null;
			foreach (Tm_forest_lvup_info_list item in items)
			{
				if (item.exp <= exp)
				{
					if (cur == null || item.exp > cur.exp) cur = item;
				}
				else if (next == null || item.exp < next.exp)
				{
					next = item;
				}
			}

			level = (cur == null) ? 0 : cur.level;
			ulong curExp = (cur == null) ? 0 : cur.exp;
			if (next == null)
			{
				fillAmount = 1.0f;
				return;
			}
			fillAmount = (float)(exp - curExp) / (float)(next.exp - curExp);
		}

		/// <summary>
		/// True when no row has a higher level.
		/// </summary>
		public bool IsLevelMax(int level)
		{
			return !Array.Exists(items, (i) => i.level > level);
		}
	}
}
