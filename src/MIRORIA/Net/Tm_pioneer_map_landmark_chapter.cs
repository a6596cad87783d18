using System;

namespace MIRORIA.Net
{
	public class Tm_pioneer_map_landmark_chapter : IMsgPack
	{
		public Tm_pioneer_map_landmark_chapter_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_map_landmark_chapter_list>(obj);
		}
		
		#endregion

		/// <summary>
		/// The chapters of one landmark of a map; empty when it has none.
		/// </summary>
		public Tm_pioneer_map_landmark_chapter_list[] Get(int mapTemplateID, int landmarkID)
		{
			return Array.FindAll(items, (i) => i.map_template_id == mapTemplateID && i.landmark_id == landmarkID);
		}
	}
}
