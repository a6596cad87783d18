using UnityEngine;
using MIRORIA;

/// <summary>
/// Unit detail row for the weapon the unit holds: name, icon, rarity and its skill.
/// </summary>
public class ListItem_EquipList : MCView
{
	ItemData m_data;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(ItemData data)
	{
		m_data = data;

		InitInternalSprite();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_ItemName"].Text = m_data.Name;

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
	}
}
