/*
 * Runs a map building that counts as locked while no quest of type DLG_API_UPDATE is listed, and
 * on click opens Scene_Pioneer with the statue-selection option set. It marks pending quests with
 * a badge and an effect. InitChildren runs before SetBadge and SetEffect, since both look up
 * children in childrens by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;

public class Building_LithographSub : BuildingBase {
	bool bBadge = false;//!< true : バッジ生成
	BadgeBase badge = null;

	public Building_LithographSub() {
	}

	public override BuildingKind Kind {
		get {
			return BuildingKind.LithographSub;
		}
	}

	public override bool IsBadge{
		get {
			return bBadge;
		}
	}

	public override bool IsLock {
		get {
			return (MapQuestList.GetByType( ServerDefine.DLG_API_UPDATE ).Count > 0) ? false : true;
		}
	}

	protected override void Awake() {
		base.Awake();
	}

	// Update is called once per frame
	protected override void Update () {
		base.Update ();
	}

	protected override void OnDestroy() {
		base.OnDestroy();
	}

	public override void  Init (){
		base.Init();
		InitChildren();
		SetBadge();
		SetEffect();
	}

	/// <summary>
	/// If the base handler returns true, or the building is locked, the click does nothing;
	/// otherwise UI input is blocked before the scene change.
	/// </summary>
	public override bool OnClick (){
		if ( base.OnClick() ) { return false; }
		if ( IsLock ) { return false; }

		UICamera.allowInput = false;

		Hashtable option = new Hashtable();
		option [ IScene.OptionKey_SelectGabStatue ] = true;
		SceneManager.SharedInstance.GoToScene("Scene_Pioneer", option);

		return true;
	}
	public override void SetBadgeActive() {
		if ( badge == null ) {
			return;
		}
		// Overwrites the flag that SetBadge computed: the badge is shown only while
		// MypageBadgeState is not On.
		bBadge = (MIRORIAApp.LocalData.ForestData.MypageBadgeState == ForestSaveData.BadgeState.On) ? false : true ;
		badge.gameObject.SetActive (bBadge);
	}
	/// <summary>
	/// A badge is created only when some quest is at step 0 and its group id is not yet recorded in
	/// SubSlateBadgeData. It is placed under Anchor_Badge if that child exists, otherwise under
	/// this building.
	/// </summary>
	void SetBadge(){
		bBadge = false;
		if ( IsLock ) { return; }
		if ( !PlayerData.IsUnlockDockBadge ) { return; }

		BadgeData ba = MIRORIAApp.LocalData.SubSlateBadgeData;
		List<MapQuestInfo> listMapqust = MapQuestList.GetByType( ServerDefine.DLG_API_UPDATE );
		foreach( MapQuestInfo listQ in listMapqust ) {
			if( listQ.Ro.Step != 0 )
			{ continue; }
			if( ba.IsAlready( listQ.Ro.QuestGroupId ) )
			{ continue; }

			bBadge = true;
			break;
		}
		if (bBadge == false) {
			return;
		}

		Transform trans = this.transform;
		if ( childrens.ContainsKey( "Anchor_Badge" ) ) {
			trans = childrens["Anchor_Badge"].transform;
		}

		badge = CreateBadge( trans.gameObject, BadgeType.Exclamation );
		SetBadgeActive();
	}

	/// <summary>
	/// Ivent_On is switched on only when the building is unlocked and at least one quest is at step
	/// 1; in every other case it is switched off.
	/// </summary>
	void SetEffect() {
		if ( !childrens.ContainsKey( "Ivent_On" ) ) {
			return;
		}
		bool bOn = false;

		if ( !IsLock ) { 
			List<MapQuestInfo> listMapqust = MapQuestList.GetByType( ServerDefine.DLG_API_UPDATE );
			foreach( MapQuestInfo listQ in listMapqust ) {
				if( listQ.Ro.Step != 1 )
				{ continue; }

				bOn = true;
				break;
			}
		}
		var effect = childrens[ "Ivent_On" ];
		effect.SetActive( bOn );
	}
}
