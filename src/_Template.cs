/*
 * Scene stub whose activate and deactivate handlers only invoke the given completion callback.
 */
using UnityEngine;
using System.Collections;
using System;

public class _Template:IScene {

	public override void OnActiveScene(Hashtable option, Action didFinished)
	{
		if(didFinished != null) {
			didFinished();
		}
	}

	public override void OnDeactiveScene(Action didFinished)
	{
		if(didFinished != null) {
			didFinished();
		}
	}
}
