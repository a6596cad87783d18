using System;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// Confirms selling items or weapons from the item list. The count runs from 1 to the number
/// held; the reply's item or weapon records (a count of 0 removes one) and money total are taken
/// before the item list is rebuilt.
/// </summary>
public class Dialog_ItemSaleCheck : MCView
{
	ItemData m_data;
	int m_count;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(ItemData data)
	{
		m_data = data;
		m_count = 1;

		InitInternalButton();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_ItemName"].Text = m_data.Name;

		Buttons["PlusButton"].target = gameObject;
		Buttons["PlusButton"].functionName = "DidTapPlus";
		Buttons["MinusButton"].target = gameObject;
		Buttons["MinusButton"].functionName = "DidTapMinus";
		Buttons["Button1"].target = gameObject;
		Buttons["Button1"].functionName = "DidTapSale";
		Buttons["Button2"].target = gameObject;
		Buttons["Button2"].functionName = "DidTapCancel";

		UpdateDisp();
	}

	private void UpdateDisp()
	{
		SysFontLabels["PGM_SaleNum"].Text = string.Format("{0}/{1}", m_count, m_data.Count);
		SysFontLabels["PGM_SaleMoney"].Text = (m_data.SalesValue * m_count).ToString();
		SysFontLabels["PGM_BeforeMoney"].Text = PlayerData.Money.ToString();
		SysFontLabels["PGM_AfterMoney"].Text = (PlayerData.Money + m_data.SalesValue * m_count).ToString();
	}

	private void DidTapPlus()
	{
		m_count = Math.Min(m_count + 1, m_data.Count);
		UpdateDisp();
	}

	private void DidTapMinus()
	{
		m_count = Math.Max(m_count - 1, 1);
		UpdateDisp();
	}

	/// <summary>
	/// Weapons are sold with WEAPON_DELETE, everything else with ITEM_DELETE.
	/// </summary>
	private void DidTapSale()
	{
		ReqApiBase req;
		if (m_data.Kind == ItemKind.WEAPON) {
			ReqApiWeaponDelete weaponReq = NetCommand.REQ_API_WEAPON_DELETE.ToRequest() as ReqApiWeaponDelete;
			weaponReq.weapon_index = m_data.Index;
			weaponReq.weapon_id = m_data.ID;
			weaponReq.weapon_count = m_count;
			req = weaponReq;
		} else {
			ReqApiItemDelete itemReq = NetCommand.REQ_API_ITEM_DELETE.ToRequest() as ReqApiItemDelete;
			itemReq.item_index = m_data.Index;
			itemReq.item_template_id = m_data.ID;
			itemReq.item_count = m_count;
			req = itemReq;
		}

		// Input stays blocked until the answer, so the sale cannot be sent twice.
		UICamera.allowInput = false;
		req.Connect((res) => {
			UICamera.allowInput = true;
			// On an error the dialog stays, and nothing local changes.
			if (res.IsError) {
				return;
			}

			if (res.Result.ContainsKey(ServerClassCode.RocItemList)) {
				ItemList.UpdateFrom(res.Result[ServerClassCode.RocItemList] as RocItemList);
			}
			if (res.Result.ContainsKey(ServerClassCode.RocWeaponList)) {
				EquipmentList.UpdateFrom(res.Result[ServerClassCode.RocWeaponList] as RocWeaponList);
			}
			if (res.Result.ContainsKey(ServerClassCode.RocMoneyInfo)) {
				PlayerData.PlayerSync.SetMoneyInfo(res.Result[ServerClassCode.RocMoneyInfo] as RocMoneyInfo);
			}

			DialogFactory.CreateOk(string.Empty, Localization.Localize("ITEM_LIST_SALE_SUCCESS"), Localization.Localize("DIALOG_BUTTON_002"), () => {
				Screen_ItemList.SharedInstance.UpdateList();
			}, true);
			Destroy(gameObject);
		});
	}

	private void DidTapCancel()
	{
		Destroy(gameObject);
	}
}
