/*
 * Scene for dismissing owned units. On activation it resets the shared unit sort and filter,
 * records where GoToBack should lead and builds the dismissal list screen. When the option table
 * carries a unit, it also opens the confirm dialog for that unit straight away. The scene keeps
 * one main screen and one sub screen: UpdateScreen replaces the main one and drops the sub, and
 * UpdateScreenSub replaces only the sub. Confirming a dismissal sends a delete request with input
 * blocked; after the success dialog closes, the unit is removed locally and the list is rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using MIRORIA;
using MIRORIA.Net;

public class Scene_DismissUnit : IScene
{
	public GameObject Screen_DismissUnit;
	public GameObject Screen_UnitDetail;
	public GameObject Dialog_UnitDismissCheck;

	public static Scene_DismissUnit SharedInstance;

	private string nextScene;
	private GameObject m_screen;
	private GameObject m_screenSub;

	private void Awake() 
	{
		SharedInstance = this;
	}

	public override void OnActiveScene(Hashtable option,Action didFinished) 
	{
		UnitList.UnitListSort.Init();
		UnitList.UnitListFilter.Init();

		nextScene = "Scene_MyPage";
		if( option != null )
		{
			if( option.ContainsKey("nextScene") ) nextScene = option["nextScene"].ToString();
		}

		if( didFinished != null ) didFinished();

		if( option!=null && option.ContainsKey(IScene.OptionKey_UnitData) )
		{
			UpdateScreenDismissUnit();
			OpenDialogUnitDismissCheck( (OwnUnitData)option[IScene.OptionKey_UnitData] );
		}
		else
		{
			UpdateScreenDismissUnit();
		}
		
		UICamera.allowInput = true;

		BGMPlayer.Play(BGMPlayer.Name.Title,true);

		Screen_Dock.SharedInstance.gameObject.SetActive( true );
	}
	
	public void UpdateScreenDismissUnit()
	{
		GameObject screen = MCUIManager.CreateChild(gameObject, Screen_DismissUnit);
		screen.GetComponent<Screen_DismissUnit>().Init();

		UpdateScreen( screen );
	}

	public void OpenDialogUnitDismissCheck( OwnUnitData unit )
	{
		GameObject dialog = MCUIManager.CreateChild(gameObject, Dialog_UnitDismissCheck);
		dialog.GetComponent<Dialog_UnitDismissCheck>().Init( 
			unit,
			delegate(){
				MIRORIA.Net.ReqApiUnitDelete req = (MIRORIA.Net.NetCommand.REQ_API_UNIT_DELETE).ToRequest() as MIRORIA.Net.ReqApiUnitDelete;
				req.unit_index = unit.UnitIndex;
				req.unit_status_id = unit.StatusID;
				
				// Input stays blocked until the server answers. On an error response it is
				// re-enabled and nothing else changes.
				UICamera.allowInput = false;
				req.Connect( delegate(MIRORIA.Net.NetResponse res){

					UICamera.allowInput = true;

					if( res.IsError ) return;

					DialogFactory.CreateOk( string.Empty, Localization.Localize("UNIT_LIST_DIALOG_SALE_BODY"), Localization.Localize("DIALOG_BUTTON_002"), delegate(){
					
						UnitList.Remove( unit );
						UpdateScreenDismissUnit();
					
					},true);
				});


			},
			delegate(){});
	}

	public void OpenUnitDetail( OwnUnitData data )
	{
		Screen_UnitDetail screen = MCUIManager.CreateChild(
			gameObject, 
			Screen_UnitDetail).GetComponent<Screen_UnitDetail>();
		
		// The list screen is moved off to x 4096 rather than destroyed, so it returns unchanged at
		// the origin when the detail closes.
		m_screen.transform.localPosition = new Vector3(4096.0f, 0.0f, 0.0f);

		screen.Init( 
			data, 
			delegate(){
				UpdateScreenSub(null);
				m_screen.transform.localPosition = Vector3.zero;
				AnimationFade.SharedInstance.In(null);
			});
		
		screen.AddShortCutButton(
			null,
			delegate(){
				
				UpdateScreenSub(null);
				m_screen.transform.localPosition = Vector3.zero;
				AnimationFade.SharedInstance.In(null);

				// The shortcut closes the detail first, then opens the confirm dialog for the same
				// unit over the restored list.
				OpenDialogUnitDismissCheck( data );
			});
		
		UpdateScreenSub(screen.gameObject);
	}

	public void GoToBack()
	{
		if( nextScene == null )GoToScene("Scene_MyPage",null,false);
		else GoToScene(nextScene, null,false);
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
