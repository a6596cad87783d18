/*
 * Holds one pioneer team's server-sent state and derives display values from it. The team record
 * in Info feeds the stat properties, which add skill bonuses and, for the Pioneer variants, scale
 * the base by a combined percentage. The queue, log and chapter arrays are filled by TeamList's
 * setters and drive the time-based checks: whether logs need refreshing or are unread, how far
 * along its route the team is, and which notifications or select events fall due. UpdateQueue is a
 * coroutine that polls the server until it reports no more queue work.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using ElbeRix.Unity;

using MIRORIA;
using MIRORIA.Net;

namespace MIRORIA {
public class TeamInfo
{
	public TeamInfo(){
	}
	
	public RocTeamInfo Info{get;set;}
	
	public RocPioneerRouteInfo[] Routes{get;set;}
	
	public RocPioneerLogInfo[] Logs{get;set;}
	
	public RocPioneerLogParameterInfo[] LogParameters{get;set;}
	
	public RocPioneerBattleLogInfo[] BattleLogs{get;set;}
	
	public RocPioneerBattleInfo[] BattleInfos{get;set;}
	
	public RocPioneerSkillLogInfo[] SkillLogs{get;set;}
	
	public RocPioneerLandmarksQueueInfo[] LandmarkQueues{get;set;}
	
	public RocPioneerNormalQueueInfo[] NormalQueues{get;set;}
	
	public RocPioneerCloudQueueInfo[] CloudQueues{get;set;}
	
	public RocPioneerLocalNotificationQueueInfo[] LocalNotificationQueues{get;set;}
	
	public RocPioneerChapterInfo[] ChapterInfos{get;set;}
	
	public RocPioneerRewardItemInfo PioneerRewardItemInfo{get;set;}
	
	public RocPioneerGachaInfo[] PioneerGachaInfos{get;set;}
	
	public RocPioneerActivateSkillInfo[] PioneerActivateSkillInfos{get;set;}
	
	public RocPioneerEvaluationInfo PioneerEvaluationInfo{get;set;}
	
	public RocPioneerAddEventPointInfo[] PioneerAddEventPointInfos{get;set;}
	
	/// <summary>
	/// Holds the ExecuteDate of the last log read, not a log index; after ResetLastReadLog it is 0,
	/// so every executed log counts as unread again.
	/// </summary>
	public int LastReadLog{get;private set;}
	
	// HP
	public int TeamLifeNow{get{ return Info.TeamLifeNow; }}
	
	public int TeamStamina{get{ return Info.TeamStamina + Info.PlusStaminaSkill; }}
	
	public int TeamLifeMax{get{ return Info.TeamLifeMax + Info.PlusLifeSkill; }}
	
	public int TeamStaminaMax{get{ return Info.TeamStamina + Info.PlusStaminaSkill; }}
	
	public int TeamAttack{get{ return Info.TeamAttack + Info.PlusAttackSkill; }}
	
	public int TeamDefense{get{ return Info.TeamDefense + Info.PlusDefenseSkill; }}
	
	public int TeamMove{get{ return Info.TeamMove + Info.PlusMoveSkill; }}
	
	public int TeamSearch{get{ return Info.TeamSearch + Info.PlusSearchSkill; }}
	
	public int TeamLuck{get{ return Info.TeamLuck + Info.PlusLuckSkill; }}
	
	/// <summary>
	/// Sum of three percentage terms used by the Pioneer stats below; TeamCombination 100,
	/// PlusCombinationSkill 10 and LeaderPersonRatio 0 give 110.
	/// </summary>
	private float Correction{get{ return Info.TeamCombination + Info.PlusCombinationSkill + Info.LeaderPersonRatio; }}
	
	/// <summary>
	/// Scales the base by Correction percent, truncates with the int cast, then adds the skill
	/// bonus unscaled: base 200, Correction 110 and bonus 5 give 220 + 5 = 225.
	/// </summary>
	public int PioneerTeamLifeMax{get{ return (int)(Info.TeamLifeMax * Correction / 100) + Info.PlusLifeSkill; }}
	
	public int PioneerTeamAttack{get{ return (int)(Info.TeamAttack * Correction / 100) + Info.PlusAttackSkill; }}
	
	public int PioneerTeamDefense{get{ return (int)(Info.TeamDefense * Correction / 100) + Info.PlusDefenseSkill; }}
	
	/// <summary>
	/// Move is the one Pioneer stat that Correction does not scale.
	/// </summary>
	public int PioneerTeamMove{get{ return Info.TeamMove + Info.PlusMoveSkill; }}
	
	public int PioneerTeamSearch{get{ return (int)(Info.TeamSearch * Correction / 100) + Info.PlusSearchSkill; }}
	
	public int PioneerTeamLuck{get{ return (int)(Info.TeamLuck * Correction / 100) + Info.PlusLuckSkill; }}
	
	/// <summary>
	/// Rebuilds Routes with each point's position in the list as its order index, truncating x and
	/// y to int, so (3.7, -1.2) becomes (3, -1). Without Info there is no team number to stamp, so
	/// the current Routes are kept.
	/// </summary>
	public void SetRoute(List<Vector2> route){
		if (Info == null) {
			return;
		}
		
		Routes = new RocPioneerRouteInfo[route.Count];
		for(int i=0; i < route.Count; i++){
			RocPioneerRouteInfo route_info = new RocPioneerRouteInfo();
			route_info.Set(Info.TeamNumber, i, (int)route[i].x, (int)route[i].y);
			Routes[i] = route_info;
		}
	}
	
	/// <summary>
	/// True when queued work has fallen due, or when some log executed after LastReadLog and no
	/// later than time. Null Logs returns false before the queue test is even made.
	/// </summary>
	public bool IsExistUnreadLog(ulong time){
		
		if (Logs == null) {
			return false;
		}
		
		if (IsNeedUpdateLog(time)) {
			return true;
		}
		
		foreach (RocPioneerLogInfo log in Logs) {
			
			if (LastReadLog >= log.ExecuteDate) {
				continue;
			}
			
			if (time < (ulong)log.ExecuteDate) {
				continue;
			}
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Stores the ExecuteDate of the log with this LogIndex; an index not found in Logs leaves
	/// LastReadLog unchanged.
	/// </summary>
	public void SetLastReadLog(int logIndex){
		if (Logs == null) {
			return;
		}
		
		foreach(RocPioneerLogInfo log in Logs){
			if (log.LogIndex == logIndex) {
				LastReadLog = log.ExecuteDate;
				return;
			}
		}
		
		return;
	}
	
	public void ResetLastReadLog(){
		LastReadLog = 0;
	}
	
	/// <summary>
	/// Takes this team's entries of a fetched log list (victory) or battle log list (defeat).
	/// Null clears the battle result: no logs and no battle logs.
	/// </summary>
	public void UpdateBattleResult(IMsgPack result){
		// Clearing sets empty arrays rather than null. A log list replaces only Logs and a battle
		// log list only BattleLogs; both filtered branches need Info for the team number, and any
		// other IMsgPack changes nothing.
		if (result == null) {
			Logs = new RocPioneerLogInfo[0];
			BattleLogs = new RocPioneerBattleLogInfo[0];
		}
		else if (result is RocPioneerLogList) {
			Logs = (result as RocPioneerLogList).GetLogInfoByTeamNumber(Info.TeamNumber).ToArray();
		}
		else if (result is RocPioneerBattleLogList) {
			BattleLogs = Array.FindAll((result as RocPioneerBattleLogList).BattleLogList, p => p.TeamNumber == Info.TeamNumber);
		}
	}
	
	/// <summary>
	/// True only while the team is in Play and a landmark or normal queue entry for this team and
	/// its current map has a StartDate at or before time; cloud queues are not consulted.
	/// </summary>
	public bool IsNeedUpdateLog(ulong time){
		if (Info == null) {
			return false;
		}
		
		if (Info.State != PioneerState.Play) {
			return false;
		}
		
		if (LandmarkQueues != null && LandmarkQueues.Length > 0) {
			foreach (RocPioneerLandmarksQueueInfo queue in LandmarkQueues) {
				
				if (queue.TeamNumber != Info.TeamNumber) {
					continue;
				}
				
				if (queue.MapTemplateId != Info.MapTemplateId) {
					continue;
				}
				
				if ((ulong)queue.StartDate > time) {
					continue;
				}
				
				return true;
			}
		}
		
		if (NormalQueues != null && NormalQueues.Length > 0) {
			foreach (RocPioneerNormalQueueInfo queue in NormalQueues) {
				
				if (queue.TeamNumber != Info.TeamNumber) {
					continue;
				}
				
				if (queue.MapTemplateId != Info.MapTemplateId) {
					continue;
				}
				
				if ((ulong)queue.StartDate > time) {
					continue;
				}
				
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Route progress from 0 to 1, for Play or End state only; time is capped at EndDateReal, while
	/// the interpolation below runs against StartDate and EndDate.
	/// </summary>
	public float GetPioneerRouteRatio(ulong time){
		if (Info == null) {
			return 0.0f;
		}
		
		if (Info.State != PioneerState.Play && Info.State != PioneerState.End) {
			return 0.0f;
		}
		
		if (time > (ulong)Info.EndDateReal) {
			time = (ulong)Info.EndDateReal;
		}
		
		if (time < (ulong)Info.StartDate) {
			return 0.0f;
		}
		
		ulong time_end = 0;
		ulong time_target = 0;
		// Interpolates between the percent route ratios of the latest chapter already started and
		// the next not yet started, skipping chapters with RouteRatio 0; defaults are StartDate
		// with 0 and EndDate with 1. Example: StartDate 0, EndDate 1000, chapters at 400 (40) and
		// 800 (70), time 600 gives 0.4 + 0.3 * 200 / 400 = 0.55.
		if (ChapterInfos != null) {
			float ratio_start = 0.0f;
			float ratio_end = 1.0f;
			
			ulong chapter_start = (ulong)Info.StartDate;
			ulong chapter_end = (ulong)Info.EndDate;
			
			// The backward scan's first hit is the latest started chapter only when ChapterInfos
			// is in StartDate order; the forward scan below likewise takes the earliest chapter
			// still ahead.
			for (int i = ChapterInfos.Length - 1; i >= 0; i--) {
				
				if (ChapterInfos[i].RouteRatio == 0) {
					continue;
				}
				
				if (time < (ulong)ChapterInfos[i].StartDate) {
					continue;
				}
				
				ratio_start = (float)ChapterInfos[i].RouteRatio / 100;
				
				chapter_start = (ulong)ChapterInfos[i].StartDate;
				break;
			}
			
			for (int i = 0; i < ChapterInfos.Length; i++) {
				
				if (ChapterInfos[i].RouteRatio == 0) {
					continue;
				}
				
				if (time >= (ulong)ChapterInfos[i].StartDate) {
					continue;
				}
				
				ratio_end = (float)ChapterInfos[i].RouteRatio / 100;
				
				chapter_end = (ulong)ChapterInfos[i].StartDate;
				break;
			}
			
			time_end = chapter_end - chapter_start;
			// An empty span leaves nothing to interpolate, so the start ratio is returned as is.
			if (time_end <= 0) {
				return ratio_start;
			}
			
			time_target = time - chapter_start;
			
			float time_ratio = (float)time_target / (float)time_end;
			
			return Mathf.Clamp01( ((ratio_end - ratio_start) * time_ratio) + ratio_start );
		}
		
		// Without chapters progress is linear: StartDate 100, EndDate 300 and time 200 give 0.5.
		time_end = (ulong)Info.EndDate - (ulong)Info.StartDate;
		if (time_end <= 0) {
			return 0.0f;
		}
		
		time_target = time - (ulong)Info.StartDate;
		
		return Mathf.Clamp01( (float)time_target / (float)time_end );
	}
	
	/// <summary>
	/// Keeps only notifications whose StartDate is strictly after time; the list is new on each
	/// call and empty when no queues are set.
	/// </summary>
	public List<RocPioneerLocalNotificationQueueInfo> GetLocalNotificationInfo(ulong time){
		List<RocPioneerLocalNotificationQueueInfo> queues = new List<RocPioneerLocalNotificationQueueInfo>();
		if (LocalNotificationQueues != null) {
			foreach (RocPioneerLocalNotificationQueueInfo queue in LocalNotificationQueues) {
				if ((ulong)queue.StartDate <= time) {
					continue;
				}
				
				queues.Add(queue);
			}
		}
		return queues;
	}
	
	/// <summary>
	/// True when any base-open reward's LandmarkId appears as an unlock_id in the unlock template
	/// list; ReleaseScoutID makes the same search in reward order and returns the first match's
	/// unlock_open_id, or 0.
	/// </summary>
	public bool IsReleaseScout(){
		if(PioneerRewardItemInfo == null){ return false; }
		
		Tm_unlock_list unlock_list = MIRORIAApp.ItemTemplateManager.Get<Tm_unlock_list>();
		foreach(RocBaseOpenInfo reward in PioneerRewardItemInfo.RocBaseOpenInfo){
			if(Array.Find(unlock_list.items, p => p.unlock_id == reward.LandmarkId) != null){ return true; }
		}
		return false;
	}
	
	public int ReleaseScoutID(){
		if(PioneerRewardItemInfo == null){ return 0; }
		
		Tm_unlock_list unlock_list = MIRORIAApp.ItemTemplateManager.Get<Tm_unlock_list>();
		foreach(RocBaseOpenInfo reward in PioneerRewardItemInfo.RocBaseOpenInfo){
			Tm_unlock_list_list unlock_info = Array.Find<Tm_unlock_list_list>(unlock_list.items, p => p.unlock_id == reward.LandmarkId);
			if(unlock_info != null){ return unlock_info.unlock_open_id; }
		}
		return 0;
	}
	
	/// <summary>
	/// Keeps reward items whose template id passes the mask test below and adds the world row whose
	/// map_template_id equals it; when no row matches, Array.Find yields null and that null is
	/// added.
	/// </summary>
	public Tm_pioneer_world_info_list[] GetRewardMapWorldInfos(){
		List<Tm_pioneer_world_info_list> world_info_list = new List<Tm_pioneer_world_info_list>();
		Tm_pioneer_world_info info = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_world_info>();
		if (PioneerRewardItemInfo != null) {
			foreach (RocAddItemInfo item_info in PioneerRewardItemInfo.RocAddItemInfo) {
				
				if ((item_info.ItemTemplateId & ( 0x00F0 << 16)) != ( 0x0050 << 16 )) {
					continue;
				}
				
				Tm_pioneer_world_info_list world_info = Array.Find<Tm_pioneer_world_info_list>(info.items, p => (p.map_template_id == item_info.ItemTemplateId));
				
				world_info_list.Add(world_info);
			}
		}
		
		return world_info_list.ToArray();
	}
	
	/// <summary>
	/// For the chapter running at time (StartDate inclusive, EndDate exclusive), the first template
	/// row with a pioneer_select_id places its event at event_type quarters of the chapter:
	/// StartDate 1000, EndDate 1800, event_type 2 give 1000 + 800 * 2 / 4 = 1400. That moment is
	/// returned once time reaches it; otherwise later chapters are tried, then 0.
	/// </summary>
	public ulong CurrentSelectEventStartTime(ulong time){
		if (ChapterInfos == null) {
			return 0;
		}
		
		Tm_pioneer_chapter tm = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_chapter>();
		foreach (RocPioneerChapterInfo info in ChapterInfos) {
			
			if(time < (ulong)info.StartDate){ continue; }
			if(time >= (ulong)info.EndDate){ continue; }
			
			if (!tm.Items.ContainsKey(info.ChapterId)) {
				continue;
			}
			
			List<Tm_pioneer_chapter_list> list = tm.Items[info.ChapterId];
			
			int selectStartIndex = -1;
			for (int i = 0; i < list.Count; i++) {
				if (list[i].pioneer_select_id > 0) {
					selectStartIndex = i;
					break;
				}
			}
			
			if (selectStartIndex < 0) {
				continue;
			}
			
			ulong eventStart = (ulong)(info.StartDate + ((info.EndDate - info.StartDate) * list[selectStartIndex].event_type / 4));
			if (time < eventStart) {
				continue;
			}
			
			return eventStart;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Coroutine whose last yielded value is the outcome: the error's ResultCode, or SUCCESS once
	/// the response omits RocPioneerUpdateInfo or its IsUpdateContinue is 0. Info must be set
	/// before it starts.
	/// </summary>
	public IEnumerator UpdateQueue(){
		while (true) {
			// Taken before the request so the wait at the end counts from the start of this round.
			ulong time = MCSystem.GetUnixServerTime();
			
			ReqApiPioneerUpdateQueue req = NetCommand.REQ_API_PIONEER_UPDATE_QUEUE.ToRequest() as ReqApiPioneerUpdateQueue;
			req.team_no = Info.TeamNumber;
			req.Connect();
			while(req.IsConnecting){
				yield return null;
			}
			
			if(req.IsError){
				yield return req.Response.ResultCode;
				yield break;
			}
			
			if (!req.Response.Result.ContainsKey( ServerClassCode.RocPioneerUpdateInfo ) ||
				(req.Response.Result[ServerClassCode.RocPioneerUpdateInfo] as RocPioneerUpdateInfo).IsUpdateContinue == 0) {
				break;
			}
			
			// Holds the next request until the server clock has moved at least one unit past this
			// round's start.
			while (MCSystem.GetUnixServerTime() < time + 1) {
				yield return null;
			}
		}

		yield return ServerResultCode.SUCCESS;
	}
	
	/// <summary>
	/// 0 for the leader, 1 to 4 for members 0 to 3, and -1 when the unit holds no slot; Info must
	/// be set.
	/// </summary>
	public int GetTeamIndex(OwnUnitData unit){
		
		if(Info.LeaderUnitIndex == unit.UnitIndex){
			return 0;
		}
		
		if(Info.MemberUnitIndex0 == unit.UnitIndex){
			return 1;
		}
		else
		
		if(Info.MemberUnitIndex1 == unit.UnitIndex){
			return 2;
		}
		else
		
		if(Info.MemberUnitIndex2 == unit.UnitIndex){
			return 3;
		}
		else
		
		if(Info.MemberUnitIndex3 == unit.UnitIndex){
			return 4;
		}
		
		return -1;
	}
	
	/// <summary>
	/// Only ids passing the mask test below count as event maps; these are valid only while their
	/// world's event exists and is OPEN. Missing Info or a non-event id counts as valid, while a
	/// map without world info does not.
	/// </summary>
	public bool IsValidEventMapId(){
		if (Info == null) {
			return true;
		}
		
		if ((Info.MapTemplateId & ( 0x00FF << 16)) != ( 0x0051 << 16 )) {
			return true;
		}
		
		MapInfo mapInfo = MapList.Get(Info.MapTemplateId);
		if (mapInfo == null || mapInfo.WorldInfo == null) {
			return false;
		}
		
		Tm_event_list_list infoList = MIRORIAApp.ItemTemplateManager.Get<Tm_event_list>().GetDataFromID(mapInfo.WorldInfo.event_id);
		
		if (infoList == null) {
			return false;
		}
		
		return infoList.State == EventState.OPEN;
	}
}
}
