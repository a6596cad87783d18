/*
 * Asks the server to update one team's destination queues and stores what comes back.
 * PostConnectProcess skips error replies and passes the result to StoreLogAndQueues, which the
 * start request also calls. That helper looks up the log, landmark, normal and cloud queue lists
 * independently and hands each one that is present and of the expected type to TeamList under
 * team_no. The only posted field is team_no, checked against 0 to 2.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MIRORIA.Net
{
	/// <summary>
	/// 目的地キュー更新
	/// </summary>
	public class ReqApiPioneerUpdateQueue : ReqApiBase
	{
		public ReqApiPioneerUpdateQueue()
		{
		}

		/// <summary>
		/// The log and queues that the update returns are stored under the requested team.
		/// </summary>
		public override void PostConnectProcess()
		{
			if (Response.IsError) {
				return;
			}
			// team_no is read from this request, so it must still hold the team that was sent when
			// the reply arrives.
			StoreLogAndQueues(Response.Result, team_no);
		}

		/// <summary>
		/// Stores the log and the three queues of a reply under the team (the start's reply holds
		/// them too).
		/// </summary>
		internal static void StoreLogAndQueues(Dictionary<ServerClassCode, IMsgPack> result, int team_no)
		{
			// Each part is optional: a reply with only some of them calls only those setters, and
			// no setter runs for the rest.
			if (result.ContainsKey(ServerClassCode.RocPioneerLogList)) {
				var info = result[ServerClassCode.RocPioneerLogList] as RocPioneerLogList;
				if (info != null) {
					TeamList.SetLogList(team_no, info);
				}
			}
			if (result.ContainsKey(ServerClassCode.RocPioneerLandmarksQueueList)) {
				var info = result[ServerClassCode.RocPioneerLandmarksQueueList] as RocPioneerLandmarksQueueList;
				if (info != null) {
					TeamList.SetLandmarkQueueList(team_no, info);
				}
			}
			if (result.ContainsKey(ServerClassCode.RocPioneerNormalQueueList)) {
				var info = result[ServerClassCode.RocPioneerNormalQueueList] as RocPioneerNormalQueueList;
				if (info != null) {
					TeamList.SetNormalQueueList(team_no, info);
				}
			}
			if (result.ContainsKey(ServerClassCode.RocPioneerCloudQueueList)) {
				var info = result[ServerClassCode.RocPioneerCloudQueueList] as RocPioneerCloudQueueList;
				if (info != null) {
					TeamList.SetCloudQueueList(team_no, info);
				}
			}
		}

		public override string ApiName { get { return "pioneer_update_queue"; } }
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
			sb.Append("team_no=" + team_no);
	
			return sb.ToString();
		}
	}
}
