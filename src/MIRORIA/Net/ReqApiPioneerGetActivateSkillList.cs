/*
 * Fetches the active skill list for one team and hands it to TeamList, keyed by team_number. This
 * request uses team_number rather than team_no and validates it over the full int range, not the
 * bounds 0 and 2 used elsewhere.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class ReqApiPioneerGetActivateSkillList : ReqApiBase
	{
		public ReqApiPioneerGetActivateSkillList()
		{
		}

		public override void PostConnectProcess()
		{
			if (Response.IsError) {
				return;
			}
			if (!Response.Result.ContainsKey(ServerClassCode.RocPioneerActivateSkillList)) {
				return;
			}
			// The cast value goes to TeamList as it is, so a result of another type arrives there
			// as null.
			TeamList.SetActivateSkillList(team_number, Response.Result[ServerClassCode.RocPioneerActivateSkillList] as RocPioneerActivateSkillList);

		}

		public override string ApiName { get { return "pioneer_get_activate_skill_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int team_number { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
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

			// This must mirror Pack: the base class consumes its slots first, then this line reads
			// one more.
			team_number = Convert.ToInt32(obj[count++]);

		}
	}
}
