/*
 * Builds the pioneer_select request with team_no, log_index and answer, three ints after the base
 * fields. Its validation bounds are the narrowest among these requests: team_no gets 0 and 2,
 * log_index gets 0 and int.MaxValue, and answer gets 1 and 2. ToPostData, Pack and Unpack all
 * follow the same field order.
 */
namespace MIRORIA.Net
{
	public class ReqApiPioneerSelect : ReqApiBase
	{
		public ReqApiPioneerSelect()
		{
		}
		public override string ApiName { get { return "pioneer_select"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
		public int team_no { get; set; }
		public int log_index { get; set; }
		public int answer { get; set; }
		#region IsValid
		public override bool IsValid()
		{
			if (!base.IsValid()) return false;
			if (!IsValid_int(team_no, true, 0, 2)) return false;
			if (!IsValid_int(log_index, true, 0, int.MaxValue)) return false;
			// answer gets 1 as its lower bound, so unlike team_no, 0 lies outside the range
			// passed.
			if (!IsValid_int(answer, true, 1, 2)) return false;
			return true;
		}
		#endregion
		#region ToPostData
		public override string ToPostData()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			buf.Append(base.ToPostData());
			if (buf.Length > 0) buf.Append("&");
			// For example, team 0, log 4 and answer 2 give 'team_no=0&log_index=4&answer=2' with
			// an empty base.
			buf.Append("team_no=" + team_no);
			buf.Append("&log_index=" + log_index);
			buf.Append("&answer=" + answer);
			return buf.ToString();
		}
		#endregion
		#region Pack
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> array = new System.Collections.Generic.List<object>();
			array.AddRange(base.Pack());
			array.Add(team_no);
			array.Add(log_index);
			array.Add(answer);
			return array.ToArray();
		}
		#endregion
		#region Unpack
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			team_no = System.Convert.ToInt32(obj[count++]);
			log_index = System.Convert.ToInt32(obj[count++]);
			answer = System.Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
