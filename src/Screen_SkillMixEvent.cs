/*
 * Plays the success or failure animation of a skill mix and then shows the result panel. Init
 * loads the base, sacrifice and item atlases into the animated sprites by name and starts
 * StartEvent. StartEvent waits for the animation to finish before it creates the result item. The
 * skip button jumps a running animation to its end, and once playback has stopped it moves on to
 * the result screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MIRORIA;

public class Screen_SkillMixEvent : MCView 
{
	public GameObject ListItem_UnitList;
	public GameObject ListItem_SkillList;
	public GameObject ListItem_SkillSelectTitle;
	public GameObject ListItem_SkillMixEventResult;
	
	public UIList UIListRoot;
	public Animation AnimeScreen;
	
	private OwnUnitData m_baseUnit;
	private int m_baseSkillIndex;
	private OwnUnitData m_sacriUnit;
	private int m_sacriSkillIndex;
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	public void Init( OwnUnitData baseUnit, int baseSkillIndex, OwnUnitData sacriUnit, int sacriSkillIndex, int useItemID, bool bSuccess )
	{
		m_baseUnit = baseUnit;
		m_baseSkillIndex = baseSkillIndex;
		m_sacriUnit = sacriUnit;
		m_sacriSkillIndex = sacriSkillIndex;

		InitInternalSysFontLabel();
		InitInternalButton();
		InitInternalSprite();
		
		Buttons["SkipButton"].target = gameObject;
		Buttons["SkipButton"].functionName = "DidTapSkip";

		if( bSuccess ) {
			AnimeScreen.Play("SkillMixEvent_Success");
		} else {
			AnimeScreen.Play("SkillMixEvent_Failure");
		}
		// Sprites whose names contain Unit_b get the base unit's atlas, and those containing
		// Unit_a get the sacrifice's.
		UpdateViewUnit(AnimeScreen.gameObject, "Unit_b", m_baseUnit.ID);
		UpdateViewUnit(AnimeScreen.gameObject, "Unit_a", m_sacriUnit.ID);
		UpdateViewItem(AnimeScreen.gameObject, "UseItemIcon", useItemID);
		
		// Runs alongside the animation started above and needs AnimeScreen to be playing already.
		StartCoroutine(StartEvent(bSuccess));
		
		SysFontLabels["PGM_Button2"].Text = Localization.Localize("SKILL_MIX_BUTTON_000");
	}
	
	/////////////////////////////// 表示更新　/////////////////////////////////////////
	private IEnumerator StartEvent(bool bSuccess)
	{
		// Polls once per frame until playback stops.
		while (AnimeScreen.isPlaying)
		{
			yield return null;
		}
		// The button text changes only after the animation ends, when the next tap leaves the
		// screen.
		SysFontLabels["PGM_Button2"].Text = Localization.Localize("SKILL_MIX_BUTTON_001");
		ListItem_SkillMixEventResult obj = MCUIManager.CreateChild(this.gameObject, ListItem_SkillMixEventResult).GetComponent<ListItem_SkillMixEventResult>(); 
		if( bSuccess ) {
			obj.InitSuccess(m_baseUnit, m_baseSkillIndex, m_sacriUnit, m_sacriSkillIndex);
		} else {
			obj.InitFailure(m_baseUnit, m_baseSkillIndex, m_sacriUnit, m_sacriSkillIndex);
		}
	}
	
	// スキップボタン
	public void DidTapSkip()
	{
		if (AnimeScreen.isPlaying) {
			foreach (AnimationState state in AnimeScreen) {
				// Setting every state's time to its length jumps the animation to its end; a later
				// tap, once playback has stopped, opens the result screen.
				state.time = state.length;
			}
		} else {
			Scene_SkillMix.SharedInstance.ScreenSkillMixResult();
		}
	}
	
	private void UpdateViewUnit(GameObject updateObject, string updateName, int unitID)
	{
		// The asset name is the ID as eight lowercase hex digits; for example, 255 gives 000000ff.
		string name = unitID.ToString("x8");
		MIRORIAApp.UnitAssetManager.Load(name, (UnityEngine.Object bundle, bool isError) => {
			if( isError || bundle == null ) {
				return;
			}
			if( this == null ) {
				return;
			}
			UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			foreach( Transform t in updateObject.GetComponentsInChildren<Transform>(true) ) {
				// Matches any object whose name contains updateName, so several sprites can take
				// the same atlas.
				if( t.gameObject.name.IndexOf(updateName) >= 0 ) {
					t.gameObject.GetComponent<UISprite>().atlas = atlas;
				}
			}
		});
	}
	
	private void UpdateViewItem(GameObject updateObject, string updateName, int itemID)
	{
		string name = itemID.ToString("x8");
		MIRORIAApp.IconAssetManager.Load(name, (UnityEngine.Object bundle, bool isError) => {
			if( isError || bundle == null ) {
				return;
			}
			if( this == null ) {
				return;
			}
			UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			foreach( Transform t in updateObject.GetComponentsInChildren<Transform>(true) ) {
				if( t.gameObject.name.IndexOf(updateName) >= 0 ) {
					t.gameObject.GetComponent<UISprite>().atlas = atlas;
					// The sprite name is the same hex string as the asset name.
					t.gameObject.GetComponent<UISprite>().spriteName = name;
				}
			}
		});
	}
}
