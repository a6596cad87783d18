/*
 * Friend scene controller that reaches its screen through the static SharedInstance set in Awake.
 * SceneRequest is static and only asks the server for the first friend page, at offset 0 with 30
 * entries, then tells the caller whether the request succeeded. OnActiveScene reports completion
 * first and only then builds the screen. ScreenFriend instantiates the Screen_Friend prefab, calls
 * Init on its Screen_FriendList, and hands the result to UpdateScreen, which keeps a single live
 * screen in m_screen.
 */
using UnityEngine;
using System.Collections;
using MIRORIA.Net;

public class Scene_Friend : IScene
{
	public GameObject Screen_Friend;
	public static Scene_Friend SharedInstance;
	
	private GameObject m_screen;
	
	private void Awake ()
	{
		SharedInstance = this;
	}
	
	public static void SceneRequest (System.Action<bool> didEnd)
	{
		MIRORIA.Net.ReqApiFriendGetList req = MIRORIA.Net.NetCommand.REQ_API_FRIEND_GET_LIST.ToRequest() as MIRORIA.Net.ReqApiFriendGetList;
		req.offset           = 0;
		req.count            = 30;
		req.target_player_id = 0;
		
		// The callback gets only success or failure, as !res.IsError; the response body is not
		// kept here. A null didEnd is allowed and the request is still sent.
		req.Connect((res)=>{
			if(didEnd != null){			
				didEnd(!res.IsError);
			}
		});
	}
	
	public override void OnActiveScene(Hashtable option, System.Action didFinished)
	{
		// didFinished runs before ScreenFriend, so the caller is told the scene is active before
		// the friend screen exists.
		if(didFinished!=null)
			didFinished();
		
		ScreenFriend();
	}
	
	public void ScreenFriend()
	{	
		GameObject screen = MCUIManager.CreateChild(gameObject,Screen_Friend);
		screen.GetComponent<Screen_FriendList>().Init();
		
		UpdateScreen(screen);
	}
	
	public void UpdateScreen(GameObject obj)
	{
		// Any earlier screen is destroyed before the new one is stored, so repeated ScreenFriend
		// calls never stack screens.
		if(m_screen!=null)
			Destroy(m_screen);
		
		m_screen = obj;
	}
}
