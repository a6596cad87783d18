/*
 * Result dialog for a created equipment item: it shows the item's name, skill details and icon,
 * and hands each of its three buttons to an action the caller supplies. Init stores the actions,
 * builds the widget maps, then wires Button1 to Button3 by method name to the matching tap
 * handler. Each handler runs its action only if one was given.
 */
using System;
using UnityEngine;
using ElbeRix.Unity;

public class Dialog_EquipmentCreateResult : MCView
{
	private MIRORIA.ItemData m_data;
	private Action m_didNext;
	private Action m_didBack;
	private Action m_didButton3;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public void Init(MIRORIA.ItemData data, Action didNext, Action didBack, Action didButton3)
	{
		m_data = data;
		m_didNext = didNext;
		m_didBack = didBack;
		m_didButton3 = didButton3;

		InitInternalButton();
		InitInternalSprite();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_EquipmentName"].Text = m_data.Name;

		MIRORIA.Net.Tm_skill_info_list info = m_data.SkillInfo;
		// Without skill info, the skill labels and the rarity sprite keep their prefab contents.
		if (info != null)
		{
			SysFontLabels["PGM_SkillName"].Text = info.SkillName;
			// The description key writes the skill id as eight lowercase hex digits, so id 255
			// reads SKILL_INFO_000000ff.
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
		Buttons["Button1"].target = gameObject;
		Buttons["Button1"].functionName = "DidTapNext";
		Buttons["Button2"].target = gameObject;
		Buttons["Button2"].functionName = "DidTapBack";
		Buttons["Button3"].target = gameObject;
		Buttons["Button3"].functionName = "DidTapButton3";
	}
	
	
	public void DidTapNext()
	{
		if(m_didNext != null)m_didNext();
	}

	public void DidTapBack()
	{
		if(m_didBack != null)m_didBack();
	}

	public void DidTapButton3()
	{
		if(m_didButton3 != null)
		{
			m_didButton3();
		}
	}
}
