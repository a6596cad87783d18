/*
 * Requests the pioneer gacha list for one team and stores the returned RocPioneerGachaList in
 * TeamList, under the same team_no the request sent. An error reply, a missing key or a result of
 * another type leaves TeamList untouched.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class ReqApiPioneerGachaList : ReqApiBase
	{
		public ReqApiPioneerGachaList()
		{
		}

		public override void PostConnectProcess()
		{
			if (Response.IsError) {
				return;
			}
			if (!Response.Result.ContainsKey(ServerClassCode.RocPioneerGachaList)) {
				return;
			}
			var info = Response.Result[ServerClassCode.RocPioneerGachaList] as RocPioneerGachaList;
			if (info == null) {
				return;
			}
			TeamList.SetPioneerGachaList(team_no, info);

		}

		public override string ApiName { get { return "pioneer_gacha_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int team_no { get; set; }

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
			// The separator is added only when the base class produced fields, so with an empty
			// base the body for team 1 is just team_no=1.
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

			// Convert.ToInt32 accepts whichever boxed numeric type the packed array holds.
			team_no = Convert.ToInt32(obj[count++]);

		}
	}
}
