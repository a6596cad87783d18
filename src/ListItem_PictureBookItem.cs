using UnityEngine;
using MIRORIA;

/// <summary>
/// Item row of the picture book: number, name, icon and how many were got, used and sold. An item
/// never got shows its not-found name and no icon.
/// </summary>
public class ListItem_PictureBookItem : MCView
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
		Sprites["RarityIcon"].spriteName = data.RaritySpriteName;

		PictureBookData book = PictureBookList.GetDataFromID(data.ID);
		if (book == null) {
			SysFontLabels["PGM_ItemName"].Text = Localization.Localize("ITEM_NAME_NOTFOUND_" + data.ID.ToString("x8"));
			SysFontLabels["PGM_GetNum"].Text = "0";
			SysFontLabels["PGM_UseNum"].Text = "0";
			SysFontLabels["PGM_SaleNum"].Text = "0";
			return;
		}

		SysFontLabels["PGM_ItemName"].Text = data.Name;
		SysFontLabels["PGM_GetNum"].Text = book.GetCount.ToString();
		SysFontLabels["PGM_UseNum"].Text = book.UseCount.ToString();
		SysFontLabels["PGM_SaleNum"].Text = book.SaleCount.ToString();

		MIRORIAApp.IconAssetManager.Load(data.AtlasName, (bundle, isError) => {
			if (isError || bundle == null || this == null) {
				return;
			}
			Sprites["ItemIcon"].atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["ItemIcon"].spriteName = data.SpriteName;
		});
	}
}
