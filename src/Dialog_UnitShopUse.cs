/*
 * Shows a confirmation dialog for spending tickets on a shop offer. It fills labels with the
 * tickets held and the count left after paying, disables Yes when the player holds fewer than the
 * price, shows the first-free icon when the offer says so, and reports the dialog to the tutorial.
 * Init must run before any tap, because it stores the callbacks and wires both buttons.
 */
using UnityEngine;
using MIRORIA.Net;

public class Dialog_UnitShopUse : MCView
{
	public Dialog_UnitShopUse()
	{
	}

	/// <summary>
	/// Set by Init and may stay null; each tap handler checks for null before calling.
	/// </summary>
	System.Action m_didYes;
	System.Action m_didNo;

	override protected void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(RocTicketShopInfo info, System.Action didYes = null, System.Action didNo = null)
	{
		m_didYes = didYes;
		m_didNo  = didNo;
		InitInternalSysFontLabel();
		InitInternalButton();
		InitInternalSprite();

		string ticketName = "チケット";
		SysFontLabels["PGM_Message"].Text = string.Format(Localization.Localize("UNIT_SHOP_DIALOG_TICKET_BODY"), ticketName);
		SysFontLabels["PGM_TicketName"].Text = ticketName;

		var ticketData = MIRORIA.TicketList.GetDataFromID(info.TicketId);

		// A ticket with no entry in the list counts as zero held.
		int hasTicketCount = ticketData == null ? 0 : ticketData.Count;
		// Can go negative: holding 3 with a price of 5 shows -2, and the check below then disables
		// Yes.
		int afterTicketCount = hasTicketCount - info.NowPrice;
		SysFontLabels["PGM_BeforeCoin"].Text = hasTicketCount.ToString();
		SysFontLabels["PGM_AfterCoin"].Text = afterTicketCount.ToString();

		// The buttons call these methods by name on this game object, so renaming DidTapYes or
		// DidTapNo breaks the wiring.
		Buttons["Button1"].target = gameObject;
		Buttons["Button1"].functionName = "DidTapYes";
		Buttons["Button2"].target = gameObject;
		Buttons["Button2"].functionName = "DidTapNo";

		// 購入ボタンを非活性化する
		if (hasTicketCount < info.NowPrice)
		{
			Buttons["Button1"].gameObject.GetComponent<UIButton>().isEnabled = false;
			Buttons["Button1"].gameObject.GetComponent<UIButton>().UpdateColor(Buttons["Button1"].gameObject.GetComponent<UIButton>().isEnabled, false);
		}

		// 無料表示を行うかどうか
		if(info.IsFirstPriceless())
		{
			Sprites["FirstFreeIcon"].enabled = true;
		}
		else
		{
			Sprites["FirstFreeIcon"].enabled = false;
		}

		TutorialController.UpdatePoint(TutorialController.Point.ScoutDialog, gameObject);
	}

	public void DidTapYes()
	{
		if (m_didYes != null) {
			m_didYes();
		}
		// The dialog is destroyed after the callback whether or not a callback was given.
		Destroy(gameObject);
	}

	public void DidTapNo()
	{
		if (m_didNo != null) {
			m_didNo();
		}
		Destroy(gameObject);
	}
}
