/*
 * Builds one login-bonus stamp card from one of three item template tables (event, normal or
 * beginner) and animates it onto the screen. An Init method records the bonus type and table,
 * creates one list item per table row under a "Front/BonusAnchor{n}" anchor, colours the matching
 * plate sprite, adjusts the layout for short tables, and starts a pop-in scale animation.
 * Afterwards the owning screen marks days through StampInit, StampDisp and StampPlay, which
 * address items by their position in m_objList. The close button is routed back to
 * Screen_LoginBonus.SharedInstance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MIRORIA;
using Net = MIRORIA.Net;

public class Dialog_LoginBonus : MCView
{
	public enum BonusType {
		Event,
		Normal,
		Beginner
	}

	/// <summary>
	/// Prefab instantiated once per table row by CreateListItem.
	/// </summary>
	public GameObject ListItem_LoginBonus;

	/// <summary>
	/// Created list items in table order. Rows whose anchor is missing are skipped, so a stamp
	/// index is a position in this list rather than an anchor number.
	/// </summary>
	List<MCSimpleView> m_objList;

	BonusType m_type;
	
	/// <summary>
	/// Event ID for event cards, table number for normal cards, and 0 for beginner cards.
	/// Screen_LoginBonus compares it to decide whether an existing dialog can be reused.
	/// </summary>
	int m_tableNo;

	//==============================================
	// MonoBehaviour functions
	//==============================================

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化。isActive を false にしても呼ばれます。
	/// </summary>
	public void Awake()
	{
		// Removes a UIPanel from this dialog's own GameObject if the prefab has one.
		UIPanel panel = base.gameObject.GetComponent<UIPanel>();
		if ( panel != null ) {
			Destroy( panel );
		}
	}

	//==============================================
	// Public functions
	//==============================================

	public void InitEvent(int eventID)
	{
		// Of the three Init methods, only this one also sets up SysFontLabels, which it needs for
		// the title label.
		m_type = BonusType.Event;
		m_tableNo = eventID;

		// These run before any Sprites, Buttons or SysFontLabels lookup below.
		InitInternalSprite();
		InitInternalButton();
		InitInternalSysFontLabel();

		// Both day sprites start hidden, and UpdateDisp then decides which ones to show.
		Sprites["Days1"].gameObject.SetActive( false );
		Sprites["Days2"].gameObject.SetActive( false );

		// Must exist before CreateListItem adds to it.
		m_objList = new List<MCSimpleView>();

		Net.Tm_event_bonus_login_list_list[] table = MIRORIAApp.ItemTemplateManager.Get<Net.Tm_event_bonus_login_list>().GetData( eventID );
		foreach ( var data in table ) {
			// The table's count is 1-based, so count 1 goes to BonusAnchor1 and PGM_BG1.
			int index = data.count - 1;
			ItemData itemData = new ItemData( data.gain_item_template_id, data.gain_item_count, data.name, data.value00, data.value01, data.value02, data.value03, data.value04, data.value05, data.value06 );
			CreateListItem( index, itemData, data.special_flag==1 );
		}
		
		// The function name string must match the DidTapCloseButton method below.
		Buttons["CloseButton"].target = base.gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		// The title key ends with the event ID as eight lowercase hex digits. For example, ID 255
		// gives "EVENT_LOGIN_BONUS_TITLE_000000ff".
		SysFontLabels["PGM_Title"].Text = Localization.Localize("EVENT_LOGIN_BONUS_TITLE_"+eventID.ToString("x8"));

		UpdateDisp();
		StartCoroutine( StartAnime() );
	}

	public void InitNormal( int tableNo )
	{
		m_type = BonusType.Normal;
		m_tableNo = tableNo;

		InitInternalSprite();
		InitInternalButton();

		Sprites["Days1"].gameObject.SetActive( false );
		Sprites["Days2"].gameObject.SetActive( false );

		m_objList = new List<MCSimpleView>();

		Net.Tm_login_bonus_list_list[] table = MIRORIAApp.ItemTemplateManager.Get<Net.Tm_login_bonus_list>().GetDataAllFromTableNo( tableNo );
		foreach ( var data in table ) {
			// Normal rows use their stored index as-is, with no minus one.
			int index = data.index;
			ItemData itemData = new ItemData( data.gain_item_template_id, data.gain_item_count, data.name, data.value00, data.value01, data.value02, data.value03, data.value04, data.value05, data.value06 );			
			// Positions 1, 4, 6 and 9 (anchors 2, 5, 7 and 10) get the highlighted plate.
			CreateListItem( index, itemData, index == 1 || index == 4 || index == 6 || index == 9 );
		}
		
		Buttons["CloseButton"].target = base.gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		UpdateDisp();
		StartCoroutine( StartAnime() );
	}

	public void InitBeginner()
	{
		m_type = BonusType.Beginner;
		m_tableNo = 0;
		
		InitInternalSprite();
		InitInternalButton();

		Sprites["Days1"].gameObject.SetActive( false );
		Sprites["Days2"].gameObject.SetActive( false );

		m_objList = new List<MCSimpleView>();

		Net.Tm_beginner_bonus_list_list[] table = MIRORIAApp.ItemTemplateManager.Get<Net.Tm_beginner_bonus_list>().items;
		foreach ( var data in table ) {
			// Beginner rows are 1-based like event rows, but their highlighted plates use the same
			// fixed positions as normal rows.
			int index = data.count - 1;
			ItemData itemData = new ItemData( data.gain_item_template_id, data.gain_item_count, data.name, data.value00, data.value01, data.value02, data.value03, data.value04, data.value05, data.value06 );
			CreateListItem( index, itemData, index == 1 || index == 4 || index == 6 || index == 9 );
		}
		
		Buttons["CloseButton"].target = base.gameObject;
		Buttons["CloseButton"].functionName = "DidTapCloseButton";

		UpdateDisp();
		StartCoroutine( StartAnime() );
	}

	/// <summary>
	/// Lays out the card for five or fewer items, or shows both rows. Moves use +=, so each call
	/// shifts the anchors again by the same amount.
	/// </summary>
	void UpdateDisp()
	{
		if ( m_objList.Count <= 5 ) {
			// Anchors 6 to 10 are hidden, and every anchor found from 1 to 10 moves down 100
			// units, as do both day sprites. Only Days1 is shown afterwards.
			for ( int i = 1; i <= 10; ++i ) {
				Transform t = transform.Find( "Front/BonusAnchor" + i );
				if ( t == null ) {
					continue;
				}

				if ( i > 5 ) {
					t.gameObject.SetActive( false );
				}
				t.localPosition += new Vector3( 0.0f, -100.0f );
			}
			
			Sprites["Days1"].transform.localPosition += new Vector3( 0.0f, -100.0f );
			Sprites["Days2"].transform.localPosition += new Vector3( 0.0f, -100.0f );
			Sprites["Days1"].gameObject.SetActive( true );
			Sprites["Days2"].gameObject.SetActive( false );
		}
		else {
			Sprites["Days1"].gameObject.SetActive( true );
			Sprites["Days2"].gameObject.SetActive( true );
		}

	}

	/// <summary>
	/// Scales from zero to 1.1, then 0.95, then 1.0, each step 0.2 seconds. It waits for each tween
	/// component to disable itself before starting the next, so the whole pop takes about 0.6
	/// seconds.
	/// </summary>
	IEnumerator StartAnime()
	{
		transform.localScale = Vector3.zero;
		
		if ( true ) {
			var anime = TweenScale.Begin( this.gameObject, 0.2f, new Vector3(1.10f,1.10f,1.0f) );
			while ( anime.enabled ) {
				yield return null;
			}
			anime = TweenScale.Begin( this.gameObject, 0.2f, new Vector3(0.95f,0.95f,1.0f) );
			while ( anime.enabled ) {
				yield return null;
			}
			anime = TweenScale.Begin( this.gameObject, 0.2f, new Vector3(1.00f,1.00f,1.0f) );
			while ( anime.enabled ) {
				yield return null;
			}	
		}
	}

	/// <summary>
	/// Hides every stamp so a reused dialog can be re-marked from scratch.
	/// </summary>
	public void StampInit()
	{
		foreach ( var updatedSim in m_objList ) {
			updatedSim.Sprites ["Stamp"].enabled = false;
		}
	}

	/// <summary>
	/// index is a position in m_objList, and a value outside the list throws.
	/// </summary>
	public void StampDisp( int index, bool bFlag )
	{
		m_objList [index].Sprites ["Stamp"].enabled = bFlag;
	}

	/// <summary>
	/// Shows the stamp and starts its legacy Animation. The Animation is returned so a caller can
	/// wait on it.
	/// </summary>
	public Animation StampPlay( int index )
	{
		MCSimpleView updatedSim = m_objList [index];

		updatedSim.Sprites ["Stamp"].enabled = true;
		updatedSim.Sprites ["Stamp"].animation.Play ();

		return updatedSim.Sprites ["Stamp"].animation;
	}

	/// <summary>
	/// Builds one item under anchor index+1. If that anchor is missing it returns early, so no item
	/// is added and the plate is left unchanged.
	/// </summary>
	private void CreateListItem( int index, ItemData itemData, bool bPickup = false )
	{
		Transform t = transform.Find( "Front/BonusAnchor" + ( index + 1 ) );
		if ( t == null ) {
			return;
		}
		GameObject prefab = ListItem_LoginBonus;
		GameObject obj = MCUIManager.CreateChild( t.gameObject, prefab );
		MCSimpleView sim = obj.AddComponent<MCSimpleView>();
		sim.InitSprite();
		sim.InitSysFontLabel();
		
		// The icon atlas arrives asynchronously. The callback leaves the icon unset on a load
		// error, and also returns if this dialog has already been destroyed, using Unity's
		// overloaded null check.
		MIRORIAApp.IconAssetManager.Load( itemData.AtlasName, ( bundle, isError ) => {
			if ( isError || bundle == null ) {
				return;
			}

			if ( this == null ) {
				return;
			}

			var bundleObj = bundle as GameObject;

			var atlas = bundleObj.GetComponent<UIAtlas>();
			sim.Sprites["ItemIcon"].atlas = atlas;
			sim.Sprites["ItemIcon"].spriteName = itemData.SpriteName;
		} );
		// The rarity icon is set at once, while the item icon waits for the atlas.
		sim.Sprites["RarityIcon"].spriteName = itemData.RaritySpriteName;
		
		sim.Sprites["Stamp"].enabled = false;
		
		m_objList.Add( sim );
		
		// Pickup rows get "LoginB_PlateG" and the others get "LoginB_PlateN", on the sprite named
		// PGM_BG followed by index+1.
		Sprites[ string.Format( "PGM_BG{0}", index + 1 ) ].spriteName = (bPickup)? "LoginB_PlateG" : "LoginB_PlateN";
	}

	//==============================================
	// Message functions 
	//==============================================

	void DidTapCloseButton()
	{
		// Forwards to the shared screen, which must exist while this dialog is open.
		Screen_LoginBonus.SharedInstance.DidTapCloseButton();
	}

	//==============================================
	// Property
	//==============================================
	
	public BonusType Type
	{
		// Read by Screen_LoginBonus to decide whether to reuse this dialog.
		get { return m_type; }
	}
	
	public int TableNo
	{
		get { return m_tableNo; }
	}
}
