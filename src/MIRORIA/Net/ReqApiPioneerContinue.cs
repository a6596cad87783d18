/*
 * Sends a pioneer continue request for a team, carrying a map template id and the two strings
 * vector_x and vector_y, and stores the returned team state in TeamList. On a non-error response
 * it stores nothing unless a RocTeamInfo entry is present. When that entry is present, it stores
 * the team info first. It then stores each log, landmark queue, normal queue, cloud queue and
 * local notification queue list found in the result under the response's team number. IsValid,
 * ToPostData, Pack and Unpack each extend the base behavior with the four request values in the
 * fixed order team_no, map_template_id, vector_x, vector_y.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 開拓継続
/// ReqApiPioneerContinue
/// </summary>
namespace MIRORIA.Net
{
	public class ReqApiPioneerContinue : ReqApiBase
	{
		// コンストラクタ
		public ReqApiPioneerContinue()
		{
			
		}
		
		// 通信後処理
		public override void PostConnectProcess()
		{
			if (Response.IsError == true) {
				return;
			}

			// Without a team info entry nothing at all is stored, even if queue lists are in the
			// result.
			if (Response.Result.ContainsKey(ServerClassCode.RocTeamInfo) == false) {
				return;
			}
			RocTeamInfo teamInfo = Response.Result[ServerClassCode.RocTeamInfo] as RocTeamInfo;
			
			if (teamInfo == null) {
				return;
			}
		
			// TeamListの生成
			TeamList.SetTeamInfo(teamInfo);

			/////////////////////////////////////////////////////////////////////
			// チーム別ログリスト
			/////////////////////////////////////////////////////////////////////
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerLogList) == true) {
				// Every list below is keyed by teamInfo.TeamNumber from the response, not by the
				// team_no sent with the request.
				RocPioneerLogList logList = Response.Result[ServerClassCode.RocPioneerLogList] as RocPioneerLogList;
				
				if (logList == null) {
					// This returns from the whole method, so an entry of another type here also
					// skips the lists checked after it; the same holds for each later block.
					return;
				}
				// PioneerLogList
				TeamList.SetLogList(teamInfo.TeamNumber, logList);
			}

			/////////////////////////////////////////////////////////////////////
			// チーム別ランドマークキュー
			/////////////////////////////////////////////////////////////////////
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerLandmarksQueueList) == true) {
				RocPioneerLandmarksQueueList landmarksQueueList = Response.Result[ServerClassCode.RocPioneerLandmarksQueueList] as RocPioneerLandmarksQueueList;
				
				if (landmarksQueueList == null) {
					return;
				}
				// PioneerLandmarksQueueList
				TeamList.SetLandmarkQueueList(teamInfo.TeamNumber, landmarksQueueList);
			}

			/////////////////////////////////////////////////////////////////////
			// チーム別ノーマルキュー
			/////////////////////////////////////////////////////////////////////
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerNormalQueueList) == true) {
				RocPioneerNormalQueueList normalQueueList = Response.Result[ServerClassCode.RocPioneerNormalQueueList] as RocPioneerNormalQueueList;
				
				if (normalQueueList == null) {
					return;
				}
				// PioneerNormalQueueList
				TeamList.SetNormalQueueList(teamInfo.TeamNumber, normalQueueList);
			}

			/////////////////////////////////////////////////////////////////////
			// チーム別クラウド
			/////////////////////////////////////////////////////////////////////
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerCloudQueueList) == true) {
				RocPioneerCloudQueueList cloudQueueList = Response.Result[ServerClassCode.RocPioneerCloudQueueList] as RocPioneerCloudQueueList;
				
				if (cloudQueueList == null) {
					return;
				}
				// PioneerCloudQueueList
				TeamList.SetCloudQueueList(teamInfo.TeamNumber, cloudQueueList);
			}

			/////////////////////////////////////////////////////////////////////
			// チーム別ローカルプッシュ通知キュー
			/////////////////////////////////////////////////////////////////////
			if (Response.Result.ContainsKey(ServerClassCode.RocPioneerLocalNotificationQueueList) == true) {
				RocPioneerLocalNotificationQueueList localNotificationQueueList = Response.Result[ServerClassCode.RocPioneerLocalNotificationQueueList] as RocPioneerLocalNotificationQueueList;
				
				if (localNotificationQueueList == null) {
					return;
				}
				// PioneerLocalNotificationQueueList
				TeamList.SetLocalNotificationQueueList(teamInfo.TeamNumber, localNotificationQueueList);
			}
		}

		////////////////////////////////////////////////////////////////////////////////
		// プロパティ
		
		/// <summary>
		/// API名
		/// </summary>
		public override string ApiName {
			get { return "pioneer_continue"; }
		}
		
		public override bool IsSync {
			get  { return false; }
		}
		
		public override bool IsSecure {
			get { return false; }
		}

		public int team_no 
		{
			set;
			get;
		}
		public int map_template_id 
		{
			set;
			get;
		}
		public string vector_x 
		{
			set;
			get;
		}
		public string vector_y 
		{
			set;
			get;
		}

		////////////////////////////////////////////////////////////////////////////////
		// 特殊メソッドオーバーライド

		public override bool IsValid()
		{
			if (base.IsValid() == false) {
				return false;
			}

			// team_no is checked against the bounds 0 and 2, and map_template_id against 0 and
			// int.MaxValue.
			if (IsValid_int(team_no, true, 0, 2) == false) {
				return false;
			}
			if (IsValid_int(map_template_id, true, 0, int.MaxValue) == false) {
				return false;
			}
			if (IsValid_string(vector_x, true) == false) {
				return false;
			}
			if (IsValid_string(vector_y, true) == false) {
				return false;
			}
			return true;
		}

		public override string ToPostData()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(base.ToPostData());

			// The ampersand is added only when the base wrote something, so with empty base
			// output, team_no 1, map_template_id 5, vector_x "3" and vector_y "4", the data is
			// "team_no=1&map_template_id=5&vector_x=3&vector_y=4".
			if (sb.Length > 0) {
				sb.Append("&");
			}
			sb.Append("team_no=" + team_no);
			sb.Append("&map_template_id=" + map_template_id);
			sb.Append("&vector_x=" + vector_x);
			sb.Append("&vector_y=" + vector_y);

			return sb.ToString();
		}
		
		public override object[] Pack()
		{
			var objlist = new List<object>();

			objlist.AddRange(base.Pack());
			// The order here must match Unpack, which reads the values back by position.
			objlist.Add(team_no);
			objlist.Add(map_template_id);
			objlist.Add(vector_x);
			objlist.Add(vector_y);

			return objlist.ToArray();
		}
		
		public override void Unpack(object[] obj, ref int count)
		{
			base.Unpack(obj, ref count);
			// Convert.ToInt32 accepts whatever convertible value the packed data holds at this
			// position.
			team_no = Convert.ToInt32(obj[count++]);
			map_template_id = Convert.ToInt32(obj[count++]);
			// The two strings are read back from UTF-8 byte arrays, not from string objects.
			vector_x = Encoding.UTF8.GetString(obj[count++] as byte[]);
			vector_y = Encoding.UTF8.GetString(obj[count++] as byte[]);
		}
	}
}
