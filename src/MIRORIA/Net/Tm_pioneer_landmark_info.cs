/*
 * Pioneer landmark master table. Get scans the rows Parse built and returns the first row with the
 * given landmark id, or null when none matches.
 */
using System;

namespace MIRORIA.Net
{
	public class Tm_pioneer_landmark_info : IMsgPack
	{
		public Tm_pioneer_landmark_info_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_landmark_info_list>(obj);
		}
		
		#endregion

		public Tm_pioneer_landmark_info_list Get(int landmarkID)
		{
			return Array.Find(items, (i) => i.landmark_id == landmarkID);
		}
	}
}
