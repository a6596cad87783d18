using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// Tribe row of the picture book: the tribe's name and how many of its looks were found.
/// Tapping it opens the tribe's units.
/// </summary>
public class ListItem_PictureBookTribe : MCView
{
	int m_tribe;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(int tribe)
	{
		m_tribe = tribe;

		InitInternalButton();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_TribeName"].Text = Localization.Localize("UNIT_TRIBE_NAME_" + m_tribe.ToString("D3"));

		// Found as on the tribe screen's total: a picture-book entry, or caught in the forest.
		int[] looksList = MIRORIAApp.ItemTemplateManager.Get<Tm_unit_looks_info>().GetLooksListFromTribe(m_tribe);
		int count = 0;
		foreach (int looksID in looksList)
		{
			if (PictureBookList.GetDataFromID(looksID) != null || ForestData.GetForestGetUnitInfoFromLooksID(looksID) != null) {
				count++;
			}
		}
		SysFontLabels["PGM_UnitNum"].Text = string.Format("{0}/{1}", count, looksList.Length);

		Buttons["TribeBG"].target = gameObject;
		Buttons["TribeBG"].functionName = "DidTap";
	}

	private void DidTap()
	{
		Scene_PictureBook.SharedInstance.ScreenPictureBookUnit(m_tribe);
	}
}
