/*
 * Shows one item's name, detail text, rarity sprite and icon in a dialog that destroys itself when
 * its one button is tapped. Init must run after instantiation, because it fills the widget maps
 * that every later lookup reads; the icon appears only once the atlas load calls back.
 */
using System;
using UnityEngine;
using ElbeRix.Unity;

public class Dialog_EquipmentCreateItemData : MCView
{
	private MIRORIA.ItemData m_data;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public void Init(MIRORIA.ItemData data)
	{
		m_data = data;
		
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_ItemName"].Text = m_data.Name;
		SysFontLabels["PGM_ItemDetail"].Text = m_data.Detail;
		
		MIRORIAApp.IconAssetManager.Load( m_data.AtlasName, delegate(UnityEngine.Object bundle, bool isError){
			
			if (isError || bundle == null) return;
			// Unity's overloaded equality makes a destroyed view compare equal to null, so a load
			// that finishes after the dialog is gone is ignored.
			if (this == null) return;
			
			UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["ItemIcon"].atlas = atlas;
			Sprites["ItemIcon"].spriteName = data.SpriteName;
			
		});


		Sprites["RarityIcon"].spriteName = data.RaritySpriteName ;

		Buttons["Button1"].target = gameObject;
		Buttons["Button1"].functionName = "DidTapNext";
	}


	public void DidTapNext()
	{

		Destroy(gameObject);
	}

	public MIRORIA.ItemData ItemData
	{
		get{
			return m_data;
		}
	}
}
