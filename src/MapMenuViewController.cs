/*
 * Runs the map menu window: a map detail item plus a list with one item for each unlocked team,
 * out of three. Init wires the detail item's callbacks and builds the team items. UpdateParameter
 * refreshes the slates and then refreshes or rebuilds the team items. Team views are cached by
 * team number, so only a team that has gained or lost its team gets a new list item. The window
 * slides between x 0 (open) and -640 (closed), either at once or with a tween.
 */
using System;
using UnityEngine;

using Random = UnityEngine.Random;

public class MapMenuViewController : MonoBehaviour
{
	public GameObject teamSelectPrefab;		// 編成ボタン付きのリストアイテムPrefab
	public GameObject teamSelectNoTeamPrefab; // 編成ボタンなしのリストアイテムPrefab
	public GameObject dialogStageDataPrefab;
	public Transform transRoot;
	public UIList list;
	public MapDetailListItem mapDetail;

	// チーム選択
	public System.Action<int> OnSelect;
	public System.Action<int> OnSelectTeamEdit;
	
	/// <summary>
	/// Copied into mapDetail during Init, so they must be set before Init is called.
	/// </summary>
	public System.Action<int> OnSelectMainSlate;
	public System.Action<int> OnSelectSubSlate;
	
	int map_id;
	TweenPosition tween;
	MIRORIA.MapInfo mapInfo;

	public bool IsWindowOpen
	{
		get;
		private set;
	}

	/// <summary>
	/// One slot per team number 0 to 2; a null slot forces that team's list item to be rebuilt.
	/// </summary>
	MapMenuTeamView[] teamViewCache;
	
	void Awake()
	{
		teamViewCache = new MapMenuTeamView[3];
		// The window starts open; transRoot falls back to this object's transform when it is not
		// set.
		IsWindowOpen = true;
		if(transRoot == null)
		{
			transRoot = transform;
		}
	}

	public void Init(int _map_id)
	{
		map_id = _map_id;
		mapInfo = MIRORIA.MapList.Get(map_id);
		mapDetail.Init(mapInfo);
		mapDetail.OnSelectStageData = (_info) =>
		{
			// The stage data dialog opens only while the window is open, as a child of this
			// object's parent.
			if(!IsWindowOpen)
			{
				return;
			}
			var dialog = MCUIManager.CreateChildWithComponent<DialogStageData>(transform.parent.gameObject, dialogStageDataPrefab);
			dialog.Init(mapInfo);
		};
		mapDetail.OnSelectMainSlate = OnSelectMainSlate;
		mapDetail.OnSelectSubSlate = OnSelectSubSlate;
		InitTeam();
	}
	
	void InitTeam()
	{
		for (int teamNumber = 0; teamNumber < 3; ++teamNumber) 
		{
			var info = MIRORIA.TeamList.Get(teamNumber);
			// Team 0 is always enabled; teams 1 and 2 only once they are unlocked. Locked teams
			// get no item, and their cache slot is left as it is.
			var isEnableTeam =	!((teamNumber == 1 && !MIRORIA.PlayerData.IsUnlockTeam1) ||
								(teamNumber == 2 && !MIRORIA.PlayerData.IsUnlockTeam2));
			if(!isEnableTeam)
			{
				continue;
			}
			
			// A cached view is refreshed in place while the team stays present or stays absent. If
			// that changed, the item needs the other prefab and is rebuilt.
			if(teamViewCache[teamNumber] != null)
			{
				// リストの内容が変わっていない場合は、個別で更新して次へ
				if(IsNoTeam(teamViewCache[teamNumber].RocTeamInfo) == IsNoTeam(info == null ? null : info.Info))
				{
					teamViewCache[teamNumber].UpdateParameter();
					continue;
				}
			}
			// The old item at this team's index is removed, and the new one is inserted at the
			// same index.
			list.RemoveAt(teamNumber, true);
			var prefab = IsNoTeam(info == null ? null : info.Info) ? teamSelectNoTeamPrefab : teamSelectPrefab;
			var listItem = MCUIManager.CreateChild(list.gameObject, prefab).GetComponent<UIListItem>();
			list.Items.Insert(teamNumber, listItem);
			
			var panel = listItem.GetComponent<UIPanel>();
			if(panel != null)
			{
				Destroy(panel);
			}
			
			var teamview = listItem.GetComponent<MapMenuTeamView>();
			if(teamview != null)
			{
				teamview.Init(teamNumber);
				teamview.OnSelect = OnSelectTeam;
				teamview.OnSelectTeamEdit = _OnSelectTeamEdit;
			}
			// Stored even when null, so a prefab without MapMenuTeamView is rebuilt on the next
			// pass.
			teamViewCache[teamNumber] = teamview;
		}
		list.Reposition(true, true);
	}

	public void SetWindow(bool flag)
	{
		IsWindowOpen = flag;
		// Moves at once, while ToggleWindow makes the same move over 0.25 seconds; only x changes.
		transRoot.localPosition = new Vector3 (IsWindowOpen ? 0 : -640, transRoot.localPosition.y, transRoot.localPosition.z);
	}

	public void ToggleWindow(bool bOpen)
	{
		IsWindowOpen = bOpen;

		tween = TweenPosition.Begin(transRoot.gameObject, 0.25f, new Vector3 (IsWindowOpen ? 0 : -640, transRoot.localPosition.y, transRoot.localPosition.z));
	}
	
	public void UpdateParameter()
	{
		if(mapDetail != null)
		{
			mapDetail.SetSlate();
		}
		InitTeam();
	}

	void OnClickWindowToggle()
	{
		// Clicks are ignored while the tween is still running.
		if(tween != null && tween.enabled)
		{
			return;
		}
		
		ToggleWindow(!IsWindowOpen);
	}

	void OnSelectTeam(int teamNumber)
	{
		if(OnSelect != null)
		{
			OnSelect(teamNumber);
		}
	}
	void _OnSelectTeamEdit(int teamNumber)
	{
		if(OnSelectTeamEdit != null)
		{
			OnSelectTeamEdit(teamNumber);
		}
	}
	
	bool IsNoTeam(MIRORIA.Net.RocTeamInfo team)
	{
		// Null team info and state 0 both count as no team, which picks the prefab without the
		// edit button.
		return team == null || team.State == 0;
	}
}
