using UnityEngine;
using MIRORIA;

/// <summary>
/// Row of a found weapon in the picture book: number, name, icon, its skill and how many were
/// got. Weapons not found yet get a bare numbered row from the picture book screen instead.
/// </summary>
public class ListItem_PictureBookEquip : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(ItemData data)
	{
		InitInternalSprite();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_ItemNum"].Text = data.IndexNumber.ToString("D3");
		SysFontLabels["PGM_ItemName"].Text = data.Name;
		SysFontLabels["PGM_GetNum"].Text = PictureBookList.GetDataFromID(data.ID).GetCount.ToString();
		Sprites["RarityIcon"].spriteName = data.RaritySpriteName;

		// A weapon without a skill keeps the skill label empty.
		var skill = data.SkillInfo;
		if (skill != null) {
			SysFontLabels["PGM_SkillName"].Text = skill.SkillName;
		}

		MIRORIAApp.IconAssetManager.Load(data.AtlasName, (bundle, isError) => {
			if (isError || bundle == null || this == null) {
				return;
			}
			Sprites["ItemIcon"].atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["ItemIcon"].spriteName = data.SpriteName;
		});
	}
}
