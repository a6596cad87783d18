using System;
using UnityEngine;
using MIRORIA.Net;

/// <summary>
/// Evolution candidate row: one target look of an evolution entry, with its name and picture.
/// Tapping it raises DidTapEvent with the row.
/// </summary>
public class ListItem_Evolution : MCView
{
	int m_looksID;

	public event Action<ListItem_Evolution> DidTapEvent;

	protected override void OnDestroy()
	{
		DidTapEvent = null;
		base.OnDestroy();
	}

	/// <summary>
	/// index picks the entry's target: 0 for evolve_unit_id_0, 1 for evolve_unit_id_1.
	/// </summary>
	public void Init(Tm_unit_evolve_list_list info, int index)
	{
		m_looksID = (index == 0) ? info.evolve_unit_id_0 : info.evolve_unit_id_1;

		InitInternalButton();
		InitInternalSprite();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_UnitName"].Text = Localization.Localize("UNIT_LOOKS_NAME_" + m_looksID.ToString("x8"));

		MIRORIAApp.UnitAssetManager.Load(m_looksID.ToString("x8"), (bundle, isError) => {
			if (isError || bundle == null || this == null) {
				return;
			}
			Sprites["UnitAvator"].atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["UnitAvator"].spriteName = "avt";
		});

		Buttons["UnitBG"].target = gameObject;
		Buttons["UnitBG"].functionName = "DidTap";
	}

	private void DidTap()
	{
		if (DidTapEvent != null) {
			DidTapEvent(this);
		}
	}
}
