/*
 * Drives the team-editing scene by keeping one tracked sub-screen, created from the prefab fields
 * and swapped through UpdateScreen, which destroys the previous one. OnActiveScene resets sort and
 * filter state, captures an optional next scene for team select, allocates the five-slot team
 * buffer and opens team select. Choosing a team records its number and opens the edit screen. The
 * back actions of the edit screen and the team-skill screen both return to team select. The static
 * SharedInstance, set in Awake, lets other screens reach TeamNumber, TeamUnitList and the slot
 * helpers.
 */
using UnityEngine;
using System.Collections;
using System;

using ElbeRix.Unity;
using MIRORIA;
using MIRORIA.Net;

public class Scene_TeamEdit : IScene
{
	public UnityEngine.GameObject Screen_TeamSelect;
	public UnityEngine.GameObject Screen_TeamEditMain;
	public UnityEngine.GameObject Screen_TeamEditUnit;
	public UnityEngine.GameObject Screen_UnitDetail;
	public UnityEngine.GameObject	screenTeamSkillPrefab;

	public static Scene_TeamEdit SharedInstance = null;
	
	GameObject m_screen;
	/// <summary>
	/// Stays empty unless the activating option supplies a next scene; it is handed to each new
	/// team-select screen.
	/// </summary>
	string nextScene = string.Empty;

	// 編集情報.
	int m_teamNumber;				// 編集ユニット番号.
	MIRORIA.OwnUnitData[] m_teamUnitList;	// 編集チームのユニット.

	void Awake()
	{
		SharedInstance = this;
	}

	//-------------------------------
	//	シーン開始時に呼ばれるコールバック.
	//-------------------------------
	public override void OnActiveScene(Hashtable option, System.Action didFinished)
	{
		MIRORIA.UnitList.UnitListSort.Init();
		MIRORIA.UnitList.UnitListFilter.Init();

		if (didFinished != null) {
			didFinished();
		}
		
		if (option != null) {
			if (option.ContainsKey(IScene.OptionKey_NextScene)) {
				nextScene = option[IScene.OptionKey_NextScene].ToString();
			}
		}
		
		// Five slots, each null until filled; RemoveTeam clears exactly these five indexes.
		m_teamUnitList = new MIRORIA.OwnUnitData[5];
		OpenTeamSelect();
		
		UICamera.allowInput = true;

		// BGM.
		BGMPlayer.Play(BGMPlayer.Name.Title);
		
		// ドックは常に表示させる.
		Screen_Dock.SharedInstance.gameObject.SetActive(true);
	}

	/// <summary>
	/// 編集チーム番号.
	/// </summary>
	public int TeamNumber {
		get { return m_teamNumber; }
	}
	
	/// <summary>
	/// 編集チームのユニットリスト.
	/// </summary>
	public MIRORIA.OwnUnitData[] TeamUnitList {
		get { return m_teamUnitList; }
	}

	/// <summary>
	/// チーム選択画面へ.
	/// </summary>
	public void OpenTeamSelect()
	{
		GameObject go = MCUIManager.CreateChild(this.gameObject, Screen_TeamSelect);
		Screen_TeamSelect script = go.GetComponent<Screen_TeamSelect>();
		script.Init((int teamNumber)=>{
			// The unit list's team state is reinitialised before the chosen number is stored and
			// the edit screen opened.
			MIRORIA.UnitList.InitTeam();
			this.m_teamNumber = teamNumber;
			OpenTeamEditMain();
		});
		script.nextScene = this.nextScene;
		script.OnTeamSkill = OnTeamSkill;
		UpdateScreen(go);
	}

	/// <summary>
	/// チーム編集画面へ.
	/// </summary>
	public void OpenTeamEditMain()
	{
		GameObject go = MCUIManager.CreateChild(this.gameObject, Screen_TeamEditMain);
		go.GetComponent<Screen_TeamEditMain>().Init(
		this.m_teamNumber,
		(int index)=>{
		},
		()=>{
			OpenTeamSelect();
		});
		UpdateScreen(go);
	}

	/// <summary>
	/// ユニット編集画面へ.
	/// </summary>
	public void OpenTeamEditUnit(MIRORIA.OwnUnitData unitData, int teamNumber, int teamIndex)
	{
		GameObject go = MCUIManager.CreateChild(this.gameObject, Screen_TeamEditUnit);
		go.GetComponent<Screen_TeamEditUnit>().Init(unitData, teamNumber, teamIndex);

		UpdateScreen(go);
	}

	/// <summary>
	/// 詳細画面を表示.
	/// </summary>
	public void OpenUnitDetail(
		MIRORIA.OwnUnitData data)
	{
		GameObject go = MCUIManager.CreateChild(this.gameObject, Screen_UnitDetail);
		// The detail screen is not passed to UpdateScreen. The current screen is only hidden, then
		// shown again with a fade-in when the detail closes, so m_screen must already hold a
		// screen here.
		m_screen.SetActive(false);
		go.GetComponent<Screen_UnitDetail>().Init(data,
		()=>{
			m_screen.SetActive(true);
			AnimationFade.SharedInstance.In(null);
		});
	}

	/// <summary>
	/// 画面を切り替える.
	/// </summary>
	public void UpdateScreen(GameObject obj)
	{
		// Destroying the old screen before storing the new one keeps a single tracked screen
		// alive; the first call has nothing to destroy.
		if (m_screen != null) {
			GameObject.Destroy(m_screen);
		}
		m_screen = obj;
	}
	
	void OnTeamSkill(int teamNumber) {
		Screen_TeamSkill screen = MCUIManager.CreateChildWithComponent<Screen_TeamSkill>(this.gameObject, screenTeamSkillPrefab);
		screen.Init(teamNumber);
		screen.OnBack = () => {
			OpenTeamSelect();
		};
		
		UpdateScreen(screen.gameObject);
	}

	/// <summary>
	/// チームを解除する
	/// </summary>
	public void RemoveTeam(int index = -1)
	{
		// -1 clears all five slots. Any other value clears one slot and must lie in 0 to 4, or the
		// array access throws.
		if (index == -1) {
			m_teamUnitList[0] = null;
			m_teamUnitList[1] = null;
			m_teamUnitList[2] = null;
			m_teamUnitList[3] = null;
			m_teamUnitList[4] = null;
		}else{
			m_teamUnitList[index] = null;
		}
	}

	/// <summary>
	/// 指定したユニットがチームに編入できるか調べる.
	/// </summary>
	public bool IsAddTeamUnit(MIRORIA.OwnUnitData unitData)
	{
		// A unit already in a slot, matched by UnitIndex, is refused; empty slots are skipped.
		foreach (MIRORIA.OwnUnitData td in m_teamUnitList) {
			if (td == null) {
				continue;
			}
			
			if (td.UnitIndex == unitData.UnitIndex) {
				return false;
			}
		}
		
		// 無所属 or 現チームならOK.
		if (unitData.TeamNumber == -1) {
			return true;
		}
		// Otherwise the unit must be unassigned or already in the team being edited: while editing
		// team 2, a unit in team 1 gives false.
		if (unitData.TeamNumber == m_teamNumber) {
			return true;
		}
		
		return false;
	}
}
