using System;
using UnityEngine;

/// <summary>
/// Page control row that the list screens keep at the end of their UIList. It only counts pages:
/// the screen reads the top index and the length of the current page and fills the rows itself.
/// </summary>
public class ListItem_PageSkip : MCView
{
	private int m_totalCount;		//!< 全アイテム数.
	private int m_pageItemCount;	//!< 1ページのアイテム数.
	private int m_pageIndex;		//!< 現在のページ(0から).

	/// <summary>
	/// Raised when the player turns the page; SetPageIndex from code does not raise it.
	/// </summary>
	public event Action<ListItem_PageSkip> DidChangeEvent;

	protected override void OnDestroy()
	{
		DidChangeEvent = null;
		base.OnDestroy();
	}

	/// <summary>
	/// 全アイテム数と1ページのアイテム数を設定する. The page stays where it was, within the new range.
	/// </summary>
	public void Init(int totalCount, int pageItemCount)
	{
		InitInternalButton();
		InitInternalLabel();

		m_totalCount = totalCount;
		m_pageItemCount = pageItemCount;

		Buttons["PrevButton"].target = gameObject;
		Buttons["PrevButton"].functionName = "DidTapPrev";
		Buttons["NextButton"].target = gameObject;
		Buttons["NextButton"].functionName = "DidTapNext";

		SetPageIndex(m_pageIndex);
	}

	/// <summary>
	/// Moves to a page, kept between the first and the last one, e.g. 23 items of 10 have pages 0
	/// to 2.
	/// </summary>
	public void SetPageIndex(int index)
	{
		m_pageIndex = Mathf.Clamp(index, 0, PageCount - 1);

		Labels["PGM_Page"].text = string.Format("{0}/{1}", m_pageIndex + 1, PageCount);
		Buttons["PrevButton"].gameObject.SetActive(m_pageIndex > 0);
		Buttons["NextButton"].gameObject.SetActive(m_pageIndex < PageCount - 1);
	}

	/// <summary>
	/// An empty list still counts as one page, with no items on it.
	/// </summary>
	private int PageCount
	{
		get { return Math.Max(1, (m_totalCount + m_pageItemCount - 1) / m_pageItemCount); }
	}

	public int GetNowPageTopIndex()
	{
		return m_pageIndex * m_pageItemCount;
	}

	/// <summary>
	/// The last page holds what is left, e.g. 3 of 23 items at 10 per page.
	/// </summary>
	public int GetNowPageItemLength()
	{
		return Math.Max(0, Math.Min(m_pageItemCount, m_totalCount - GetNowPageTopIndex()));
	}

	/// <summary>
	/// ページ送りをリストの最後に追加する. Added again, it moves to the end (it is in the list once).
	/// </summary>
	public void AddListItem(UIList list)
	{
		list.Items.Remove(GetComponent<UIListItem>());
		list.AddItem(GetComponent<UIListItem>());
	}

	private void DidTapPrev()
	{
		ChangePage(m_pageIndex - 1);
	}

	private void DidTapNext()
	{
		ChangePage(m_pageIndex + 1);
	}

	private void ChangePage(int index)
	{
		int old = m_pageIndex;
		SetPageIndex(index);
		if (m_pageIndex == old) {
			return;
		}
		if (DidChangeEvent != null) {
			DidChangeEvent(this);
		}
	}
}
