/*
 * Fetches the pioneer reward result for one team and stores it in TeamList under team_number. A
 * successful reply without the reward key changes nothing.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class ReqApiPioneerGetRewardResultList : ReqApiBase
	{
		public ReqApiPioneerGetRewardResultList()
		{
		}

		public override void PostConnectProcess()
		{
			if (Response.IsError) {
				return;
			}
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerRewardItemInfo)) {
				// The cast is not null-checked, so a value of another type is passed on to
				// TeamList as null.
				TeamList.SetPioneerRewardInfo(team_number, Response.Result[ServerClassCode.RocPioneerRewardItemInfo] as RocPioneerRewardItemInfo);
			}

		}

		public override string ApiName { get { return "pioneer_get_reward_result_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int team_number { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
			// team_number is accepted over the full int range.
			if (!IsValid_int(team_number, true, Int32.MinValue, Int32.MaxValue))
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
			// With no base fields the body is just team_number=2 for team 2; otherwise an
			// ampersand joins the two.
			sb.Append("team_number=" + team_number);
	
			return sb.ToString();
		}

		public override object[] Pack()
		{
			var list = new List<object>();
			list.AddRange(base.Pack());

			list.Add(team_number);

			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);

			// Reads the one slot that Pack added after the base class's slots.
			team_number = Convert.ToInt32(obj[count++]);

		}
	}
}
