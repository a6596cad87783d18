/*
 * Renders one unit row in the tank list from an OwnUnitData and mirrors its CheckFlag. The flag
 * lives on the unit data rather than the row, so selections survive rows being rebuilt on page
 * changes. Init must run before UpdateDisp, because it fills the label and sprite dictionaries
 * that the display code indexes by name.
 */
using UnityEngine;
using System;

public class ListItem_Tank : MCView
{
	public UIToggle CheckBox;

	MIRORIA.OwnUnitData m_unit;


	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(MIRORIA.OwnUnitData unit)
	{
		m_unit = unit;
		
		InitInternalLabel();
		InitInternalSprite();
		InitInternalSysFontLabel();
		
		UpdateDisp();
	}

	public void UpdateDisp()
	{
		// ユニット名
		SysFontLabels["PGM_UnitName"].Text = m_unit.Name;

		// チーム所属
		if (m_unit.TeamNumber == -1) {
			Sprites["PGM_Team"].enabled = false;
		}else{
			// Team numbers start at 0 while icon names start at 1, so TeamNumber 0 selects
			// Team1_icon.
			Sprites["PGM_Team"].spriteName = string.Format("Team{0}_icon", m_unit.TeamNumber+1);
		}

		// パーソナル名.
		SysFontLabels["PGM_Personal"].Text = m_unit.PersonName;

		// スキル名
		SysFontLabels["PGM_Skill"].Text = string.Format(Localization.Localize("UNIT_LIST_COUNT"), m_unit.GetSkillList().Length);

		// HP
		Labels["PGM_HitPoint"].text       = string.Format("{0, 5}/{1, 5}", m_unit.LifeNow, m_unit.LifeMax);

		// ST
		Labels["PGM_Stamina"].text    = string.Format("{0, 5}/{1, 5}", m_unit.StaminaNow, m_unit.StaminaMax);

		// 攻撃
		Labels["PGM_Attack"].text     = m_unit.Attack.ToString();

		// 防御
		Labels["PGM_Deffence"].text   = m_unit.Defense.ToString();

		// 機動
		Labels["PGM_Move"].text       = m_unit.Move.ToString();

		// 捜索
		Labels["PGM_Sarch"].text      = m_unit.Search.ToString();

		// レベル
		Labels["PGM_Level"].text     = m_unit.Level.ToString();

		//  リーダーマーク
		Sprites["LeaderIcon"].gameObject.SetActive(m_unit.IsLeader());

		// アイコン
		MIRORIAApp.UnitAssetManager.Load(m_unit.ID.ToString("x8"), (UnityEngine.Object bundle, bool isError) => {
			// The avatar bundle is keyed by the unit ID as eight lowercase hex digits, so 255
			// becomes 000000ff. Load errors and missing bundles leave the avatar sprite unchanged.
			if (isError || bundle == null) {
				// エラー
				return;
			}
			// The load completes later, and Unity's overloaded equality reports a destroyed row as
			// null, so a row destroyed in the meantime is left alone.
			if (this == null) {
				// キャンセル
				return;
			}
			UIAtlas atlas = (bundle as UnityEngine.GameObject).GetComponent<UIAtlas>();
			Sprites["UnitAvator"].atlas = atlas;
			Sprites["UnitAvator"].spriteName = "avt";
		});

		// レアリティスプライト
		Sprites["PGM_Rarity"].spriteName = m_unit.RaritySpriteNameIcon;

		// レベルMAX.
		Sprites["PGM_LevelMax"].gameObject.SetActive(m_unit.IsLevelMax());

		// 背景
		Sprites["UnitBG"].spriteName = m_unit.RaritySpriteName;
		
		UpdateCheckFlag();
	}

	public void DidTap()
	{
		// Tapping the row flips the stored flag, then redraws both the Waku and Checkmark sprites
		// from it.
		m_unit.CheckFlag = !m_unit.CheckFlag;
		UpdateCheckFlag();
	}

	public void DidChangeCheckBox()
	{
		// Driven by the toggle: copies its value into the unit and updates only the Waku sprite.
		m_unit.CheckFlag = CheckBox.value;
		Sprites["Waku"].enabled = m_unit.CheckFlag;
	}
	
	public void UpdateCheckFlag()
	{
		Sprites["Waku"].enabled = m_unit.CheckFlag;
		Sprites["Checkmark"].enabled = m_unit.CheckFlag;
	}
	
	public MIRORIA.OwnUnitData UnitData { get { return m_unit; } }
}
