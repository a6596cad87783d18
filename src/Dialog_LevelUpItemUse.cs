using System;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;

/// <summary>
/// Chooses how many of one strengthening item to feed the base unit, from 1 to the limit the
/// level-up screen worked out, showing the experience gained and the money it costs. didUse gets
/// the item and the count; the screen sends the request.
/// </summary>
public class Dialog_LevelUpItemUse : MCView
{
	OwnUnitData m_unit;
	ItemData m_data;
	int m_limit;
	int m_count;
	Action<ItemData, int> m_didUse;

	protected override void OnDestroy()
	{
		m_didUse = null;
		base.OnDestroy();
	}

	public void Init(OwnUnitData unit, ItemData data, int limit, Action<ItemData, int> didUse)
	{
		m_unit = unit;
		m_data = data;
		m_limit = limit;
		m_count = 1;
		m_didUse = didUse;

		InitInternalButton();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_ItemName"].Text = m_data.Name;

		Buttons["PlusButton"].target = gameObject;
		Buttons["PlusButton"].functionName = "DidTapPlus";
		Buttons["MinusButton"].target = gameObject;
		Buttons["MinusButton"].functionName = "DidTapMinus";
		Buttons["Button1"].target = gameObject;
		Buttons["Button1"].functionName = "DidTapUse";
		Buttons["Button2"].target = gameObject;
		Buttons["Button2"].functionName = "DidTapCancel";

		UpdateDisp();
	}

	private void UpdateDisp()
	{
		int money = MIRORIAApp.ItemTemplateManager.Get<Tm_item_use_money_list>().GetUseMoney(m_data.UseMoneyType, m_unit.Level);
		SysFontLabels["PGM_UseNum"].Text = string.Format("{0}/{1}", m_count, m_limit);
		SysFontLabels["PGM_Exp"].Text = (m_data.GetExpValue(m_unit.Attribute) * m_count).ToString();
		SysFontLabels["PGM_Money"].Text = (money * m_count).ToString();
	}

	private void DidTapPlus()
	{
		m_count = Math.Min(m_count + 1, m_limit);
		UpdateDisp();
	}

	private void DidTapMinus()
	{
		m_count = Math.Max(m_count - 1, 1);
		UpdateDisp();
	}

	/// <summary>
	/// The callback runs before the dialog is destroyed.
	/// </summary>
	private void DidTapUse()
	{
		if (m_didUse != null) {
			m_didUse(m_data, m_count);
		}
		Destroy(gameObject);
	}

	private void DidTapCancel()
	{
		Destroy(gameObject);
	}
}
