/*
 * Fills one reward row with the item name, count, rarity frame and an icon loaded asynchronously
 * from an atlas bundle. Init picks the icon id and rarity from item_id's masked bits. LoadIcon
 * then hides the icon until the atlas arrives.
 */
using System;
using MIRORIA;
using MIRORIA.Net;
using UnityEngine;

public class ListItemEvaluateReward : MonoBehaviour
{
	public UISprite spriteItemIcon;

	public UISprite spriteRarityIcon;
	
	public UISysFontLabel labelName;
	
	public UISysFontLabel labelNum;

	public void Init(int item_id, int count)
	{
		// An id of 0 or a count of 0 means no reward. The icons and count are hidden, and the name
		// label is centered to show a fixed message.
		if (item_id == 0 || count == 0)
		{
			this.spriteItemIcon.enabled = false;
			this.spriteRarityIcon.enabled = false;
			this.labelName.pivot = UIWidget.Pivot.Center;
			this.labelName.transform.localPosition = Vector3.zero;
			this.labelName.Text = Localization.Localize("PIONEER_012");
			this.labelNum.enabled = false;
			return;
		}

		// Ids become 8 lowercase hex digits, for example 0x00412345 becomes "00412345". This
		// string is used for the name key and, by default, for the icon.
		string strItemId = item_id.ToString("x8");
		string strItemName = "ITEM_NAME_";
		string strIconId = strItemId;
		// Only the bits under 0x00f00000 choose the branch. 0x00412345 gives 0x00400000 and reads
		// rarity from the item table. 0x00c00000 uses one shared icon id. 0x00200000 reads rarity
		// and icon id from the weapon table. Any other value keeps rarity at -1.
		int typeBits = (item_id & 0x00f00000);
		int rarity = -1;
		if (typeBits == 0x00c00000)
		{
			strIconId = 0x00c00000.ToString("x8");
		}
		else if (typeBits == 0x00400000)
		{
			Tm_item_info_list item = MIRORIAApp.ItemTemplateManager.Get<Tm_item_info>().Get(item_id);
			if (item != null)
			{
				rarity = item.rarity;
			}
		}
		else if (typeBits == 0x00200000)
		{
			Tm_weapon_info_list weapon = Array.Find(MIRORIAApp.ItemTemplateManager.Get<Tm_weapon_info>().items, 
			                                        p => p.weapon_id == item_id);
			if (weapon != null)
			{
				rarity = weapon.rarity;
				strIconId = weapon.weapon_looks_id.ToString("x8");
			}
		}
		this.labelName.Text = Localization.Localize(strItemName + strItemId);
		this.labelNum.Text = string.Format(Localization.Localize("PIONEER_002"), count);
		// rarity stays -1 when no table row was found or the branch sets none, and the frame is
		// then hidden.
		if (rarity >= 0)
		{
			this.spriteRarityIcon.spriteName = "ItemIcon_" + rarity;
		}
		else
		{
			this.spriteRarityIcon.enabled = false;
		}
		
		LoadIcon(strIconId);
	}
	
	void LoadIcon(string strId)
	{
		// Hidden first so a stale icon is not shown while loading or after a failed load.
		this.spriteItemIcon.enabled = false;

		if (String.IsNullOrEmpty(strId))
			return;

		// The callback may run later. A failed load, a null bundle or a bundle without a UIAtlas
		// leaves the icon hidden.
		MIRORIAApp.IconAssetManager.Load(strId, (bundle, isError) =>
		{
			if (bundle == null || isError)
				return;
			UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			if (atlas == null)
				return;
			this.spriteItemIcon.enabled = true;
			this.spriteItemIcon.atlas = atlas;
			this.spriteItemIcon.spriteName = strId;
		});
	}
}
