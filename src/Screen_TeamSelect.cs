/*
 * Shows one entry per team so the player can pick a team to edit. Team 0 is always listed, and
 * teams 1 and 2 only when unlocked. A team whose slot 0 is filled shows a summary item with a
 * team-skill hook; otherwise a no-team item is shown. Taps on both kinds are passed to the
 * caller's didTapEventTeam. Close goes to nextScene when it is set, or to the dock's top scene
 * otherwise.
 */
using UnityEngine;

public class Screen_TeamSelect : MCView
{
	//============================================================
	// publicメンバ
	//============================================================
	public GameObject ListItem_TeamSelect;
	public GameObject ListItem_TeamSelect_NoTeam;
	public UIList UIListRoot;
	//============================================================
	// staticメンバ
	//============================================================
	public static Screen_TeamSelect SharedInstance;
	//============================================================
	// prublicメンバ
	//============================================================
	public string nextScene;
	/// <summary>
	/// Optional handler. It is read when a skill tap arrives, so it can be assigned after Init.
	/// </summary>
	public System.Action<int> OnTeamSkill = null;

	//============================================================
	// override
	//============================================================
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}
	// Awake
	void Awake ()
	{		
		if (SharedInstance != null) {
			Destroy (SharedInstance);
		}
		SharedInstance = this;
	}

	//============================================================
	// publicメソッド
	//============================================================
	// はじめ
	public void Init (System.Action<int> didTapEventTeam)
	{                                    
		InitInternalButton ();
		
		for (int i=0; i<3; i++) {
			// 3つ固定
			if (i == 1 && !MIRORIA.PlayerData.IsUnlockTeam1) {
				continue;
			}
			if (i == 2 && !MIRORIA.PlayerData.IsUnlockTeam2) {
				continue;
			}
			var ary = MIRORIA.UnitList.GetTeamUnitList (i);
			// Whether slot 0 is filled decides between the summary item and the no-team item.
			if (ary [0] != null) {
				var item = UIListRoot.CreateItem (ListItem_TeamSelect).GetComponent<ListItem_TeamSelect> ();
				item.Init (new MIRORIA.TeamEditData (i, ary));
				item.DidTapEvent += didTapEventTeam;
				// Goes through OnClickTeamSkill rather than the field itself, so a handler set
				// after Init is still used.
				item.OnTeamSkill = OnClickTeamSkill;
			} else {
				var item = UIListRoot.CreateItem (ListItem_TeamSelect_NoTeam).GetComponent<ListItem_TeamSelect_NoTeam> ();
				item.Init (i);
				item.DidTapEvent += didTapEventTeam;
			}
		}
		UIListRoot.Reposition (true, true);
		
		Buttons ["CloseButton"].target = this.gameObject;
		Buttons ["CloseButton"].functionName = "DidTapCloseButton";
		
		AnimationFade.SharedInstance.In (() => {
		});
		
		TutorialController.UpdatePoint (TutorialController.Point.TeamEdit, this.gameObject);
	}
	
	//============================================================
	// privateメソッド
	//============================================================	
	// 閉じるボタン
	private void DidTapCloseButton ()
	{
		if (string.IsNullOrEmpty (this.nextScene)) {
			// When no dock instance exists, Close does nothing.
			if (Screen_Dock.SharedInstance != null) {
				Screen_Dock.SharedInstance.GoToSceneTop (null);	// マイページに行く
			}
		} else {
			// 指定された場所へ
			SceneManager.SharedInstance.GoToScene (nextScene, null, false);
		}
	}

	private void OnClickTeamSkill(int teamNumber) {
		if (this.OnTeamSkill != null) {
			this.OnTeamSkill.Invoke (teamNumber);
		}
	}
}
