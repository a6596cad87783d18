/*
 * Shows a unit's state before and after a level-up side by side: level, hit points, stamina,
 * attack, defence, search, move, an experience bar, up to three skill rows and an avatar that
 * loads asynchronously. Init must be called once after the prefab is created. It pulls the label,
 * sprite, button and font references from the prefab, then fills them from the two unit snapshots.
 * Closing runs the caller's callback and then destroys the screen's game object.
 */
using System;
using UnityEngine;

public class Screen_LevelUpResult : MCView
{
	public GameObject ListItem_Result;
	public UIList UIListRoot;
	
	public static Screen_LevelUpResult SharedInstance;
	
	Action m_didEnd;
	MIRORIA.OwnUnitData m_bUnitInfo;
	MIRORIA.OwnUnitData m_aUnitInfo;
	
	
	protected override void
	OnDestroy()
	{
		base.OnDestroy();
	}
	
	
	private void
	Awake()
	{
		// Only the newest instance is kept in SharedInstance; if a previous one is still
		// registered, its component is destroyed here.
		if (SharedInstance != null) {
			Destroy(SharedInstance);
		}
		SharedInstance = this;
	}
	
	
	public void
	Init(MIRORIA.OwnUnitData bUnitInfo, MIRORIA.OwnUnitData aUnitInfo, Action didEnd)
	{
		// 外部から扱うデータ
		m_bUnitInfo = bUnitInfo;
		m_aUnitInfo = aUnitInfo;
		m_didEnd    = didEnd;
		
		// プレハブから参照持ってくる
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();
		InitInternalSysFontLabel();
		// The name and every After label come from aUnitInfo, and every Before label comes from
		// bUnitInfo. Passing the same snapshot twice therefore shows no change: the level is drawn
		// black and every stat white.
		SysFontLabels["PGM_UnitName"].Text = m_aUnitInfo.Name;
		Labels["PGM_LevelAfter"].text = m_aUnitInfo.Level.ToString();
		Labels["PGM_LevelBefore"].text  = m_bUnitInfo.Level.ToString();
		// Only a rise in level is highlighted; an equal or lower level after the change is drawn
		// black.
		if (m_aUnitInfo.Level > m_bUnitInfo.Level)
		{
			Labels["PGM_LevelAfter"].color = new Color(0.20f, 0.44f, 0.69f);
		}
		else
		{
			Labels["PGM_LevelAfter"].color = Color.black;
		}
		Labels["PGM_HitPointAfter"].text = m_aUnitInfo.LifeMax.ToString();
		Labels["PGM_HitPointBefore"].text = m_bUnitInfo.LifeMax.ToString();
		ParamColor("PGM_HitPointAfter", m_aUnitInfo.LifeMax, m_bUnitInfo.LifeMax);

		Labels["PGM_StaminaAfter"].text  = m_aUnitInfo.StaminaMax.ToString();
		Labels["PGM_StaminaBefore"].text = m_bUnitInfo.StaminaMax.ToString();
		ParamColor("PGM_StaminaAfter", m_aUnitInfo.StaminaMax, m_bUnitInfo.StaminaMax);

		Labels["PGM_AttackAfter"].text = m_aUnitInfo.Attack.ToString();
		Labels["PGM_AttackBefore"].text = m_bUnitInfo.Attack.ToString();
		ParamColor("PGM_AttackAfter", m_aUnitInfo.Attack, m_bUnitInfo.Attack);

		Labels["PGM_DefenceAfter"].text  = m_aUnitInfo.Defense.ToString();
		Labels["PGM_DefenceBefore"].text = m_bUnitInfo.Defense.ToString();
		ParamColor("PGM_DefenceAfter", m_aUnitInfo.Defense, m_bUnitInfo.Defense);

		Labels["PGM_SearchAfter"].text  = m_aUnitInfo.Search.ToString();
		Labels["PGM_SearchBefore"].text = m_bUnitInfo.Search.ToString();
		ParamColor("PGM_SearchAfter", m_aUnitInfo.Search, m_bUnitInfo.Search);

		Labels["PGM_MoveAfter"].text  = m_aUnitInfo.Move.ToString();
		Labels["PGM_MoveBefore"].text = m_bUnitInfo.Move.ToString();
		ParamColor("PGM_MoveAfter", m_aUnitInfo.Move, m_bUnitInfo.Move);

		Sprites["Foreground"].fillAmount = m_aUnitInfo.GetExpRate();

		// Skill slots 0 to 2 are checked, and an empty slot creates no row, so the list holds
		// between zero and three skills.
		for (int i = 0 ; i < 3 ; ++i)
		{
			MIRORIA.Net.Tm_skill_info_list skill = m_aUnitInfo.GetSkillInfo(i);
			if (skill == null)
			{
				continue;
			}
			MCSimpleView view = UIListRoot.CreateItem(ListItem_Result).gameObject.AddComponent<MCSimpleView>();
			view.InitSprite();
			view.InitSysFontLabel();
			view.SysFontLabels["PGM_SkillName"].Text = skill.SkillName;
			view.Sprites["PGM_Rarity"].spriteName    = skill.RaritySpriteName;
			// An open skill hides the lock sprite and the level text. A locked one shows the level
			// at which it opens, with the skill name in black.
			if (m_aUnitInfo.IsSkillOpen(i))
			{
				view.Sprites["OpenLv"].enabled            = false;
				view.SysFontLabels["PGM_OpenLv"].Text     = string.Empty;
				view.SysFontLabels["PGM_SkillName"].color = Color.white;
			}
			else
			{
				view.Sprites["OpenLv"].enabled = true;
				view.SysFontLabels["PGM_OpenLv"].Text =
					m_aUnitInfo.GetSkillOpenLevel(i).ToString();
				view.SysFontLabels["PGM_SkillName"].color = Color.black;
			}
			// The New marker shows whenever the slot's open state differs between the two
			// snapshots, e.g. locked before and open after.
			view.Sprites["SkillNew"].enabled = !(m_bUnitInfo.IsSkillOpen(i) == m_aUnitInfo.IsSkillOpen(i));
		}
		
		//閉じるボタンに機能をつける
		Buttons["CloseButton"].target       = gameObject;
		Buttons["CloseButton"].functionName = "DidTapClose";
		
		//ｽﾌﾟﾚｯﾄｱﾄﾗｽがあるか
		MIRORIAApp.UnitAssetManager.Load(aUnitInfo.AtlasName, (UnityEngine.Object bundle, bool isError) =>
		{
			if( isError || bundle == null )											// 取得に失敗していたらなにもしない。
				return;
			// The load completes later, so the screen may already be closed. A destroyed Unity
			// object compares equal to null, so this check keeps the callback from touching it.
			if ( this == null )
				return;
			UIAtlas ua = (bundle as GameObject).GetComponent< UIAtlas >();			// 画像セットを取得し、
			Sprites[ "UnitAvator" ].atlas      = ua;								// スプレットにｱﾄﾗｽをｾｯﾄする。
			Sprites[ "UnitAvator" ].spriteName = "avt";								// 画像を表示する。
		});
		
		// LVMAXの時だけ、MAXの文字を表示
		Sprites["PGM_LevelMax"].gameObject.SetActive(m_aUnitInfo.IsLevelMax());
		
		// レアリティ背景
		Sprites["UnitAvatorBg"].spriteName = m_aUnitInfo.RaritySpriteName;

		
		// 一通り設定が終わったらソート
		UIListRoot.Reposition(true, true);

		if (QuestClear.IsPlay())
		{
			QuestClear.Play(null);
		}

		AnimationFade.SharedInstance.In();
		
		// チュートリアル - ポイントごとのアクション
		TutorialController.UpdatePoint(TutorialController.Point.LevelUpResult, gameObject);
	}

	/// <summary>
	/// Colours one After label. Any difference from the before value, up or down, gets the same
	/// light blue, and an equal value gets white. At every call site param0 is the after value and
	/// param1 is the before value.
	/// </summary>
	void ParamColor(string key, int param0, int param1)
	{
		if (param0 > param1) {
			Labels[key].color = new Color(0.41f, 0.92f, 1.0f);
		}
		else if (param0 < param1) {
			Labels[key].color = new Color(0.41f, 0.92f, 1.0f);
		}
		else {
			Labels[key].color = Color.white;
		}
	}

	void
	AddListItem(int skillID)
	{
		if (skillID == 0)
		{
			return ;
		}
		MCSimpleView view = UIListRoot.CreateItem(ListItem_Result).gameObject.AddComponent<MCSimpleView>();
		view.InitSysFontLabel();
		MIRORIA.Net.Tm_skill_info_list skill = MIRORIAApp.ItemTemplateManager.Get<MIRORIA.Net.Tm_skill_info>().GetDataFromSkillID(skillID);
		view.SysFontLabels["PGM_SkillName"].Text = skill.SkillName;
	}

	/// <summary>
	/// The caller's callback runs before Destroy, while this screen still exists.
	/// </summary>
	public void DidTapClose()
	{
		if (m_didEnd != null)
		{
			m_didEnd();
		}
		Destroy(gameObject);
	}
}
