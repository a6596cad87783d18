/*
 * Renders one skill of an owned unit as a tappable list row. Init records the unit and skill
 * index, then fills the skill's name, localized description and rarity sprite, and shows either
 * the open or the locked look depending on whether that skill is open. The other public methods
 * are switches the owning screen flips after Init to show a success rate, a cost, a new badge, a
 * blackout cover or an inherit marker. DidTap hands the row itself to every DidTapEvent
 * subscriber.
 */
using MIRORIA.Net;
using System;
using UnityEngine;

public class ListItem_SkillMixList : MCView
{
	public GameObject SkillRateRoot;

	public GameObject MoneyRoot;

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

	public event Action<ListItem_SkillMixList> DidTapEvent;

	protected override void OnDestroy()
	{
		this.DidTapEvent = null;
		base.OnDestroy();
	}

	public void Init(MIRORIA.OwnUnitData unit, int index)
	{
		this.m_unit = unit;
		this.m_index = index;
		// These three calls run before any Labels, Sprites or SysFontLabels lookup by name below.
		base.InitInternalLabel();
		base.InitInternalSprite();
		base.InitInternalSysFontLabel();
		Tm_skill_info_list skillInfo = this.m_unit.GetSkillInfo(this.m_index);
		if (skillInfo == null)
		{
			// With no skill at this index, the row keeps whatever its labels and lock sprites
			// already showed.
			return;
		}
		base.SysFontLabels["PGM_DefaultSkillDetail"].Text = skillInfo.SkillName;
		// The key holds the id as eight lowercase hex digits, so skill_id 255 gives
		// "SKILL_INFO_000000ff".
		base.SysFontLabels["PGM_SkillData"].Text = Localization.Localize("SKILL_INFO_" + skillInfo.skill_id.ToString("x8"));
		base.Sprites["PGM_Rarity"].spriteName = skillInfo.RaritySpriteName;
		// An open skill hides the level badge and uses the plain background. A closed one shows
		// the level it opens at and the locked background.
		if (this.m_unit.IsSkillOpen(this.m_index))
		{
			base.Sprites["OpenLv"].enabled = false;
			base.SysFontLabels["PGM_OpenLv"].Text = string.Empty;
			base.Sprites["SkillBG"].spriteName = "UnitSkillWin";
		}
		else
		{
			base.Sprites["OpenLv"].enabled = true;
			base.SysFontLabels["PGM_OpenLv"].Text = this.m_unit.GetSkillOpenLevel(this.m_index).ToString();
			base.Sprites["SkillBG"].spriteName = "UnitSkillWin_Lock";
		}
	}

	public void DidTap()
	{
		if (this.DidTapEvent != null)
		{
			this.DidTapEvent(this);
		}
	}

	public void SuccessRate(int rate)
	{
		if (this.SkillRateRoot != null)
		{
			this.SkillRateRoot.SetActive(true);
		}
		base.SysFontLabels["PGM_Rate"].Text = rate.ToString();
	}

	public void NewIcon(bool flag)
	{
		base.Sprites["SkillNew"].gameObject.SetActive(flag);
	}

	public void SetMoney(int money)
	{
		this.MoneyRoot.SetActive(true);
		base.Labels["PGM_ExpenseMoney"].text = money.ToString();
	}

	public void BlackoutSetActive(bool bFlag)
	{
		base.Sprites["Blackout"].gameObject.SetActive(bFlag);
	}

	public void SkillMixSetActive(bool bFlag)
	{
		base.Sprites["Skill_Inherit"].gameObject.SetActive(bFlag);
	}
}
