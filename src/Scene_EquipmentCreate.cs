/*
 * Scene for creating equipment. SceneRequest fetches the recipe list from the server and reports
 * success as a bool before the scene is entered, and activation builds the recipe screen. The
 * scene holds a main screen and a sub screen. The check screen opens as a sub screen while the
 * main one is only hidden, and CloseScreenSub fades in, shows the main screen again and destroys
 * the sub. The event screen instead replaces the main screen, which also discards any open sub
 * screen.
 */
using System;
using System.Collections;
using UnityEngine;
using MIRORIA.Net;

public class Scene_EquipmentCreate : IScene
{
	public GameObject Screen_EquipmentCreate;
	public GameObject Screen_EquipmentCreateCheck;
	public GameObject Screen_EquipmentCreateEvent;

	public static Scene_EquipmentCreate SharedInstance;

	private GameObject m_screen;
	private GameObject m_screenSub;

	private void Awake()
	{
		SharedInstance = this;
	}

	public static void SceneRequest( Action<bool> didEnd)
	{
		ReqApiWeaponRecipeGetList req = (NetCommand.REQ_API_WEAPON_RECIPE_GET_LIST).ToRequest() as ReqApiWeaponRecipeGetList;
		req.Connect( delegate(NetResponse res){
			if( didEnd != null ) didEnd( res.IsError == false);
		});	
	}

	public override void OnActiveScene(Hashtable option,Action didFinished)
	{
		if( didFinished != null ) didFinished();
		ScreenEquipmentCreate();

		UICamera.allowInput = true;

		BGMPlayer.Play(BGMPlayer.Name.Title,true);

		Screen_Dock.SharedInstance.gameObject.SetActive( true );
	}

	public void ScreenEquipmentCreate()
	{

		Screen_EquipmentCreate screen = MCUIManager.CreateChild(gameObject, Screen_EquipmentCreate).GetComponent<Screen_EquipmentCreate>();
		screen.Init();
		UpdateScreen(screen.gameObject);
	}
	public void ScreenEquipmentCreateCheck(EquipmentCreateRecipe info)
	{
		Screen_EquipmentCreateCheck screen = MCUIManager.CreateChild(gameObject, Screen_EquipmentCreateCheck).GetComponent<Screen_EquipmentCreateCheck>();
		screen.Init(info);
		// Hiding the recipe screen rather than destroying it keeps its state for CloseScreenSub;
		// m_screen must already exist at this point.
		m_screen.SetActive(false);
		UpdateScreenSub(screen.gameObject);
	}
	
	public void ScreenEquipmentCreateEvent(RocWeaponCreate ro)
	{
		Screen_EquipmentCreateEvent screen = MCUIManager.CreateChild(gameObject, Screen_EquipmentCreateEvent).GetComponent<Screen_EquipmentCreateEvent>();
		screen.Init(ro);
		UpdateScreen(screen.gameObject);
	}
	
	public void CloseScreenSub()
	{
		AnimationFade.SharedInstance.In(null);
		m_screen.SetActive(true);
		UpdateScreenSub(null);
	}

	public void UpdateScreen( GameObject obj )
	{
		if(m_screen != null)Destroy( m_screen );
		
		m_screen = obj;
		UpdateScreenSub(null);
	}
	
	public void UpdateScreenSub( GameObject obj )
	{
		if(m_screenSub != null)Destroy( m_screenSub );
		m_screenSub = obj;
	}
}
