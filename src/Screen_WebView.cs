using System;
using UnityEngine;

/// <summary>
/// Webページの表示。
/// There is no web view here: the page opens and closes at once, printing the URL it would show.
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
		Debug.Log( "[WebView] " + url );
		IsOpen = false;

		if ( onClose != null )
		{
			onClose();
		}
	}
}
