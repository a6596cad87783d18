using System;
using UnityEngine;
using MIRORIA;

/// <summary>
/// Enlarged view of a unit, or of one of its looks, on its rarity background. A tap closes it and
/// runs didEnd.
/// </summary>
public class Dialog_UnitIconView : MCView
{
	Action m_didEnd;

	protected override void OnDestroy()
	{
		m_didEnd = null;
		base.OnDestroy();
	}

	public void Init(OwnUnitData unit, Action didEnd)
	{
		Init(unit.ID, unit.Rarity, didEnd);
		SysFontLabels["PGM_UnitName"].Text = unit.Name;
	}

	/// <summary>
	/// Shows a look by its looks id, with the name of that look.
	/// </summary>
	public void Init(int looksID, int rarity, Action didEnd)
	{
		m_didEnd = didEnd;

		InitInternalButton();
		InitInternalSprite();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_UnitName"].Text = Localization.Localize("UNIT_LOOKS_NAME_" + looksID.ToString("x8"));
		// Same background as OwnUnitData.RaritySpriteName.
		Sprites["UnitBG"].spriteName = "charaBG" + rarity.ToString("D3");

		MIRORIAApp.UnitAssetManager.Load(looksID.ToString("x8"), (bundle, isError) => {
			if (isError || bundle == null) return;
			if (this == null) return;
			Sprites["UnitAvator"].atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["UnitAvator"].spriteName = "avt";
		});

		Buttons["CloseButton"].target = gameObject;
		Buttons["CloseButton"].functionName = "DidTapClose";
	}

	private void DidTapClose()
	{
		if (m_didEnd != null) {
			m_didEnd();
		}
		Destroy(gameObject);
	}
}
