/*
 * Keeps every team's TeamInfo in one static registry keyed by team number. Each public static
 * setter forwards to an instance method that first creates an empty TeamInfo for an unknown
 * number, then replaces one of its properties wholesale. Parts such as routes or logs can
 * therefore arrive before the team record, leaving Info null until SetTeamInfo or SetTeamList
 * runs. The List variants unwrap a server list object and take the same path as the array
 * variants. Init must run before any other member, and running it again drops all teams.
 */
using System.Collections.Generic;

using MIRORIA.Net;

namespace MIRORIA {
public class TeamList
{
	/// <summary>
	/// Set only by Init; every static member dereferences it, so a call made before Init throws
	/// NullReferenceException.
	/// </summary>
	private static TeamList _instance;
	
	/// <summary>
	/// Entries are added by CreateInstanceIfNeed and never removed; only Init, by replacing the
	/// whole registry, drops them.
	/// </summary>
	private Dictionary<int,TeamInfo> infos = new Dictionary<int,TeamInfo>();
	
	public TeamList(){
	}
	
	public static void Init(){
		_instance = new TeamList();
	}
	
	public static void SetTeamInfo(RocTeamInfo info){
		
		_instance._SetTeamInfo(info);
	}
	
	/// <summary>
	/// Each entry is stored under its own TeamNumber, so when the list repeats a number the later
	/// record wins.
	/// </summary>
	public static void SetTeamList(RocTeamList list){
		
		foreach (RocTeamInfo team in list.TeamList) {
			_instance._SetTeamInfo(team);
		}
	}
	
	public static void SetRouteInfo(int teamNumber, RocPioneerRouteInfo[] info){
		
		_instance._SetRouteInfo(teamNumber, info);
	}
	
	/// <summary>
	/// The array is stored as given, with no filtering by team number, unlike
	/// TeamInfo.UpdateBattleResult.
	/// </summary>
	public static void SetRouteList(int teamNumber, RocPioneerRouteList list){
		
		_instance._SetRouteInfo(teamNumber, list.PioneerRouteList);
	}
	
	public static void SetLogInfo(int teamNumber, RocPioneerLogInfo[] info){
		
		_instance._SetLogInfo(teamNumber, info);
	}
	
	public static void SetLogList(int teamNumber, RocPioneerLogList list){
		
		_instance._SetLogInfo(teamNumber, list.LogList);
	}
	
	public static void SetLogParameterInfo(int teamNumber, RocPioneerLogParameterInfo[] info){
		
		_instance._SetLogParameterInfo(teamNumber, info);
	}
	
	public static void SetLogParameterList(int teamNumber, RocPioneerLogParameterList list){
		
		_instance._SetLogParameterInfo(teamNumber, list.PioneerLogParameterList);
	}
	
	public static void SetBattleLogInfo(int teamNumber, RocPioneerBattleLogInfo[] info){
		
		_instance._SetBattleLogInfo(teamNumber, info);
	}
	
	public static void SetBattleLogList(int teamNumber, RocPioneerBattleLogList list){
		
		_instance._SetBattleLogInfo(teamNumber, list.BattleLogList);
	}
	
	public static void SetBattleInfo(int teamNumber, RocPioneerBattleInfo[] info){
		
		_instance._SetBattleInfo(teamNumber, info);
	}
	
	public static void SetBattleInfoList(int teamNumber, RocPioneerBattleInfoList list){
		
		_instance._SetBattleInfo(teamNumber, list.BattleInfoList);
	}
	
	public static void SetSkillLogInfo(int teamNumber, RocPioneerSkillLogInfo[] info){
		
		_instance._SetSkillLogInfo(teamNumber, info);
	}
	
	public static void SetSkillLogList(int teamNumber, RocPioneerSkillLogList list){
		
		_instance._SetSkillLogInfo(teamNumber, list.SkillLogList);
	}
	
	public static void SetLandmarkQueueInfo(int teamNumber, RocPioneerLandmarksQueueInfo[] info){
		
		_instance._SetLandmarkQueueInfo(teamNumber, info);
	}
	
	public static void SetLandmarkQueueList(int teamNumber, RocPioneerLandmarksQueueList list){
		
		_instance._SetLandmarkQueueInfo(teamNumber, list.LandmarksQueueList);
	}
	
	public static void SetNormalQueueInfo(int teamNumber, RocPioneerNormalQueueInfo[] info){
		
		_instance._SetNormalQueueInfo(teamNumber, info);
	}
	
	public static void SetNormalQueueList(int teamNumber, RocPioneerNormalQueueList list){
		
		_instance._SetNormalQueueInfo(teamNumber, list.NormalQueueList);
	}
	
	public static void SetCloudQueueInfo(int teamNumber, RocPioneerCloudQueueInfo[] info){
		
		_instance._SetCloudQueueInfo(teamNumber, info);
	}
	
	public static void SetCloudQueueList(int teamNumber, RocPioneerCloudQueueList list){
		
		_instance._SetCloudQueueInfo(teamNumber, list.CloudQueueList);
	}
	
	public static void SetLocalNotificationQueueInfo(int teamNumber, RocPioneerLocalNotificationQueueInfo[] info){
		
		_instance._SetLocalNotificationQueueInfo(teamNumber, info);
	}
	
	public static void SetLocalNotificationQueueList(int teamNumber, RocPioneerLocalNotificationQueueList list){
		
		_instance._SetLocalNotificationQueueInfo(teamNumber, list.LocalNotificationQueueList);
	}
	
	public static void SetChapterInfo(int teamNumber, RocPioneerChapterInfo[] info){
		
		_instance._SetChapterInfo(teamNumber, info);
	}
	
	public static void SetChapterList(int teamNumber, RocPioneerChapterList list){
		
		_instance._SetChapterInfo(teamNumber, list.ChapterList);
	}
	
	public static void SetPioneerRewardInfo(int teamNumber, RocPioneerRewardItemInfo info){
		
		_instance._SetPioneerRewardInfo(teamNumber, info);
	}
	
	public static void SetPioneerGachaInfo(int teamNumber, RocPioneerGachaInfo[] info){
		
		_instance._SetPioneerGachaInfo(teamNumber, info);
	}
	
	public static void SetPioneerGachaList(int teamNumber, RocPioneerGachaList list){
		
		_instance._SetPioneerGachaInfo(teamNumber, list.PioneerGachaList);
	}
	
	public static void SetActivateSkillInfo(int teamNumber, RocPioneerActivateSkillInfo[] info){
		_instance._SetActivateSkillList(teamNumber, info);
	}
	
	public static void SetActivateSkillList(int teamNumber, RocPioneerActivateSkillList list){
		_instance._SetActivateSkillList(teamNumber, list.ActivateSkillList);
	}
	
	public static void SetEvaluationInfo(int teamNumber, RocPioneerEvaluationInfo info){
		_instance._SetEvaluationInfo(teamNumber, info);
	}
	
	public static void SetAddEventPointInfo(int teamNumber, RocPioneerAddEventPointInfo[] info){
		_instance._SetAddEventPointInfo(teamNumber, info);
	}
	
	public static void SetAddEventPointList(int teamNumber, RocPioneerAddEventPointList list){
		_instance._SetAddEventPointInfo(teamNumber, list.PioneerAddEventPointList);
	}
	
	/// <summary>
	/// Returns null for a team number with no data yet; unlike the setters it creates no entry.
	/// </summary>
	public static TeamInfo Get(int teamNumber){
		return _instance.GetInfo(teamNumber);
	}
	
	/// <summary>
	/// Builds a new list on each call, so callers can change it without touching the registry; its
	/// order is the dictionary's enumeration order.
	/// </summary>
	public static List<TeamInfo> GetAll(){
		List<TeamInfo> all = new List<TeamInfo>();
		
		foreach (KeyValuePair<int, TeamInfo> team in _instance.infos) {
			all.Add(team.Value);
		}
		
		return all;
	}
	
	/// <summary>
	/// The record's own TeamNumber picks the entry, and the new record replaces the old one, which
	/// changes every stat TeamInfo derives from Info.
	/// </summary>
	private void _SetTeamInfo(RocTeamInfo info){
		
		CreateInstanceIfNeed(info.TeamNumber);
		
		infos[info.TeamNumber].Info = info;
	}
	
	private void _SetRouteInfo(int teamNumber, RocPioneerRouteInfo[] info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].Routes = info;
	}
	
	private void _SetLogInfo(int teamNumber, RocPioneerLogInfo[] info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].Logs = info;
	}
	
	private void _SetLogParameterInfo(int teamNumber, RocPioneerLogParameterInfo[] info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].LogParameters = info;
	}
	
	private void _SetBattleLogInfo(int teamNumber, RocPioneerBattleLogInfo[] info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].BattleLogs = info;
	}
	
	private void _SetBattleInfo(int teamNumber, RocPioneerBattleInfo[] info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].BattleInfos = info;
	}
	
	private void _SetSkillLogInfo(int teamNumber, RocPioneerSkillLogInfo[] info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].SkillLogs = info;
	}
	
	private void _SetLandmarkQueueInfo(int teamNumber, RocPioneerLandmarksQueueInfo[] info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].LandmarkQueues = info;
	}
	
	private void _SetNormalQueueInfo(int teamNumber, RocPioneerNormalQueueInfo[] info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].NormalQueues = info;
	}
	
	private void _SetCloudQueueInfo(int teamNumber, RocPioneerCloudQueueInfo[] info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].CloudQueues = info;
	}
	
	private void _SetLocalNotificationQueueInfo(int teamNumber, RocPioneerLocalNotificationQueueInfo[] info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].LocalNotificationQueues = info;
	}
	
	private void _SetChapterInfo(int teamNumber, RocPioneerChapterInfo[] info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].ChapterInfos = info;
	}
	
	private void _SetPioneerRewardInfo(int teamNumber, RocPioneerRewardItemInfo info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].PioneerRewardItemInfo = info;
	}
	
	private void _SetPioneerGachaInfo(int teamNumber, RocPioneerGachaInfo[] info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].PioneerGachaInfos = info;
	}
	
	private void _SetActivateSkillList(int teamNumber, RocPioneerActivateSkillInfo[] info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].PioneerActivateSkillInfos = info;
	}
	
	private void _SetEvaluationInfo(int teamNumber, RocPioneerEvaluationInfo info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].PioneerEvaluationInfo = info;
	}
	
	private void _SetAddEventPointInfo(int teamNumber, RocPioneerAddEventPointInfo[] info){
		
		CreateInstanceIfNeed(teamNumber);
		
		infos[teamNumber].PioneerAddEventPointInfos = info;
	}
	
	/// <summary>
	/// An existing TeamInfo is kept, so parts set earlier, and LastReadLog, survive when another
	/// part arrives.
	/// </summary>
	private void CreateInstanceIfNeed(int teamNumber){
		if (infos.ContainsKey(teamNumber)) {
			return;
		}
		
		infos[teamNumber] = new TeamInfo();
	}
	
	private TeamInfo GetInfo(int teamNumber){
		if (infos.ContainsKey(teamNumber)) {
			return infos[teamNumber];
		}
		
		return null;
	}
}
}
