/*
 * Fetches every pioneer entry and, for each one, spreads its team data and map data across
 * TeamList and MapList. The team's State value decides which extra lists are stored: 2 adds
 * chapters; 3 adds logs, gacha, active skills, evaluation, rewards and event points; any other
 * value stores only team info and routes. The request carries no parameters, so it overrides no
 * validation or serialization methods.
 */
namespace MIRORIA.Net
{
	public class ReqApiPioneerGetList : ReqApiBase
	{
		public ReqApiPioneerGetList()
		{
		}

		public override void PostConnectProcess()
		{
			if (Response.IsError) {
				return;
			}
			if (!Response.Result.ContainsKey(ServerClassCode.RocPioneerList)) {
				return;
			}
			var info = Response.Result[ServerClassCode.RocPioneerList] as RocPioneerList;
			if (info == null) {
				return;
			}

			foreach (var item in info.PioneerList)
			{
				if (item.TeamInfo != null)
				{
					// Team info is set before the routes and the state-specific lists, and each of
					// these is keyed by the team number that the team info carries.
					TeamList.SetTeamInfo(item.TeamInfo);

					TeamList.SetRouteInfo(item.TeamInfo.TeamNumber, item.PioneerRouteList);
					if (item.TeamInfo.State == 2) {
						TeamList.SetChapterInfo(item.TeamInfo.TeamNumber, item.PioneerChapterList);
					}
					else if (item.TeamInfo.State == 3) {
						TeamList.SetLogInfo(item.TeamInfo.TeamNumber, item.PioneerLogList);
						TeamList.SetPioneerGachaInfo(item.TeamInfo.TeamNumber, item.PioneerGachaList);
						TeamList.SetActivateSkillInfo(item.TeamInfo.TeamNumber, item.PioneerActivateSkillList);
						TeamList.SetEvaluationInfo(item.TeamInfo.TeamNumber, item.PioneerEvaluationInfo);
						TeamList.SetPioneerRewardInfo(item.TeamInfo.TeamNumber, item.PioneerRewardItemInfo);
						TeamList.SetAddEventPointInfo(item.TeamInfo.TeamNumber, item.PioneerAddEventPointList);
					}
				}
				// Only the first map entry is used, and its MapTemplateId keys the landmark, total
				// and link landmark lists. Map data is applied even when TeamInfo is null.
				if (item.PioneerMapInfo != null && item.PioneerMapInfo.Length > 0)
				{
					MapList.SetMapInfo(item.PioneerMapInfo[0]);
					MapList.SetLandmarkInfo(item.PioneerMapInfo[0].MapTemplateId, item.PioneerLandmarksList);
					MapList.SetTotalInfo(item.PioneerMapInfo[0].MapTemplateId, item.PioneerMapTotalList);
					MapList.SetLinkLandmarkInfo(item.PioneerMapInfo[0].MapTemplateId, item.PioneerLinkLandmarkList);
				}
 			}

		}

		public override string ApiName { get { return "pioneer_get_list"; } }
		public override bool IsSync { get { return false; } }
		public override bool IsSecure { get { return false; } }
	}
}
