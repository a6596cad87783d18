/*
 * Shows a team's log list. OnActiveScene reads the team number and return scene from the option,
 * creates the list view once, and reopens the dock if it was closed. OnBack chooses where to go: a
 * fixed map during the tutorial, the return scene with a finished flag when the team's run has
 * ended and its log is up to date, or a plain return otherwise.
 */
using UnityEngine;
using System.Collections;
using MIRORIA;

public class Scene_Log : IScene
{
	public GameObject logPrefab;

	LogList logList;

	int teamNumber;
	string nextScene = null;

	
	public override void OnActiveScene(Hashtable option, System.Action didFinished)
	{
		// option is read without a null check, so callers must always pass one.
		if (didFinished != null) { didFinished(); }

		// 開拓予定の部隊ID比較用
		if (option.ContainsKey (OptionKey_TeamNumber)) {
			teamNumber = int.Parse(option [OptionKey_TeamNumber].ToString ());
		}

		nextScene = "Scene_Pioneer";
		if(option.ContainsKey(IScene.OptionKey_NextScene)) {
			nextScene = option[IScene.OptionKey_NextScene].ToString();
		}


		CreateViewIfNeed();

		// dockが閉じられていたら開く
		if (Screen_Dock.SharedInstance!=null && !Screen_Dock.SharedInstance.gameObject.activeSelf) {
			Screen_Dock.SharedInstance.gameObject.SetActive(true);
		}
    }

	void CreateViewIfNeed()
	{
		// The view is created once and reused, but Init runs on every activation so it picks up
		// the current team number.
		if (logList == null) {
			logList = MCUIManager.CreateChildWithComponent<LogList>(gameObject, logPrefab);
		}
		logList.Init(teamNumber, OnBack);
	}

	override public void OnDeactiveScene(System.Action didFinished)
	{
		if (didFinished != null) { didFinished(); }

		// Title music is played except when the next scene is Scene_PioneerMap.
		if(SceneManager.SharedInstance.NextSceneName != "Scene_PioneerMap") {
			BGMPlayer.Play(BGMPlayer.Name.Title);
		}
	}

	void OnBack()
	{
		TeamInfo info = TeamList.Get (teamNumber);
		ulong unixtime = ElbeRix.Unity.MCSystem.GetUnixServerTime();

		if (TutorialController.IsPlayingTutorial){
			Hashtable option = new Hashtable();
			option[OptionKey_MapId] = 5242882;
			option[OptionKey_TeamNumber] = teamNumber;
			SceneManager.SharedInstance.GoToScene ("Scene_PioneerMap", option);
		} else if( info != null && info.Info.EndDateReal <= (int)unixtime && !info.IsNeedUpdateLog(unixtime) ) {
			UICamera.allowInput = false;

			Hashtable option = new Hashtable();
			option[OptionKey_IsPioneerFinished] = true;        
			GoToScene(nextScene, option);
		} else {
			GoToScene(nextScene);
		}
	}
}
