/*
 * Food tank building that opens Scene_ItemList on click and, every frame, refreshes a status gauge
 * and switches between its Max and Nomal children depending on whether food is fully recovered.
 * The gauge is built from a prefab that SetTankStatusPrefab must supply before Init; without it no
 * gauge exists and UpdateTank does nothing. ChangeStatusHierarchy can move the gauge anchor under
 * another parent.
 */
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;

public class Building_Tank : BuildingBase {
	private GameObject tankStatusPrefab = null;

	private TankStatusView tanksStatusView = null;

	public Building_Tank() {
	}

	public override BuildingKind Kind {
		get {
			return BuildingKind.Tank;
		}
	}


	protected override void Awake() {
		base.Awake();
	}

	// Update is called once per frame
	protected override void Update () {
		base.Update ();

		UpdateTank ();
		UpdateView ();
	}

	protected override void OnDestroy() {
		base.OnDestroy();
	}

	public override void  Init () {
		base.Init();
		InitChildren();
		MakeStatus ();
	}

	public override bool OnClick (){
		if(base.OnClick ()) { return false; }
		UICamera.allowInput = false;

		SceneManager.SharedInstance.GoToScene ("Scene_ItemList");
		return true;
	}

	public override void ChangeStatusHierarchy(Transform parent) {
		if (childrens.ContainsKey("Anchor_Status")) {
			childrens["Anchor_Status"].transform.parent = parent;
		}
	}

	public void SetTankStatusPrefab( GameObject prefab ) {
		tankStatusPrefab = prefab;
	}

	/// <summary>
	/// Creates the gauge only once, under Anchor_Status when that child exists, and fills it
	/// immediately instead of waiting for the next Update.
	/// </summary>
	void MakeStatus() {
		if ( tankStatusPrefab == null ) {
			return;
		}

		if ( tanksStatusView == null ) {
			var baseObj = this.gameObject;
			if (childrens.ContainsKey("Anchor_Status")) {
				baseObj = childrens["Anchor_Status"];
			}

			tanksStatusView = MCUIManager.CreateChildWithComponent<TankStatusView>(baseObj, tankStatusPrefab);
			UpdateTank();
		} 
	}

	// ひっそり　状態更新
	void UpdateTank() {
		if ( tanksStatusView == null ) {
			return;
		}
		RocPlayerSync playerSync = PlayerData.PlayerSync;
		// This value stays as the timer text when no player sync data is available.
		string str = "00:00:00";

		if ( playerSync != null ) {
			// At full recovery the gauge is hidden and returns before the timer label is written;
			// it is shown again once food is no longer full.
			if ( playerSync.IsFoodFullRecovery == true ) {
				if ( tanksStatusView.gameObject.activeSelf == true ) {
					tanksStatusView.gameObject.SetActive( false );
				}
				return;
			}
			if ( tanksStatusView.gameObject.activeSelf == false ) {
				tanksStatusView.gameObject.SetActive( true );
			}

			if ( tanksStatusView.sliderProgress != null ) {
				// The fill ratio is FoodNow over FoodMax, so 30 of 120 gives 0.25; a FoodMax of 0
				// yields 0 instead of dividing by zero.
				tanksStatusView.sliderProgress.value = ( playerSync.FoodMax > 0 ) ? ((float)playerSync.FoodNow/(float) playerSync.FoodMax) : 0.0f;	
			}
			// Remaining time is the full-recovery time minus the current server time, and
			// Util.TimeSpanToString formats it for the timer label.
			long time2 = (long)(playerSync.FoodFullRecoveryTime - MCSystem.GetUnixServerTime ());
			str = Util.TimeSpanToString(time2);

			if ( tanksStatusView.labelTankNum != null ) {
				tanksStatusView.labelTankNum.text = playerSync.FoodNow + "/" + playerSync.FoodMax;
			}
		}

		if ( tanksStatusView.labelTimer != null ) {
			tanksStatusView.labelTimer.text = str;
		}

	}

	void UpdateView() {
		var playerSync = PlayerData.PlayerSync;

		// Each child is toggled only when its state differs, so SetActive is not called on every
		// frame.
		if ( playerSync.IsFoodFullRecovery == true ) {
			if ( childrens[ "Max" ].activeSelf == false) {
				childrens[ "Max" ].SetActive(true);
			}
			if ( childrens[ "Nomal" ].activeSelf == true) {
				childrens[ "Nomal" ].SetActive(false);
			}
		}
		else {
			if ( childrens[ "Max" ].activeSelf == true) {
				childrens[ "Max" ].SetActive(false);
			}
			if ( childrens[ "Nomal" ].activeSelf == false) {
				childrens[ "Nomal" ].SetActive(true);
			}
		}
	}

	//----------------------------------------------------------------------------------------------------
}
