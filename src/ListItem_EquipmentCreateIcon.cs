/*
 * Icon cell for one required material, showing how many the player holds against how many are
 * needed. Init fills the count label and starts the icon load. Taps are forwarded to the
 * DidTapBase subscribers, and OnDestroy drops those subscribers.
 */
using System;
using UnityEngine;
using ElbeRix.Unity;

public class ListItem_EquipmentCreateIcon : MCView
{
	public event Action<ListItem_EquipmentCreateIcon> DidTapBase;
	
	private MIRORIA.ItemData m_data;

	protected override void OnDestroy()
	{
		DidTapBase = null;
		base.OnDestroy();
	}

	public void Init(MIRORIA.ItemData data, int count)
	{
		m_data = data;
		
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();
		InitInternalSysFontLabel();

		Labels["PGM_LabelCount"].text = string.Format("{0}/{1}", m_data.Count.ToString(), count.ToString());
		// A shortfall tints the count orange-red: holding 2 of 5 reads 2/5 in that colour, while 5
		// of 5 keeps the prefab colour.
		if (m_data.Count < count)
		{
			Labels["PGM_LabelCount"].color = new Color(1.0f, 0.2f, 0.0f, 1.0f);
		}

		MIRORIAApp.IconAssetManager.Load( m_data.AtlasName, delegate(UnityEngine.Object bundle, bool isError){
			
			if (isError || bundle == null) return;
			if (this == null) return;
			
			UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["ItemIcon"].atlas = atlas;
			Sprites["ItemIcon"].spriteName = data.SpriteName;
			
		});


		Sprites["RarityIcon"].spriteName = data.RaritySpriteName ;
	}
	
	public void DidTap()
	{
		if( DidTapBase != null )
		{
			DidTapBase(this);
		}
	}

	public MIRORIA.ItemData ItemData
	{
		get{
			return m_data;
		}
	}
}
