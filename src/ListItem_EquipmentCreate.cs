/*
 * One row of the equipment creation recipe list. Init resolves the recipe's first weapon id to
 * item data, fills the name, skill and rarity widgets, starts the icon load and hides the blackout
 * overlay. SetLimitTime, SetPrice and BlackoutSetActive adjust the row afterwards and rely on Init
 * having filled the widget maps. A tap on the select button is passed, together with this row, to
 * the DidTapBase subscribers.
 */
using System;
using MIRORIA.Net;
using UnityEngine;
using ElbeRix.Unity;

public class ListItem_EquipmentCreate : MCView
{
	public event Action<ListItem_EquipmentCreate> DidTapBase;

	public GameObject PriceRoot;
	public AudioClip SESelect;

	private EquipmentCreateRecipe m_recipe;
	private MIRORIA.ItemData m_data;

	public void Awake()
	{
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if (panel != null) Destroy(panel);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(EquipmentCreateRecipe recipe, bool bNewFlag = false)
	{
		m_recipe = recipe;
		m_data = MIRORIA.EquipmentList.GetDataFromID(m_recipe.Info.weapon_id_0);
		// An id missing from the equipment list still gets a row. It is built from a fresh
		// ItemData for that id, with 0 as the second argument, so the lookups below never see a
		// null item.
		if (m_data == null)	m_data = new MIRORIA.ItemData(m_recipe.Info.weapon_id_0, 0);

		InitInternalLabel();
		InitInternalButton();
		InitInternalSprite();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_ItemName"].Text = m_data.Name;

		MIRORIA.Net.Tm_skill_info_list info = m_data.SkillInfo;
		if (info != null)
		{
			SysFontLabels["PGM_SkillName"].Text = info.SkillName;
			SysFontLabels["PGM_SkillDetail"].Text = Localization.Localize("SKILL_INFO_" + info.skill_id.ToString("x8"));
			Sprites["PGM_Rarity"].spriteName = info.RaritySpriteName;
		}


		MIRORIAApp.IconAssetManager.Load( m_data.AtlasName, delegate(UnityEngine.Object bundle, bool isError){
			
			if (isError || bundle == null) return;
			if (this == null) return;
			
			UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["ItemIcon"].atlas = atlas;
			Sprites["ItemIcon"].spriteName = m_data.SpriteName;
			
		});




		Sprites["RarityIcon"].spriteName = m_data.RaritySpriteName;
		Sprites["NewIcon"].gameObject.SetActive(bNewFlag);

		BlackoutSetActive(false);
	}
	
	public void SetLimitTime(UInt64 start, UInt64 end)
	{
		DateTime stime = MCSystem.GetLocalizedDateTime(start);
		DateTime etime = MCSystem.GetLocalizedDateTime(end);
		// Both ends go through the localized date conversion and are shown to the minute, joined
		// by a full-width tilde.
		SysFontLabels["PGM_LimitedTime"].Text = string.Format("{0}～{1}", stime.ToString("yyyy/MM/dd HH:mm"), etime.ToString("yyyy/MM/dd HH:mm"));
	}

	public void DidTapSelect()
	{
		if( DidTapBase != null )
		{
			DidTapBase(this);
			// The select sound plays only when something is subscribed to the tap.
			if (SESelect != null)
			{
				NGUITools.PlaySound(SESelect);
			}
		}
	}

	public void BlackoutSetActive(bool bFlag)
	{
		Sprites["Blackout"].gameObject.SetActive(bFlag);
	}
	
	public void SetPrice(int price)
	{
		PriceRoot.SetActive(true);
		Labels["PGM_ExpenseMoney"].text = price.ToString();
	}

	public EquipmentCreateRecipe Recipe
	{
		get
		{
			return m_recipe;
		}
	}

	public MIRORIA.ItemData ItemData
	{
		get
		{
			return m_data;
		}
	}
	//-------------------------------------------------
}
