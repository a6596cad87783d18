/*
 * Builds the area-select screen for the highest world number among non-event maps. It loads that
 * world's asset bundle, then gives each area its enabled state, localized name and new marker.
 * Area clicks reach OnSelect with this world number, and back falls back to the my-page scene when
 * OnBack is unset.
 */
using UnityEngine;
using System;
using System.Linq;
using MIRORIA;
using MIRORIA.Net;

public class MapSelectViewController : MonoBehaviour {

	public int world_no;
	
	public UIButton[] buttonStages;
	public UISysFontLabel[] labelAreaNames;
	public GameObject[] goNewIcons;
	public Action<int, int> OnSelect;
	public Action OnBack;
	
	private MapSelectWorld selectWorld;
	
	public void Init()
	{
		var worldInfo = MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_world_info>();
		
		if(selectWorld != null) Destroy(selectWorld.gameObject);
		// Max throws on an empty sequence, so at least one map must have a world entry with
		// event_id 0.
		this.world_no = MapList.GetAll().Where( p=> p.WorldInfo != null && p.WorldInfo.event_id == 0 )
		                        .Select( p => p.WorldInfo.world_no ).Max();

		// e.g. world 3 loads world/World_03.
		MIRORIAApp.MapAssetManager.Load("world/World_" + world_no.ToString("d2"), (bundle, isError) => {
			if(isError || bundle == null) return;
			var go = MCUIManager.CreateChildWithComponent<MapSelectWorld>(gameObject, bundle as GameObject);
			selectWorld = go;
			go.OnClickArea = OnClickArea;
			for(int i = 0; i < go.areas.Length; i ++) {
				var area = go.areas[i];
				if(area == null) continue;
				var infos = worldInfo.Get(world_no, i);
				// Areas with no world-info rows are hidden; the rest are enabled when at least one
				// row has a loaded MapList entry.
				if(infos.Length <= 0) {
					area.gameObject.SetActive(false);
					continue;
				}
				
				area.Init(i);
				var isEnabled = Array.Find(infos, p => MapList.Get(p.map_template_id) != null) != null;
				area.button.isEnabled = isEnabled;
				
				area.button.UpdateColor(area.button.isEnabled, true);
				if(area.button.isEnabled) {
					// e.g. world 3, area 2 gives MAP_AREA_003_002; disabled areas share one key.
					area.labelAreaName.Text = Localization.Localize(string.Format("MAP_AREA_{0}_{1}", world_no.ToString("d3"), i.ToString("d3")));
				} else {
					area.labelAreaName.Text = Localization.Localize("MAP_AREA_999_999");
				}
				
				var tmp = infos.Where(p => MapList.Get(p.map_template_id) != null ).ToArray();
				area.goNewIcon.SetActive(false);
				if(tmp.Length > 0) {
					// Only the lowest-id loaded map is checked, and the marker shows when it has a
					// main quest at step 0.
					Array.Sort(tmp, (a,b) => a.map_template_id - b.map_template_id);
					var mapQuestInfoList = MapQuestList.GetByMapId(tmp[0].map_template_id, false);
					foreach(var item in mapQuestInfoList) {
						if(item.IsMain == false) continue;
						if(item.Ro.Step != 0) continue;
						area.goNewIcon.SetActive(true);
						break;
					}
				}
			}
		});
	}
	
	private void OnClickArea(int area_no)
	{
		if(OnSelect != null) OnSelect(world_no, area_no);
	}
	
	private void OnClickBack()
	{
		if(OnBack != null) {
			OnBack();
		} else {
			Screen_Dock.SharedInstance.GoToSceneMyPage(null);
		}
	}
	
}
