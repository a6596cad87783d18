using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chooser for sort orders, filters and other short lists. Tapping a row moves the check mark;
/// OK hands back the checked index and closing hands back -1. Rows are clones of the dialog's
/// Listitem_SortList row, so they keep the name the tutorial locks them by.
/// </summary>
public class Dialog_SortList : MCView
{
	public UIList UIListRoot;

	private Action<int> m_didEnd;
	private int m_index;
	private List<GameObject> m_rows = new List<GameObject>();

	protected override void OnDestroy()
	{
		m_didEnd = null;
		base.OnDestroy();
	}

	/// <summary>
	/// current is the row checked at first; the callback gets the checked row, or -1 on close.
	/// </summary>
	public void Init(string[] titles, string title, Action<int> didEnd, int current)
	{
		m_didEnd = didEnd;
		m_index = current;

		InitInternalButton();
		InitInternalSysFontLabel();

		SysFontLabels["PGM_Title"].Text = title;

		// The row in the dialog is only the model for the list rows.
		GameObject model = transform.Find("Listitem_SortList").gameObject;
		model.SetActive(false);
		foreach (string name in titles)
		{
			UIListItem item = UIListRoot.CreateItem(model);
			item.gameObject.SetActive(true);
			item.transform.Find("PGM_Name").GetComponent<UISysFontLabel>().Text = name;
			UIButtonMessage button = item.GetComponent<UIButtonMessage>();
			button.target = gameObject;
			button.functionName = "DidTapRow";
			m_rows.Add(item.gameObject);
		}
		UpdateCheck();
		UIListRoot.Reposition(true, true);

		Buttons["OKButton"].target = gameObject;
		Buttons["OKButton"].functionName = "DidTapOK";
		Buttons["CloseButton"].target = gameObject;
		Buttons["CloseButton"].functionName = "DidTapClose";
	}

	private void UpdateCheck()
	{
		for (int i = 0; i < m_rows.Count; i++)
		{
			m_rows[i].transform.Find("Check").gameObject.SetActive(i == m_index);
		}
	}

	private void DidTapRow(GameObject row)
	{
		m_index = m_rows.IndexOf(row);
		UpdateCheck();
	}

	/// <summary>
	/// The callback runs before the dialog is destroyed.
	/// </summary>
	private void DidTapOK()
	{
		if (m_didEnd != null) {
			m_didEnd(m_index);
		}
		Destroy(gameObject);
	}

	private void DidTapClose()
	{
		if (m_didEnd != null) {
			m_didEnd(-1);
		}
		Destroy(gameObject);
	}
}
