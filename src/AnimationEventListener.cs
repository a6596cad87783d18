/*
 * Forwards an animation event to the handlers subscribed to Delegate, and does nothing when there
 * are none.
 */
using System;
using UnityEngine;

public class AnimationEventListener : MonoBehaviour
{
	public event Action Delegate;
	public void ExecuteEvent()
	{
		if( Delegate != null ) Delegate();
	}
}
