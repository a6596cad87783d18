/*
 * Holds a team's pioneering state as sent by the server, parsed by Parse from fourteen positional
 * slots into per-topic arrays. Single records are unwrapped with First, so TeamInfo,
 * PioneerEvaluationInfo and PioneerRewardItemInfo are null when absent, while every other
 * collection stays an array. The two query helpers filter the route and landmark arrays by team
 * number or by map template id. They return new lists, so changing a returned list leaves the
 * stored arrays untouched.
 */
using System;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	/// <summary>
	/// チーム毎の開拓状況。チームとマップの片方だけのこともある
	/// </summary>
	public class RocPioneerInfo : IMsgPack
	{
		public RocPioneerInfo()
		{
		}

		public List<RocPioneerRouteInfo> GetPioneerRouteInfoByTeamNumber(int teamNumber)
		{
			// Returns an empty list when no route has that team number. Parse must have filled the
			// array first, since the search needs it.
			return new List<RocPioneerRouteInfo>(Array.FindAll(PioneerRouteList, i => i.TeamNumber == teamNumber));
		}

		public List<RocPioneerLandmarksInfo> GetPioneerLandmarkInfoListByMapId(int map_id)
		{
			// Matching is on MapTemplateId alone; an id with no landmarks yields an empty list.
			return new List<RocPioneerLandmarksInfo>(Array.FindAll(PioneerLandmarksList, i => i.MapTemplateId == map_id));
		}

		public int ClassCode { get; protected set; }
		/// <summary>
		/// チーム(無ければnull)
		/// </summary>
		public RocTeamInfo TeamInfo { get; protected set; }
		public RocPioneerMapInfo[] PioneerMapInfo { get; protected set; }
		public RocPioneerRouteInfo[] PioneerRouteList { get; protected set; }
		public RocPioneerChapterInfo[] PioneerChapterList { get; protected set; }
		public RocPioneerLogInfo[] PioneerLogList { get; protected set; }
		public RocPioneerGachaInfo[] PioneerGachaList { get; protected set; }
		public RocPioneerActivateSkillInfo[] PioneerActivateSkillList { get; protected set; }
		/// <summary>
		/// 評価(無ければnull)
		/// </summary>
		public RocPioneerEvaluationInfo PioneerEvaluationInfo { get; protected set; }
		/// <summary>
		/// 獲得報酬(無ければnull)
		/// </summary>
		public RocPioneerRewardItemInfo PioneerRewardItemInfo { get; protected set; }
		public RocPioneerAddEventPointInfo[] PioneerAddEventPointList { get; protected set; }
		public RocPioneerLandmarksInfo[] PioneerLandmarksList { get; protected set; }
		public RocPioneerMapTotalInfo[] PioneerMapTotalList { get; protected set; }
		public RocPioneerLinkLandmarkInfo[] PioneerLinkLandmarkList { get; protected set; }

		/// <summary>
		/// A single record (team, evaluation, reward) is sent as a list of zero or one records, so
		/// an absent one is an empty list and becomes null.
		/// </summary>
		public void Parse(object[] obj)
		{
			ClassCode = Convert.ToInt32(obj[0]);
			// Taking only the first element drops any extra team entries in the list.
			TeamInfo = First(MsgPackHelper.ParseArrayList<RocTeamInfo>(obj[1] as object[]));
			PioneerMapInfo = MsgPackHelper.ParseArrayList<RocPioneerMapInfo>(obj[2] as object[]);
			PioneerRouteList = MsgPackHelper.ParseArrayList<RocPioneerRouteInfo>(obj[3] as object[]);
			PioneerChapterList = MsgPackHelper.ParseArrayList<RocPioneerChapterInfo>(obj[4] as object[]);
			PioneerLogList = MsgPackHelper.ParseArrayList<RocPioneerLogInfo>(obj[5] as object[]);
			PioneerGachaList = MsgPackHelper.ParseArrayList<RocPioneerGachaInfo>(obj[6] as object[]);
			PioneerActivateSkillList = MsgPackHelper.ParseArrayList<RocPioneerActivateSkillInfo>(obj[7] as object[]);
			PioneerEvaluationInfo = First(MsgPackHelper.ParseArrayList<RocPioneerEvaluationInfo>(obj[8] as object[]));
			PioneerRewardItemInfo = First(MsgPackHelper.ParseArrayList<RocPioneerRewardItemInfo>(obj[9] as object[]));
			PioneerAddEventPointList = MsgPackHelper.ParseArrayList<RocPioneerAddEventPointInfo>(obj[10] as object[]);
			PioneerLandmarksList = MsgPackHelper.ParseArrayList<RocPioneerLandmarksInfo>(obj[11] as object[]);
			PioneerMapTotalList = MsgPackHelper.ParseArrayList<RocPioneerMapTotalInfo>(obj[12] as object[]);
			PioneerLinkLandmarkList = MsgPackHelper.ParseArrayList<RocPioneerLinkLandmarkInfo>(obj[13] as object[]);
		}

		/// <summary>
		/// Returns the first element, or null on an empty array; any further elements are ignored.
		/// The array itself must not be null.
		/// </summary>
		static T First<T>(T[] list) where T : class
		{
			return list.Length > 0 ? list[0] : null;
		}
	}
}
