using System;
using UnityEngine;
using MIRORIA;

/// <summary>
/// Confirms dismissing one unit, showing what it brings: its sale money and, for rarities that
/// give one, a ticket. The caller sends the request from didYes.
/// </summary>
public class Dialog_UnitDismissCheck : MCView
{
	Action m_didYes;
	Action m_didNo;

	protected override void OnDestroy()
	{
		m_didYes = null;
		m_didNo = null;
		base.OnDestroy();
	}

	public void Init(OwnUnitData unit, Action didYes, Action didNo)
	{
		m_didYes = didYes;
		m_didNo = didNo;

		InitInternalButton();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_UnitName"].Text = unit.Name;
		SysFontLabels["PGM_Money"].Text = unit.SaleValue.ToString();
		// Ticket 0 means the rarity gives none.
		if (unit.SaleTicketID != 0) {
			SysFontLabels["PGM_Ticket"].Text = new ItemData(unit.SaleTicketID, unit.SaleTicketValue).NameWithCount;
		} else {
			SysFontLabels["PGM_Ticket"].Text = string.Empty;
		}

		Buttons["Button1"].target = gameObject;
		Buttons["Button1"].functionName = "DidTapYes";
		Buttons["Button2"].target = gameObject;
		Buttons["Button2"].functionName = "DidTapNo";
	}

	/// <summary>
	/// The callback runs before the dialog is destroyed.
	/// </summary>
	private void DidTapYes()
	{
		if (m_didYes != null) {
			m_didYes();
		}
		Destroy(gameObject);
	}

	private void DidTapNo()
	{
		if (m_didNo != null) {
			m_didNo();
		}
		Destroy(gameObject);
	}
}
