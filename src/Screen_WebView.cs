using System;
using UnityEngine;

/// <summary>
/// Webページの表示。
/// The page opens in the device's web view and stays open until the player closes it.
/// </summary>
public static class Screen_WebView
{
	// 表示中か
	public static bool IsOpen { get; private set; }

	/// <summary>
	/// url を開く。閉じたら onClose を呼ぶ
	/// </summary>
	public static void Open( string url, Action onClose = null )
	{
		IsOpen = true;
		WebView.Open( url, () =>
		{
			IsOpen = false;

			if ( onClose != null )
			{
				onClose();
			}
		} );
	}
}
