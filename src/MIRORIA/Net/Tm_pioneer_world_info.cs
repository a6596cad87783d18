using System;

namespace MIRORIA.Net
{
	public class Tm_pioneer_world_info : IMsgPack
	{
		public Tm_pioneer_world_info_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_world_info_list>(obj);
		}
		
		#endregion

		public Tm_pioneer_world_info_list GetByMapTemplateId(int mapTemplateID)
		{
			return Array.Find(items, (i) => i.map_template_id == mapTemplateID);
		}

		/// <summary>
		/// The maps of one area (stage) of a world; empty when it has none.
		/// </summary>
		public Tm_pioneer_world_info_list[] Get(int worldNo, int stageNo)
		{
			return Array.FindAll(items, (i) => i.world_no == worldNo && i.stage_no == stageNo);
		}

		public Tm_pioneer_world_info_list[] GetFromEventId(int eventID)
		{
			return Array.FindAll(items, (i) => i.event_id == eventID);
		}
	}
}
