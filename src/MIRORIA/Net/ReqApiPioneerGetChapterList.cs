/*
 * Fetches the chapter list for one team and stores it in TeamList under team_number. Processing
 * stops without changes on an error reply, when the chapter list key is absent, or when the value
 * is not a RocPioneerChapterList.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class ReqApiPioneerGetChapterList : ReqApiBase
	{
		public ReqApiPioneerGetChapterList()
		{
		}

		public override void PostConnectProcess()
		{
			if (Response.IsError) {
				return;
			}
			if (!Response.Result.ContainsKey(ServerClassCode.RocPioneerChapterList)) {
				return;
			}
			var info = Response.Result[ServerClassCode.RocPioneerChapterList] as RocPioneerChapterList;
			if (info == null) {
				return;
			}
			TeamList.SetChapterList(team_number, info);

		}

		public override string ApiName { get { return "pioneer_get_chapter_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int team_number { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
			// The full int range is used here, unlike the team_no checks bounded by 0 and 2 in
			// other pioneer requests.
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
			// With base fields a=1 and team 2, the body becomes a=1&team_number=2.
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

			// Uses the slot right after the base class's slots, matching Pack.
			team_number = Convert.ToInt32(obj[count++]);

		}
	}
}
