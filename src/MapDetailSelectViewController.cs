/*
 * Fills a UIList with one MapDetailListItem per map, taken from the world-info rows of a world and
 * stage, from the rows of an event id, or from a given list of map ids. Each source is sorted with
 * the highest id first. Every Set variant clears the list and starts a new items list, so
 * UpdateParameter only reaches the rows of the last call. Rows pass a pioneer choice to OnSelect
 * and open a stage-data dialog or a slate view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;

public class MapDetailSelectViewController : MonoBehaviour {

	public GameObject listItemPrefab;
	public GameObject dialogStageDataPrefab;
	public GameObject slateViewControllerPrefab;

	public GameObject goNoItem;
	public UIList goList;

	public Action<int> OnSelect;
	public Action OnReturn;

	/// <summary>
	/// Null until one of the Set methods runs, so UpdateParameter needs a Set call first.
	/// </summary>
	private List<MapDetailListItem> items;

	public void Init()
	{
	}

	public void Set(int world_no, int stage_no) {
		var infos = GetEnableMap(world_no, stage_no);
		// b minus a sorts descending, e.g. template ids 101, 105, 102 become 105, 102, 101.
		Array.Sort(infos, (a, b) => {
			return b.Ro.MapTemplateId - a.Ro.MapTemplateId;
		});
		items = new List<MapDetailListItem>();
		goList.ClearItems(true);
		int index = 0;
		foreach(var info in infos) {
			AddItem(info, (index ++));
		}
		goList.Reposition();
	}
	
	public void SetFromMapId(List<int> mapIds) {
		
		// Sorts the caller's list in place, highest id first.
		mapIds.Sort((a, b) => {
			return b-a;
		});
		
		items = new List<MapDetailListItem>();
		goList.ClearItems(true);

		// Only this variant toggles the empty marker; Set and SetFromEventId leave goNoItem
		// unchanged.
		if( mapIds.Count <= 0 ) {
			goNoItem.SetActive(true);
			return;
		}

		goNoItem.SetActive(false);

		int index = 0;
		foreach(var mapId in mapIds) {
			var info = MapList.Get(mapId);
			AddItem(info, (index ++));
		}

		goList.Reposition();
	}

	public void SetFromEventId(int event_id) {
		var infos = GetEnableMapFromEventId(event_id);
		Array.Sort(infos, (a, b) => {
			return b.Ro.MapTemplateId - a.Ro.MapTemplateId;
		});
		items = new List<MapDetailListItem>();
		goList.ClearItems(true);
		int index = 0;
		foreach(var info in infos) {
			AddItem(info, (index ++));
		}
		goList.Reposition();
	}

	/// <summary>
	/// Keeps each MapList entry with a non-null Ro whose template id has a row for this world and
	/// stage that IsEnableMap accepts now; a null or empty MapList gives an empty array.
	/// </summary>
	public static MapInfo[] GetEnableMap(int world_no, int stage_no)
	{
		var results = new List<MapInfo>();
		var worldInfo = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_world_info>();
		var worldInfos = worldInfo.Get(world_no, stage_no);
		var infos = MapList.GetAll();
		if(infos == null || infos.Length == 0) return results.ToArray();
		foreach(var info in infos) {
			if(info.Ro == null) continue;
			if(!IsEnableMap(worldInfos, info.Ro.MapTemplateId)) continue;
			results.Add(info);
		}

		return results.ToArray();
	}

	/// <summary>
	/// Same filter as GetEnableMap, with the candidate rows looked up by event id.
	/// </summary>
	public static MapInfo[] GetEnableMapFromEventId(int event_id) {
		var results = new List<MapInfo>();
		var worldInfo = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_world_info>();
		var worldInfos = worldInfo.GetFromEventId(event_id);
		var infos = MapList.GetAll();
		if(infos == null || infos.Length == 0) return results.ToArray();
		foreach(var info in infos) {
			if(info.Ro == null) continue;
			if(!IsEnableMap(worldInfos, info.Ro.MapTemplateId)) continue;
			results.Add(info);
		}

		return results.ToArray();
	}

	public void UpdateParameter()
	{
		foreach(var item in items) {
			item.UpdateParameter();
		}
	}
	
	// 引数のマップに対して、入場可能かを取得
	private static bool IsEnableMap(Tm_pioneer_world_info_list[] worldInfos, int map_id) {
		// A map passes when any row for it has a nonzero draw_flag and the server time lies inside
		// its window, where zero means no bound on that side; e.g. start 0 and end 1000 accept
		// every time up to and including 1000.
		ulong nowTime = ElbeRix.Unity.MCSystem.GetUnixServerTime();
		foreach(var wInfo in worldInfos) {
			if(wInfo.map_template_id != map_id) continue;
			if(wInfo.draw_flag == 0) continue;
			if( (wInfo.start_time != 0) && (nowTime < wInfo.start_time)) continue;
			if( (wInfo.end_time != 0) && (wInfo.end_time < nowTime)) continue;
			return true;
		}
		return false;
	}

	private void AddItem(MapInfo info, int index)
	{
		var item = goList.CreateItem(listItemPrefab);
		item.name = index.ToString();
		var listItem = item.gameObject.GetComponent<MapDetailListItem>();
		// A prefab without MapDetailListItem leaves a bare row that never joins items.
		if(listItem == null) return;
		listItem.Init(info);
		listItem.OnSelectPioneer = OnSelect;
		listItem.OnSelectStageData = (_info) => {
			var dialogStageData = MCUIManager.CreateChildWithComponent<DialogStageData>(gameObject, dialogStageDataPrefab);
			dialogStageData.Init(_info);
		};

		// Opens the slate for the map's first main quest, and nothing when it has none; the sub
		// handler below does the same for sub quests.
		listItem.OnSelectMainSlate = (mapId) => {
			var temp = MapQuestList.GetByMapId(mapId, false).Find(p => p.IsMain);
			if(temp == null) return;
			var slateViewController = MCUIManager.CreateChildWithComponent<SlateViewController>(gameObject, slateViewControllerPrefab);
			slateViewController.InitMain(temp.Ro.QuestGroupId, false);
		};
		listItem.OnSelectSubSlate = (mapId) => {
			var temp = MapQuestList.GetByMapId(mapId, false).Find(p => p.IsSub);
			if(temp == null) return;
			var slateViewController = MCUIManager.CreateChildWithComponent<SlateViewController>(gameObject, slateViewControllerPrefab);
			slateViewController.InitSub(temp.Ro.QuestGroupId);
		};
		items.Add(listItem);
	}

	private void OnClickBack()
	{
		if(OnReturn != null) OnReturn();
	}

}
