/*
 * Result screen after a unit is obtained, kept as a static shared instance. Init fills a list with
 * one unit detail row and up to three skill rows. It wires the buy-again, end, close and note
 * buttons, and sets the buy-again label and icon from the unit shop scene's payment mode. A
 * coroutine then plays the reveal effects in order: first the unit card, then one dialog per bonus
 * item, each waiting for the previous one to close. The buy and end actions are the callbacks
 * passed to Init.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// ユニットガシャの結果画面.
/// </summary>
public class Screen_UnitShopResult : MCView {

	public GameObject ListItem_UnitListDetail;
	public GameObject ListItem_SkillList;
	public UIList UIListRoot;
	
	//演出用
	public GameObject Dialog_UnitIconView;
	public GameObject Dialog_UnitShopBonus;
		
	/// <summary>
	/// シーンのインスタンス
	/// </summary>
	public static Screen_UnitShopResult SharedInstance;

	MIRORIA.OwnUnitData m_unit;
	Action m_didBuy;
	Action m_didEnd;

	protected override void OnDestroy() {
		base.OnDestroy();
	}

	// Use this for initialization
	void Awake () {
		//既に存在しているなら古い方を破棄する
		if (SharedInstance != null) {
			Destroy(SharedInstance);
		}
		SharedInstance = this;
	}

	public void Init(MIRORIA.OwnUnitData unit, MIRORIA.ItemData[] itemDatas, Action didBuy, Action didEnd){
		m_unit = unit;
		m_didBuy = didBuy;
		m_didEnd = didEnd;

		InitInternalButton();
		InitInternalSprite();
		InitInternalSysFontLabel();

		//all item
		var item01 = UIListRoot.CreateItem(ListItem_UnitListDetail).gameObject.GetComponent<ListItem_UnitListDetail>();
		item01.Init(m_unit);

		//skill item
		for(int i=0;i<3;i++){
			MIRORIA.Net.Tm_skill_info_list skill_info = m_unit.GetSkillInfo(i);
			if (skill_info == null) {
				continue;
			}
			var item02 = UIListRoot.CreateItem(ListItem_SkillList).gameObject.GetComponent<ListItem_SkillList>();
			item02.Init(m_unit, i);
		}

		UIListRoot.Reposition(true, true);


		Buttons["Button1"].target = gameObject;
		Buttons["Button1"].functionName = "DidTapBuy";
		Buttons["Button2"].target = gameObject;
		Buttons["Button2"].functionName = "DidTapEnd";
		Buttons["NoteButton"].target = gameObject;
		Buttons["NoteButton"].functionName = "DidTapNoteButton";
		Buttons["CloseButton"].target = gameObject;
		// The close button runs the same end callback as Button2.
		Buttons["CloseButton"].functionName = "DidTapEnd";

		// Buy-again is disabled and greyed out when the unit shop scene reports that another
		// purchase is not possible.
		if (!Scene_UnitShop.SharedInstance.IsBuy()) {
			Buttons["Button1"].gameObject.GetComponent<UIButton>().isEnabled = false;
			Buttons["Button1"].gameObject.GetComponent<UIButton>().UpdateColor (false, false);
		}

		// Payment mode hides the ticket icon. Ticket mode hides the coin icon and loads the
		// ticket's atlas asynchronously.
		if (Scene_UnitShop.SharedInstance.IsPayment()) {
			SysFontLabels["PGM_Button1"].Text = Localization.Localize("UNIT_SHOP_ONE_MORE_PAYMENT");
			Sprites["PGM_TicketIcon"].gameObject.SetActive(false);
		} else {
			SysFontLabels["PGM_Button1"].Text = Localization.Localize("UNIT_SHOP_ONE_MORE_TICKET");
			Sprites["PGM_CoinIcon"].gameObject.SetActive(false);
			int ticketID = Scene_UnitShop.SharedInstance.GetTicketID();
			var item = new ItemData(ticketID, 1);
			MIRORIAApp.IconAssetManager.Load(item.AtlasName, (bundle, isError) => {
				if(isError || bundle == null) {
					return;
				}
				// Unity's overloaded null test is true once this view is destroyed, so a load that
				// finishes after the screen closes does not touch destroyed sprites.
				if(this == null) {
					return;
				}
				var atlas = (bundle as GameObject).GetComponent<UIAtlas>();
				this.Sprites["PGM_TicketIcon"].atlas = atlas;
				this.Sprites["PGM_TicketIcon"].spriteName = item.SpriteName;
			});
		}
		SysFontLabels["PGM_Unit"].Text = Scene_UnitShop.SharedInstance.GetCurrencyName();
		SysFontLabels["PGM_Price"].Text = Scene_UnitShop.SharedInstance.GetPrice().ToString();

		TutorialController.UpdatePoint(TutorialController.Point.ScoutResult, gameObject);
		
		StartCoroutine(StartUpEvent(m_unit, itemDatas));
	}

	/// <summary>
	/// 各種演出を開始させる
	/// </summary>
	private IEnumerator StartUpEvent(MIRORIA.OwnUnitData unitData, ItemData[] itemDatas) {
		bool bWait = true;
		// ユニットカードを表示する
		{
			// The card view has no parent, and its completion callback ends the first wait loop.
			GameObject unitView = MCUIManager.CreateChild(null, Dialog_UnitIconView);
			var component = unitView.AddComponent<Dialog_UnitIconView>();
			component.Init( unitData, () => {
				bWait = false;
			}	);
		}
		while (bWait) {
			yield return null;
		}
		
		//アイテムを表示する
		if (itemDatas != null) {
			foreach(var data in itemDatas) {
				GameObject result = MCUIManager.CreateChild(gameObject, Dialog_UnitShopBonus);
				result.AddComponent<Dialog_UnitShopBonus>().Init( data, null );
				// Unity reports the destroyed dialog object as null. Bonus dialogs therefore
				// appear one at a time, each after the previous one is dismissed.
				while (result != null) {
					yield return null;
				}
			}
		}

	}


	void DidTapBuy() {
		if (m_didBuy != null) {
			m_didBuy();
		}
	}

	void DidTapEnd() {
		if (m_didEnd != null) {
			m_didEnd();
		}
	}

	void DidTapNoteButton() {
		BridaFenWrapper.getInstance().openLegal();
	}
}
