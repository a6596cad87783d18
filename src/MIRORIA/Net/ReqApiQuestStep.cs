/*
 * Request to advance a quest group for a team, posting team_no and quest_group_id after the base
 * data.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MIRORIA.Net
{
	/// <summary>
	/// クエスト進行
	/// </summary>
	public class ReqApiQuestStep : ReqApiBase
	{
		public ReqApiQuestStep()
		{
		}

		public override string ApiName { get { return "quest_step"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int team_no { get; set; }
		public int quest_group_id { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
			// Unlike the pioneer requests, team_no here may also be -1, so the accepted span is -1
			// to 2.
			if (!IsValid_int(team_no, true, -1, 2))
			{
				return false;
			}
			if (!IsValid_int(quest_group_id, true, 0, int.MaxValue))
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
			// For team -1 and group 12 the body gains team_no=-1&quest_group_id=12.
			sb.Append("team_no=" + team_no);
			sb.Append("&quest_group_id=" + quest_group_id);
	
			return sb.ToString();
		}
	}
}
