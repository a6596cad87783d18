/*
 * Builds the friend_get_list request with three ints, offset, count and target_player_id, appended
 * after the base fields. Every override delegates to the base first, so the Pack order of base,
 * offset, count, target_player_id is the layout Unpack walks with its running index.
 */
namespace MIRORIA.Net
{
	public class ReqApiFriendGetList : ReqApiBase
	{
		public ReqApiFriendGetList()
		{
		}
		public override string ApiName { get { return "friend_get_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
		public int offset { get; set; }
		public int count { get; set; }
		public int target_player_id { get; set; }
		#region IsValid
		public override bool IsValid()
		{
			if (!base.IsValid()) return false;
			if (!IsValid_int(offset, true, int.MinValue, int.MaxValue)) return false;
			if (!IsValid_int(count, true, int.MinValue, int.MaxValue)) return false;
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
			// With an empty base and offset 0, count 20, target 7, the body is
			// 'offset=0&count=20&target_player_id=7'.
			buf.Append("offset=" + offset);
			buf.Append("&count=" + count);
			buf.Append("&target_player_id=" + target_player_id);
			return buf.ToString();
		}
		#endregion
		#region Pack
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> array = new System.Collections.Generic.List<object>();
			array.AddRange(base.Pack());
			array.Add(offset);
			array.Add(count);
			array.Add(target_player_id);
			return array.ToArray();
		}
		#endregion
		#region Unpack
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			offset = System.Convert.ToInt32(obj[count++]);
			// The ref parameter named count hides the count property, so the property must be
			// reached through this. Without it the value would be written into the running index
			// instead, throwing off every later read.
			this.count = System.Convert.ToInt32(obj[count++]);
			target_player_id = System.Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
