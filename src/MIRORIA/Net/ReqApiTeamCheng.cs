/*
 * Sets the five unit slots of one team, posting team_no and unit_index_0 to unit_index_4 after the
 * base data. IsValid checks team_no against 0 to 2 and then each slot index in turn, stopping at
 * the first failure.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MIRORIA.Net
{
	/// <summary>
	/// チーム編成変更。空き枠は-1
	/// </summary>
	public class ReqApiTeamCheng : ReqApiBase
	{
		public ReqApiTeamCheng()
		{
		}

		public override string ApiName { get { return "team_cheng"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int team_no { get; set; }
		public int unit_index_0 { get; set; }
		public int unit_index_1 { get; set; }
		public int unit_index_2 { get; set; }
		public int unit_index_3 { get; set; }
		public int unit_index_4 { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
			if (!IsValid_int(team_no, true, 0, 2))
			{
				return false;
			}
			// The first slot's range starts at 0, so -1 is refused there and a team cannot be sent
			// with its first slot empty.
			if (!IsValid_int(unit_index_0, true, 0, int.MaxValue))
			{
				return false;
			}
			// Slots 1 to 4 start their range at -1, the empty marker.
			if (!IsValid_int(unit_index_1, true, -1, int.MaxValue))
			{
				return false;
			}
			if (!IsValid_int(unit_index_2, true, -1, int.MaxValue))
			{
				return false;
			}
			if (!IsValid_int(unit_index_3, true, -1, int.MaxValue))
			{
				return false;
			}
			if (!IsValid_int(unit_index_4, true, -1, int.MaxValue))
			{
				return false;
			}
	
			return true;
		}

		public override string ToPostData()
		{
			var sb = new StringBuilder();
			sb.Append(base.ToPostData());

			if (sb.Length > 0)
			{
				sb.Append("&");
			}
			// Slot values go out in fixed order, e.g. team_no=0&unit_index_0=4&unit_index_1=-1 and
			// so on.
			sb.Append("team_no=" + team_no);
			sb.Append("&unit_index_0=" + unit_index_0);
			sb.Append("&unit_index_1=" + unit_index_1);
			sb.Append("&unit_index_2=" + unit_index_2);
			sb.Append("&unit_index_3=" + unit_index_3);
			sb.Append("&unit_index_4=" + unit_index_4);
	
			return sb.ToString();
		}
	}
}
