/*
 * Builds the scrolling result list for one run and waits for the next button. Init clears the list
 * and fills it in a fixed order: team status, a skill-move button and event points when team info
 * is present, then the item rows split by masked id type into normal items, evaluation rewards,
 * enemies and units. OnClickNext runs OnReturn once and destroys the dialog; OnClickTeamSkill
 * opens a skill-move dialog for the team number saved while building.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PioneerResultDialog : MonoBehaviour 
{
	// アイテムIDの種別
	private const int TYPE_BIT = 0x00F00000;
	private const int TYPE_ENEMY = 0x00D00000;
	private const int TYPE_UNIT = 0x00100000;

	private const int EVENT_TYPE_NONE = 0;

	public GameObject listItemDialogMapResultPrefab;
	public UIList list;

	public GameObject listItemUnitStatusPrefab;
	public GameObject listItemMapResultTitlePrefab;

	public GameObject listItemSkillMoveButtonPrefab;
	public GameObject dialogSkillMovePrefab;

	// レイアウト：ボタンやラベル
	public UISysFontLabel labelTitle;
	public UISysFontLabel labelNext;
	public UISysFontLabel labelNoItem;
	
	public System.Action OnReturn;

	bool bFinished = false;
	/// <summary>
	/// Stays -1 until MakeList finds team info; passed as is to the skill-move dialog.
	/// </summary>
	int teamNumber = -1;
	
	public void Init(string strTitle, string strNoItem, string strButton, MIRORIA.TeamInfo teamInfo, List<KeyValuePair<int, int>> items, Dictionary<int, int> skillAddCounts = null, List<KeyValuePair<int, int>> evalRewards = null)
	{
		bFinished = false;

		MakeList(strTitle, strNoItem, strButton, teamInfo, items, skillAddCounts, evalRewards);
	}
	
	private void MakeList(string strTitle, string strNoItem, string strButton, MIRORIA.TeamInfo teamInfo, List<KeyValuePair<int, int>> items, Dictionary<int, int> skillAddCounts, List<KeyValuePair<int, int>> evalRewards)
	{
		list.ClearItems(true);
		
		labelTitle.Text = strTitle;
		labelNoItem.Text = strNoItem;
		labelNext.Text = strButton;

		teamNumber = -1;

		if (teamInfo != null && teamInfo.Info != null)
		{
			// ステータス
			var li = list.CreateItem(this.listItemUnitStatusPrefab); 
			var unitStatus = li.GetComponent<PioneerResultUnitStatus>();
			unitStatus.Init(teamInfo);

			teamNumber = teamInfo.Info.TeamNumber;

			// スキル移転ボタン
			var skill = list.CreateItem(this.listItemSkillMoveButtonPrefab);
			var txt = skill.GetComponentInChildren<UIButtonMessage>();
			if (txt != null)
			{
				txt.target = this.gameObject;
				// Wired by name, so OnClickTeamSkill must keep that name.
				txt.functionName = "OnClickTeamSkill";
			}

			// イベントポイント
			var mapInfo = MIRORIA.MapList.Get(teamInfo.Info.MapTemplateId);
			if (mapInfo != null && mapInfo.WorldInfo.event_id != EVENT_TYPE_NONE)
			{
				if (teamInfo.PioneerAddEventPointInfos != null)
				{
					// Only points whose EventId matches the map's world event are summed, so
					// entries of 5 and 7 for that event give one row of 12; a sum of 0 or less
					// adds nothing.
					AddListEventPoint(mapInfo.WorldInfo.event_id, teamInfo.PioneerAddEventPointInfos.Where(p => p.EventId == mapInfo.WorldInfo.event_id).Select(p => p.AddEventPoint).Sum());
				}
			}
		}
		else
		{
			// Without team info and without items the list stays empty and the no-item label stays
			// visible; with team info the label is hidden even when items is empty.
			if (items.Count == 0)
			{
				return;
			}
		}

		labelNoItem.gameObject.SetActive(false);

		var normal = new List<KeyValuePair<int, int>>();
		var enemy = new List<KeyValuePair<int, int>>();
		var unit = new List<KeyValuePair<int, int>>();

		// Sorting uses the masked id only, so the controller's defeat lines, whose id masks to
		// TYPE_UNIT, land in the unit section; enemy and unit titles appear only when their lists
		// are non-empty.
		foreach (var i in items)
		{
			if ((i.Key & TYPE_BIT) == TYPE_ENEMY)
			{
				enemy.Add(i);
			}
			else if ((i.Key & TYPE_BIT) == TYPE_UNIT)
			{
				unit.Add(i);
			}
			else
			{
				normal.Add(i);
			}
		}

		// The normal-items title is always added; an empty list shows one no-item row instead,
		// unless strNoItem is empty.
		AddListItem("PIONEER_019", normal, strNoItem, skillAddCounts);
		if (evalRewards != null)
		{
			AddListItem("PIONEER_041", evalRewards, strNoItem, null);
		}
		
		AddListEnemy(enemy);
		AddListUnit(unit);
		
		this.list.Reposition();
	}

	private void AddTitle(string titleLocalizeLabel)
	{
		// タイトル
		var tit = list.CreateItem(this.listItemMapResultTitlePrefab); 
		var title = tit.GetComponentInChildren<UISysFontLabel>();
		if (title != null)
		{
			title.Text = Localization.Localize(titleLocalizeLabel);
		}		
	}

	private void AddListItem(string titleLocalizeLabel, List<KeyValuePair<int, int>> items, string strNoItem, Dictionary<int, int> skillAddCounts)
	{
		AddTitle(titleLocalizeLabel);

		// 要素
		if (items.Count == 0 && !string.IsNullOrEmpty(strNoItem))
		{
			// アイテムがないとき
			var li = list.CreateItem(this.listItemDialogMapResultPrefab); 
			var item = li.GetComponent<PioneerResultItem>();
			if (item != null)
			{
				item.InitNoItem(strNoItem);
			}
			return;
		}

		foreach (var i in items)
		{
			// The skill bonus per id defaults to 0 when no map is given or the id is absent.
			int skillAdd = 0;
			if (skillAddCounts != null)
			{
				if (skillAddCounts.ContainsKey(i.Key))
				{
					skillAdd = skillAddCounts[i.Key];
				}
			}

			MakeItem(i.Key, i.Value, skillAdd);
		}
	}

	private void AddListEnemy(List<KeyValuePair<int, int>> items)
	{
		if (items.Count == 0) { return; }

		AddTitle("PIONEER_020");

		foreach (var i in items)
		{
			MakeItem(i.Key, i.Value, 0);
		}
	}

	private void AddListUnit(List<KeyValuePair<int, int>> items)
	{
		if (items.Count == 0) { return; }

		AddTitle("PIONEER_033");

		foreach (var i in items)
		{
			MakeItem(i.Key, i.Value, 0);
		}
	}

	private void AddListEventPoint(int eventId, int addEventPoint)
	{
		if (addEventPoint <= 0) { return; }

		AddTitle("PIONEER_045");

		MakeItem(eventId, addEventPoint, 0);
	}

	private PioneerResultItem MakeItem(int item_template_id, int count, int skill_add_count)
	{
		var li = list.CreateItem(this.listItemDialogMapResultPrefab);
		var comp = li.GetComponent<PioneerResultItem>();
		if (comp != null)
		{
			comp.Init(item_template_id, count, skill_add_count);
		}
		return comp;
	}

	void OnClickNext()
	{
		if (bFinished) { return; }
		UICamera.allowInput = false;
		StartCoroutine(_GoNext());
	}

	private IEnumerator _GoNext()
	{
		bFinished = true;
		// Input is enabled before OnReturn so the callback can turn it off again for the next
		// step; bFinished stops a second click from repeating this.
		UICamera.allowInput = true;

		if (this.OnReturn != null)
		{
			OnReturn();
		}
		Destroy(this.gameObject);
		yield break;
	}

	void OnClickTeamSkill()
	{
		var dlg = MCUIManager.CreateChildWithComponent<DialogSkillMove>(this.gameObject, dialogSkillMovePrefab);
		dlg.Init(teamNumber);
	}
}
