/*
 * Builds a slate dialog listing a quest group's clear conditions and rewards. Every entry point
 * calls LoadDialog, which creates either an event dialog from a bundle or a default prefab, with
 * UI input off until its callback runs. The callback sets the title, appends title bars, condition
 * rows and reward rows to the UIList in display order, and repositions the list once. The result
 * variants show saved progress and start UpdateCondition to animate it to current values. The
 * conditions map links rows from AddCondition to that coroutine, and bUpdateCondition blocks the
 * back button meanwhile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using MIRORIA;
using MIRORIA.Net;

public class SlateViewController : MonoBehaviour {
	#region define
	/// <summary>
	/// Default dialog prefabs, used by LoadDialog whenever no event bundle applies.
	/// </summary>
	public GameObject dialogMainSlatePrefab;
	public GameObject dialogSubSlatePrefab;
	public GameObject listItemConditionPrefab;
	public GameObject listItemRewardPrefab;
	/// <summary>
	/// The variants ending in G replace the plain row prefabs when a reward's IsSpecial flag is
	/// set.
	/// </summary>
	public GameObject listItemRewardGPrefab;
	public GameObject listItemSubRewardPrefab;
	public GameObject listItemSubRewardGPrefab;
	public GameObject listItemTitleBarPrefab;

	/// <summary>
	/// Only InitMain toggles these buttons, and only when opened with bFromMypage; any of them may
	/// be left unassigned.
	/// </summary>
	public GameObject goButton1;
	public GameObject goButton2;
	public GameObject goButton3;
	public UISysFontLabel labelContinue1;
	public UISysFontLabel labelContinue2;
	public UISysFontLabel labelContinue3;

	public UIList list;

	/// <summary>
	/// OnSelectBack runs just before the back button destroys this object; OnSelectPioneer runs on
	/// its own and leaves the dialog open.
	/// </summary>
	public System.Action OnSelectBack;
	public System.Action OnSelectPioneer;

	/// <summary>
	/// Maps quest_id to its condition row so UpdateCondition can find it; when a quest_id repeats,
	/// only the last row added is kept.
	/// </summary>
	private Dictionary<int, SlateListItemCondition> conditions = new Dictionary<int, SlateListItemCondition>();

	/// <summary>
	/// True while UpdateCondition is animating, from just before its first wait until every row is
	/// finished.
	/// </summary>
	private bool bUpdateCondition;
	#endregion

	#region MonoBehaviour
	void Awake ()
	{
		// Each label may be unassigned, so each one is checked before use.
		if (labelContinue1 != null) {
			labelContinue1.Text = Localization.Localize ("SLATE_002");
		}
		if (labelContinue2 != null) {
			labelContinue2.Text = Localization.Localize ("SLATE_010");
		}
		if (labelContinue3 != null) {
			labelContinue3.Text = Localization.Localize ("SLATE_011");
		}
	}
	#endregion

	#region public methods
	public void InitMain(int questGroupId, bool bFromMypage = false){
		var quest = MapQuestList.GetByQuestGroupId(questGroupId);
		// Input stays off while the dialog loads. The callback turns it back on before checking
		// for failure, so a failed load does not leave input disabled. On the default prefab path
		// the callback runs synchronously inside LoadDialog.
		UICamera.allowInput = false;
		LoadDialog(quest, (GameObject go) => {
			UICamera.allowInput = true;
			if(go == null) return;
			// Looks for the title label by object name, including inactive children; if no label
			// is named PGM_Title, the title keeps the prefab's text.
			var title = System.Array.Find(go.GetComponentsInChildren<UISysFontLabel>(true), p => p.name == "PGM_Title");

			if (bFromMypage) {
				if (goButton1 != null){
					goButton1.SetActive(false);
				}
				if (goButton2 != null){
					goButton2.SetActive(true);
				}
				if (goButton3 != null){
					goButton3.SetActive(true);
				}
			}

			var mapTemplateInfo = MapList.Get(quest.Template.map_template_id);
			// Event quests whose map has a nonzero event id get an event-specific title key; event
			// id 0x1A, for example, gives SLATE_NAME_MAIN_0000001a. All other quests fall back to
			// the generic keys.
			if (quest.IsEvent && mapTemplateInfo != null && mapTemplateInfo.WorldInfo.event_id != 0) {
				if (title != null) {
					title.Text = Localization.Localize(string.Format("SLATE_NAME_MAIN_{0}", mapTemplateInfo.WorldInfo.event_id.ToString("x8")));
				}
				AddListTitleBar(Localization.Localize("SLATE_012"));
			}
			else {
				if (title != null) {
					title.Text = Localization.Localize("SLATE_000");
				}
				AddListTitleBar(Localization.Localize("SLATE_004"));
			}
			// Each non-null quest template adds a condition row with the live clear count at the
			// same index. Up to three sub reward rows follow, one for each slot whose id and count
			// are both nonzero.
			for (int i = 0; i < quest.QuestTemplates.Length; ++i) {
				var q = quest.QuestTemplates[i];
				if (q == null)
					continue;
				AddCondition(q.quest_id, q.clear_id, quest.GetCurrentClearNum(i), q.clear_value, q.quest_type);
				if(q.get_item_template_id_0 != 0 && q.get_item_count_0 != 0){
					AddSubReward(new SlateRewardInfo(q, 0));
				}
				if(q.get_item_template_id_1 != 0 && q.get_item_count_1 != 0){
					AddSubReward(new SlateRewardInfo(q, 1));
				}
				if(q.get_item_template_id_2 != 0 && q.get_item_count_2 != 0){
					AddSubReward(new SlateRewardInfo(q, 2));
				}
			}
			// The all-clear header is always added here, even if AddAllClearReward then finds no
			// slot to show.
			AddListTitleBar(Localization.Localize ("SLATE_005"));
			AddAllClearReward(quest);
			list.Reposition(true, true);
		});
	}

	public void InitSub(int questGroupId){
		MapQuestInfo quest = MapQuestList.GetByQuestGroupId(questGroupId);
		UICamera.allowInput = false;
		LoadDialog(quest, (GameObject go) => {
			UICamera.allowInput = true;
			if(go == null) return;
			var title = System.Array.Find(go.GetComponentsInChildren<UISysFontLabel>(true), p => p.name == "PGM_Title");
			var mapTemplateInfo = MapList.Get(quest.Template.map_template_id);
			if (quest.IsEvent && mapTemplateInfo != null && mapTemplateInfo.WorldInfo.event_id != 0) {
				if (title != null) {
					title.Text = Localization.Localize(string.Format("SLATE_NAME_SUB_{0}", mapTemplateInfo.WorldInfo.event_id.ToString("x8")));
				}
			}
			else {
				if (title != null) {
					title.Text = Localization.Localize("SLATE_001") ;
				}
			}
			// Sub slates use this one header and no separate event header.
			AddListTitleBar(Localization.Localize("SLATE_008"));
			for (int i = 0; i < quest.QuestTemplates.Length; ++i) {
				var q = quest.QuestTemplates[i];
				if (q == null)
					continue;
				AddCondition(q.quest_id, q.clear_id, quest.GetCurrentClearNum(i), q.clear_value, q.quest_type);
				if(q.get_item_template_id_0 != 0 && q.get_item_count_0 != 0){
					AddSubReward(new SlateRewardInfo(q, 0));
				}
				if(q.get_item_template_id_1 != 0 && q.get_item_count_1 != 0){
					AddSubReward(new SlateRewardInfo(q, 1));
				}
				if(q.get_item_template_id_2 != 0 && q.get_item_count_2 != 0){
					AddSubReward(new SlateRewardInfo(q, 2));
				}
			}
			// Unlike InitMain, the all-clear header and rewards are added only when at least one
			// of the five slots has a nonzero id and count.
			if (
				(quest.Template.get_item_template_id_0 != 0 && quest.Template.get_item_count_0 != 0) ||
				(quest.Template.get_item_template_id_1 != 0 && quest.Template.get_item_count_1 != 0) ||
				(quest.Template.get_item_template_id_2 != 0 && quest.Template.get_item_count_2 != 0) ||
				(quest.Template.get_item_template_id_3 != 0 && quest.Template.get_item_count_3 != 0) ||
				(quest.Template.get_item_template_id_4 != 0 && quest.Template.get_item_count_4 != 0)
			){
				AddListTitleBar(Localization.Localize ("SLATE_005"));
				AddAllClearReward(quest);
			}
			list.Reposition(true, true);
		});
	}

	/// <summary>
	/// Adds a full reward row, in slot order, for each of the group template's five slots whose id
	/// and count are both nonzero.
	/// </summary>
	private void AddAllClearReward(MapQuestInfo quest){
		if(quest.Template.get_item_template_id_0 != 0 && quest.Template.get_item_count_0 != 0){
			AddReward(new SlateRewardInfo(quest.Template, 0));
		}
		if(quest.Template.get_item_template_id_1 != 0 && quest.Template.get_item_count_1 != 0){
			AddReward(new SlateRewardInfo(quest.Template, 1));
		}
		if(quest.Template.get_item_template_id_2 != 0 && quest.Template.get_item_count_2 != 0){
			AddReward(new SlateRewardInfo(quest.Template, 2));
		}
		if(quest.Template.get_item_template_id_3 != 0 && quest.Template.get_item_count_3 != 0){
			AddReward(new SlateRewardInfo(quest.Template, 3));
		}
		if(quest.Template.get_item_template_id_4 != 0 && quest.Template.get_item_count_4 != 0){
			AddReward(new SlateRewardInfo(quest.Template, 4));
		}
	}
	#endregion

	#region for result
	/// <summary>
	/// Shows the conditions at the counts saved in SavedCurrentNums, with no reward rows, then
	/// animates them toward the current counts.
	/// </summary>
	public void InitMainResult(int questGroupId){
		var quest = MapQuestList.GetByQuestGroupId(questGroupId);
		UICamera.allowInput = false;
		LoadDialog(quest, (GameObject go) => {
			UICamera.allowInput = true;
			if(go == null) return;
			var title = System.Array.Find(go.GetComponentsInChildren<UISysFontLabel>(true), p => p.name == "PGM_Title");
			var mapTemplateInfo = MapList.Get(quest.Template.map_template_id);
			if (quest.IsEvent && mapTemplateInfo != null && mapTemplateInfo.WorldInfo.event_id != 0) {
				if (title != null) {
					title.Text = Localization.Localize(string.Format("SLATE_NAME_MAIN_{0}", mapTemplateInfo.WorldInfo.event_id.ToString("x8")));
				}
				AddListTitleBar(Localization.Localize("SLATE_012"));
			}
			else {
				if (title != null) {
					title.Text = Localization.Localize("SLATE_000");
				}
				AddListTitleBar(Localization.Localize("SLATE_004"));
			}
			for (int i = 0; i < quest.QuestTemplates.Length; ++i) {
				var q = quest.QuestTemplates[i];
				if (q == null)
					continue;
				// SavedCurrentNums is indexed like QuestTemplates, so it needs at least as many
				// entries.
				AddCondition(q.quest_id, q.clear_id, quest.SavedCurrentNums[i], q.clear_value, q.quest_type);
			}
			// The list is laid out once, before the coroutine starts changing row values.
			list.Reposition(true, true);
			StartCoroutine(UpdateCondition(quest));
		});
	}
	/// <summary>
	/// Works like InitMainResult but uses the sub header, adds sub reward rows under each condition
	/// and has no all-clear section.
	/// </summary>
	public void InitSubResult(int questGroupId){
		var quest = MapQuestList.GetByQuestGroupId(questGroupId);
		UICamera.allowInput = false;
		LoadDialog(quest, (GameObject go) => {
			UICamera.allowInput = true;
			if(go == null) return;
			var title = System.Array.Find(go.GetComponentsInChildren<UISysFontLabel>(true), p => p.name == "PGM_Title");
			var mapTemplateInfo = MapList.Get(quest.Template.map_template_id);
			if (quest.IsEvent && mapTemplateInfo != null && mapTemplateInfo.WorldInfo.event_id != 0) {
				if (title != null) {
					title.Text = Localization.Localize(string.Format("SLATE_NAME_SUB_{0}", mapTemplateInfo.WorldInfo.event_id.ToString("x8")));
				}
			}
			else {
				if (title != null) {
					title.Text = Localization.Localize("SLATE_001") ;
				}
			}
			AddListTitleBar(Localization.Localize("SLATE_008"));
			for (int i = 0; i < quest.QuestTemplates.Length; ++i) {
				var q = quest.QuestTemplates[i];
				if (q == null)
					continue;
				AddCondition(q.quest_id, q.clear_id, quest.SavedCurrentNums[i], q.clear_value, q.quest_type);
				if(q.get_item_template_id_0 != 0 && q.get_item_count_0 != 0){
					AddSubReward(new SlateRewardInfo(q, 0));
				}
				if(q.get_item_template_id_1 != 0 && q.get_item_count_1 != 0){
					AddSubReward(new SlateRewardInfo(q, 1));
				}
				if(q.get_item_template_id_2 != 0 && q.get_item_count_2 != 0){
					AddSubReward(new SlateRewardInfo(q, 2));
				}
			}
			list.Reposition(true, true);
			StartCoroutine(UpdateCondition(quest));
		});
	}
	#endregion

	#region for reward
	/// <summary>
	/// Shows a reward list supplied by the caller under a single header, in the list's order. The
	/// title follows IsMain or IsSub; if neither holds, the prefab's own title text stays.
	/// </summary>
	public void InitReward(MapQuestInfo quest, List<SlateRewardInfo> items){
		UICamera.allowInput = false;
		LoadDialog(quest, (GameObject go) => {
			UICamera.allowInput = true;
			if(go == null) return;
			var title = System.Array.Find(go.GetComponentsInChildren<UISysFontLabel>(true), p => p.name == "PGM_Title");
			var mapTemplateInfo = MapList.Get(quest.Template.map_template_id);
			if (title != null) {
				if(quest.IsMain){
					if(quest.IsEvent && mapTemplateInfo != null && mapTemplateInfo.WorldInfo.event_id != 0){
						title.Text = Localization.Localize(string.Format("SLATE_NAME_MAIN_{0}", mapTemplateInfo.WorldInfo.event_id.ToString("x8")));
					}
					else{
						title.Text = Localization.Localize("SLATE_000");
					}
				}
				else if(quest.IsSub){
					if(quest.IsEvent && mapTemplateInfo != null && mapTemplateInfo.WorldInfo.event_id != 0){
						title.Text = Localization.Localize(string.Format("SLATE_NAME_SUB_{0}", mapTemplateInfo.WorldInfo.event_id.ToString("x8")));
					}
					else{
						title.Text = Localization.Localize("SLATE_001") ;
					}
				}
			}
			AddListTitleBar(Localization.Localize ("SLATE_009"));
			foreach(var item in items){
				AddReward(item);
			}
			list.Reposition(true, true);
		});
	}

	/// <summary>
	/// Shows the group template's own reward slots. Each slot is tested on its id alone, so a slot
	/// with a nonzero id and a zero count still gets a row, unlike in AddAllClearReward.
	/// </summary>
	public void InitReward(MapQuestInfo quest){
		UICamera.allowInput = false;
		LoadDialog(quest, (GameObject go) => {
			UICamera.allowInput = true;
			if(go == null) return;
			var title = System.Array.Find(go.GetComponentsInChildren<UISysFontLabel>(true), p => p.name == "PGM_Title");
			var mapTemplateInfo = MapList.Get(quest.Template.map_template_id);
			if (title != null) {
				if(quest.IsMain){
					if(quest.IsEvent && mapTemplateInfo != null && mapTemplateInfo.WorldInfo.event_id != 0){
						title.Text = Localization.Localize(string.Format("SLATE_NAME_MAIN_{0}", mapTemplateInfo.WorldInfo.event_id.ToString("x8")));
					}
					else{
						title.Text = Localization.Localize("SLATE_000");
					}
				}
				else if(quest.IsSub){
					if(quest.IsEvent && mapTemplateInfo != null && mapTemplateInfo.WorldInfo.event_id != 0){
						title.Text = Localization.Localize(string.Format("SLATE_NAME_SUB_{0}", mapTemplateInfo.WorldInfo.event_id.ToString("x8")));
					}
					else{
						title.Text = Localization.Localize("SLATE_001") ;
					}
				}
			}
			AddListTitleBar(Localization.Localize ("SLATE_009"));
			if(quest.Template.get_item_template_id_0 != 0){
				AddReward(new SlateRewardInfo(quest.Template, 0));
			}
			if(quest.Template.get_item_template_id_1 != 0){
				AddReward(new SlateRewardInfo(quest.Template, 1));
			}
			if(quest.Template.get_item_template_id_2 != 0){
				AddReward(new SlateRewardInfo(quest.Template, 2));
			}
			if(quest.Template.get_item_template_id_3 != 0){
				AddReward(new SlateRewardInfo(quest.Template, 3));
			}
			if(quest.Template.get_item_template_id_4 != 0){
				AddReward(new SlateRewardInfo(quest.Template, 4));
			}
			list.Reposition(true, true);
		});
	}
	#endregion

	#region UpdateCondition
	/// <summary>
	/// Starts each condition row counting toward the live clear count, then waits frame by frame
	/// for the rows to finish in list order. A touch on any frame ends all waiting. FinishUpdate is
	/// then called on every row, so each one settles at its final state either way.
	/// </summary>
	private IEnumerator UpdateCondition(MapQuestInfo quest)
	{
		var updateConditions = new List<SlateListItemCondition>();

		for (int i = 0; i < quest.QuestTemplates.Length; ++i) {
			var data = quest.QuestTemplates[i];
			if (data == null)
				continue;
			// Only quests that got a row through AddCondition are animated.
			if (conditions.ContainsKey(data.quest_id) == false)
				continue;
			var cond = conditions[data.quest_id];
			cond.StartUpdate(quest.GetCurrentClearNum(i));
			updateConditions.Add(cond);
		}

		// Set after the StartUpdate calls; the coroutine runs without pausing up to its first
		// yield, so the back button cannot act in between. When there are no rows to animate, the
		// flag is set and cleared within the same call.
		bUpdateCondition = true;
		bool bTouch = false;
		foreach (var uc in updateConditions) {
			while (uc.IsUpdateFinished == false) {
				// Because the coroutine yields before it reads touches, at least one frame passes
				// for each unfinished row, and a touch seen on that frame ends the wait.
				yield return null;
				if(Input.touchCount > 0){
					bTouch = true;
					break;
				}
			}
			// A touch ends the outer loop too, skipping the waits for the remaining rows.
			if(bTouch){
				break;
			}
		}

		foreach (var uc in updateConditions) {
			uc.FinishUpdate();
		}
		bUpdateCondition = false;

	}
	#endregion

	#region private methods
	private void AddListTitleBar(string text){
		var titleBar = list.CreateItem(listItemTitleBarPrefab);
		var item = titleBar.GetComponentInChildren<SlateListItemTitleBar>();
		if (item != null) {
			item.label.Text = text;
		}
	}
	/// <summary>
	/// Creates a condition row showing current_num of max_num and records it under quest_id, even
	/// when the prefab has no SlateListItemCondition and item is null.
	/// </summary>
	private void AddCondition(int quest_id, int item_id, int current_num, int max_num, int questType){
		var st = list.CreateItem(listItemConditionPrefab);
		var item = st.GetComponentInChildren<SlateListItemCondition>();
		if (item != null) {
			item.Init(item_id, current_num, max_num, questType);
		}
		conditions[quest_id] = item;
	}
	private void AddReward(SlateRewardInfo info){
		// IsSpecial picks the G prefab; SlateListItemReward.Init then fills the row.
		var st = list.CreateItem(info.IsSpecial ? listItemRewardGPrefab : listItemRewardPrefab);
		var item = st.GetComponentInChildren<SlateListItemReward>();
		if (item != null) {
			item.Init(info);
		}
	}
	private void AddSubReward(SlateRewardInfo info){
		// Works like AddReward but uses the sub reward prefabs and SlateListItemSubReward, which
		// adds a title.
		var st = list.CreateItem(info.IsSpecial ? listItemSubRewardGPrefab : listItemSubRewardPrefab);
		var item = st.GetComponentInChildren<SlateListItemSubReward>();
		if (item != null) {
			item.Init(info);
		}
	}
	/// <summary>
	/// Calls back with the new dialog object, or with null only when an event bundle fails to load.
	/// Event quests whose map has a nonzero event id load slate/Dialog_EventMain_ or
	/// slate/Dialog_EventSub_ plus the id in eight lowercase hex digits. A main quest with event id
	/// 0x1A, for example, loads slate/Dialog_EventMain_0000001a and calls back later. All other
	/// quests use the default prefab and call back at once.
	/// </summary>
	private void LoadDialog(MapQuestInfo quest, System.Action<GameObject> callback){
		if(quest.IsEvent) {
			var sb = new StringBuilder();
			sb.Append("slate/");
			// Any quest that is not main is treated as sub, both here and when choosing the
			// default prefab.
			if(quest.IsMain){
				sb.Append("Dialog_EventMain_");
			} else {
				sb.Append("Dialog_EventSub_");
			}
			var mapTemplateInfo = MapList.Get(quest.Template.map_template_id);
			if (quest.IsEvent && mapTemplateInfo != null && mapTemplateInfo.WorldInfo.event_id != 0) {
				sb.Append(mapTemplateInfo.WorldInfo.event_id.ToString("x8"));
				MIRORIAApp.MapAssetManager.Load(sb.ToString(),
					(UnityEngine.Object bundle, bool isError) => {
					if(bundle == null || isError) {
						if(callback != null){
							callback(null);
						}
						return ;
					}
					var go = MCUIManager.CreateChild(gameObject, bundle as GameObject);
					if(callback != null){
						callback(go);
					}
				});
			}
			else{
				// Event quests without an event id fall back to the default prefabs.
				var go = MCUIManager.CreateChild(gameObject, quest.IsMain ? dialogMainSlatePrefab : dialogSubSlatePrefab);
				if(callback != null){
					callback(go);
				}
			}
		} else {
			var go = MCUIManager.CreateChild(gameObject, quest.IsMain ? dialogMainSlatePrefab : dialogSubSlatePrefab);
			if(callback != null){
 				callback(go);
			}
		}
	}
	#endregion

	#region buttons
	/// <summary>
	/// Ignored while UpdateCondition is animating; otherwise it runs OnSelectBack and then destroys
	/// this controller's object.
	/// </summary>
	private void OnClickBack(){
		if(bUpdateCondition) return;
		if(OnSelectBack != null) {
			OnSelectBack();
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Not blocked by bUpdateCondition, and it does not close the dialog.
	/// </summary>
	private void OnClickPioneer() {
		if(OnSelectPioneer != null) {
			OnSelectPioneer();
		}
	}
	#endregion
}
