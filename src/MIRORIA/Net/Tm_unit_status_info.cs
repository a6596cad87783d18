using System;

namespace MIRORIA.Net
{
	public class Tm_unit_status_info : IMsgPack
	{
		public Tm_unit_status_info_list[] items;
		
		#region IMsgPack implementation
		public void Parse (object[] obj)
		{
			items = MsgPackHelper.ParseArrayList<Tm_unit_status_info_list>(obj);
		}
		
		#endregion

		public Tm_unit_status_info_list GetDataFromStatusIDWithRarity(int unitStatusID, int rarity)
		{
			return Array.Find(items, (i) => i.unit_status_id == unitStatusID && i.rarity == rarity);
		}

		/// <summary>
		/// The first row of the status id, whatever its rarity (the skill open levels are the same
		/// for each).
		/// </summary>
		public Tm_unit_status_info_list GetDataFromStatusID(int unitStatusID)
		{
			return Array.Find(items, (i) => i.unit_status_id == unitStatusID);
		}
	}
}
