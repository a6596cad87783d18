// Stand-ins for the Mobage Unity SDK classes the game calls: the coin bank UI, the market code and
// the push-notification switch. The service is not rebuilt: the bank UI opens and closes at once,
// printing what it would show; the switch prints and reports success.
using System;
using UnityEngine;

public class DialogCompleteCallBackLib
{
	public delegate void onDismiss();
}

public class MobageError
{
}

public static class MobageService
{
	public static void showBankUI(DialogCompleteCallBackLib.onDismiss onDismiss)
	{
		Debug.Log("[Mobage stand-in] would open the coin bank UI");
		if (onDismiss != null)
		{
			onDismiss();
		}
	}
}

public static class MobagePlatform
{
	// The stand-in belongs to no particular market.
	public static int getMarketCode()
	{
		return 0;
	}
}

public static class MobageSocialRemoteNotification
{
	public static void setRemoteNotificationsEnabled(bool enabled, Action onComplete, Action<MobageError> onError)
	{
		Debug.Log("[Mobage stand-in] remote notifications " + (enabled ? "enabled" : "disabled"));
		if (onComplete != null)
		{
			onComplete();
		}
	}
}
