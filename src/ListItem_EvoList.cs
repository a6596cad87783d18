using System;
using UnityEngine;
using MIRORIA.Net;

/// <summary>
/// Thumbnail of one later look of a unit, with the level it changes at. Tapping it raises
/// DidTapBase with the row, whose Info names the look.
/// </summary>
public class ListItem_EvoList : MCView
{
	Tm_unit_looks_info_list m_info;

	public event Action<ListItem_EvoList> DidTapBase;

	protected override void OnDestroy()
	{
		DidTapBase = null;
		base.OnDestroy();
	}

	public void Init(Tm_unit_looks_info_list info)
	{
		m_info = info;

		InitInternalButton();
		InitInternalSprite();
		InitInternalLabel();

		Labels["PGM_Level"].text = m_info.change_level.ToString();

		MIRORIAApp.UnitAssetManager.Load(m_info.unit_looks_id.ToString("x8"), (bundle, isError) => {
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
		if (DidTapBase != null) {
			DidTapBase(this);
		}
	}

	public Tm_unit_looks_info_list Info
	{
		get { return m_info; }
	}
}
