/*
 * Sends a friend_application request naming one target_player_id. The int follows the base fields
 * in the post body and in the packed array, and Unpack reads it from the next slot once the base
 * has advanced count past its own entries.
 */
namespace MIRORIA.Net
{
	public class ReqApiFriendApplication : ReqApiBase
	{
		public ReqApiFriendApplication()
		{
		}
		public override string ApiName { get { return "friend_application"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
		public int target_player_id { get; set; }
		#region IsValid
		public override bool IsValid()
		{
			if (!base.IsValid()) return false;
			// The full int range is passed as bounds, so these bounds do not restrict the id to
			// positive values.
			if (!IsValid_int(target_player_id, true, int.MinValue, int.MaxValue)) return false;
			return true;
		}
		#endregion
		#region ToPostData
		public override string ToPostData()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			buf.Append(base.ToPostData());
			// The ampersand is written only when the base wrote something, so the body never
			// starts with a separator.
			if (buf.Length > 0) buf.Append("&");
			buf.Append("target_player_id=" + target_player_id);
			return buf.ToString();
		}
		#endregion
		#region Pack
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> array = new System.Collections.Generic.List<object>();
			array.AddRange(base.Pack());
			array.Add(target_player_id);
			return array.ToArray();
		}
		#endregion
		#region Unpack
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			target_player_id = System.Convert.ToInt32(obj[count++]);
		}
		#endregion
	}
}
