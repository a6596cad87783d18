/*
 * One banner row in the event list. Init keeps the event info and tap callback, downloads the
 * banner image from the CDN and shows the root object that matches the event's state. DidTap
 * forwards to the callback, and SetBadgeNumber adds a number badge.
 */
using System;
using UnityEngine;

public class ListItem_EventBanner : MCView
{
	public GameObject OpenRoot = null;
	public GameObject CloseRoot = null;
	public GameObject ReadyRoot = null;
	public GameObject BadgeAnchor = null;
	public UITexture textureAnchor = null;
	private	MIRORIA.Net.Tm_event_list_list m_info;
	private Action<ListItem_EventBanner> m_didTap;
	
	public void Init(MIRORIA.Net.Tm_event_list_list info, Action<ListItem_EventBanner> didTap = null )
	{
		m_info = info;
		m_didTap = didTap;

		string url = MIRORIAApp.VersionManager.GetCdnServer() + "/data/common/event_banner/" + m_info.GetBannerFileName;
		var download = gameObject.AddComponent<DownloadTexture> ();
		download.Download(url, (tex) => {
			textureAnchor.mainTexture = tex;
			textureAnchor.enabled = true;
		});

		// All three roots are hidden first, so a state other than open, close or ready leaves none
		// of them visible.
		OpenRoot.SetActive (false);
		CloseRoot.SetActive (false);
		ReadyRoot.SetActive (false);
		if (m_info.State == MIRORIA.Net.EventState.OPEN) {
			OpenRoot.SetActive (true);
		}
		else if (m_info.State == MIRORIA.Net.EventState.CLOSE) {
			CloseRoot.SetActive (true);
		}
		else if (m_info.State == MIRORIA.Net.EventState.READY) {
			ReadyRoot.SetActive (true);
		}
	}

	public void DidTap()
	{
		if (m_didTap != null) {
			m_didTap(this);
		}
	}

	public void SetBadgeNumber( int number ){
		// A count of zero creates no badge.
		if( number == 0 ){
			return;
		}
		var badge = BadgeManager.CreateBadge (BadgeAnchor, BadgeType.Number) as BadgeNumber;
		badge.Number = number;
		badge.AddPanelDepth(192);
	}
	
	public MIRORIA.Net.Tm_event_list_list Info{
		get{
			return m_info;
		}
	}
}
