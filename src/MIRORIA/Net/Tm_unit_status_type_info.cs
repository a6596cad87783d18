/*
 * Unit status type master table. GetDataFromStatusType scans the rows Parse built and returns the
 * first row whose status_type matches, or null.
 */
using System;

namespace MIRORIA.Net
{
	public class Tm_unit_status_type_info : IMsgPack
	{
		public Tm_unit_status_type_info_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_unit_status_type_info_list>(obj);
		}
		
		#endregion

		public Tm_unit_status_type_info_list GetDataFromStatusType(int statusType)
		{
			return Array.Find(items, (i) => i.status_type == statusType);
		}
	}
}
