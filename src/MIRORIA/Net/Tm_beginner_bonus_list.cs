/*
 * Parses the whole incoming array into entries, with no class code in front. It then looks entries
 * up by their count field.
 */
using System;

namespace MIRORIA.Net
{
	public class Tm_beginner_bonus_list : IMsgPack
	{
		public Tm_beginner_bonus_list_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_beginner_bonus_list_list>(obj);
		}
		
		#endregion

		public Tm_beginner_bonus_list_list GetDataFromIndex(int index)
		{
			var list = Array.Find(items, (i) => i.count == index);
			
			return list;
		}

		public Tm_beginner_bonus_list_list GetDataFromNextSpecialBonus(int index)
		{
			// Index 3 yields the count 5 entry, index 7 the count 10 entry, and 10 or more returns
			// null. Array.Find also returns null when no entry matches.
			if(index < 5)
			{	
				return Array.Find(items, (i) => i.count == 5);
			}
			
			else if (index < 10)
			{
				return Array.Find(items, (i) => i.count == 10);
			}
			
			else {
				return null;
			}
		}
	}
}
