using System;

namespace MIRORIA.Net
{
	public class Tm_pioneer_evaluation_reward : IMsgPack
	{
		public Tm_pioneer_evaluation_reward_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_evaluation_reward_list>(obj);
		}
		
		#endregion

		/// <summary>
		/// The reward row of the map for that rank, or null.
		/// </summary>
		public Tm_pioneer_evaluation_reward_list Get(int mapTemplateID, int rank)
		{
			return Array.Find(items, (i) => i.map_template_id == mapTemplateID && i.rank == rank);
		}
	}
}
