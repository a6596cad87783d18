/*
 * Pioneer map event master table. Get scans the rows Parse built and returns the first row with
 * that map event template id, or null.
 */
using System;

namespace MIRORIA.Net
{
	public class Tm_pioneer_event : IMsgPack
	{
		public Tm_pioneer_event_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_pioneer_event_list>(obj);
		}
		
		#endregion

		public Tm_pioneer_event_list Get(int mapEventTemplateID)
		{
			return Array.Find(items, (i) => i.map_event_template_id == mapEventTemplateID);
		}
	}
}
