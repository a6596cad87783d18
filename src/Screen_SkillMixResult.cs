/*
 * Shows the outcome of a skill mix. Init fills a scrolling list with the base unit, a success or
 * failure heading, one row per filled skill slot and an OK button, then sets the screen's own
 * heading the same way. Tapping OK or the close button both end in DidTapNext, which the owner
 * assigns. When the sacrificed unit carries bonus items, one or two BonusDialog coroutines start
 * and share the bBonusDialog flag, so their dialogs appear one at a time. The static
 * SharedInstance points at the most recently awakened screen.
 */
using System.Collections.Generic;
using UnityEngine;

//===============================================================
/// <summary>
/// 能力錬成の結果画面
/// </summary>
//===============================================================
public class Screen_SkillMixResult : MCView
{

	//---------------------------------------------------
	// Action
	//---------------------------------------------------
	
	// OKボタンタップした時の処理
	public System.Action DidTapNext;

	//===============================================================
	/// <summary>
	/// Component
	/// </summary>
	//===============================================================
	public GameObject ListItem_UnitList;
	public GameObject ListItem_SkillList;
	public GameObject ListItem_SkillMixSuccessList;
	public GameObject ListItem_SkillSelectTitle;
	public GameObject ListItem_SkillMixNextButton;
	public GameObject Dialog_SkillMix;
	//-------------------------------
	/// <summary>
	/// シーリング付きリスト
	/// </summary>
	//-------------------------------
	public UIList UIListRoot;


	//===============================================================
	/// <summary>
	/// Member
	/// </summary>
	//===============================================================
	MIRORIA.OwnUnitData m_unit;


	//リストの最初にページスキップがあるか
	ListItem_PageSkip m_pageSkip;

	//ボーナスダイアログセール中フラグ
	bool bBonusDialog = false;

	//逐次保存用
	public static Screen_SkillMixResult SharedInstance;

	//---------------------------------------------------
	// Method
	//---------------------------------------------------
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	//---------------------------------------------------
	//② Awake()
	//---------------------------------------------------
	void Awake()
	{		
		// すでにInstanceが作成されていた場合，今回作成したものを削除
		if( SharedInstance != null ){
			// A screen already registered has its component destroyed before this one takes over
			// the static reference, so SharedInstance only reaches the newest instance.
			Destroy( SharedInstance );
		}
		
		// Instanceの更新
		SharedInstance = this;
	}

	//---------------------------------------
	/// <summary>
	/// 能力錬成結果画面
	/// 
	/// 文言
	/// 
	/// 【画面タイトル】
	/// （成功の場合）
	/// スキル習得！
	/// 
	/// （失敗の場合）
	/// 練成失敗...
	/// 
	/// 【サブ見出し】
	/// （成功の場合）
	/// スキル習得成功！
	/// 
	/// （失敗の場合）
	/// 生贄とした戦士は無駄死にでした。
	/// </summary>
	/// <param name="unit">Unit.</param>
	/// <param name="skillIndex">Skill index.</param>
	//---------------------------------------
	public void Init(MIRORIA.OwnUnitData unit, int skillIndex, bool bSuccess,MIRORIA.OwnUnitData sacriUnit)
	{
		// The unit is stored before the list is built because the base row and every skill row
		// read it. The InitInternal calls come first because Buttons and SysFontLabels are read by
		// key further down.
		m_unit = unit;
		InitInternalSprite();
		InitInternalButton();
		InitInternalSysFontLabel();

		//----------------------
		// リスト作成
		//----------------------
		//------------------
		// ベース戦士
		//------------------
		ListItem_UnitList unitList = UIListRoot.CreateItem(ListItem_UnitList).gameObject.GetComponent<ListItem_UnitList>();
		unitList.Init(m_unit,MIRORIA.UnitListDispMode.Rank,0);


		//---------------------------
		// メッセージエリア
		//---------------------------
		MCSimpleView title = UIListRoot.CreateItem(ListItem_SkillSelectTitle).gameObject.AddComponent<MCSimpleView>();
		// MCSimpleView is added at runtime so that the title row's own PGM_Arert label can be
		// looked up. This row uses the SKILL_MIX_EVENT texts, while the screen heading below uses
		// SKILL_MIX_RESULT.
		title.InitSysFontLabel();
		//タイトル
		if(bSuccess){
			title.SysFontLabels["PGM_Arert"].Text = Localization.Localize("SKILL_MIX_EVENT_SUCCESS");
		}else{
			title.SysFontLabels["PGM_Arert"].Text = Localization.Localize("SKILL_MIX_EVENT_FAILURE");
		}
		//------------------------------
		// 開放中のキャラのスキル
		//------------------------------
		for (int i = 0; i < 3; i++)
		{
			// Slots 0 to 2 are scanned, and a slot with null info gets no row. On success the slot
			// at skillIndex gets the success row. For example, skillIndex 1 with three filled
			// slots gives normal, success, normal. On failure every slot uses the normal row.
			MIRORIA.Net.Tm_skill_info_list skillInfo = m_unit.GetSkillInfo(i);
			if( skillInfo == null ){
				continue;
			}
			if( bSuccess && i == skillIndex ){
				ListItem_SkillMixSuccessList list = UIListRoot.CreateItem(ListItem_SkillMixSuccessList).gameObject.GetComponent<ListItem_SkillMixSuccessList>();
				list.Init(m_unit,i);
			}else{
				ListItem_SkillMixList list = UIListRoot.CreateItem(ListItem_SkillList).gameObject.GetComponent<ListItem_SkillMixList>();
				list.Init(m_unit,i);
			}
		}

		//OKボタン
		UIButtonMessage btnsk = UIListRoot.CreateItem(ListItem_SkillMixNextButton).gameObject.GetComponent<UIButtonMessage>();
		// The OK row and the close button both send DidTapOkButton to this object by name, so the
		// method name must stay in step with these strings.
		btnsk.target = gameObject;
		btnsk.functionName = "DidTapOkButton";

		//ポジション計算
		UIListRoot.Reposition(true,true);


		//スクエアーボタン
		Buttons["CloseButton"].target = gameObject;
		Buttons["CloseButton"].functionName = "DidTapOkButton";

		if(bSuccess){
			SysFontLabels["PGM_Arert"].Text = Localization.Localize("SKILL_MIX_RESULT_SUCCESS");
		}else {
			SysFontLabels["PGM_Arert"].Text = Localization.Localize("SKILL_MIX_RESULT_FAILURE");
		}

		// The regular bonus dialog starts whenever the sacrificed unit has a non-zero bonus item
		// ID. The max bonus follows only when that unit is at max level and has a non-zero max
		// item ID. If both start, the first coroutine runs up to its first yield inside
		// StartCoroutine and raises the flag, so the second one waits.
		if (sacriUnit.SkillMixBonusItemID != 0) {
			
			StartCoroutine(BonusDialog(sacriUnit.SkillMixBonusItemID,sacriUnit.SkillMixBonusItemCount,Localization.Localize("SKILL_MIX_BONUS")));
		}
		if (!sacriUnit.IsLevelMax()) {
		} else if (sacriUnit.SkillMixBonusItemIDMax != 0) {
			StartCoroutine(BonusDialog(sacriUnit.SkillMixBonusItemIDMax,sacriUnit.SkillMixBonusItemCountMax,Localization.Localize("SKILL_MIX_BONUS_MAX")));
		}


		AnimationFade.SharedInstance.In(()=>{
		});


		TutorialController.UpdatePoint(TutorialController.Point.SkillMixResult,this.gameObject);
	}

	//=================================================================
	/// <summary>
	/// ボーナスダイアログ表示
	/// </summary>
	/// <returns>The dialog.</returns>
	/// <param name="itemID">Item ID.</param>
	/// <param name="itemCount">Item count.</param>
	/// <param name="title">Title.</param>
	//=================================================================
	System.Collections.IEnumerator BonusDialog(int itemID,int itemCount,string title)
	{
		//他で表示中の場合終了するまで待つ
		while (bBonusDialog) {
			// Polls once per frame while another bonus dialog is showing, then claims the flag
			// before creating its own dialog as a child of this screen.
			yield return null;
		}
		bBonusDialog = true;
		GameObject obj = MCUIManager.CreateChild(gameObject, Dialog_SkillMix);
		obj.GetComponent<Dialog_SkillMix>().Init(itemID, itemCount,title);
		// Unity's object truth test turns false once the dialog is destroyed, and only then is the
		// flag released for a waiting dialog.
		while (obj) {
			yield return null;
		}
		bBonusDialog = false;
	}

	//-------------------------------
	/// <summary>
	/// ユニットをタップした時の処理
	/// </summary>
	/// <param name="item">Item.</param>
	//-------------------------------
	public void DidTapUnitIcon(ListItem_UnitList item)
	{
		// Relies on Scene_SkillMix.SharedInstance already existing.
		Scene_SkillMix.SharedInstance.OpenUnitDetail(item.UnitData);
	}


	//---------------------------------------
	// OKボタンタップ
	//---------------------------------------
	void DidTapOkButton()
	{
		// With no handler assigned, tapping does nothing.
		if( DidTapNext != null ){
			DidTapNext();
		}
	}
}
