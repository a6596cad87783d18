using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// One look in a tribe's grid: its name and picture once found, "？？？" and no picture before.
/// </summary>
public class ListItem_PictureBookUnit : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(int looksID)
	{
		InitInternalSprite();
		InitInternalSysFontLabel();

		// Found as on the tribe screen's total: a picture-book entry, or caught in the forest.
		bool bFind = PictureBookList.GetDataFromID(looksID) != null || ForestData.GetForestGetUnitInfoFromLooksID(looksID) != null;
		SysFontLabels["PGM_UnitName"].Text = bFind ? Localization.Localize("UNIT_LOOKS_NAME_" + looksID.ToString("x8")) : "？？？";
		if (!bFind) {
			return;
		}

		MIRORIAApp.UnitAssetManager.Load(looksID.ToString("x8"), (bundle, isError) => {
			if (isError || bundle == null || this == null) {
				return;
			}
			Sprites["UnitAvator"].atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["UnitAvator"].spriteName = "avt";
		});
	}
}
