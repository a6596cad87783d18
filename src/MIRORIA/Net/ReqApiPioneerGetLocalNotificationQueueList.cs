/*
 * Builds the pioneer_get_local_notification_queue_list request with two ints, team_number and
 * map_template_id, after the base fields. Each override calls the base version first, so both the
 * form body and the packed array begin with base data. Unpack then reads team_number and
 * map_template_id from the slots that follow.
 */
namespace MIRORIA.Net
{
	public class ReqApiPioneerGetLocalNotificationQueueList : ReqApiBase
	{
		public ReqApiPioneerGetLocalNotificationQueueList()
		{
		}
		public override string ApiName { get { return "pioneer_get_local_notification_queue_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
		public int team_number { get; set; }
		public int map_template_id { get; set; }
		#region IsValid
		public override bool IsValid()
		{
			if (!base.IsValid()) return false;
			// Both fields are given the full int range as bounds.
			if (!IsValid_int(team_number, true, int.MinValue, int.MaxValue)) return false;
			if (!IsValid_int(map_template_id, true, int.MinValue, int.MaxValue)) return false;
			return true;
		}
		#endregion
		#region ToPostData
		public override string ToPostData()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			buf.Append(base.ToPostData());
			if (buf.Length > 0) buf.Append("&");
			// With an empty base, team 1 and map 30 give 'team_number=1&map_template_id=30'.
			buf.Append("team_number=" + team_number);
			buf.Append("&map_template_id=" + map_template_id);
			return buf.ToString();
		}
		#endregion
		#region Pack
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> array = new System.Collections.Generic.List<object>();
			array.AddRange(base.Pack());
			array.Add(team_number);
			array.Add(map_template_id);
			return array.ToArray();
		}
		#endregion
		#region Unpack
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			team_number = System.Convert.ToInt32(obj[count++]);
			map_template_id = System.Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
