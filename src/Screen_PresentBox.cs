/*
 * Screen listing unclaimed presents from the cached RocPresentList, paged and sorted by one of
 * four orders. UpdateList filters, sorts and restarts paging, and DidChangePage recreates the rows
 * of the current page. A claim first passes IsReceipt, which checks inventory limits by item
 * group. It then sends a gain request for one present or a comma-joined batch, and the list is
 * rebuilt when the result dialog closes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using MIRORIA;
using MIRORIA.Net;

public class Screen_PresentBox : MCView
{
	/// <summary>
	/// Result of IsReceipt; None means the present can be claimed.
	/// </summary>
	public enum ReceiptError
	{
		None = 0,
		UnitMax,     // ユニット満載
		FoodMax,     // おかずの個数超過
		FoodCapacity,// おかずの種類超過
		ItemMax,     // その他アイテムの個数超過
		MoneyMax,    // お金の個数超過
		TicketMax,   // チケット個数超過
	}

	public GameObject ListItem_PageSkip;
	public GameObject ListItem_PresentBox;

	public GameObject Dialog_UnitRelease;

	public UIList UIListRoot;

	public static Screen_PresentBox SharedInstance;

	private RocPresentList m_ro;
	
	private List<RocPresentInfo> m_list;

	private ListItem_PageSkip m_pageSkip;
	
	/// <summary>
	/// Index of the current order; UpdateList handles values 0 to 3.
	/// </summary>
	private int m_sortType = 0;
	
	protected override void OnDestroy()
	{
		if (m_pageSkip != null) {
			m_pageSkip.DidChangeEvent -= DidChangePage;
			GameObject.Destroy(m_pageSkip.gameObject);
		}

		base.OnDestroy();
	}

	#region MonoBehaviour methods
	
	void Awake()
	{
		// A newer instance replaces the static one; Destroy receives the older component itself,
		// not its GameObject.
		if (SharedInstance != null)
		{
			GameObject.Destroy(SharedInstance);
		}
		
		SharedInstance = this;
	}
	
	#endregion

	#region public methods

	public void Init()
	{
		// m_ro is read only here, and every later UpdateList rebuilds from this same object.
		m_ro = NetCache.SharedInstance.Get( ServerClassCode.RocPresentList ) as RocPresentList;

		InitInternalSysFontLabel();
		InitInternalButton();

		m_pageSkip = MCUIManager.CreateChild( gameObject, ListItem_PageSkip ).gameObject.GetComponent<ListItem_PageSkip>();
		m_pageSkip.DidChangeEvent += DidChangePage;
		
		UpdateList();

		Buttons[ "LogButton" ].target = gameObject;
		Buttons[ "LogButton" ].functionName = "DidTapLogButton";
		Buttons[ "ReceiptAllButton" ].target = gameObject;
		Buttons[ "ReceiptAllButton" ].functionName = "DidTapReceiptAll";

		Buttons[ "SortButton" ].target = gameObject;
		Buttons[ "SortButton" ].functionName = "DidTapSortButton";

		Buttons[ "BackButton" ].target = gameObject;
		Buttons[ "BackButton" ].functionName = "DidTapCloseButton";

		AnimationFade.SharedInstance.In( () =>
		                                {
			TutorialController.FirstTimeExp(gameObject, FirstTimeExpType.PRESENT_TOP );
		});

		TutorialController.UpdatePoint( TutorialController.Point.PresentBox, gameObject );
	}

	private void UpdateList()
	{
		// The sort label is refreshed on each rebuild so it matches m_sortType.
		SysFontLabels["Label_Sort"].Text = Scene_PresentBox.SharedInstance.GetPresentBoxSortTypeName(m_sortType);

		m_list = new List<RocPresentInfo>();

		foreach( RocPresentInfo item in m_ro.PresentList )
		{
			// Claimed entries are skipped, so m_list holds only unclaimed presents.
			if( item.IsReceipt == true ) continue;
			m_list.Add( item );
		}

		switch( m_sortType )
		{
		case 0:
			// Case 0 orders by GetTime descending; case 1 orders ascending.
			m_list.Sort( delegate( RocPresentInfo i, RocPresentInfo j ) { return j.GetTime - i.GetTime; } );
			break;

		case 1:
			m_list.Sort( delegate( RocPresentInfo i, RocPresentInfo j ) { return i.GetTime - j.GetTime; } );
			break;

		case 2:
			m_list.Sort( delegate( RocPresentInfo i, RocPresentInfo j )
			            {
				                // Entries with DeleteTime 0 go after all others, and the rest
				                // ascend. For example, DeleteTime values 0, 50, 20 sort to 20, 50,
				                // 0.
				                if( i.DeleteTime == 0 ) return j.DeleteTime == 0 ? 0 : 1;
				                if( j.DeleteTime == 0 ) return i.DeleteTime == 0 ? 0 : -1;
				                return i.DeleteTime - j.DeleteTime;
			            } );
			break;

		case 3:
			m_list.Sort( delegate( RocPresentInfo i, RocPresentInfo j ) 
			            {
				                // Mirror of case 2: DeleteTime 0 entries come first, then the rest
				                // descend, so 0, 20, 50 sort to 0, 50, 20.
				                if( i.DeleteTime == 0 ) return j.DeleteTime == 0 ? 0 : -1;
				                if( j.DeleteTime == 0 ) return i.DeleteTime == 0 ? 0 : 1;
				                return j.DeleteTime - i.DeleteTime;
			            } );
			break;

		}

		// Every refresh restarts paging at index 0, passing 20 as the second argument.
		m_pageSkip.Init( m_list.Count, 20 );
		m_pageSkip.SetPageIndex( 0 );
		
		DidChangePage( m_pageSkip );

		// The empty background shows only when no unclaimed present remains.
		if (m_list.Count <= 0) {
			transform.Find("NoItem_BG").gameObject.SetActive(true);
		} else {
			transform.Find("NoItem_BG").gameObject.SetActive(false);
		}

	}

	private void DidChangePage( ListItem_PageSkip pageSkip )
	{
		//フレームのズレ防止
		UIListRoot.Items.Remove(pageSkip.GetComponent<UIListItem>());
		UIListRoot.ClearItems(true);
		
		pageSkip.AddListItem(UIListRoot);
		
		//リストアイテムを作り直す
		int pageTopIndex = pageSkip.GetNowPageTopIndex();
		// Builds one row per m_list index, starting at GetNowPageTopIndex and covering
		// GetNowPageItemLength entries, each wired to DidTapReceipt.
		for(int i = pageTopIndex; i < (pageTopIndex + pageSkip.GetNowPageItemLength()); i++) {
			GameObject item = UIListRoot.CreateItem( ListItem_PresentBox ).gameObject;
			item.GetComponent< ListItem_PresentBox >().Init( m_list[i], DidTapReceipt );
		}
		
		pageSkip.AddListItem(UIListRoot);
		//リストを更新する
		UIListRoot.Reposition (true, true);
	}

	public ReceiptError IsReceipt( RocPresentInfo info )
	{
		// Only bits 16 to 23 of the template id select the check; for example, 0x441234 & 0xFF0000
		// gives 0x440000.
		switch( info.GetItemTemplateId & 0xFF0000 )
		{
		case 0x100000:
			// Blocks only when the unit list has already reached PlayerData.UnitMax.
			if( UnitList.List.Count >= PlayerData.UnitMax ) return ReceiptError.UnitMax;
			break;

		case 0x440000:
		{
			ItemData data = ItemList.GetDataFromID( info.GetItemTemplateId );
			if( data != null )
			{
				// A held item fails when its count would pass CountMax, for example 95 held plus
				// 10 against a maximum of 100. An item not yet held fails only when the food item
				// count has reached FoodItemMax.
				if( data.Count + info.GetItemCount > data.CountMax ) return ReceiptError.FoodMax;
			}
			else
			{
				if( ItemList.GetFoodItemCount() >= PlayerData.FoodItemMax ) return ReceiptError.FoodCapacity;
			}
		}
			break;

		case 0x410000:
		case 0x420000:
		case 0x480000:
		case 0x490000:
		case 0x4A0000:
		{
			ItemData data = ItemList.GetDataFromID( info.GetItemTemplateId );
			// In these groups an item not yet held is never blocked.
			if( data != null && data.Count + info.GetItemCount > data.CountMax ) return ReceiptError.ItemMax;
		}
			break;

		case 0x200000:
		case 0x210000:
		{
			ItemData data = EquipmentList.GetDataFromID( info.GetItemTemplateId );
			if( data != null && data.Count + info.GetItemCount > data.CountMax ) return ReceiptError.ItemMax;
		}
			break;

		case 0xA00000:
		{
			TicketData data = TicketList.GetDataFromID( info.GetItemTemplateId );
			if( data != null && data.Count + info.GetItemCount > data.CountMax ) return ReceiptError.TicketMax;
		}
			break;
			
		default:
			// Only the exact id 0xF00000 is checked. For example, Money 9999990 plus 10 gives
			// 10000000, which is above 9999999, so the result is MoneyMax.
			if( ( info.GetItemTemplateId == 0xF00000 ) && ( PlayerData.Money + info.GetItemCount > 9999999 ) )
			{
				return ReceiptError.MoneyMax;
			}
			break;
		}
		
		return ReceiptError.None;
	}
	
	public void DidTapReceipt( RocPresentInfo info )
	{
		// Expired presents are rejected before any limit check or request.
		if( info.IsTimeLimit() == true )
		{
			DialogFactory.CreateOk( string.Empty, Localization.Localize( "PRESENT_BOX_GET_ERROR_001" ), Localization.Localize( "DIALOG_BUTTON_002" ), null, true );
			return;
		}

		switch( IsReceipt( info ) )
		{
		case ReceiptError.None:
			break;

		case ReceiptError.UnitMax:
			{
				// A full unit list opens the unit release dialog instead of the generic error.
				GameObject go = MCUIManager.CreateChild( gameObject, Dialog_UnitRelease );
				go.GetComponent<Dialog_UnitRelease>().Init();
			}
			return;

		default:
			DialogFactory.CreateOk( string.Empty, Localization.Localize( "PRESENT_BOX_GET_ERROR_002" ), Localization.Localize( "DIALOG_BUTTON_002" ), () => {}, true );
			return;
		}

		ReqApiPresentGain req = NetCommand.REQ_API_PRESENT_GAIN.ToRequest() as ReqApiPresentGain;
		req.present_index = info.PresentIndex.ToString();
		
		// Input stays disabled until the response arrives, which blocks repeat taps during the
		// request.
		UICamera.allowInput = false;
		req.Connect( delegate( NetResponse res )
		{
			UICamera.allowInput = true;
			
			if( res.IsError == true )
			{
				// On error the list is left as it is, with input already restored.
				return;
			}

			QuestClear.IsPlayReq( () =>
			{
				// These three ids show a limit message with the count and the matching PlayerData
				// limit. They return before the success dialog is reached.
				switch( info.GetItemTemplateId )
				{
				//ユニット
				case 0xF00003:
					DialogFactory.CreateOk( 
					                       string.Empty, 
					                       string.Format( Localization.Localize( "PRESENT_BOX_GET_WORK_UNIT_MAX" ), info.GetItemCount, PlayerData.UnitMax ), 
					                       Localization.Localize( "DIALOG_BUTTON_002" ), 
					                       () => { UpdateList(); }, 
					                       true );
					return;
					
				case 0xF00006:
					DialogFactory.CreateOk( 
					                       string.Empty, 
					                       string.Format( Localization.Localize( "PRESENT_BOX_GET_WORK_FOOD_MAX" ), info.GetItemCount, PlayerData.FoodMax ), 
					                       Localization.Localize( "DIALOG_BUTTON_002" ), 
					                       () => { UpdateList(); }, 
					                       true );
					return;
					
				case 0xF00007:
					DialogFactory.CreateOk( 
					                       string.Empty, 
					                       string.Format( Localization.Localize( "PRESENT_BOX_GET_WORK_FOOD_ITEM_MAX" ), info.GetItemCount, PlayerData.FoodItemMax ), 
					                       Localization.Localize( "DIALOG_BUTTON_002" ), 
					                       () => { UpdateList(); }, 
					                       true );
					return;
				}

				// A temporary ItemData built from the present's fields, used only to format the
				// name with its count for the message.
				ItemData item = new ItemData( info.GetItemTemplateId, info.GetItemCount, info.Name, info.Value00, info.Value01, info.Value02, info.Value03, info.Value04, info.Value05, info.Value06 );

				string message = string.Format( Localization.Localize( "PRESENT_BOX_GET_SUCCESS" ), item.NameWithCount );

				DialogFactory.CreateOk( string.Empty, message, Localization.Localize( "DIALOG_BUTTON_002" ), () =>
				{
					UpdateList();
				}, true );
			} );
		} );
	}

	public void DidTapReceiptAll()
	{
		string presentIndexList = string.Empty;

		int count = 0;

		foreach( RocPresentInfo info in m_list )
		{
			// At most 30 presents go into one request. Claimed, expired or over-limit presents are
			// skipped and do not count toward the 30.
			if( count >= 30 ) break;

			if( info.IsReceipt == true ) continue;
			if( info.IsTimeLimit() == true ) continue;
			if( IsReceipt( info ) != ReceiptError.None ) continue;

			// Indices are comma-joined, so 12, 15 and 20 give "12,15,20", which is then
			// URL-escaped.
			if( presentIndexList.Length > 0 ) presentIndexList += ",";
			presentIndexList += info.PresentIndex.ToString();

			count++;
		}

		// If nothing is eligible, no request is sent.
		if( presentIndexList.Length == 0 )
		{
			DialogFactory.CreateOk( string.Empty, Localization.Localize( "PRESENT_BOX_GET_ERROR_000" ), Localization.Localize( "DIALOG_BUTTON_002" ), () => {}, true );
			return;
		}

		ReqApiPresentGain req = (ReqApiPresentGain)NetCommand.REQ_API_PRESENT_GAIN.ToRequest();
		req.present_index = WWW.EscapeURL( presentIndexList );

		UICamera.allowInput = false;
		req.Connect( ( NetResponse res ) =>
		{
			UICamera.allowInput = true;

			if( res.IsError == true ) return;

			DialogFactory.CreateOk( string.Empty, Localization.Localize( "PRESENT_BOX_GET_SUCCESS_ALL" ), Localization.Localize( "DIALOG_BUTTON_002" ), () =>
			{
				UpdateList();
			}, true );
		} );
	}

	public void DidTapLogButton()
	{
		Scene_PresentBox.SharedInstance.ScreenPresentBoxLog();
	}

	public RocPresentInfo GetDataFromIndex(Int32 presentIndex) {
		// Searches only m_list, so a claimed present is not found and the result is null.
		return m_list.Find(i => i.PresentIndex == presentIndex);
	}

	public void DidTapSortButton()
	{
		Scene_PresentBox.SharedInstance.OpenDialogSort( ( int index ) =>
		{
			// An index of -1 from the sort dialog leaves the order unchanged.
			if( index == -1 ) return;
			
			m_sortType = index;
			
			UpdateList();

		}, m_sortType );
	}
	
	#endregion
	
	#region private methods
	
	void DidTapCloseButton()
	{
		if( Screen_Dock.SharedInstance != null )
		{
			Screen_Dock.SharedInstance.GoToSceneTop( null );
		}
	}

	#endregion
}
