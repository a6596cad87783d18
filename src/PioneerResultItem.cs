/*
 * Fills one result row from a template id and a count. The id's masked type picks the localization
 * prefix for the name, the icon asset id and, for items and weapons, a rarity read from template
 * tables; the number label's format depends on the type and on whether a skill bonus exists. The
 * icon is loaded asynchronously and shown only once its atlas arrives.
 */
using UnityEngine;
using System;
using MIRORIA.Net;


public class PioneerResultItem : MonoBehaviour
{
	// アイテムIDの種別
	private const int TYPE_BIT = 0x00F00000;
	private const int TYPE_UNIT = 0x00100000;
	private const int TYPE_WEAPON = 0x00200000;
	private const int TYPE_ITEM = 0x00400000;
	private const int TYPE_MAP_INFO = 0x00500000;
	private const int TYPE_SKILL_STONE = 0x00C00000;
	private const int TYPE_ENEMY = 0x00D00000;
	private const int TYPE_EVENT_POINT = 0x00E00000;

	public UISprite spriteIcon;
	public UISprite spriteRarity;
	public UISysFontLabel labelItemName;
	public UISysFontLabel labelItemNum;

	// スキルによって加算された数のカラー
	public Color colSkillAdd;

	//No Item いたとき
	public Vector2 vecNoItemLabelPos = new Vector2(-191.0f, -2.0f);
	
	public void Init(int item_template_id, int count, int skill_add_count)
	{
		// leftId is eight lowercase hex digits; the name key is the prefix in rightId followed by
		// it, such as ITEM_NAME_ plus the id.
		string leftId = item_template_id.ToString("x8");
		string rightId = string.Empty;
		string asset = leftId;

		var type = item_template_id & TYPE_BIT;
		int rarity = -1;

		if (type == TYPE_UNIT)
		{
			rightId = "PIONEER_";
			
			// アイコンはなし
			asset = string.Empty;
		}
		else if (type == TYPE_MAP_INFO)
		{
			rightId = "MAP_NAME_";
		}
		else if (type == TYPE_ENEMY)
		{
			rightId = "MONSTER_NAME_";
			
			var enm = Array.Find<Tm_pioneer_enemy_info_list>(
				MIRORIAApp.ItemTemplateManager.Get<Tm_pioneer_enemy_info>().items,
				p => p.enemy_id == item_template_id
			);

			// Enemy icons use the enemy table's asset id, not the enemy id.
			asset = enm.enemy_asset_id.ToString("x8");
		}
		else
		{
			rightId = "ITEM_NAME_";

			// 特別指定のやつ
			if (type == TYPE_SKILL_STONE)
			{
				// スキルの石
				asset = TYPE_SKILL_STONE.ToString("x8");
			}
			else if (type == TYPE_ITEM)
			{
				// アイテム
				var ti = MIRORIAApp.ItemTemplateManager.Get<Tm_item_info>();
				var tmp = ti.Get(item_template_id);
				if (tmp != null)
				{
					rarity = tmp.rarity;
				}
			}
			else if (type == TYPE_WEAPON)
			{
				// 武器
				var w = MIRORIAApp.ItemTemplateManager.Get<Tm_weapon_info>();
				var tmp = Array.Find<Tm_weapon_info_list>(
					w.items,
					p => p.weapon_id == item_template_id
				);

				if (tmp != null)
				{
					rarity = tmp.rarity;
					// Weapons use their looks id as icon asset when the weapon is found in the
					// table.
					asset = tmp.weapon_looks_id.ToString("x8");
				}
			}
			else if (type == TYPE_EVENT_POINT)
			{
				asset = TYPE_EVENT_POINT.ToString("x8");
			}
		}

		// ラベルに反映
		labelItemName.Text = Localization.Localize(rightId + leftId);

		// A count of 0 or less hides the number label; with a skill bonus the format gets both
		// count and bonus and the label takes colSkillAdd.
		if (count > 0)
		{
			if (skill_add_count > 0)
			{
				// スキル補正があるとき
				labelItemNum.Text = string.Format(Localization.Localize(type==TYPE_EVENT_POINT ? "PIONEER_046" : "PIONEER_043"), count, skill_add_count);
				labelItemNum.color = colSkillAdd;
			}
			else
			{
				string tag = string.Empty;
				if (type == TYPE_ENEMY)
				{
					tag = "PIONEER_017";
				}
				else if (type == TYPE_EVENT_POINT)
				{
					tag = "PIONEER_046";
				}
				else
				{
					tag = "PIONEER_002";
				}

				labelItemNum.Text = string.Format(Localization.Localize(tag), count);
			}
		}
		else
		{
			labelItemNum.enabled = false;
		}

		// rarity stays -1 unless an item or weapon template supplied it, which hides the rarity
		// sprite.
		if (rarity >= 0)
		{
			spriteRarity.spriteName = "ItemIcon_" + rarity;
		}
		else
		{
			spriteRarity.enabled = false;
		}

		LoadIcon(asset);
	}

	public void InitNoItem(string text)
	{
		labelItemName.Text = text;
		labelItemName.transform.localPosition = vecNoItemLabelPos;

		if (spriteIcon != null) { spriteIcon.enabled = false; }
		if (spriteRarity != null) { spriteRarity.enabled = false; }
		if (labelItemNum != null) { labelItemNum.enabled = false; }
	}

	private void LoadIcon(string strId)
	{
		// The icon stays hidden for an empty asset id, as with units, and on any load failure; the
		// sprite name must match the asset id inside the loaded atlas.
		spriteIcon.enabled = false;

		if (string.IsNullOrEmpty(strId)) { return; }

		MIRORIAApp.IconAssetManager.Load(strId, (bundle, isError) =>
		{
			if (bundle == null || isError)
			{
				return;
			}

			UIAtlas atlas = ((GameObject)bundle).GetComponent<UIAtlas>();
			if (atlas == null)
			{
				return;
			}

			spriteIcon.enabled = true;
			spriteIcon.atlas = atlas;
			spriteIcon.spriteName = strId;
		});
	}
}
