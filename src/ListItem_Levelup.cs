using System;
using UnityEngine;
using MIRORIA;

/// <summary>
/// Strengthening item row of the level-up screen: name, count held and experience per item.
/// Tapping it raises DidTapEvent with the row, whose ItemData the screen reads.
/// </summary>
public class ListItem_Levelup : MCView
{
	ItemData m_data;

	public event Action<ListItem_Levelup> DidTapEvent;

	protected override void OnDestroy()
	{
		DidTapEvent = null;
		base.OnDestroy();
	}

	public void Init(ItemData data)
	{
		m_data = data;

		InitInternalButton();
		InitInternalSprite();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_ItemName"].Text = m_data.Name;
		SysFontLabels["PGM_ItemNum"].Text = m_data.CountName;
		SysFontLabels["PGM_Exp"].Text = m_data.ExpValue.ToString();

		MIRORIAApp.IconAssetManager.Load(m_data.AtlasName, (bundle, isError) => {
			if (isError || bundle == null || this == null) {
				return;
			}
			Sprites["ItemIcon"].atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["ItemIcon"].spriteName = m_data.SpriteName;
		});
		Sprites["RarityIcon"].spriteName = m_data.RaritySpriteName;

		Buttons["ItemBG"].target = gameObject;
		Buttons["ItemBG"].functionName = "DidTap";
	}

	private void DidTap()
	{
		if (DidTapEvent != null) {
			DidTapEvent(this);
		}
	}

	public ItemData ItemData
	{
		get { return m_data; }
	}
}
