/*
 * Runs the pioneer scene with an area-select view and a map-detail view, each created once, while
 * OnActiveScene picks the starting view from the option table. Before the map list is shown, every
 * listed map is fetched through ReqMapInfo, which sends the map list, total and landmark requests
 * only when that data is missing. Choosing a map fetches it again and moves to Scene_PioneerMap,
 * and backing out moves to Scene_MyPage. UICamera.allowInput is off while requests run and comes
 * back on when they finish or fail.
 */
using UnityEngine;
using System;
using System.Collections;
using MIRORIA;
using MIRORIA.Net;
using System.Linq;

public class Scene_Pioneer : IScene
{
	/// <summary>
	/// The start-sequence option is parsed into this enum by Enum.Parse, so it must hold a member
	/// name or number.
	/// </summary>
	public enum Sequence
	{
		None = 0,
		AreaSelect,
		MapSelect,
	}
	
	public GameObject mapSelectWorldPrefab;
	public GameObject mapSelectDetailPrefab;
	public GameObject mapResultPrefab;
	public GameObject dialogLandmarkDetailPrefab;
	public GameObject tipsBBAPrefab;
	public GameObject tipsGGPrefab;
	public GameObject dialogMapResultPrefab;
	public GameObject mapClearPrefab;
	public GameObject releaseAreaPrefab;
	public GameObject releaseBasePrefab;
	public GameObject releaseScoutPrefab;
	public GameObject reclaimEndPrefab; 
	public GameObject reclaimEndBadPrefab; 
	public GameObject lockDestructionPrefab;
	public GameObject dialogReviewPrefab;

	private MapSelectViewController mapSelectWorldVC;
	private MapDetailSelectViewController mapSelectDetailVC;
	
	/// <summary>
	/// Set only from the team-number option; passed on to Scene_PioneerMap when present.
	/// </summary>
	private TeamInfo currentTeam;

	private Dialog_LandMarkDetail dialogLandmarkDetail;

	private PioneerResultDialog progressDialog;
	private int selectedMapId;
	
	private int nextWorldNo;
	private int nextStageNo;
	private int nextMapId;
	private int releaseScountID = 0;

	/// <summary>
	/// False until the first activation has built its start view; later activations take the
	/// refresh path.
	/// </summary>
	private bool bStart = false;
	/// <summary>
	/// Once set, these three flags make OnReturnMapSelect leave the scene instead of going back to
	/// area select.
	/// </summary>
	private bool bGabStatue = false;
	private bool bDailyLandmark = false;
	private bool bGuerrillaLandmark = false;
	
	public override void OnActiveScene(System.Collections.Hashtable option, Action didFinished)
	{
		var seq = Sequence.None;
		int worldNo = 0;
		int stageNo = 0;
		
		// Only one branch of this chain applies: an explicit start sequence comes first, then the
		// main-quest, statue, daily and guerrilla keys in that order.
		if(option != null) {
			if(option.ContainsKey(IScene.OptionKey_TeamNumber)) {
				currentTeam = TeamList.Get(int.Parse(option[IScene.OptionKey_TeamNumber].ToString()));
			}
			if(option.ContainsKey(IScene.OptionKey_StartSequence)) {
				seq = (Sequence)Enum.Parse(typeof(Sequence), option[IScene.OptionKey_StartSequence].ToString());
				if(seq == Sequence.MapSelect) {
					// MapSelect also needs the world and stage keys, each present and holding an
					// integer string.
					worldNo = int.Parse(option[IScene.OptionKey_WorldNo].ToString());
					stageNo = int.Parse(option[IScene.OptionKey_StageNo].ToString());
				}
			} else if(option.ContainsKey(IScene.OptionKey_SelectMainMapQuest)) {
				Tm_pioneer_world_info_list worldItem = null;
				// Looks up the world and stage of the current main quest's map; if none is found,
				// seq stays None and the area view is used.
				var quest = MapQuestList.GetCurrentMain(true);
				if(quest != null) {
					worldItem = Array.Find(MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_world_info>().items, p => 
					                       p.map_template_id == quest.Template.map_template_id);
				}
				if(worldItem != null) {
					seq = Sequence.MapSelect;
					worldNo = worldItem.world_no;
					stageNo = worldItem.stage_no;
				}
			} else if(option.ContainsKey(IScene.OptionKey_SelectGabStatue)) {
				bGabStatue = true;
			} else if(option.ContainsKey(IScene.OptionKey_SelectDailyLandmark)) {
				bDailyLandmark = true;
			} else if(option.ContainsKey(IScene.OptionKey_SelectGuerrillaLandmark)) {
				bGuerrillaLandmark = true;
			}
		}
		
		CreateViewIfNeed();
		
		UICamera.allowInput = true;
		// On the first activation each path calls didFinished itself; the MapSelect path calls it
		// from _OnSelectArea after all fetches, or after falling back to area select on a failure.
		if(bStart == false) {
			if(bGabStatue == true) {
				SetMapSelectGabStatue(didFinished);
			} else if( bDailyLandmark == true ) {
				SetMapSelectLandmark( ServerDefine.DLG_API_UPDATE, didFinished);
			} else if( bGuerrillaLandmark == true ) {
				SetMapSelectLandmark( ServerDefine.DLG_CONTINUE, didFinished);
			} else if(seq == Sequence.MapSelect) {
				UICamera.allowInput = false;
				StartCoroutine( _OnSelectArea(worldNo, stageNo, didFinished) );
			} else {
				SetView(Sequence.AreaSelect);
				if(didFinished != null) didFinished();
			}
			bStart = true;
		} else {
			if(mapSelectDetailVC != null)
			{
				mapSelectDetailVC.UpdateParameter();
			}
			if(seq == Sequence.MapSelect) {
				UICamera.allowInput = false;
				StartCoroutine( _OnSelectArea(worldNo, stageNo, null) );
			} else if(seq != Sequence.None) {
				SetView(seq);
			} else {
					// With no requested sequence the current view stays and only the fade-in
					// plays.
					AnimationFade.SharedInstance.In();
			}
			if(didFinished != null) didFinished();
		}
	}

	/// <summary>
	/// Both views start inactive; SetView then shows the one it needs.
	/// </summary>
	void CreateViewIfNeed()
	{
		if(mapSelectWorldVC == null) {
			mapSelectWorldVC = MCUIManager.CreateChildWithComponent<MapSelectViewController>(gameObject, mapSelectWorldPrefab);
			mapSelectWorldVC.Init();
			mapSelectWorldVC.OnSelect = OnSelectArea;
			mapSelectWorldVC.OnBack = OnBackArea;
			mapSelectWorldVC.gameObject.SetActive(false);
		}
		
		if(mapSelectDetailVC == null) {
			mapSelectDetailVC = MCUIManager.CreateChildWithComponent<MapDetailSelectViewController>(gameObject, mapSelectDetailPrefab);
			mapSelectDetailVC.Init();
			mapSelectDetailVC.OnSelect = OnSelectMap;
			mapSelectDetailVC.OnReturn = OnReturnMapSelect;
			mapSelectDetailVC.gameObject.SetActive(false);
		}
	}
	
	private void OnSelectArea(int world_no, int stage_no)
	{
		UICamera.allowInput = false;
		StartCoroutine( _OnSelectArea(world_no, stage_no, null) );
	}
	
	/// <summary>
	/// Fetches data for each enterable map one at a time. The first failure stops the loop and turns
	/// input back on; when callback is given, the area screen is shown and callback runs, otherwise
	/// the current screen stays. On success, callback runs before the list is shown.
	/// </summary>
	private IEnumerator _OnSelectArea(int world_no, int stage_no, Action callback)
	{
		var infos = MapDetailSelectViewController.GetEnableMap(world_no, stage_no);
		int PioneerCount = 0;
		foreach(var info in infos) {
			// ReqMapInfo ends by yielding a bool, so once the nested coroutine finishes,
			// co.Current holds its result.
			var co = ReqMapInfo(info.Ro.MapTemplateId);
			
			yield return StartCoroutine(co);
			
			if((bool)co.Current == false) {
				UICamera.allowInput = true;
				if(callback != null) {
					SetView(Sequence.AreaSelect);
					callback();
				}
				yield break;
			}
			PioneerCount += info.Ro.PioneerCount;
		}
		if(callback != null) callback();
		
		UICamera.allowInput = true;
		
		SetView(Sequence.MapSelect);
		// The list is rebuilt with the same world and stage filter that chose the maps just
		// fetched.
		mapSelectDetailVC.Set(world_no, stage_no);
	}
	
	private void OnBackArea()
	{
		UICamera.allowInput = false;
		GoToScene("Scene_MyPage", null, false);
	}
	
	private void OnSelectMap(int map_id)
	{
		UICamera.allowInput = false;
		StartCoroutine(_OnSelectMap(map_id));
	}
	
	/// <summary>
	/// On a failed fetch input comes back and the current view stays; on success the team number,
	/// if any, and the map id go into the options for Scene_PioneerMap.
	/// </summary>
	private IEnumerator _OnSelectMap(int map_id, bool bSelectTeam = true)
	{
		var co = ReqMapInfo(map_id);
		
		yield return StartCoroutine(co);
		
		if((bool)co.Current == false) {
			UICamera.allowInput = true;
			yield break;
		}
		
		var map = MapList.Get(map_id);
		// OK: マップを遷移
		var opt = new System.Collections.Hashtable();
		if(currentTeam != null) opt[IScene.OptionKey_TeamNumber] = currentTeam.Info.TeamNumber;
		{
			opt[IScene.OptionKey_MapId] = map_id;
			GoToScene("Scene_PioneerMap", opt, true);
		}
	}

	private void OnReturnMapSelect()
	{
		// When the list was built for the statue or a landmark type, back leaves for the my page
		// rather than showing area select.
		if( ( bGabStatue == true ) ||
		    ( bDailyLandmark == true ) ||
		    ( bGuerrillaLandmark == true ) ) {
			GoToScene("Scene_MyPage", null, false);
		} else {
			SetView(Sequence.AreaSelect);
		}
	}

	/// <summary>
	/// Collects maps of quests of this type that are not cleared and have a nonzero draw_flag; the
	/// dictionary drops duplicates, e.g. two quests on map 12 give one id.
	/// </summary>
	private void SetMapSelectGabStatue(Action callback)
	{
		UICamera.allowInput = false;
		var mapList = new System.Collections.Generic.Dictionary<int, int>();
		var matSlateInfos = MapQuestList.GetByType(ServerDefine.DLG_API_UPDATE);
		foreach( var temp in matSlateInfos )
		{
			if( temp.IsClear == true ) continue;
			if( temp.Template.draw_flag == 0 ) continue;
			mapList[temp.Template.map_template_id] = temp.Template.map_template_id;
		}

		StartCoroutine ( _SetMapSelect( mapList.Keys.ToList() , callback ) );
	}

	/// <summary>
	/// Picks each map with a landmark of the given division type that is showing now: the division
	/// draw type uses IsValidTime, the reach, enemy-win and link types need a nonzero appearance
	/// time that has not run out, and any other draw type is skipped.
	/// </summary>
	private void SetMapSelectLandmark(ServerDefine divisionType , Action callback)
	{
		UICamera.allowInput = false;
		var nowTime = ElbeRix.Unity.MCSystem.GetUnixServerTime();
		var mapList = new System.Collections.Generic.List<int>();
		var mapInfos = MapList.GetAll();
		foreach( var mapInfo in mapInfos )
		{
			foreach( var landmark in mapInfo.Landmarks )
			{
				if( landmark.Template.division_type != (int)divisionType ) continue;
				switch( landmark.Template.draw_type )
				{
				case (int)ServerDefine.PIONEER_LANDMARK_DRAW_TYPE_DIVISION:
					// continue here moves on to the next landmark, while break leaves the switch
					// and adds the map.
					if( !landmark.IsValidTime( nowTime ) )continue;
					break;
				case (int)ServerDefine.PIONEER_LANDMARK_DRAW_TYPE_REACH_LANDMARK:
				case (int)ServerDefine.PIONEER_LANDMARK_DRAW_TYPE_ENEMY_WIN:
				case (int)ServerDefine.PIONEER_LANDMARK_DRAW_TYPE_LINK:
					if( landmark.Template.appearance_time == 0 )continue;
					// e.g. last appearance 1000, appearance time 300 and now 1200 give 100 and
					// keep the landmark; now 1400 gives -200 and skips it.
					if( landmark.Ro.LastAppearTime + landmark.Template.appearance_time - (long)nowTime < 0 )continue;
					break;
				default:
					continue;
				}

				mapList.Add( mapInfo.Ro.MapTemplateId );
				// Stops at the first matching landmark, so each map is added once.
				break;
			}
		}
		
		StartCoroutine ( _SetMapSelect( mapList.ToList() , callback ) );
	}

	/// <summary>
	/// Same fetch loop as _OnSelectArea, but the list comes from SetFromMapId, which sorts mapIds
	/// in place and shows the empty marker when there are none.
	/// </summary>
	private IEnumerator _SetMapSelect(System.Collections.Generic.List<int> mapIds, Action callback)
	{
		foreach(var mapId in mapIds) {
			var co = ReqMapInfo(mapId);
			
			yield return StartCoroutine(co);
			
			if((bool)co.Current == false) {
				UICamera.allowInput = true;
				if(callback != null) {
					SetView(Sequence.AreaSelect);
					callback();
				}
				yield break;
			}
		}
		if(callback != null) callback();
		
		UICamera.allowInput = true;
		
		SetView(Sequence.MapSelect);
		mapSelectDetailVC.SetFromMapId( mapIds );
	}

	/// <summary>
	/// Yields null while a request is in flight and ends with one bool: false on a request error or
	/// a map id absent from the list, true otherwise. Each request is sent only when its data is
	/// missing, so a fully loaded map yields true on the first step.
	/// </summary>
	private IEnumerator ReqMapInfo(int map_id)
	{
		var map = MapList.Get(map_id);
		if( map == null ) {
			var req = NetCommand.REQ_API_PIONEER_MAP_GET_LIST.ToRequest() as ReqApiPioneerMapGetList;
			req.Connect();
			while(req.IsConnecting) yield return null;
			
			if(req.Response.IsError) {
				yield return false;
				yield break;
			}
		}
		
		// Reads the map again, since the list request may have just added it; an id the list
		// does not hold counts as a failure.
		map = MapList.Get(map_id);
		if( map == null ) {
			yield return false;
			yield break;
		}
		// Totals and landmarks are checked on the map read after the list request, so one call can
		// send up to three requests in turn.
		if( map.TotalInfo == null ) {
			var req = NetCommand.REQ_API_PIONEER_MAP_TOTAL_GET_LIST.ToRequest() as ReqApiPioneerMapTotalGetList;
			req.map_template_id = map_id;
			req.Connect();
			while(req.IsConnecting) yield return null;
			
			if(req.Response.IsError) {
				yield return false;
				yield break;
			}
		}
		
		if( map.Landmarks == null ) {
			var req = NetCommand.REQ_API_PIONEER_LANDMARKS_GET_LIST.ToRequest() as ReqApiPioneerLandmarksGetList;
			req.map_template_id = map_id;
			req.Connect();
			while(req.IsConnecting) yield return null;
			
			if(req.Response.IsError) {
				yield return false;
				yield break;
			}
		}
		yield return true;
	}

	/// <summary>
	/// AreaSelect and MapSelect each show one view and hide the other, and None hides both; it
	/// fades in unless bFade is false and updates the tutorial point of the shown view.
	/// </summary>
	private void SetView(Sequence seq, bool bFade=true)
	{
		mapSelectWorldVC.gameObject.SetActive(seq == Sequence.AreaSelect);
		if(mapSelectDetailVC != null) mapSelectDetailVC.gameObject.SetActive(seq == Sequence.MapSelect);
		
		if(bFade) 
			AnimationFade.SharedInstance.In();
		
		switch(seq) {
		case Sequence.AreaSelect:
			TutorialController.UpdatePoint(TutorialController.Point.PioneerWorldSelect, gameObject);
			break;
		case Sequence.MapSelect:
			TutorialController.UpdatePoint(TutorialController.Point.PioneerStageSelect, gameObject);
			break;
		}
	}

}
