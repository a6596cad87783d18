/*
 * Screen listing present history from the cached RocPresentLogList, rebuilt the same way as the
 * present box. UpdateList filters, sorts and restarts paging, and DidChangePage recreates the rows
 * for the current page. The back button returns to the present box screen through
 * Scene_PresentBox.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using MIRORIA;
using MIRORIA.Net;

public class Screen_PresentBoxLog : MCView {
	public GameObject ListItem_PageSkip;
	public GameObject ListItem_PresentBoxLog;
	public UIList UIListRoot;
	
	public static Screen_PresentBoxLog SharedInstance;

    public RocPresentLogList m_ro;
	
	private List<RocPresentLogInfo> m_list;
	
	private ListItem_PageSkip m_pageSkip;		
	
	private int m_sortType = 0;
	
	protected override void OnDestroy() {
		if( m_pageSkip != null ) {
			m_pageSkip.DidChangeEvent -= DidChangePage;
			GameObject.Destroy( m_pageSkip.gameObject );
		}
		
		base.OnDestroy();
	}
	#region MonoBehaviour methods
	
	void Awake() {
		if( SharedInstance != null ) GameObject.Destroy( SharedInstance );
		SharedInstance = this;
	}
	
	#endregion
	#region public methods
	
	public void Init() {
        m_ro = NetCache.SharedInstance.Get( ServerClassCode.RocPresentLogList ) as RocPresentLogList;
		
		InitInternalSysFontLabel();
		InitInternalButton();
		
		m_pageSkip = MCUIManager.CreateChild( gameObject, ListItem_PageSkip ).gameObject.GetComponent<ListItem_PageSkip>();
		m_pageSkip.DidChangeEvent += DidChangePage;
		
		UpdateList();
		
		Buttons[ "BackButton" ].target = gameObject;
		Buttons[ "BackButton" ].functionName = "DidTapBackButton";

		AnimationFade.SharedInstance.In( null );
	}
	
	private void UpdateList() {
		m_list = new List<RocPresentLogInfo>();
		
		foreach( RocPresentLogInfo item in m_ro.PresentLogList ) {
			// Entries with LogState 0 are left out of the list.
			if( item.LogState == 0 ) continue;
			m_list.Add( item );
		}

		// Only orders 0 (LogTime descending) and 1 (LogTime ascending) are handled; any other
		// m_sortType keeps the order in which the log arrived.
		switch( m_sortType ) {
		case 0:
			m_list.Sort( delegate( RocPresentLogInfo i, RocPresentLogInfo j ) { return j.LogTime - i.LogTime; } );
			break;
		case 1:
			m_list.Sort( delegate( RocPresentLogInfo i, RocPresentLogInfo j ) { return i.LogTime - j.LogTime; } );
			break;
		}
		
		// Restarts paging at index 0, passing 10 as the second argument where the present box
		// passes 20.
		m_pageSkip.Init( m_list.Count, 10 );
		m_pageSkip.SetPageIndex( 0 );
		
		DidChangePage( m_pageSkip );

		if (m_list.Count <= 0) {
			transform.Find("NoItem_BG").gameObject.SetActive(true);
		} else {
			transform.Find("NoItem_BG").gameObject.SetActive(false);
		}
	}
	
	private void DidChangePage( ListItem_PageSkip pageSkip ) {
		//フレームのズレ防止
		UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
		UIListRoot.ClearItems(true);
		
		//リストアイテムを作り直す
		int pageTopIndex = pageSkip.GetNowPageTopIndex();
		// Builds one row per m_list index, starting at GetNowPageTopIndex and covering
		// GetNowPageItemLength entries.
		for(int i = pageTopIndex; i < (pageTopIndex + pageSkip.GetNowPageItemLength()); i++) {
			GameObject item = UIListRoot.CreateItem( ListItem_PresentBoxLog ).gameObject;
			item.GetComponent< ListItem_PresentBoxLog >().Init( m_list[i] );
		}
		
		pageSkip.AddListItem(UIListRoot);
		//リストを更新する
		UIListRoot.Reposition (true, true);
	}
	
	public void DidTapBackButton() {
		Scene_PresentBox.SharedInstance.ScreenPresentBox();
	}

	public void DidTapSortButton() {
		// An index of -1 from the sort dialog keeps the current order.
		Scene_PresentBox.SharedInstance.OpenDialogSort( ( int index ) => {
			if( index == -1 ) return;
			
			m_sortType = index;
			
			UpdateList();
		}, m_sortType );
	}
	
	#endregion
}
