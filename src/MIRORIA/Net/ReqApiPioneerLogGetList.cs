/*
 * Fetches a team's pioneer log list and log parameter list, and stores each in TeamList under
 * team_no. The two results are handled independently: each is skipped if it is absent or of
 * another type, and an error reply skips both.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class ReqApiPioneerLogGetList : ReqApiBase
	{
		public ReqApiPioneerLogGetList()
		{
		}

		public override void PostConnectProcess()
		{
			if (Response.IsError) {
				return;
			}
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerLogList)) {
				var info = Response.Result[ServerClassCode.RocPioneerLogList] as RocPioneerLogList;
				if (info != null) {
					// The log list is stored before the parameter list, both under the same
					// team_no.
					TeamList.SetLogList(team_no, info);
				}
			}
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerLogParameterList)) {
				var info = Response.Result[ServerClassCode.RocPioneerLogParameterList] as RocPioneerLogParameterList;
				if (info != null)
				{
					TeamList.SetLogParameterList(team_no, info);
				}
			}
		}

		public override string ApiName { get { return "pioneer_log_get_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int team_no { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
			// team_no is checked by IsValid_int with bounds 0 and 2.
			if (!IsValid_int(team_no, true, 0, 2))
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
			// With no base fields the body is just team_no=0 for team 0.
			sb.Append("team_no=" + team_no);
	
			return sb.ToString();
		}

		public override object[] Pack()
		{
			var list = new List<object>();
			list.AddRange(base.Pack());

			list.Add(team_no);

			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);

			// Reads the single slot that Pack appended after the base class's slots.
			team_no = Convert.ToInt32(obj[count++]);

		}
	}
}
