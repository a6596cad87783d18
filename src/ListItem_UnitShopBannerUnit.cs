/*
 * Fills a panel for one pickup unit: max stats, up to two skills, rarity sprites, a localized name
 * and unit art loaded asynchronously. The play and stop buttons set the speed of every state in
 * the first child Animation. Each button hides itself and shows the other. Init ends in the
 * playing state.
 */
using MIRORIA;
using MIRORIA.Net;
using UnityEngine;

public class ListItem_UnitShopBannerUnit : MCView
{
	public ListItem_UnitShopBannerUnit()
	{
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(RocGachaUnitPickupInfo info)
	{
		InitInternalSprite();
		InitInternalButton();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_StatusATK"].Text	= info.AttackMax.ToString();
		SysFontLabels["PGM_StatusDEF"].Text	= info.DefenseMax.ToString();
		SysFontLabels["PGM_StatusSRC"].Text	= info.SearchMax.ToString();
		
		// The loop covers skill slots 0 and 1. A zero skill id skips that slot, leaving its labels
		// as the prefab set them.
		for(int i = 0; i < 2; i++)
		{
			int		skillID	= 0;
			switch(i)
			{
			case 0:
				skillID	= info.SkillId0 ;
				break ;
			case 1:
				skillID	= info.SkillId1 ;
				break ;
			case 2:
				skillID	= info.SkillId2 ;
				break ;
			}

			if(skillID == 0)	{ continue; }

			Tm_skill_info_list	skillInfo;

			skillInfo	= MIRORIAApp.ItemTemplateManager.Get<Tm_skill_info>().GetDataFromSkillID(skillID);

			// Label names are 1-based, so slot 0 writes PGM_SkillName1.
			SysFontLabels["PGM_SkillName" + (i + 1)].Text = skillInfo.SkillName;
			// The key uses the id as 8 lowercase hex digits; for example, id 255 gives
			// SKILL_INFO_000000ff.
			SysFontLabels["PGM_SkillData" + (i + 1)].Text = Localization.Localize("SKILL_INFO_" + skillID.ToString("x8"));
			SysFontLabels["PGM_SkillDataName" + (i + 1)].Text = skillInfo.SkillName;
		}

		// Rarity is offset by one in sprite names: rarity 0 uses ScDir_R1.
		Sprites["PGM_RarityNum"].spriteName = "ScDir_R" + (info.Rarity + 1);

		SysFontLabels["PGM_Name"].Text = Localization.Localize("UNIT_LOOKS_NAME_" + info.UnitLooksId.ToString("x8"));

		// The mini sprite stays hidden until the unit atlas loads; on a failed load it never
		// appears.
		Sprites["UnitMini"].gameObject.SetActive(false);
		MIRORIAApp.UnitAssetManager.Load(info.UnitLooksId.ToString("x8"), delegate(UnityEngine.Object bundle, bool isError)
		{
			if (isError || bundle == null)
			{// アセットの読み込みに失敗
				return;
			}
			if (this == null)
			{// Close済み
				return;
			}
			
			var atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["UnitAvator"].atlas = atlas;
			// The avatar gets a fixed sprite name from the unit atlas; the mini sprite gets only
			// the atlas.
			Sprites["UnitAvator"].spriteName = "avt";
			Sprites["UnitMini"].atlas = atlas;
			Sprites["UnitMini"].gameObject.SetActive(true);

		});

		Sprites["RarityPlate"].spriteName = "ScDir_Unit" + (info.Rarity + 1);

		Buttons["PlayButton"].target = gameObject;
		Buttons["PlayButton"].functionName = "DidTapPlayButton";
		Buttons["StopButton"].target = gameObject;
		Buttons["StopButton"].functionName = "DidTapStopButton";

		DidTapPlayButton();
	}

	private void DidTapPlayButton()
	{
		AnimeSpeed(1.0f);
		Buttons["PlayButton"].gameObject.SetActive(false);
		Buttons["StopButton"].gameObject.SetActive(true);
	}

	private void DidTapStopButton()
	{
		AnimeSpeed(0.0f);
		Buttons["PlayButton"].gameObject.SetActive(true);
		Buttons["StopButton"].gameObject.SetActive(false);
	}

	private void AnimeSpeed(float speed)
	{
		// Only the first Animation found under this object is affected. A speed of 0 freezes it,
		// and 1 plays at normal rate.
		Animation anime = gameObject.GetComponentInChildren<Animation>();

		foreach(AnimationState info in anime)
		{
			info.speed	= speed;
		}
	}
}
