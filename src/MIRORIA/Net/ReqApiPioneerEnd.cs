/*
 * Sends the pioneer_end call for one team and, once the reply arrives, copies any team info in the
 * result into TeamList. team_no must agree across three paths: it is sent as a form field by
 * ToPostData, and it fills one slot in the Pack/Unpack object array, placed after the base class's
 * slots.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class ReqApiPioneerEnd : ReqApiBase
	{
		public ReqApiPioneerEnd()
		{
		}

		public override void PostConnectProcess()
		{
			// Unlike most calls here, this one does not check the error flag: team info is applied
			// whenever the result holds a RocTeamInfo.
			if (Response.Result != null)
			{
				if (Response.Result.ContainsKey(ServerClassCode.RocTeamInfo))
				{
					var info = Response.Result[ServerClassCode.RocTeamInfo] as RocTeamInfo;
					if (info != null)
					{
						TeamList.SetTeamInfo(info);
					}
				}
			}
		}

		public override string ApiName { get { return "pioneer_end"; } }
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

			// Reads the one slot that Pack appended after the base class's slots, and advances
			// count past it.
			team_no = Convert.ToInt32(obj[count++]);

		}
	}
}
