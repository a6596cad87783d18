/*
 * Fills one reward row from an item template id. A row of kind NONE hides itself; otherwise the
 * rarity sprite and name are set at once.
 */
using UnityEngine;

public class ListItemRemainItem : MonoBehaviour
{
	public UISysFontLabel labelItemName;
	public UISprite spriteRarityIcon;
	public UISprite spriteItemIcon;

	public void Init(int item_template_id)
	{
		var itemData = new MIRORIA.ItemData(item_template_id);
		if (itemData.Kind == MIRORIA.ItemKind.NONE)
		{
			this.gameObject.SetActive(false);
			return;
		}

		spriteRarityIcon.enabled = true;
		spriteRarityIcon.spriteName = itemData.RaritySpriteName;
		labelItemName.Text = itemData.Name;

		// The icon stays disabled until the atlas callback assigns it, and it remains hidden if
		// the load fails or returns nothing.
		spriteItemIcon.enabled = false;

		MIRORIAApp.IconAssetManager.Load(itemData.AtlasName,
			(bundle, isError) =>
			{
				if (bundle == null)
					return;
				if (isError)
					return;

				var go = bundle as GameObject;
				spriteItemIcon.atlas = go.GetComponent<UIAtlas>();
				spriteItemIcon.spriteName = itemData.SpriteName;
				spriteItemIcon.enabled = true;
			}
		);
	}
}
