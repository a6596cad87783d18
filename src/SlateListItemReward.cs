/*
 * Fills one reward row with a localized name, a count line, a rarity background and an item icon
 * that loads asynchronously from its own bundle. Init picks a display rule from bits 20 to 23 of
 * the item template id, sets the labels and rarity sprite, then works out an icon name and bundle
 * path and passes them to SetItemIcon. The bDestroy flag, shared between OnDestroy and the load
 * callback, makes a bundle that arrives late get ignored once the row is gone.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

public class SlateListItemReward : MonoBehaviour
{
	public UISysFontLabel	labelName;
	public UISysFontLabel	labelNum;
	public UISprite			spriteItemIcon;
	public UISprite			spriteRarityIcon;

	/// <summary>
	/// Read by the icon load callback, which can run after this row has been destroyed; when set,
	/// the callback skips the assignment.
	/// </summary>
	private bool bDestroy;

	void OnDestroy(){
		bDestroy = true;
	}

	public virtual void Init(SlateRewardInfo info)
	{
		bDestroy = false;
		var thumID = info.ItemTemplateId;
		var rarity = 0;
		// Keeps only bits 20 to 23; for example 0x00412345 & 0x00F00000 gives 0x00400000, which
		// takes the first branch.
		var type = info.ItemTemplateId & (0xf << 20);
		var prefix = string.Empty;

		// These defaults stand when no branch below matches; the id is written as eight lowercase
		// hex digits, so 0x412345 gives ITEM_NAME_00412345.
		labelName.Text		= Localization.Localize("ITEM_NAME_"+info.ItemTemplateId.ToString("x8"));
		labelNum.Text		= string.Format( Localization.Localize( "SLATE_007" ), info.ItemCount );

		spriteRarityIcon.spriteName = "ItemIcon_"+rarity;

		if (type == 0x400000) {
			Tm_item_info_list item = System.Array.Find(MIRORIAApp.ItemTemplateManager.Get<Tm_item_info>().items, p => p.item_template_id == info.ItemTemplateId);
			if(item != null) {
				rarity = item.rarity;
			}
			labelName.Text		= Localization.Localize("ITEM_NAME_"+info.ItemTemplateId.ToString("x8"));
			labelNum.Text		= string.Format( Localization.Localize( "SLATE_007" ), info.ItemCount );
			spriteRarityIcon.spriteName = "ItemIcon_"+rarity;
		} 
		else if(type == 0xC00000){
			spriteRarityIcon.enabled = false;
			thumID = 0xC00000;
			labelName.Text		= Localization.Localize("ITEM_NAME_"+info.ItemTemplateId.ToString("x8"));
			labelNum.Text		= string.Format( Localization.Localize( "SLATE_007" ), info.ItemCount );
		} 
		else if(type == 0xE00000){
			thumID = type;
			labelName.Text		= Localization.Localize("ITEM_NAME_"+info.ItemTemplateId.ToString("x8"));
			labelNum.Text		= string.Format( Localization.Localize( "PIONEER_046" ), info.ItemCount );
			spriteRarityIcon.spriteName = "ItemIcon_"+rarity;
		} 
		else if (type == 0x100000) {
			// Unit rewards rebuild unit data from the first seven Value entries, load the icon
			// from the unit/ bundle and hide the count.
			var owndata = new OwnUnitData(info.ItemTemplateId, info.Name,
				info.Value[0],
				info.Value[1],
				info.Value[2],
				info.Value[3],
				info.Value[4],
				info.Value[5],
				info.Value[6]
			);
			prefix = "unit/";
			thumID = owndata.ID;
			labelName.Text		= Localization.Localize("UNIT_LOOKS_NAME_"+owndata.ID.ToString("x8"));
			labelNum.enabled	= false;
			spriteRarityIcon.spriteName = "charaBG" + owndata.Rarity.ToString ("d3");
		}
		// In other bands thumID stays the full id, so 0x00212345 looks for sprite 00212345 in a
		// bundle of the same name.
		string spriteName = thumID.ToString ("x8");
		SetItemIcon(prefix+spriteName, spriteName);
	}
	
	private void SetItemIcon(string atlasName, string spriteName)
	{
		MIRORIAApp.IconAssetManager.Load(atlasName, (UnityEngine.Object bundle, bool isError)=>{
			if (bundle == null || isError)
			{
				return ;
			}

			if(bDestroy){
				return ;
			}


			spriteItemIcon.atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			spriteItemIcon.spriteName = spriteName;
		});
	}
}
