/*
 * Runs the login-bonus sequence as a screen with a single shared instance. Init starts the
 * LoginBonus coroutine, which opens a tappable guide character and then steps through any
 * beginner, normal and event bonuses in PlayerData. Each step creates or reuses the one
 * Dialog_LoginBonus in m_dialog, marks earlier stamps, plays today's stamp, and waits for a tap on
 * each message. When all steps finish, the character is closed and PlayerData.GainLoginBonus is
 * called. The dialog's close button returns here through DidTapCloseButton, which runs the end
 * callback and destroys the screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MIRORIA;
using Net = MIRORIA.Net;

public class Screen_LoginBonus : MCView
{
	public GameObject Dialog_LoginBonusEvent;
	public GameObject Dialog_LoginBonusNormal;
	public GameObject Dialog_LoginBonusBeginner;
	/// <summary>
	/// The single open dialog, replaced or reused by the CreateDialog methods.
	/// </summary>
	Dialog_LoginBonus m_dialog;
	
	public GameObject DialogAnchor;
	public GameObject ListItem_LoginBonus;
	
	public GameObject NaviChara;
	public GameObject NaviCharaAnchor;

	public UIList UIListRoot;
	public UICenterOnChildEx Center;

	/// <summary>
	/// Set in Awake and used by Dialog_LoginBonus to send close taps back here.
	/// </summary>
	public static Screen_LoginBonus SharedInstance;

	/// <summary>
	/// True while MessageNaviChara waits, and cleared by a tap on the guide character.
	/// </summary>
	bool bNaviTap;
	GameObject NaviCharaObject;

	Action m_didEnd;
    List<GameObject> m_objList;
    
    //==============================================
    // MonoBehaviour functions
    //==============================================

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	void Awake()
	{
		// Destroying the previous instance removes only that component, not its GameObject, and
		// the newest screen becomes the shared one.
		if ( SharedInstance != null ) {
			Destroy( SharedInstance );
		}
		
		SharedInstance = this;
	}

    //==============================================
    // Public functions
    //==============================================

	public void Init( Net.RocLoginBonusInfo info, Action didEnd = null)
	{
		// Kept for DidTapCloseButton.
		m_didEnd = didEnd;

		StartCoroutine( LoginBonus() );
	}

	IEnumerator LoginBonus()
	{
		OpenNaviChara();
		// Input is turned on so that taps on the guide character can advance the messages.
		UICamera.allowInput = true;

		if ( PlayerData.LoginBonusInfo != null ) {
			Net.RocLoginBonusInfo info = PlayerData.LoginBonusInfo;
			// A value of -1 means that part is absent. The order is beginner gain, normal gain,
			// next beginner, then next normal, each finishing before the next starts.
			if ( info.BeginnerBonusNo != -1 ) {
				yield return StartCoroutine( GainBeginnerLoginBonus( info.BeginnerBonusNo ) );
			}
			if ( info.LoginBonusTableNo != -1 ) {
				yield return StartCoroutine( GainNormalLoginBonus( info.LoginBonusTableNo, info.LoginBonusIndex ) );
			}
			if ( info.NextBeginnerBonusNo != -1 ) {
				yield return StartCoroutine( NextBeginnerLoginBonus( info.NextBeginnerBonusNo ) );
			}
			if ( info.NextLoginBonusTableNo != -1 ) {
				yield return StartCoroutine( NextNormalLoginBonus( info.NextLoginBonusTableNo, info.NextLoginBonusIndex ) );
			}
		}

		if ( PlayerData.EventLoginBonusInfo != null ) {
			Net.RocEventLoginBonusInfo info = PlayerData.EventLoginBonusInfo;
			// The event gain is at LoginCount-1 and the preview at LoginCount. For example,
			// LoginCount 3 plays stamp 2 for count 3, then previews count 4 with stamps 0 to 2
			// shown.
			yield return StartCoroutine( GainEventLoginBonus( info.EventId, info.LoginCount-1 ) );
			yield return StartCoroutine( NextEventLoginBonus( info.EventId, info.LoginCount ) );
		}
		
		CloseNaviChara();
		PlayerData.GainLoginBonus();
	}

	/// <summary>
	/// The normal index is 0-based. Stamps 0 to index-1 are shown and stamp index is animated.
	/// </summary>
	IEnumerator GainNormalLoginBonus( int tableNo, int index )
	{
		CreateDialogNormal(tableNo);

		for ( int i = 0; i < index; ++i ) {
			m_dialog.StampDisp( i, true );
		}
		m_dialog.StampPlay( index );

		string item = GetBonusItemNameNormal( tableNo, index );
		string message = string.Format( Localization.Localize("LOGIN_BONUS_GAIN_ITEM"), item );
		yield return StartCoroutine( MessageNaviChara( message ) );
	}

	IEnumerator NextNormalLoginBonus( int tableNo, int index )
	{
		CreateDialogNormal(tableNo);

		for ( int i = 0; i < index; ++i ) {
			m_dialog.StampDisp( i, true );
		}
		
		string item = GetBonusItemNameNormal( tableNo, index );
		{
			string message = string.Format( Localization.Localize("LOGIN_BONUS_NEXT_ITEM"), item );
			yield return StartCoroutine( MessageNaviChara( message ) );
		}

		// 特別なログインボーナス
		Net.Tm_login_bonus_list_list data = MIRORIAApp.ItemTemplateManager.Get<Net.Tm_login_bonus_list>().GetDataFromNextSpecialBonus( tableNo, index );
		if ( data != null ) {
			var _item = new ItemData( data.gain_item_template_id, data.gain_item_count );
			// The first value is data.index - index + 1. For example, index 3 with the next
			// special row at index 6 gives 4.
			string message = string.Format( Localization.Localize("LOGIN_BONUS_SPECIAL_ITEM"), data.index - index + 1, _item.NameWithCount );
			yield return StartCoroutine( MessageNaviChara( message ) );
		}
	}

	/// <summary>
	/// The beginner index is 1-based. For example, index 3 shows stamps 0 and 1 and animates stamp
	/// 2.
	/// </summary>
	IEnumerator GainBeginnerLoginBonus( int index )
	{
		CreateDialogBeginner();

		for ( int i = 0; i < index-1; ++i ) {
			m_dialog.StampDisp( i, true );
		}
		m_dialog.StampPlay( index-1 );
		
		string item = GetBonusItemNameBeginner( index );
		string message = string.Format( Localization.Localize("LOGIN_BONUS_GAIN_ITEM"), item );
		yield return StartCoroutine( MessageNaviChara( message ) );
	}

	IEnumerator NextBeginnerLoginBonus( int index )
	{
		CreateDialogBeginner();
		
		for ( int i = 0; i < index-1; ++i ) {
			m_dialog.StampDisp( i, true );
		}

		string item = GetBonusItemNameBeginner( index );
		{
			string message = string.Format( Localization.Localize("LOGIN_BONUS_NEXT_ITEM"), item );
			yield return StartCoroutine( MessageNaviChara( message ) );
		}

		// 特別なログインボーナス
		Net.Tm_beginner_bonus_list_list data = MIRORIAApp.ItemTemplateManager.Get<Net.Tm_beginner_bonus_list>().GetDataFromNextSpecialBonus( index );
		if ( data != null ) {
			var _item = new ItemData( data.gain_item_template_id, data.gain_item_count );
			// The same distance as the normal case, counted with the beginner row's count. For
			// example, index 3 with a special row at count 6 gives 4.
			string message = string.Format( Localization.Localize("LOGIN_BONUS_SPECIAL_ITEM"), data.count - index + 1, _item.NameWithCount );
			yield return StartCoroutine( MessageNaviChara( message ) );
		}
	}

	/// <summary>
	/// index is 0-based here, and the template lookup adds 1 to reach the table's count.
	/// </summary>
	IEnumerator GainEventLoginBonus( int eventID, int index )
	{
		CreateDialogEvent(eventID);
		
		for ( int i = 0; i < index; ++i ) {
			m_dialog.StampDisp( i, true );
		}
		m_dialog.StampPlay( index );
		
		string item = GetBonusItemNameEvent( eventID, index );
		string message = string.Format( Localization.Localize("LOGIN_BONUS_GAIN_ITEM"), item );
		yield return StartCoroutine( MessageNaviChara( message ) );
	}
	
	IEnumerator NextEventLoginBonus( int eventID, int index )
	{
		CreateDialogEvent(eventID);

		for ( int i = 0; i < index; ++i ) {
			m_dialog.StampDisp( i, true );
		}

		{
			// The next item is the row at count index+1, and nothing is said if there is no such
			// row.
			Net.Tm_event_bonus_login_list_list data = MIRORIAApp.ItemTemplateManager.Get<Net.Tm_event_bonus_login_list>().GetDataFromCount( eventID, index+1 );
			if ( data != null ) {
				var item = new ItemData( data.gain_item_template_id, data.gain_item_count );
				string message = string.Format( Localization.Localize("LOGIN_BONUS_NEXT_ITEM"), item.NameWithCount );
				yield return StartCoroutine( MessageNaviChara( message ) );
			}
		}

		{
			// 特別なログインボーナス
			Net.Tm_event_bonus_login_list_list data = MIRORIAApp.ItemTemplateManager.Get<Net.Tm_event_bonus_login_list>().GetDataFromNextSpecialBonus( eventID, index+1 );
			if ( data != null ) {
				var item = new ItemData( data.gain_item_template_id, data.gain_item_count );
				// This value is data.count - index, with no +1. For example, index 3 with a
				// special row at count 7 gives 4.
				string message = string.Format( Localization.Localize("LOGIN_BONUS_SPECIAL_ITEM"), data.count - index, item.NameWithCount );
				yield return StartCoroutine( MessageNaviChara( message ) );
			}
		}
	}

	/// <summary>
	/// Each of these helpers returns an empty string when the table has no matching row, so the
	/// message shows an empty item name.
	/// </summary>
	string GetBonusItemNameEvent( int eventID, int index )
	{
		Net.Tm_event_bonus_login_list_list data = MIRORIAApp.ItemTemplateManager.Get<Net.Tm_event_bonus_login_list>().GetDataFromCount( eventID, index+1 );
		if ( data == null ) {
			return string.Empty;
		}

		ItemData itemData = new ItemData( data.gain_item_template_id, data.gain_item_count );
		return itemData.NameWithCount;
	}

	string GetBonusItemNameNormal( int tableNo, int index )
	{
		Net.Tm_login_bonus_list_list data = MIRORIAApp.ItemTemplateManager.Get<Net.Tm_login_bonus_list>().GetDataFromTableNoWithIndex(tableNo, index);
		if ( data == null ) {
			return string.Empty;
		}
		
		ItemData itemData = new ItemData( data.gain_item_template_id, data.gain_item_count );
		return itemData.NameWithCount;
	}

	string GetBonusItemNameBeginner( int index )
	{
		Net.Tm_beginner_bonus_list_list data = MIRORIAApp.ItemTemplateManager.Get<Net.Tm_beginner_bonus_list>().GetDataFromIndex(index);
		if ( data == null ) {
			return string.Empty;
		}
		
		ItemData itemData = new ItemData( data.gain_item_template_id, data.gain_item_count );
		return itemData.NameWithCount;
	}

	// ベースを作成
	void CreateDialogEvent(int tableNo)
	{
		// A dialog of the same type and table is reused by only clearing its stamps, so the pop
		// animation and layout shift are not repeated. A different type or table destroys the old
		// dialog and builds a new one under DialogAnchor.
		if (m_dialog != null) {
			if (m_dialog.Type != Dialog_LoginBonus.BonusType.Event) {
			}
			else if (m_dialog.TableNo == tableNo) {
				m_dialog.StampInit ();
				return;
			}
			Destroy (m_dialog.gameObject);
		}
		m_dialog = MCUIManager.CreateChild (DialogAnchor, Dialog_LoginBonusEvent).GetComponent<Dialog_LoginBonus> ();
		m_dialog.InitEvent (tableNo);
	}
	
	// ベースを作成
	void CreateDialogNormal(int tableNo)
	{
		if (m_dialog != null) {
			if (m_dialog.Type != Dialog_LoginBonus.BonusType.Normal) {
			}
			else if (m_dialog.TableNo == tableNo) {
				m_dialog.StampInit ();
				return;
			}
			Destroy (m_dialog.gameObject);
		}
		m_dialog = MCUIManager.CreateChild (DialogAnchor, Dialog_LoginBonusNormal).GetComponent<Dialog_LoginBonus> ();
		m_dialog.InitNormal (tableNo);
	}
	
	// ベースを作成
	void CreateDialogBeginner()
	{
		// There is only one beginner table, so any existing beginner dialog is reused.
		if (m_dialog != null) {
			if (m_dialog.Type != Dialog_LoginBonus.BonusType.Beginner) {
			}
			else {
				m_dialog.StampInit ();
				return;
			}
			Destroy (m_dialog.gameObject);
		}
		m_dialog = MCUIManager.CreateChild (DialogAnchor, Dialog_LoginBonusBeginner).GetComponent<Dialog_LoginBonus> ();
		m_dialog.InitBeginner ();
	}

	/// <summary>
	/// Builds a new guide character under NaviCharaAnchor and keeps it in NaviCharaObject.
	/// </summary>
	public void OpenNaviChara()
	{
		var obj = MCUIManager.CreateChild( NaviCharaAnchor, NaviChara ).gameObject;

		NaviCharaObject = obj;
		
		var collider = obj.AddComponent<BoxCollider>();
		collider.center = Vector3.zero;
		// A 640 by 960 collider centred on the character catches taps over that area, and
		// UIButtonMessage sends them to DidTapNaviChara on this screen.
		collider.size = new Vector3(640.0f, 960.0f, 1.0f);
		
		var message = obj.AddComponent<UIButtonMessage>();
		message.target = base.gameObject;
		message.functionName = "DidTapNaviChara";
		
		var sim = obj.AddComponent<MCSimpleView>();
		sim.InitSysFontLabel();
		
		// The speech label starts empty until MessageNaviChara sets it.
		sim.SysFontLabels[ "PGM_Serif" ].Text = string.Empty;

		// ログインボーナスは NaviChara に panel をつけないようにしました
		var panel = obj.GetComponent<UIPanel>();
		if (panel != null) {
			Destroy( panel );
		}
	}
	
	/// <summary>
	/// Called once at the end of LoginBonus.
	/// </summary>
	void CloseNaviChara()
	{
		Destroy( NaviCharaObject );
	}
	
	void DidTapNaviChara()
	{
		bNaviTap = false;
	}
	
	/// <summary>
	/// Shows the text, then waits frame by frame until a tap. The flag is set here, so a tap made
	/// before the message appears does not skip it.
	/// </summary>
	IEnumerator MessageNaviChara( string text )
	{
		var sim = NaviCharaObject.GetComponent<MCSimpleView>();
		sim.SysFontLabels[ "PGM_Serif" ].Text = text;

		bNaviTap = true;
		while ( bNaviTap ) {
			yield return null;
		}
	}

    //==============================================
    // Message functions 
    //==============================================

    /// <summary>
    /// 「閉じる」ボタンがタップされたときに実行されます。
    /// </summary>
	public void DidTapCloseButton()
	{
		// Runs the end callback first, then destroys the screen, which also ends the LoginBonus
		// coroutine if it has not finished.
		if ( null != m_didEnd ) {
			m_didEnd();
		}
		Destroy( gameObject );
	}
}
