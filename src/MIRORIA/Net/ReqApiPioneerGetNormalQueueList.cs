/*
 * Fetches the normal queue list for a team on a given map and stores it in TeamList, keyed by
 * team_number only. map_template_id is validated, sent and packed, but the reply handling does not
 * read it. Both ids are serialized in one fixed order, team first.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	public class ReqApiPioneerGetNormalQueueList : ReqApiBase
	{
		public ReqApiPioneerGetNormalQueueList()
		{
		}

		public override void PostConnectProcess()
		{
			if (Response.IsError) {
				return;
			}
			if (!Response.Result.ContainsKey(ServerClassCode.RocPioneerNormalQueueList)) {
				return;
			}
			// A null from the cast, a missing key or an error reply each return without touching
			// TeamList.
			var info = Response.Result[ServerClassCode.RocPioneerNormalQueueList] as RocPioneerNormalQueueList;
			if (info == null) {
				return;
			}
			TeamList.SetNormalQueueList(team_number, info);

		}

		public override string ApiName { get { return "pioneer_get_normal_queue_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int team_number { get; set; }
		public int map_template_id { get; set; }

		public override bool IsValid()
		{
			if (!base.IsValid())
			{
				return false;
			}
	
			// Both ids are accepted over the full int range.
			if (!IsValid_int(team_number, true, Int32.MinValue, Int32.MaxValue))
			{
				return false;
			}
			if (!IsValid_int(map_template_id, true, Int32.MinValue, Int32.MaxValue))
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
			// With team 1 and map 4, the tail after any base fields is
			// team_number=1&map_template_id=4.
			sb.Append("team_number=" + team_number);
			sb.Append("&map_template_id=" + map_template_id);
	
			return sb.ToString();
		}

		public override object[] Pack()
		{
			var list = new List<object>();
			list.AddRange(base.Pack());

			list.Add(team_number);
			list.Add(map_template_id);

			return list.ToArray();
		}

		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);

			// Team first, then map, matching Pack, and each read advances count.
			team_number = Convert.ToInt32(obj[count++]);
			map_template_id = Convert.ToInt32(obj[count++]);

		}
	}
}
