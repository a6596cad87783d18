/*
 * Starts a pioneering run for one team on one map from a position given as the strings vector_x
 * and vector_y. IsValid checks team_no against 0 to 2, the map id against 0 to int.MaxValue and
 * both vector strings, and ToPostData joins them after the base data. After a reply without error,
 * PostConnectProcess stores each result part it finds under team_no in TeamList: route, chapters,
 * then log and queues through ReqApiPioneerUpdateQueue.StoreLogAndQueues, then the notification
 * queue.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MIRORIA.Net
{
	/// <summary>
	/// 開拓開始
	/// </summary>
	public class ReqApiPioneerStart : ReqApiBase
	{
		public ReqApiPioneerStart()
		{
		}

		/// <summary>
		/// The route, chapters, log and queues of the run that the start returns are stored under
		/// the requested team.
		/// </summary>
		public override void PostConnectProcess()
		{
			if (Response.IsError) {
				return;
			}
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerRouteList)) {
				var info = Response.Result[ServerClassCode.RocPioneerRouteList] as RocPioneerRouteList;
				// A part of the wrong type is skipped like a missing one, and the remaining parts
				// are still stored.
				if (info != null) {
					TeamList.SetRouteList(team_no, info);
				}
			}
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerChapterList)) {
				var info = Response.Result[ServerClassCode.RocPioneerChapterList] as RocPioneerChapterList;
				if (info != null) {
					TeamList.SetChapterList(team_no, info);
				}
			}
			ReqApiPioneerUpdateQueue.StoreLogAndQueues(Response.Result, team_no);
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerLocalNotificationQueueList)) {
				var info = Response.Result[ServerClassCode.RocPioneerLocalNotificationQueueList] as RocPioneerLocalNotificationQueueList;
				if (info != null) {
					TeamList.SetLocalNotificationQueueList(team_no, info);
				}
			}
		}

		public override string ApiName { get { return "pioneer_start"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	
		public int team_no { get; set; }
		public int map_template_id { get; set; }
		public string vector_x { get; set; }
		public string vector_y { get; set; }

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
			if (!IsValid_int(map_template_id, true, 0, int.MaxValue))
			{
				return false;
			}
			if (!IsValid_string(vector_x, true))
			{
				return false;
			}
			if (!IsValid_string(vector_y, true))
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
			// Values are appended as they are; team 1, map 7, "1.5" and "2" give
			// team_no=1&map_template_id=7&vector_x=1.5&vector_y=2.
			sb.Append("team_no=" + team_no);
			sb.Append("&map_template_id=" + map_template_id);
			sb.Append("&vector_x=" + vector_x);
			sb.Append("&vector_y=" + vector_y);
	
			return sb.ToString();
		}
	}
}
