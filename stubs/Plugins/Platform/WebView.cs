// Stand-in for the device's web view: the native view the game opens over itself for a page of its
// site, with its own close button. Nothing is drawn: it loads the page from its URL over HTTP and
// prints what it got (or the error), and it stays open, a root "WebView" with a "Close" button
// (tap WebView/Close), until the player closes it; then it goes and tells the game.
using System;
using System.Collections;
using UnityEngine;

public class WebView : MonoBehaviour
{
	Action m_OnClose;

	public static void Open(string url, Action onClose)
	{
		GameObject root = new GameObject("WebView");
		DontDestroyOnLoad(root);
		WebView close = new GameObject("Close", typeof(WebView)).GetComponent<WebView>();
		close.transform.parent = root.transform;
		close.m_OnClose = onClose;
		close.StartCoroutine(close.Load(url));
	}

	IEnumerator Load(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		Debug.Log("[WebView] " + url + ": " + (www.error ?? www.text));
	}

	// The close button, tapped by the player.
	void OnClick()
	{
		Destroy(transform.parent.gameObject);
		if (m_OnClose != null)
		{
			m_OnClose();
		}
	}
}
