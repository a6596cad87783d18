/*
 * Builds the friend_answer request, carrying two ints, answer_type and target_player_id, after the
 * base fields. Each override calls the base first, so the field order set in Pack (base,
 * answer_type, target_player_id) is the order Unpack must read back.
 */
namespace MIRORIA.Net
{
	public class ReqApiFriendAnswer : ReqApiBase
	{
		public ReqApiFriendAnswer()
		{
		}
		public override string ApiName { get { return "friend_answer"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
		public int answer_type { get; set; }
		public int target_player_id { get; set; }
		#region IsValid
		public override bool IsValid()
		{
			if (!base.IsValid()) return false;
			// Both fields are given the full int range as bounds.
			if (!IsValid_int(answer_type, true, int.MinValue, int.MaxValue)) return false;
			if (!IsValid_int(target_player_id, true, int.MinValue, int.MaxValue)) return false;
			return true;
		}
		#endregion
		#region ToPostData
		public override string ToPostData()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			buf.Append(base.ToPostData());
			if (buf.Length > 0) buf.Append("&");
			// For example, with an empty base, answer_type 1 and target_player_id 42 give
			// 'answer_type=1&target_player_id=42'.
			buf.Append("answer_type=" + answer_type);
			buf.Append("&target_player_id=" + target_player_id);
			return buf.ToString();
		}
		#endregion
		#region Pack
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> array = new System.Collections.Generic.List<object>();
			array.AddRange(base.Pack());
			array.Add(answer_type);
			array.Add(target_player_id);
			return array.ToArray();
		}
		#endregion
		#region Unpack
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// Convert.ToInt32 accepts any numeric type found in the slot; each read moves count
			// one slot forward.
			answer_type = System.Convert.ToInt32(obj[count++]);
			target_player_id = System.Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
