/*
 * Shows one team's dialog, with its team view, a map label and an event button, and forwards
 * button clicks to callbacks set by the caller. Init stores the team number used by both the view
 * and the team-skill screen. Update polls every frame for an event open to pioneering and caches
 * it in eventList. The event click blocks UI input while requesting the event list and moves to
 * the event scene on success. The team-skill click hides the my-page and village objects and opens
 * a screen whose OnBack restores them.
 */
using UnityEngine;
using System;
using System.Collections;

public class DialogTeam : MonoBehaviour
{
	public GameObject screenTeamSkillPrefab;
	public MapMenuTeamView teamView;
	public UISysFontLabel labelMap;
	public GameObject goIventButton;

	private int teamNumber;
	public Action OnClose;
	public Action OnPioneer;
	public Action OnAreaSelect;
	public Action OnTeamEdit;
	private MIRORIA.Net.Tm_event_list_list eventList;

	public void Init(int _teamNumber)
	{
		teamNumber = _teamNumber;
		teamView.Init(teamNumber);

		var teamInfo = MIRORIA.TeamList.Get(teamNumber);
		// The generic label is used unless the team exists and its map id masks to 0x500000; for
		// example, 0x00512345 shows its map name.
		if (teamInfo == null || (teamInfo.Info.MapTemplateId & 0xF00000) != 0x500000)
			labelMap.Text = Localization.Localize("MYPAGE_005");
		else
			labelMap.Text = Localization.Localize("MAP_NAME_" + teamInfo.Info.MapTemplateId.ToString("x8"));

		TutorialController.UpdatePoint(TutorialController.Point.MyPageTeamDialog, this.gameObject);
	}

	void Awake()
	{
		goIventButton.SetActive(false);
	}

	void Update()
	{
		// イベント
		var eventListTemplates = MIRORIAApp.ItemTemplateManager.Get<MIRORIA.Net.Tm_event_list>();
		eventList = eventListTemplates.GetPioneerPossibleEvent();
		if (eventList == null)
		{
			goIventButton.SetActive(false);
			return;
		}

		string storyKey = string.Format("Event{0}_Start", eventList.event_id.ToString("x8"));
		// For event_id 42 the key is Event0000002a_Start. The button shows when that story does
		// not exist or has already been played.
		goIventButton.SetActive(!StoryController.IsExistStory(storyKey) || MIRORIAApp.LocalData.StoryPlayFlagData.IsOn(storyKey));
	}

	void OnClickClose()
	{
		if (OnClose != null)
			OnClose();

		Destroy(this.gameObject);
	}

	void OnClickPioneer()
	{
		if (OnPioneer != null)
			OnPioneer();
	}

	void OnClickAreaSelect()
	{
		if (OnAreaSelect != null)
			OnAreaSelect();
	}

	void OnClickTeamEdit()
	{
		if (OnTeamEdit != null)
			OnTeamEdit();
	}

	void OnClickTeamSkill()
	{
		IScene scene = SceneManager.SharedInstance.CurrentScene;
		var screenMypage = scene.GetComponentInChildren<MyPageViewController>();
		// Both objects are captured now so that OnBack re-enables the same instances hidden below.
		var villageController = scene.GetComponentInChildren<VillageController>();

		//DockButon消す
		Screen_Dock.SharedInstance.DockButtonSetActive(false);
		Screen_Dock.SharedInstance.DockOpen();

		var screen = MCUIManager.CreateChildWithComponent<Screen_TeamSkill>(scene.gameObject, screenTeamSkillPrefab);
		screen.Init(teamNumber);
		// OnBackでmypageを再度表示するのでイベントの解除はしない
		screen.OnBack = () =>
		{
			if (screenMypage != null)
				screenMypage.gameObject.SetActive(true);
			if (villageController != null)
				villageController.gameObject.SetActive(true);
			Destroy(screen.gameObject);
			//閉じる処理をセット
			Screen_Dock.SharedInstance.SubClose();
			Screen_Dock.SharedInstance.DockClose();

			//dockボタン再び復帰
			Screen_Dock.SharedInstance.DockButtonSetActive(true);
		};
		// Hiding comes after OnBack is set, and the dock stays open until OnBack closes it.
		if (screenMypage != null)
			screenMypage.gameObject.SetActive(false);
		if (villageController != null)
			villageController.gameObject.SetActive(false);
	}

	void OnClickEvent()
	{
		if (eventList == null)
			return;

		// 入力停止解除はDialog_EventListと同様にするとたまに復帰しないケースがあったため、上位のDialogで解除
		UICamera.allowInput = false;

		Dialog_EventList.OpenRequest(bSuccess =>
		{
			// Input is restored before any early return, so a failed request never leaves the UI
			// blocked.
			UICamera.allowInput = true;

			// This is checked again because Update reassigns eventList every frame and may have
			// cleared it while the request was pending.
			if (eventList == null)
				return;
			if (!bSuccess)
				return;

			Scene_Event.Init(eventList); // 最速演出

			var hash = new Hashtable();
			hash[IScene.OptionKey_SelectEventMapList] = true;
			SceneManager.SharedInstance.GoToScene("Scene_Event", hash);
		}
	);
	}
}
