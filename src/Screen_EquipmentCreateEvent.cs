/*
 * Plays the crafting result sequence. Init resolves the recipe from the server response, finds
 * which of its three result weapons was made, picks one of two animations, loads the weapon icon
 * and hides the dock. StartEvent shows a navigator message, waits for the animation and then opens
 * the result dialog. The dialog's actions return to the list, open the equipment list with the new
 * item, or go to my page. Skip jumps the animation to its end, and once it has finished, Skip
 * returns to the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// 装備作成演出画面
/// </summary>
public class Screen_EquipmentCreateEvent : MCView {

	#region メンバ変数

	public GameObject View_EquipmentCreateEvent;
	public GameObject Dialog_EquipmentCreateResult;
	public GameObject NaviExp;

	public Animation AnimeScreen;

	public static Screen_EquipmentCreateEvent SharedInstance;

	Tm_weapon_recipe_list_list m_info;
	ItemData m_data;

	#endregion
	
	/// <summary>
	/// レスポンス結果データ
	/// </summary>
	RocWeaponCreate m_ro;
	
	/// <summary>
	/// 作成した武器がどっちだったかのフラグ用
	/// </summary>
	int m_result;

	/// <summary>
	/// インスタンス破棄時呼び出し
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	void Awake()
	{
		SharedInstance = this;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(RocWeaponCreate ro)
	{
		m_ro = ro;

		var tmr = MIRORIAApp.ItemTemplateManager.Get<Tm_weapon_recipe_list>();
		m_info = tmr.GetDataFromRecipeID(m_ro.RecipeId);

		// Only the first weapon in the response is used, since the loop breaks after one pass. An
		// id that matches none of the three slots leaves m_result unchanged, which is 0 on a new
		// instance.
		foreach (var wInfo in m_ro.WeaponList) {
			m_data = EquipmentList.GetDataFromID(wInfo.WeaponId);
			
			if (wInfo.WeaponId == m_info.weapon_id_0) {
				m_result = 0;
			} else if (wInfo.WeaponId == m_info.weapon_id_1) {
				m_result = 1;
			} else if (wInfo.WeaponId == m_info.weapon_id_2) {
				m_result = 2;
			}
			break;
		}

		InitInternalButton();
        InitInternalSysFontLabel();

		var graphic = MCUIManager.CreateChild(this.gameObject, View_EquipmentCreateEvent);
		AnimeScreen = graphic.GetComponent<Animation>();
		// Slot 0 plays the first animation; slots 1 and 2 share the second.
		if (m_result == 0) {
			AnimeScreen.Play("EquipCreate_Event1");
		} else {
			AnimeScreen.Play("EquipCreate_Event2");
		}
		var sim = graphic.AddComponent<MCSimpleView>();
		sim.InitSprite();
		
		MIRORIAApp.IconAssetManager.Load(m_data.AtlasName, (bundle, isError) => {
			
			if (isError || bundle == null || this == null) {
				return;
			}
			
			var atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			
			sim.Sprites["GetItem"].atlas = atlas;
			sim.Sprites["GetItem"].spriteName = m_data.SpriteName;
		});

		Buttons["SkipButton"].target = this.gameObject;
		Buttons["SkipButton"].functionName = "DidTapEnd";

		StartCoroutine(StartEvent());

		// The dock is enabled again only by the result dialog's first action or by DidTapEnd after
		// playback ends.
		Screen_Dock.SharedInstance.gameObject.SetActive(false);
	}

	private IEnumerator StartEvent()
	{
		var navi = MCUIManager.CreateChild(this.gameObject, NaviExp).AddComponent<NaviExp>();
		navi.Init(true);

		// m_result supplies the key suffix, e.g. slot 2 gives EQUIPMENT_CREATE_TIPS_START_2.
		navi.PlayMessage(Localization.Localize("EQUIPMENT_CREATE_TIPS_START_" + m_result));

		// Polled once per frame; DidTapEnd moves every state to its end, so playback finishes and
		// the loop can exit.
		while (AnimeScreen.isPlaying) {
			yield return null;
		}

		navi.PlayMessage(Localization.Localize("EQUIPMENT_CREATE_TIPS_FINISH_" + m_result));
	
		var dialog = MCUIManager.CreateChild(this.gameObject, Dialog_EquipmentCreateResult).GetComponent<Dialog_EquipmentCreateResult>();
		dialog.Init(m_data, () => {
			Scene_EquipmentCreate.SharedInstance.ScreenEquipmentCreate();
			
			Screen_Dock.SharedInstance.gameObject.SetActive(true);
			
		}, () => {
			var option = new Hashtable();
			option[IScene.OptionKey_ItemData] = m_data;
			SceneManager.SharedInstance.GoToScene("Scene_EquipmentList", option);
		}, () => {
			if (Screen_Dock.SharedInstance != null) {
				Screen_Dock.SharedInstance.GoToSceneMyPage();
			}
		});

		// チュートリアル用
		TutorialController.UpdatePoint(TutorialController.Point.EquipmentCreateResult, dialog.gameObject);
	}

	private void DidTapEnd()
	{
		if (AnimeScreen.isPlaying) {
			/// <summary>
			/// 最後のフレームに移動してスキップ
			/// </summary>
			foreach (AnimationState state in AnimeScreen) {
				state.time = state.length;
			}
		} else {
			//一覧に戻る
			Scene_EquipmentCreate.SharedInstance.ScreenEquipmentCreate();
			Screen_Dock.SharedInstance.gameObject.SetActive(true);
		}
	}
}
