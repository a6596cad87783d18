/*
 * Drives the bottom dock bar of menu icons. It builds the icon list in Start, eases the bar toward
 * its open or closed position every frame, and opens a sub-dock panel of extra icons chosen by
 * type. Each scene load resets the dock: on the my-page and forest scenes it is closed and has a
 * toggle button, elsewhere it is open without one. It also moves a badge between the main and
 * sub-dock buttons, drives two spot alerts (one with a countdown timer), and offers helpers that
 * switch to the top scene.
 */
using UnityEngine;
using System.Collections;
using MIRORIA;
using MIRORIA.Net;

public class Screen_Dock : MCView
{
	public GameObject[] dockList;
	public GameObject dockAnchor;
	public GameObject badgeAnchor;

	public GameObject subDock;
	public GameObject subDockAnchor;

	public GameObject[] subUnitList;
	public GameObject[] subItemList;
	public GameObject[] subOtherList;
	public GameObject[] subShopList;
	public GameObject[] subPioneerList;
	
	public GameObject goLTimeAnchor;
	public GameObject goDTimeAnchor;
	public GameObject ruinTimerPrefab;

	public AudioClip seKettei;
	
	public int offsetX;
	/// <summary>
	/// Width of one dock cell. The L and R buttons shift the base by exactly this amount.
	/// </summary>
	public int cellWidth = 128;
	public System.Action OnDailyLandmark;
	public System.Action OnGuerrillaLandmark;
	
	public static bool IsSubOpen { get; private set; }
	public static Screen_Dock SharedInstance;
	public string TopSceneName;
	
	BadgeBase menuBadge;

	MCSimpleView ruinTimerL;
	MCSimpleView ruinTimerD;
	
	bool bDockButton;
	
	Transform m_base;
	bool bOpen;

	GameObject m_subDockObject;
	ListItem_Dock.SubDockType m_subDockType;
	ListItem_Dock.DockIconType m_selectMenu;
	
	protected override void OnDestroy()
	{
		if( SceneManager.SharedInstance != null ) 
		{
			SceneManager.SharedInstance.WillLoadSceneEvent -= WillLoadScene;
		}
		
		base.OnDestroy();
	}
	
	/// <summary>
	/// Only the newest instance is kept in SharedInstance, which the static UpdateTopSceneName uses
	/// to reach the dock.
	/// </summary>
	void Awake()
	{
		if( SharedInstance != null ) 
		{
			Destroy(SharedInstance);
		}
		
		SharedInstance = this; 
	}
	
	void Start()
	{
		// Base Initialize
		InitInternalSprite();	// MCVIewのスプライト表示初期化
		InitInternalButton();	// MCVIewのボタン表示初期化
		
		m_base = MCUIManager.AddChild(gameObject, new GameObject()).transform;
		m_base.name = "Base";
		
		itemList = new System.Collections.Generic.List<ListItem_Dock>();
		UIList l = gameObject.GetComponentInChildren<UIList>();
		// Items whose names contain "debug" are left out. Each created item's ListItem_Dock is
		// kept in itemList for selection and button toggling.
		foreach( GameObject go in dockList ) 
		{
			if( go.name.Contains("debug") ) continue;
			
			UIListItem item = l.CreateItem(go);
			itemList.Add(item.GetComponent<ListItem_Dock>());
		}
		
		l.Reposition(true, true);
		
		// The dock object is deactivated once it is built, so it stays hidden until something
		// activates it again.
		gameObject.SetActive(false);
		
		if( SceneManager.SharedInstance != null ) 
		{
			// Registered here and removed in OnDestroy, so every scene load resets the dock
			// through WillLoadScene.
			SceneManager.SharedInstance.WillLoadSceneEvent += WillLoadScene;
		}
		
		Buttons["DockButton"].target = gameObject;
		Buttons["DockButton"].functionName = "DidTapDockButton";
		Buttons["SpotAlert"].target = gameObject;
		Buttons["SpotAlert"].functionName = "OnClickDailyLandmark";
		Buttons["SpotAlert2"].target = gameObject;
		Buttons["SpotAlert2"].functionName = "OnClickGuerrillaLandmark";
		
		menuBadge = BadgeManager.CreateBadge(badgeAnchor, BadgeType.Exclamation);
		menuBadge.AddWidgetDepth(10);
		menuBadge.gameObject.SetActive(false);
		
	}
	
	void WillLoadScene()
	{
		// The sub-dock closes first, so an open panel never survives a scene change.
		SubClose();
		
		if( 
		   SceneManager.SharedInstance.IsCurrentScene("Scene_MyPage") || 
		   SceneManager.SharedInstance.IsCurrentScene("Scene_Forest")
		   ) 
		{
			DockClose();
			DockButtonSetActive(true);
		}
		else 
		{
			DockOpen();
			DockButtonSetActive(false);
		}
		
		// Resets the toggle sprite to its closed look. DidTapDockButton switches it to
		// Dock_ButtonB when the dock opens.
		Sprites["DockButton"].spriteName = "Dock_ButtonA";
	}
	
	void Update()
	{
		UpdateDock();
		
		menuBadge.gameObject.SetActive(ListItem_Dock.IsBadge(ListItem_Dock.DockIconType.Forest) || 
		                               ListItem_Dock.IsBadge(ListItem_Dock.DockIconType.SubShop));
	}
	
	void UpdateDock()
	{
		Vector3 vGoal = Vector3.zero;
		if( !bOpen ) 
		{
			// The bar moves 20% of the remaining distance each frame. Starting at y = -125 and
			// heading for 0, the first frame moves it to -100 and the next to -80. The speed
			// therefore depends on the frame rate.
			vGoal = new Vector3(0, -125, 0)- dockAnchor.transform.localPosition;
		}
		else 
		{
			vGoal = new Vector3(0, 0, 0)- dockAnchor.transform.localPosition;
		}
		
		dockAnchor.transform.localPosition += vGoal*0.2f;
	}
	
	/// <summary>
	/// True while a TweenPosition on the base exists and is still enabled. Used to ignore L/R taps
	/// while a slide is running.
	/// </summary>
	bool IsPlaying()
	{
		TweenPosition t = m_base.gameObject.GetComponent<TweenPosition>();
		if( t == null ) return false;
		
		if( t.enabled ) return true;
		
		return false;
	}
	
	void MoveStop()
	{
		TweenPosition t = m_base.gameObject.GetComponent<TweenPosition>();
		if( t != null ) 
		{
			t.enabled = false;
		}
	}
	
	public void MovePanel(Vector2 delta)
	{
	}
	
	bool IsPress()
	{
		if( TutorialController.IsPlayingTutorial ) return false;
		
		foreach( ListItem_Dock item in gameObject.GetComponentsInChildren<ListItem_Dock>() ) 
		{
			if( item.isPress ) return true;
		}
		
		return false;
	}
	
	public void DidTapLButton()
	{
		if( TutorialController.IsPlayingTutorial ) return;
		
		if( IsPlaying() ) return;
		
		// Shifts the base one cell right over 0.1 s. Taps are ignored during a tutorial or while a
		// previous shift is still running, so shifts never stack partway through a tween.
		TweenPosition.Begin(m_base.gameObject, 0.1f, new Vector3(m_base.localPosition.x + cellWidth, m_base.localPosition.y, m_base.localPosition.z));
	}
	
	public void DidTapRButton()
	{
		if( TutorialController.IsPlayingTutorial ) return;
		
		if( IsPlaying() ) return;
		
		TweenPosition.Begin(m_base.gameObject, 0.1f, new Vector3(m_base.localPosition.x - cellWidth, m_base.localPosition.y, m_base.localPosition.z));
	}
	
	
	
	
	System.Collections.Generic.List<ListItem_Dock> itemList;
	
	public void UpdateDisp()
	{
		// Only the item whose icon matches m_selectMenu is marked selected. Every item then
		// refreshes its own display.
		foreach( ListItem_Dock item in itemList ) 
		{
			if( item.IconType == m_selectMenu ) 
			{
				item.SetSelect(true);
			}
			else 
			{
				item.SetSelect(false);
			}
			item.UpdateDisp();
		}
	}
	
	public void SubOpen( ListItem_Dock.SubDockType type )
	{
		// Asking for the type that is already open acts as a toggle and closes it.
		if( m_subDockType == type ) 
		{
			// 同種の場合は閉じる
			SubClose();
			return;
		}
		
		// 開く前に一回閉じてから開く
		SubClose();
		
		IsSubOpen = true;

		// サブホーム生成(Base→Button)
		m_subDockObject = MCUIManager.CreateChild(subDockAnchor, subDock);
		MCSimpleView subView = m_subDockObject.AddComponent<MCSimpleView>();
		
		subView.InitButton();
		subView.InitSprite();
		
		subView.Buttons["BG"].target = gameObject;
		subView.Buttons["BG"].functionName = "DidTapSubDock";
		
		subView.Buttons["DockButton"].target = gameObject;
		subView.Buttons["DockButton"].functionName = "DidTapDockButton";
		subView.Buttons["DockButton"].gameObject.SetActive(bDockButton);

		// The badge is moved under the sub-dock button's anchor, keeping its local position, so it
		// shows on that button. SubClose moves it back.
		Transform badgeAnchor = m_subDockObject.transform.Find("DockButton/BadgeAnchor");
		if( badgeAnchor != null ) 
		{
			Vector3 pos = menuBadge.transform.localPosition;
			menuBadge.transform.parent = badgeAnchor;
			menuBadge.transform.localPosition = pos;
		}

		switch( type ) 
		{
		case ListItem_Dock.SubDockType.Unit:
			SubCreate(subUnitList);
			break;
		case ListItem_Dock.SubDockType.Item:
			SubCreate(subItemList);
			break;
		case ListItem_Dock.SubDockType.Other:
			SubCreate(subOtherList);
			break;
		case ListItem_Dock.SubDockType.Shop:
			SubCreate(subShopList);
			break;
		case ListItem_Dock.SubDockType.Pioneer:
			SubCreate(subPioneerList);
			break;
		}
		
		m_subDockType = type;
		
		// The main dock button is hidden while a sub-dock is open. The sub-dock shows its own
		// button according to bDockButton.
		Buttons["DockButton"].gameObject.SetActive(false);
		
		if( !bOpen ) 
		{
			DockOpen();
		}
	}
	
	void SubCreate(GameObject[] items)
	{
		UIList l = m_subDockObject.GetComponentInChildren<UIList>();
		
		foreach( GameObject go in items ) 
		{
			// Icons are filtered by name. Debug icons are always dropped. Others are dropped based
			// on player unlock state, or, for SubLithog, when no map quests of that type exist.
			if( go.name.Contains("debug") ) continue;

			if( go.name.Contains("Invite") && PlayerData.IsHideInvite() ) continue;
			if( go.name.Contains("SkillMix") && !PlayerData.IsUnlockSkillMix ) continue;
			if( go.name.Contains("EquipmentCreate") && !PlayerData.IsUnlockEquipmentCreate ) continue;
			if( go.name.Contains("SubLithog") && MapQuestList.GetByType(ServerDefine.DLG_API_UPDATE).Count <= 0 ) continue;
			
			l.CreateItem(go);
		}
		
		l.Reposition(true, true);
	}

	public void SubClose()
	{
		IsSubOpen = false;
		
		// Badge親変更
		Vector3 pos = menuBadge.transform.localPosition;
		// Moves the badge back under the main anchor, keeping its local position. This runs on
		// every close, even when no sub-dock is open.
		menuBadge.transform.parent = badgeAnchor.transform;
		menuBadge.transform.localPosition = pos;
		
		if(m_subDockObject != null )
		{
			// Deactivated before Destroy so it disappears at once, because Destroy only takes
			// effect at the end of the frame.
			m_subDockObject.SetActive(false);
			Destroy(m_subDockObject);
		}
		// Resetting to None lets the next SubOpen of any type open a panel instead of toggling one
		// closed.
		m_subDockType = ListItem_Dock.SubDockType.None;

		Buttons["DockButton"].gameObject.SetActive(bDockButton);
	}
	
	public void DidTapSubDock()
	{
		SubClose();
		
		if( seKettei != null ) 
		{
			NGUITools.PlaySound(seKettei);
		}
	}
	
	
	public void ChangeSelectMenu(ListItem_Dock.DockIconType menu)
	{
		if( m_selectMenu == menu ) return;
		
		m_selectMenu = menu;
		UpdateDisp();
	}
	
	public static void UpdateTopSceneName(string name)
	{
		if( SharedInstance == null ) return;
		
		SharedInstance.TopSceneName = name;
	}
	
	public void GoToSceneTop(Hashtable option = null)
	{
		// Any top scene name other than Scene_Forest, including an unset one, leads to the my-page
		// scene.
		if( TopSceneName == "Scene_Forest" ) 
		{
			GoToSceneForest(option);
		}
		else 
		{
			GoToSceneMyPage(option);
		}
	}
	
	public void GoToSceneMyPage(Hashtable option = null)
	{
		SceneManager.SharedInstance.RemoveAllDisabledScene();
		UICamera.allowInput = false;
		SceneManager.SharedInstance.GoToScene("Scene_MyPage",option , false);
		SharedInstance.SubClose();
	}
	
	public void GoToSceneForest(Hashtable option = null)
	{
		SceneManager.SharedInstance.RemoveAllDisabledScene();
		UICamera.allowInput = false;
		SceneManager.SharedInstance.GoToScene("Scene_Forest",option, false);
		SharedInstance.SubClose();
	}
	
	public void SetButtonActive(bool bFlag, int type=-1)
	{
		foreach( ListItem_Dock item in itemList ) 
		{
			// A type of -1 applies the flag to every item. Any other value matches the one icon
			// type whose int value equals it.
			if( type == -1 ) 
			{
				// 全部の指定
			}
			else 
			{
				if( type != (int)item.IconType ) continue;
			}
			
			item.SetButtonActive(bFlag);
		}
	}
	
	public void SetButtonFlushLeft(int type)
	{
		foreach( ListItem_Dock item in itemList ) 
		{
			if( type != (int)item.IconType ) continue;
			
			// Slides the base so the matching item's x lands on offsetX. For example, with offsetX
			// 0 and the item at x = 256, the base moves by -256 over 0.4 s. Only the first match
			// is used.
			float moveX = (float)offsetX - item.transform.localPosition.x;
			TweenPosition.Begin(m_base.gameObject, 0.4f, new Vector3(m_base.localPosition.x + moveX, m_base.localPosition.y, m_base.localPosition.z));
			break;
		}
	}
	
	public ListItem_Dock GetListItem(int type)
	{
		foreach( ListItem_Dock item in itemList ) 
		{
			if( type != (int)item.IconType ) continue;
			
			return item;
		}
		return null;
	}
	
	public void DockOpen()
	{
		// Snaps straight to the open position rather than easing there. It also hides both spot
		// alerts, which are updated only while the dock is closed.
		dockAnchor.transform.localPosition = new Vector3(0, 0, 0);
		bOpen = true;
		
		if (Sprites.ContainsKey("SpotAlert"))
			Sprites ["SpotAlert"].gameObject.SetActive (false);
		if (Sprites.ContainsKey("SpotAlert2"))
			Sprites ["SpotAlert2"].gameObject.SetActive (false);
	}
	
	public void DockClose()
	{
		dockAnchor.transform.localPosition = new Vector3(0, -125, 0);
		bOpen = false;
	}
	
	public void DidTapDockButton()
	{
		SubClose();
		
		// Flips the target position, and UpdateDock eases the bar toward it over the following
		// frames.
		bOpen = !bOpen;
		
		Sprites["DockButton"].spriteName = bOpen ? "Dock_ButtonB" : "Dock_ButtonA";
		
		if( seKettei != null ) 
		{
			NGUITools.PlaySound(seKettei);
		}

		if (bOpen)
		{
			if (Sprites.ContainsKey("SpotAlert"))
				Sprites ["SpotAlert"].gameObject.SetActive (false);
			if (Sprites.ContainsKey("SpotAlert2"))
				Sprites ["SpotAlert2"].gameObject.SetActive (false);
		}
	}
	
	private void OnClickDailyLandmark ()
	{
		if (OnDailyLandmark != null)
			OnDailyLandmark ();
	}
	
	private void OnClickGuerrillaLandmark ()
	{
		if (OnGuerrillaLandmark != null)
			OnGuerrillaLandmark ();
	}
	
	public void SetDailyLandmarkTime (bool flag, long timeSpan)
	{
		// Alerts are not updated while the dock is open, since DockOpen hides them.
		if (bOpen)
			return;
		
		if (!Sprites.ContainsKey ("SpotAlert"))
			return;
		
		GameObject go = Sprites ["SpotAlert"].gameObject;
		
		// The timer view is created only once, on the first call with a visible alert and a
		// nonzero span, and reused after that.
		if (flag && timeSpan != 0 && ruinTimerL == null) {
			ruinTimerL = MCUIManager.CreateChildWithComponent<MCSimpleView> (goLTimeAnchor, ruinTimerPrefab);
			ruinTimerL.InitLabel ();
			ruinTimerL.InitSprite ();
		}
		
		// A negative span hides the effect sprite and switches the timer's End sprite to
		// Pop_Time2. The span is then negated so the label shows its size: -90 becomes 90.
		if (timeSpan < 0) {
			if (Sprites.ContainsKey("PGM_EF1"))
				Sprites["PGM_EF1"].gameObject.SetActive(false);
			if (ruinTimerL != null && ruinTimerL.Sprites.ContainsKey ("End")) {
				ruinTimerL.Sprites ["End"].spriteName = "Pop_Time2";
			}
			timeSpan *= -1;
		} else {
			if (Sprites.ContainsKey("PGM_EF1"))
				Sprites["PGM_EF1"].gameObject.SetActive(true);
			if (ruinTimerL != null && ruinTimerL.Sprites.ContainsKey ("End")) {
				ruinTimerL.Sprites ["End"].spriteName = "Pop_Time";
			}
		}
		
		SetSpotAlert (go, flag, ruinTimerL, timeSpan);
	}
	
	public void SetGuerrillaLandmarkTime (bool flag, long timeSpan)
	{
		if (bOpen)
			return;
		
		if (!Sprites.ContainsKey ("SpotAlert2"))
			return;
		
		GameObject go = Sprites ["SpotAlert2"].gameObject;
		
		// The second alert has no timer view, so only its visibility changes.
		SetSpotAlert (go, flag, null, timeSpan);
	}
	
	void SetSpotAlert (GameObject go, bool bVisible, MCSimpleView viewTimer, long timeSpan)
	{
		// A hidden alert returns before the timer is touched. A span of 0 shows the alert but
		// hides the timer. Otherwise the timer is shown and its label is set from the span.
		if (!bVisible) {
			if (go.activeSelf)
				go.SetActive (false);
			return;
		}

		if (!go.activeSelf)
			go.SetActive (true);
		
		if (timeSpan == 0) {
			if (viewTimer != null && viewTimer.gameObject.activeSelf)
				viewTimer.gameObject.SetActive (false);
			return;
		}
		
		if (viewTimer != null && !viewTimer.gameObject.activeSelf)
			viewTimer.gameObject.SetActive (true);
		
		if (viewTimer != null)
			viewTimer.Labels ["PGM_Timer"].text = Util.TimeSpanToString (timeSpan);
	}

	public void DockButtonSetActive (bool bFlag)
	{
		// Stored so that SubOpen and SubClose can restore the button's visibility after a sub-dock
		// changes it.
		bDockButton = bFlag;
				
		Buttons["DockButton"].gameObject.SetActive(bDockButton);
	}
	
}
