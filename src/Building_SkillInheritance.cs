/*
 * Skill-mix building, locked until PlayerData.IsUnlockSkillMix is true, that shows the Locked or
 * Nomal child to match; on click it requests the skill-mix scene data before changing scenes.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

//! スキル錬成所
public class Building_SkillInheritance : BuildingBase {
	public Building_SkillInheritance() {
	}

	public override BuildingKind Kind {
		get {
			return BuildingKind.SkillInheritance;
		}
	}

	public override bool IsLock {
			get {
			return !PlayerData.IsUnlockSkillMix;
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
		SetView();
	}

	public override bool OnClick() {
		if(base.OnClick ()) { return false; }
		if(IsLock) { return false; }

		UICamera.allowInput = false;

		// Input stays blocked while the request runs; a failed request gives input back and stays
		// on this map, and a successful one enters Scene_SkillMix.
		Scene_SkillMix.SceneRequest((bSuccess) => {
			if(bSuccess == false) {
				UICamera.allowInput = true;
			}
			else {
				SceneManager.SharedInstance.GoToScene("Scene_SkillMix");
			}
		});
		
		return true;
	}

	private static System.Action<bool> aku = null;

	void SetView() {
		if ( IsLock ) {
			childrens[ "Locked" ].SetActive(true);
			childrens[ "Nomal" ].SetActive(false);
		}
		else {
			childrens[ "Locked" ].SetActive (false);
			childrens[ "Nomal" ].SetActive (true);
		}
	}
}
