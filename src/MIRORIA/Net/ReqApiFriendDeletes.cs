/*
 * Sends a friend_deletes request with one string, playerid_csv, placed after the base fields. The
 * string goes into the form body as is and into the packed array as a string, while Unpack expects
 * that slot to hold UTF-8 bytes.
 */
namespace MIRORIA.Net
{
	public class ReqApiFriendDeletes : ReqApiBase
	{
		public ReqApiFriendDeletes()
		{
		}
		public override string ApiName { get { return "friend_deletes"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
		public string playerid_csv { get; set; }
		#region IsValid
		public override bool IsValid()
		{
			if (!base.IsValid()) return false;
			if (!IsValid_string(playerid_csv, true)) return false;
			return true;
		}
		#endregion
		#region ToPostData
		public override string ToPostData()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			buf.Append(base.ToPostData());
			if (buf.Length > 0) buf.Append("&");
			buf.Append("playerid_csv=" + playerid_csv);
			return buf.ToString();
		}
		#endregion
		#region Pack
		public override object[] Pack()
		{
			System.Collections.Generic.List<object> array = new System.Collections.Generic.List<object>();
			array.AddRange(base.Pack());
			array.Add(playerid_csv);
			return array.ToArray();
		}
		#endregion
		#region Unpack
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// If the slot is not a byte array, the as-cast yields null and Encoding.GetString
			// throws ArgumentNullException instead of leaving the field empty.
			playerid_csv = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
		}
		#endregion
	}
}
