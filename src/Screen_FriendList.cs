/*
 * Paged friend list screen that its owner must Init after instantiating. Init creates the page
 * skip, subscribes DidChangePage, sends the sort button's taps to DidTapSort by name, and builds
 * the first page. UpdateList always pages over 32 entries, 10 per page, and DidChangePage only
 * creates that many ListItem_FriendList rows, with no friend data passed to them. DidTapSort
 * stores the chosen sort index in m_sortType and rebuilds from page 0. OnDestroy detaches and
 * destroys the page skip before the base teardown.
 */
using UnityEngine;
using System.Collections.Generic;

public class Screen_FriendList : MCView
{
    public enum FriendSortType
    {
        LOGIN_NEW,
        LOGIN_OLD,
    }

    public GameObject ListItem_PageSkip;
    public GameObject ListItem_FriendList;
    public GameObject Dialog_SortList;

    public UIList UIListRoot;

    public static Screen_FriendList SharedInstance;

    private int m_sortType;

    private List<MIRORIA.Net.RocPaymentInfo> m_list;
    private ListItem_PageSkip m_pageSkip;

    protected override void OnDestroy()
    {
        if (m_pageSkip != null)
        {
            // Detached first so destroying the page skip cannot call back into this screen.
            m_pageSkip.DidChangeEvent -= DidChangePage;
            Destroy(m_pageSkip.gameObject);
        }

        base.OnDestroy();
    }

	private void Awake ()
	{
		// An earlier instance, if any, is passed to Destroy before SharedInstance is pointed at
		// this one.
		if(SharedInstance!=null)
			Destroy(SharedInstance);
		
		SharedInstance = this;
	}

    public void Init()
    {
        InitInternalButton();

        m_pageSkip = MCUIManager.CreateChild(gameObject, ListItem_PageSkip).gameObject.GetComponent<ListItem_PageSkip>();
        m_pageSkip.DidChangeEvent += DidChangePage;

        // Wired by target and function name, so DidTapSort is reached by its name string; renaming
        // the method breaks the button.
        Buttons["SortButton"].target = this.gameObject;
        Buttons["SortButton"].functionName = "DidTapSort";

        UpdateList();
    }

    private void UpdateList()
    {
        // Always resets to page 0 of 32 entries with 10 per page, whatever m_sortType holds.
        m_pageSkip.Init(32,10);
        m_pageSkip.SetPageIndex(0);
        DidChangePage(m_pageSkip);
    }

    void DidChangePage(ListItem_PageSkip pageSkip)
    {
        // The page skip row is removed first so ClearItems keeps it; AddListItem below puts it
        // back at the end.
        UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
        UIListRoot.ClearItems(true);

        int index = pageSkip.GetNowPageTopIndex();
        for (int i = index; i < index + pageSkip.GetNowPageItemLength(); i++)
        {
            UIListRoot.CreateItem(ListItem_FriendList);
        }

        // ページ送りボタンをもっているので追加する
        pageSkip.AddListItem(UIListRoot);
        // リストアイテムの設定が終わったら並べる
        UIListRoot.Reposition(true, true);
    }

    void DidTapSort()
    {
        List<string> friendTypeStrs = new List<string>();
        // Each label key is built from the enum name, for example FRIEND_LIST_SORT_TYPE_LOGIN_NEW,
        // in declaration order, so a dialog index lines up with a FriendSortType value.
        foreach (FriendSortType fst in System.Enum.GetValues(typeof(FriendSortType)))
        {
            friendTypeStrs.Add(Localization.Localize("FRIEND_LIST_SORT_TYPE_"+fst.ToString()));
        }

        GameObject obj = MCUIManager.CreateChild(gameObject, Dialog_SortList);
        obj.GetComponent<Dialog_SortList>().Init(friendTypeStrs.ToArray(), Localization.Localize("FRIEND_LIST_SORT_TITLE"), (index) =>
        {
            // An index of -1 leaves the sort type and the list unchanged.
            if (index == -1)
            {
                return;
            }

            this.m_sortType = index;
            UpdateList();
        },
        this.m_sortType);
    }
}
