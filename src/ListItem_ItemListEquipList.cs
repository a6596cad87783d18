using System;
using UnityEngine;
using MIRORIA;

/// <summary>
/// Weapon row of the item list: name, count, skill, sale price and a NEW mark, with buttons to
/// equip the weapon on a unit and to sell it.
/// </summary>
public class ListItem_ItemListEquipList : MCView
{
	ItemData m_data;

	public event Action<ItemData> DidTapEquip;
	public event Action<ItemData> DidTapSales;

	protected override void OnDestroy()
	{
		DidTapEquip = null;
		DidTapSales = null;
		base.OnDestroy();
	}

	public void Init(ItemData data, bool bNew)
	{
		m_data = data;

		InitInternalButton();
		InitInternalSprite();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_ItemName"].Text = m_data.Name;
		SysFontLabels["PGM_ItemNum"].Text = m_data.Count.ToString();
		SysFontLabels["PGM_SaleValue"].Text = m_data.SalesValue.ToString();
		Sprites["NewIcon"].enabled = bNew;

		// A weapon without a skill keeps the skill labels empty.
		var skill = m_data.SkillInfo;
		if (skill != null) {
			SysFontLabels["PGM_SkillName"].Text = skill.SkillName;
			SysFontLabels["PGM_SkillDetail"].Text = Localization.Localize("SKILL_INFO_" + skill.skill_id.ToString("x8"));
			Sprites["PGM_Rarity"].spriteName = skill.RaritySpriteName;
		}

		MIRORIAApp.IconAssetManager.Load(m_data.AtlasName, (bundle, isError) => {
			if (isError || bundle == null || this == null) {
				return;
			}
			Sprites["ItemIcon"].atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["ItemIcon"].spriteName = m_data.SpriteName;
		});
		Sprites["RarityIcon"].spriteName = m_data.RaritySpriteName;

		Buttons["EquipButton"].target = gameObject;
		Buttons["EquipButton"].functionName = "DidTapEquipButton";
		Buttons["SaleButton"].target = gameObject;
		Buttons["SaleButton"].functionName = "DidTapSaleButton";
	}

	private void DidTapEquipButton()
	{
		if (DidTapEquip != null) {
			DidTapEquip(m_data);
		}
	}

	private void DidTapSaleButton()
	{
		if (DidTapSales != null) {
			DidTapSales(m_data);
		}
	}
}
