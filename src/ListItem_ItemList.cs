using System;
using UnityEngine;
using MIRORIA;

/// <summary>
/// Item list row: name, count, description, sale price and a NEW mark. Tank food can be used from
/// the row; every item can be sold through the item list's sale dialog.
/// </summary>
public class ListItem_ItemList : MCView
{
	ItemData m_data;
	Action<ItemData, int> m_didTapUse;

	protected override void OnDestroy()
	{
		m_didTapUse = null;
		base.OnDestroy();
	}

	/// <summary>
	/// didTapUse gets the item and the number to use, one at a time.
	/// </summary>
	public void Init(ItemData data, bool bNew, Action<ItemData, int> didTapUse)
	{
		m_data = data;
		m_didTapUse = didTapUse;

		InitInternalButton();
		InitInternalSprite();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_ItemName"].Text = m_data.Name;
		SysFontLabels["PGM_ItemNum"].Text = m_data.CountName;
		SysFontLabels["PGM_ItemDetail"].Text = m_data.Detail;
		SysFontLabels["PGM_SaleValue"].Text = m_data.SalesValue.ToString();
		Sprites["NewIcon"].enabled = bNew;

		MIRORIAApp.IconAssetManager.Load(m_data.AtlasName, (bundle, isError) => {
			if (isError || bundle == null || this == null) {
				return;
			}
			Sprites["ItemIcon"].atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["ItemIcon"].spriteName = m_data.SpriteName;
		});
		Sprites["RarityIcon"].spriteName = m_data.RaritySpriteName;

		// Only tank food (use types 11 and 12) is used from the list.
		Buttons["UseButton"].gameObject.SetActive(m_data.ItemUseType == 11 || m_data.ItemUseType == 12);
		Buttons["UseButton"].target = gameObject;
		Buttons["UseButton"].functionName = "DidTapUse";
		Buttons["SaleButton"].target = gameObject;
		Buttons["SaleButton"].functionName = "DidTapSale";
	}

	private void DidTapUse()
	{
		if (m_didTapUse != null) {
			m_didTapUse(m_data, 1);
		}
	}

	private void DidTapSale()
	{
		Screen_ItemList.SharedInstance.OpenDialog_ItemSaleCheck(m_data);
	}
}
