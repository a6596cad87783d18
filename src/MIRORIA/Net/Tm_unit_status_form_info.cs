/*
 * Unit status form master table. GetDataFromForm scans the rows Parse built and returns the first
 * row whose form matches, or null.
 */
using System;

namespace MIRORIA.Net
{
	public class Tm_unit_status_form_info : IMsgPack
	{
		public Tm_unit_status_form_info_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_unit_status_form_info_list>(obj);
		}
		
		#endregion

		public Tm_unit_status_form_info_list GetDataFromForm(int form)
		{
			return Array.Find(items, (i) => i.form == form);
		}
	}
}
