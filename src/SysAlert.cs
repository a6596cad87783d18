/*
 * Shows a native two-button alert. Init registers this GameObject's name and the AlertCallback
 * method, so the Java side can report the pressed button back as a string. Init must be called
 * before Show2Button.
 */
using System;
using UnityEngine;

public class SysAlert : MonoBehaviour
{
	private AndroidJavaObject sysAlert;

	private Action<int> callbackFunc;

	public void Init(Action<int> callback)
	{
		callbackFunc = callback;

		// Later Init calls only replace the callback and reuse the existing Java object.
		if (sysAlert == null)
		{
			sysAlert = new AndroidJavaObject("jp.co.nc.sysalert.SysAlert");
			sysAlert.Call("Init", this.name, "AlertCallback");
		}
	}

	void OnDestroy()
	{
		if (sysAlert != null)
		{
			sysAlert.Call("Destroy");
			sysAlert = null;
		}
	}

	public void Show2Button(string message, string button1, string button2)
	{
		sysAlert.Call("Show2Button", message, button1, button2);
	}

	private void AlertCallback(string buttonIndex)
	{
		if (callbackFunc != null)
		{
			// Convert.ToInt32 throws if the reported text is not an integer.
			callbackFunc(Convert.ToInt32(buttonIndex));
		}
	}

}
