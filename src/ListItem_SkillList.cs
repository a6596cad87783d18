using UnityEngine;
using MIRORIA.Net;

/// <summary>
/// One skill of a unit: name, description and rarity; a skill not yet open shows the level it
/// opens at on the locked background. Children are named as on the skill mix rows, which use the
/// same prefab.
/// </summary>
public class ListItem_SkillList : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(MIRORIA.OwnUnitData unit, int index)
	{
		InitInternalSprite();
		InitInternalSysFontLabel();

		Tm_skill_info_list skillInfo = unit.GetSkillInfo(index);
		SysFontLabels["PGM_DefaultSkillDetail"].Text = skillInfo.SkillName;
		SysFontLabels["PGM_SkillData"].Text = Localization.Localize("SKILL_INFO_" + skillInfo.skill_id.ToString("x8"));
		Sprites["PGM_Rarity"].spriteName = skillInfo.RaritySpriteName;

		bool bOpen = unit.IsSkillOpen(index);
		Sprites["OpenLv"].enabled = !bOpen;
		SysFontLabels["PGM_OpenLv"].Text = bOpen ? string.Empty : unit.GetSkillOpenLevel(index).ToString();
		Sprites["SkillBG"].spriteName = bOpen ? "UnitSkillWin" : "UnitSkillWin_Lock";
	}
}
