using System;
using UnityEngine;
using MIRORIA;

/// <summary>
/// Skills of one team: a ListItem_SkillList row for each skill of each member, leader first. The
/// opener decides what the back button does.
/// </summary>
public class Screen_TeamSkill : MCView
{
	public GameObject ListItem_SkillList;
	public UIList UIListRoot;

	/// <summary>
	/// 戻るボタンを押した時.
	/// </summary>
	public Action OnBack { get; set; }

	protected override void OnDestroy()
	{
		OnBack = null;
		base.OnDestroy();
	}

	public void Init(int teamNumber)
	{
		InitInternalButton();
		InitInternalSysFontLabel();

		TeamInfo team = TeamList.Get(teamNumber);
		if (team != null) {
			SysFontLabels["PGM_TeamName"].Text = team.Info.TeamName;
		}

		foreach (OwnUnitData unit in MIRORIA.UnitList.GetTeamUnitList(teamNumber))
		{
			if (unit == null) {
				continue;
			}
			for (int i = 0; i < 3; i++)
			{
				if (unit.GetSkillInfo(i) == null) {
					continue;
				}
				UIListRoot.CreateItem(ListItem_SkillList).GetComponent<ListItem_SkillList>().Init(unit, i);
			}
		}
		UIListRoot.Reposition(true, true);

		Buttons["BackButton"].target = gameObject;
		Buttons["BackButton"].functionName = "DidTapBackButton";

		AnimationFade.SharedInstance.In();
	}

	private void DidTapBackButton()
	{
		if (OnBack != null) {
			OnBack();
		}
	}
}
