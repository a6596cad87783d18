/*
 * Displays one skill of an owned unit as a plain row. Init stores the unit and index, and when the
 * unit has a skill there it fills the name, the description localized under "SKILL_INFO_" plus the
 * id in eight hex digits, and the rarity sprite. It has no lock state and no tap event.
 */
using MIRORIA.Net;
using System;
using UnityEngine;

public class ListItem_SkillMixSuccessList : MCView
{
	private MIRORIA.OwnUnitData m_unit;

	private int m_index;

	public MIRORIA.OwnUnitData UnitData
	{
		get
		{
			return this.m_unit;
		}
	}

	public int Index
	{
		get
		{
			return this.m_index;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(MIRORIA.OwnUnitData unit, int index)
	{
		this.m_unit = unit;
		this.m_index = index;
		base.InitInternalSprite();
		base.InitInternalSysFontLabel();
		Tm_skill_info_list skillInfo = this.m_unit.GetSkillInfo(this.m_index);
		if (skillInfo == null)
		{
			return;
		}
		base.SysFontLabels["PGM_DefaultSkillDetail"].Text = skillInfo.SkillName;
		base.SysFontLabels["PGM_SkillData"].Text = Localization.Localize("SKILL_INFO_" + skillInfo.skill_id.ToString("x8"));
		base.Sprites["PGM_Rarity"].spriteName = skillInfo.RaritySpriteName;
	}
}
