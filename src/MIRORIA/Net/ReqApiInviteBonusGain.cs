/*
 * Sends an invite_bonus_gain request carrying one int, target_player_id, after the base fields.
 * ToPostData, Pack and Unpack use the same field order, and each calls the base version first, so
 * base data always comes before this field.
 */
namespace MIRORIA.Net
{
	public class ReqApiInviteBonusGain : ReqApiBase
	{
		public ReqApiInviteBonusGain()
		{
		}
		public override string ApiName { get { return "invite_bonus_gain"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
		public int target_player_id { get; set; }
		#region IsValid
		public override bool IsValid()
		{
			if (!base.IsValid()) return false;
			if (!IsValid_int(target_player_id, true, int.MinValue, int.MaxValue)) return false;
			return true;
		}
		#endregion
		#region ToPostData
		public override string ToPostData()
		{
			System.Text.StringBuilder buf = new System.Text.StringBuilder();
			buf.Append(base.ToPostData());
			// The ampersand is skipped when the base wrote nothing; for example, target 5 alone
			// gives 'target_player_id=5'.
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
