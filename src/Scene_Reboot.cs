/*
 * On activation it reports finished at once, resets the request and network cache state, and
 * requests the title scene.
 */
using System;
using System.Collections;
using UnityEngine;

using MIRORIA;

public class Scene_Reboot : IScene
{
	public override void OnActiveScene( Hashtable option, Action didFinished )
	{
		if( didFinished != null ) didFinished();
		
		MIRORIAApp.IsEnableGetServerTime = false;
		
		RequestManager.SharedInstance.Init();
		
		MIRORIA.Net.NetCache.SharedInstance.Init();
		
		// This request waits inside LoadScene until the current transition clears bNowLoading.
		GoToScene( "Scene_Title" );
	}
}
