/*
 * Hosts the invite scene, which is reached through a static instance set in Awake. It switches
 * between the SNS screen and the code-input screen, keeping only the most recent one alive.
 * SceneRequest fetches player system info and then total info in sequence, and reports success
 * only after both succeed.
 */
using System;
using System.Collections;
using MIRORIA;
using MIRORIA.Net;
using UnityEngine;

public class Scene_Invite : IScene
{
	public static Scene_Invite SharedInstance;
	
	//　parts
	public GameObject Screen_Invite;
	public GameObject Screen_CodeInput;
	private GameObject m_screen;
	
	//////////////////////////////////////////////////////////////////////////////
	/// メソッド
	//////////////////////////////////////////////////////////////////////////////
	
	private void Awake()
	{
		SharedInstance = this;
	}
	
	//　コールバック
	public static void SceneRequest(Action<bool> didEnd)
	{
		// A null callback is replaced with a no-op, so the chain can call didEnd without checking
		// it.
		if(didEnd != null)
		{
			SceneRequest1(didEnd);
		}
		else
		{
			SceneRequest1((bSuccess)=>{ });
		}
	}
	public static void SceneRequest1(Action<bool> didEnd)
	{
		var req = NetCommand.REQ_API_PLAYER_SYSTEM_GET_INFO.ToRequest() as MIRORIA.Net.ReqApiPlayerSystemGetInfo;
		// If the first request fails, the chain ends with false; the second request starts only
		// after the first succeeds.
		req.Connect((res) => {
			if (res.IsError)
			{
				didEnd(false);
				return;
			}
			SceneRequest2(didEnd);
		});
	}
	
	public static void SceneRequest2(Action<bool> didEnd)
	{
		var req = NetCommand.REQ_API_TOTAL_GET_INFO.ToRequest() as MIRORIA.Net.ReqApiTotalGetInfo;
		req.Connect((res) => {
			if (res.IsError)
			{
				didEnd(false);
				return;
			}
			
			didEnd(true);
		});
	}
	
	public override void OnActiveScene(Hashtable option, Action didFinished)
	{
		// The caller is notified before the SNS screen is built.
		if(didFinished != null) didFinished();
		
		ScreenSNS();
		
		UICamera.allowInput = true;
		
		// BGM
		BGMPlayer.Play(BGMPlayer.Name.Title, true);
	}
	
	public void ScreenSNS()
	{
		var screen = MCUIManager.CreateChild(this.gameObject, Screen_Invite);
		screen.GetComponent<Screen_Invite>().Init();
		UpdateScreen(screen);
	}
	
	public void ScreenCodeInput()
	{
		var screen = MCUIManager.CreateChild(this.gameObject, Screen_CodeInput);
		screen.GetComponent<Screen_CodeInput>().Init();
		UpdateScreen(screen);
	}
	
	/// <summary>
	/// Destroys the previous screen and keeps the new one, so callers create the new screen first;
	/// Unity carries out the destruction at the end of the frame.
	/// </summary>
	public void UpdateScreen(GameObject obj)
	{
		//　消す
		if(m_screen != null)
		{
			Destroy(m_screen);
		}
		//　次
		m_screen = obj;
	}
}
