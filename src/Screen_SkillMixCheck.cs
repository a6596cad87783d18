/*
 * Shows the confirmation step of a skill mix: the chosen base and sacrifice, the item used, its
 * success rate and the price. Tapping Next sends the acquire-skill request. Init looks up both
 * skill infos and the sacrifice's acquire probability, which the rate label and the request depend
 * on. On a successful response the sacrifice is removed from UnitList, and Scene_SkillMix moves to
 * the event screen with copies of both units made when Next was tapped. The change and close
 * buttons hand control back to Scene_SkillMix screens.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;

public class Screen_SkillMixCheck : MCView 
{
	public GameObject ListItem_BaseAndSacri;
	public GameObject BaseAndSacriAnchor;
	
	public static Screen_SkillMixCheck SharedInstance;
	
	private OwnUnitData m_baseUnit;
	private int m_baseSkillIndex;
	private OwnUnitData m_sacriUnit;
	private int m_sacriSkillIndex;
	private int m_useItemID;
	private Tm_skill_info_list m_baseSkillInfo;
	private Tm_skill_info_list m_sacriSkillInfo;
	/// <summary>
	/// Acquire probability of the sacrifice's skill, chosen in Init from the unit's level state.
	/// </summary>
	private int m_rate;

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}
	
	private void Awake()
	{
		if( SharedInstance != null ) {
			Destroy(SharedInstance);
		}
		SharedInstance = this;
	}

	public void Init( OwnUnitData baseUnit, int baseSkillIndex, OwnUnitData sacriUnit, int sacriSkillIndex, int useItemID )
	{
		m_baseUnit = baseUnit;
		m_baseSkillIndex = baseSkillIndex;
		m_sacriUnit = sacriUnit;
		m_sacriSkillIndex = sacriSkillIndex;
		m_useItemID = useItemID;
		
		m_baseSkillInfo = m_baseUnit.GetSkillInfo(m_baseSkillIndex);
		m_sacriSkillInfo = m_sacriUnit.GetSkillInfo(m_sacriSkillIndex);
		
		// A sacrifice at max level uses the max probability field, any other level the normal one.
		if (sacriUnit.IsLevelMax()) {
			m_rate = m_sacriSkillInfo.skill_acquire_probability_max;
		} else {
			m_rate = m_sacriSkillInfo.skill_acquire_probability;
		}
		// At 1000 or above, the item ID is forced to this fixed ID, whatever was passed in.
		if( m_rate >= 1000 ) {
			if( m_useItemID != 4194320 ) {
				m_useItemID = 4194320;
			}
		}

		InitInternalLabel();
		InitInternalButton();
		InitInternalSprite();
		InitInternalSysFontLabel();

		ListItem_BaseAndSacri itemBaseAndSacri = MCUIManager.CreateChild(BaseAndSacriAnchor, ListItem_BaseAndSacri).GetComponent<ListItem_BaseAndSacri>();
		itemBaseAndSacri.Init(baseUnit, baseSkillIndex, sacriUnit, sacriSkillIndex);
		
		ItemData useItem = new ItemData(m_useItemID, 1);
		// The icon loads asynchronously; the this == null check skips the update if the screen was
		// destroyed before loading finished.
		MIRORIAApp.IconAssetManager.Load(useItem.AtlasName, (UnityEngine.Object bundle, bool isError) => {
			if( isError || bundle == null ) {
				return;
			}
			if( this == null ) {
				return;
			}
			UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["ItemIcon"].atlas = atlas;
			Sprites["ItemIcon"].spriteName = useItem.SpriteName;
		});
		Sprites["RarityIcon"].spriteName = useItem.RaritySpriteName;
		SysFontLabels["PGM_ItemName"].Text = useItem.Name;
		// Integer division by 10; for example, a returned rate of 755 shows as 75.
		SysFontLabels["PGM_Rate"].Text = (useItem.UseSuccessRate(m_rate)/10).ToString();
		
		
		Buttons["ChangeButton"].target = this.gameObject;
		Buttons["ChangeButton"].functionName = "DidTapChangeButton";
		Buttons["ChangeBase"].target = this.gameObject;
		Buttons["ChangeBase"].functionName = "DidTapChangeBaseButton";
		Buttons["ChangeSacri"].target = this.gameObject;
		Buttons["ChangeSacri"].functionName = "DidTapChangeSacriButton";
		
		Buttons["NextButton"].target = this.gameObject;
		Buttons["NextButton"].functionName = "DidTapNextButton";
		Buttons["CloseButton"].target = this.gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		// これからモザイクする素材
		if( sacriUnit != null ) {
			Labels["PGM_ExpenseMoney"].text = sacriUnit.SkillMixPrice(sacriSkillIndex).ToString();
		} else {
			Labels["PGM_ExpenseMoney"].text = "－－－";
		}

		AnimationFade.SharedInstance.In(() => {
		});
		
		// 特に入力制御はかける必要なし
		TutorialController.UpdatePoint(TutorialController.Point.SkillMixCheck, this.gameObject);
	}
	
	public void DidTapUnitIcon( ListItem_UnitList item )
	{
		Scene_SkillMix.SharedInstance.OpenUnitDetail(item.UnitData);
	}
	
	// 次へボタンを押して
	private void DidTapNextButton()
	{
		// The copies are made before the request, so the event screen gets the units as they were
		// when Next was tapped.
		OwnUnitData baseUnit = new OwnUnitData(m_baseUnit.RocUnitInfo);
		OwnUnitData sacriUnit = new OwnUnitData(m_sacriUnit.RocUnitInfo);
		
		ReqApiUnitAcquireSkill request = NetCommand.REQ_API_UNIT_ACQUIRE_SKILL.ToRequest() as ReqApiUnitAcquireSkill;
		request.base_unit_index = m_baseUnit.UnitIndex;
		request.base_unit_status_id = m_baseUnit.StatusID;
		request.use_unit_index = m_sacriUnit.UnitIndex;
		request.use_unit_status_id = m_sacriUnit.StatusID;
		request.add_skill_id = m_sacriSkillInfo.skill_id;
		// The base skill at this position is replaced by the sacrifice's skill.
		request.delete_skill_pos = m_baseSkillIndex;
		request.delete_skill_id = m_baseSkillInfo.skill_id;
		request.item_template_id = m_useItemID;
		request.item_count = 1;
		request.Connect((NetResponse res) => {
			// On error nothing changes locally and the screen stays open.
			if( res.IsError ) {
				return;
			}
			UnitList.Remove(m_sacriUnit);
			RocUnitAcquireSkill result = res.Result[ServerClassCode.RocUnitAcquireSkill] as RocUnitAcquireSkill;
			// Success only when the result code equals 4096; any other value plays the failure
			// animation.
			Scene_SkillMix.Success = result.Result == 4096;
			Scene_SkillMix.SharedInstance.ScreenSkillMixEvent(baseUnit, sacriUnit);
		});


	}
	
	// 右上変更ボタン
	private void DidTapChangeButton()
	{
		// Choosing an item rebuilds this check screen; cancelling just fades this screen back in.
		Scene_SkillMix.SharedInstance.SubScreenSkillMixUseItem(
			// 選択時
			() => {
				Scene_SkillMix.SharedInstance.ScreenSkillMixCheck();
			},
			() => {
				AnimationFade.SharedInstance.In(null);
			}
		);
	}
	
	// 右下変更ボタン（ベース）
	public void DidTapChangeBaseButton()
	{
		Scene_SkillMix.SharedInstance.SubScreenSkillMixBaseSelect(
			// 選択時
			() => {
				Scene_SkillMix.SharedInstance.ScreenSkillMixCheck();
			},
			() => {
				AnimationFade.SharedInstance.In(null);
			}
		);
	}
	
	// 右下変更ボタン（素材）
	public void DidTapChangeSacriButton()
	{
		// Unlike the base change, choosing a new sacrifice goes to the item screen, not straight
		// back here.
		Scene_SkillMix.SharedInstance.SubScreenSkillMixSacriSelect(
			// 選択時
			() => {
				Scene_SkillMix.SharedInstance.ScreenSkillMixUseItem();
			},
			() => {
				AnimationFade.SharedInstance.In(null);
			}
		);
	}
	
	private void DidTapCloseButton()
	{
		// Closing returns to the item selection screen.
		Scene_SkillMix.SharedInstance.ScreenSkillMixUseItem();
	}
}
