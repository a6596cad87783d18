using System;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// Confirms using one tank food item: shows the tank before and after, sends ITEM_USE and takes
/// the new item counts, units and food from the reply. didUse runs after a successful use,
/// didCancel when the player backs out.
/// </summary>
public class Dialog_ItemUse : MCView
{
	ItemData m_data;
	Action m_didUse;
	Action m_didCancel;

	protected override void OnDestroy()
	{
		m_didUse = null;
		m_didCancel = null;
		base.OnDestroy();
	}

	public void Init(ItemData data, Action didUse = null, Action didCancel = null)
	{
		m_data = data;
		m_didUse = didUse;
		m_didCancel = didCancel;

		InitInternalButton();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_ItemName"].Text = m_data.Name;
		SysFontLabels["PGM_ItemNum"].Text = m_data.CountName;

		// The tank never fills past its maximum.
		RocPlayerSync playerSync = PlayerData.PlayerSync;
		int after = Math.Min(playerSync.FoodNow + m_data.UseTankRecovery, playerSync.FoodMax);
		SysFontLabels["PGM_TankNumBefore"].Text = playerSync.FoodNow.ToString();
		SysFontLabels["PGM_TankNumAfter"].Text = after.ToString();

		Buttons["Button1"].target = gameObject;
		Buttons["Button1"].functionName = "DidTapUse";
		Buttons["Button2"].target = gameObject;
		Buttons["Button2"].functionName = "DidTapCancel";
	}

	private void DidTapUse()
	{
		ReqApiItemUse req = NetCommand.REQ_API_ITEM_USE.ToRequest() as ReqApiItemUse;
		req.item_index = m_data.Index;
		req.item_template_id = m_data.ID;
		req.item_count = 1;
		// No unit: the food goes into the tank.
		req.unit_index = -1;

		// Input stays blocked until the answer, so the item cannot be used twice.
		UICamera.allowInput = false;
		req.Connect((res) => {
			UICamera.allowInput = true;
			// On an error, or a reply without the use record, the dialog stays and nothing local
			// changes.
			if (res.IsError || !res.Result.ContainsKey(ServerClassCode.RocItemUse)) {
				return;
			}

			RocItemUse ro = res.Result[ServerClassCode.RocItemUse] as RocItemUse;
			ItemList.UpdateFrom(ro.ItemList);
			MIRORIA.UnitList.UpdateFrom(ro.UnitList);
			PlayerData.PlayerSync.SetFoodInfo(ro.FoodInfo);

			if (m_didUse != null) {
				m_didUse();
			}
			Destroy(gameObject);
		});
	}

	private void DidTapCancel()
	{
		if (m_didCancel != null) {
			m_didCancel();
		}
		Destroy(gameObject);
	}
}
