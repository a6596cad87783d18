/*
 * Opens the Android mail compose dialog through a plugin object created on first use. Callers then
 * poll isMailDialogFinished and isMailDialogCompleted to learn the outcome.
 */
using UnityEngine;

public static class MailClient
{

	static AndroidJavaObject _mailClientViewPlugin = null;
	static AndroidJavaObject plugin
	{
		get
		{
			if( null == _mailClientViewPlugin )
			{
				_mailClientViewPlugin = new AndroidJavaObject("jp.co.meldavel.mailclientview.MailClientView");
			}
			return _mailClientViewPlugin;
		}
	}

	public static void showPopUpMailDialog(string recipients, string message, string subject, string imagePath)
	{
		// The plugin takes message, subject and recipients in that order, which differs from this
		// method's parameter order.
		plugin.Call("popUpMailDialogWithMessage",
						message,
						subject,
						recipients,
						imagePath);
	}
	public static bool isMailDialogFinished()
	{
		return plugin.Call<bool>("isMailDialogFinished");
	}
	public static bool isMailDialogCompleted()
	{
		return plugin.Call<bool>("isMailDialogCompleted");
	}
}
