/*
 * Shows a modal that tells the player the tank lacks the food an action costing useStamina needs,
 * and offers routes to the item list or the shop. Init fills the labels from the cached
 * RocPlayerSync. Update then re-reads that cache every frame and closes the dialog by itself once
 * FoodNow reaches the required amount. The bDestroy flag is set only in OnClickClose, so after
 * closing, later frames and the close and shop buttons do nothing and onClose fires at most once.
 */
using UnityEngine;
using System.Collections;
using System;

using ElbeRix.Unity;
using MIRORIA;

public class Dialog_Tank : MCView
{
	public UISlider sliderTankBar;

	private System.Action	onClose;

	private MIRORIA.Net.RocPlayerSync	playerSync = null;
	private bool bDestroy = false;
	/// <summary>
	/// Food the pending action needs; compared with FoodNow to find the shortfall and the point at
	/// which the dialog closes by itself.
	/// </summary>
	private int useStamina;

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init(int _useStamina, System.Action didClose = null)
	{
		InitInternalSprite();
		InitInternalSysFontLabel();

		this.useStamina = _useStamina;
		this.playerSync = MIRORIA.Net.NetCache.SharedInstance.Get(MIRORIA.Net.ServerClassCode.RocPlayerSync) as MIRORIA.Net.RocPlayerSync;
		
		this.SetSysFontText("PGM_Title", Localization.Localize("TANK_DIALOG_TITLE"));
		
		this.SetSysFontText("PGM_ErrTextBody", Localization.Localize("TANK_DIALOG_USE_ERROR_BODY"));
		this.SetSysFontText("PGM_ErrTextBody1", Localization.Localize("TANK_DIALOG_USE_ERROR_BODY1"));
		
		// SetSysFontText returns false when the prefab has no such label, so the colour is only
		// changed on a label that exists.
		if (this.SetSysFontText("PGM_TankNumAfter", "0")){
			this.SysFontLabels["PGM_TankNumAfter"].color = Color.red;
		}
		if (sliderTankBar != null){
			sliderTankBar.value = 0;
		}

		this.UpdateStaminaText();

		this.onClose = didClose;
		
		this.bDestroy = false;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	//-------------------------------
	//	フレーム更新.
	//-------------------------------
	private void Update() {
		if (this.bDestroy) {
			return;
		}

		// The cache is fetched again each frame rather than reusing the Init value, so food
		// recovered while the dialog is open is seen.
		this.playerSync = MIRORIA.Net.NetCache.SharedInstance.Get(MIRORIA.Net.ServerClassCode.RocPlayerSync) as MIRORIA.Net.RocPlayerSync;
		if (playerSync == null) {
			return;
		}
		if (playerSync.FoodNow >= this.useStamina) {
			this.OnClickClose();
		}
		
		// After an automatic close this still runs, but the shortfall is then zero or less, so
		// UpdateStaminaText returns without writing.
		this.UpdateStaminaText();
	}

	//-------------------------------
	//	使用および回復後スタミナテキスト更新.
	//-------------------------------
	void UpdateStaminaText()
	{
		if (playerSync == null) {
			return;
		}
		
		// Shortfall: with useStamina 30 and FoodNow 12, dp is 18, which fills the title format,
		// and the before label shows 12. When dp is zero or less, the labels keep their last
		// values.
		int dp = this.useStamina - playerSync.FoodNow;
		if (dp <= 0) {
			return;
		}
		this.SetSysFontText("PGM_ErrTextTitle", string.Format(Localization.Localize("TANK_DIALOG_USE_ERROR_TITLE"), dp));
		this.SetSysFontText("PGM_TankNumBefore", playerSync.FoodNow.ToString());
	}
	
	// --- UICallback
	//-------------------------------
	//	ボタン:アイテム一覧へ.
	//-------------------------------
	void OnClickNext()
	{
		if (this.bDestroy) {
			return;
		}
		GameObject.Destroy(this.gameObject);

		Hashtable option = new Hashtable();
		// Opened from the pioneer map, the item list is given that map as its next scene. From any
		// other scene no option is set.
		if (SceneManager.SharedInstance.IsCurrentScene("Scene_PioneerMap")) {
			option[IScene.OptionKey_NextScene] = "Scene_PioneerMap";
		}
		SceneManager.SharedInstance.GoToScene("Scene_ItemList", option);
	}

	//-------------------------------
	//	ボタン:キャンセル.
	//-------------------------------
	void OnClickClose()
	{
		if (this.bDestroy) {
			return;
		}
		
		this.bDestroy = true;

		if (this.onClose != null) {
			this.onClose();
		}

		GameObject.Destroy(this.gameObject);
	}

	//-------------------------------
	//	ボタン:ガチャへ.
	//-------------------------------
	void OnClickShop()
	{
		if (this.bDestroy) {
			return;
		}
		
		// Input stays blocked until the shop request answers. On failure input is restored and the
		// dialog stays open.
		UICamera.allowInput = false;
		Scene_Shop.SceneRequest((bool bSuccess) => {
			UICamera.allowInput = true;
			if (!bSuccess) {
				return;
			}
			
			GameObject.Destroy(this.gameObject);
			SceneManager.SharedInstance.GoToScene("Scene_Shop", null);
		});
	}
	// UICallback ---
	
	//-------------------------------
	//	ラベルの設定.
	//-------------------------------
	bool SetSysFontText(string objName, string text)
	{
		if (!this.SysFontLabels.ContainsKey(objName)) {
			return false;
		}
		this.SysFontLabels[objName].Text = text;
		return true;
	}
}
