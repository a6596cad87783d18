/*
 * A selectable tab keyed by an id. It loads its icon from a bundle named by the id in 8-digit hex
 * and shows a NEW mark until the first tap records the id in local badge data and saves it. Every
 * tap then passes the tab to the optional callback. A cursor sprite marks the selected tab, and a
 * number badge can be attached.
 */
using System;
using MIRORIA.Net;
using UnityEngine;

public class ListItem_UnitShopTab : MCView 
{
	public ListItem_UnitShopTab()
	{
	}

	public GameObject BadgeAnchor;

	private int m_id;
	private Action<ListItem_UnitShopTab> m_didTap;

	public int ID { get { return m_id; } }

	override protected void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(int id, Action<ListItem_UnitShopTab> didTap = null)
	{
		m_id = id;
		m_didTap = didTap;

		InitInternalLabel();
		InitInternalSprite();

		// The bundle and sprite names are the id in 8 lowercase hex digits; for example, id 26
		// gives 0000001a.
		MIRORIAApp.IconAssetManager.Load(m_id.ToString("x8"), delegate(UnityEngine.Object bundle, bool isError)
		{
		    if (isError || bundle == null)
		    {// アセットの読み込みに失敗
		        return;
		    }
		    if (this == null)
		    {// Close済み
		        return;
		    }

		    var atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["StageIcon"].atlas = atlas;
			Sprites["StageIcon"].spriteName = m_id.ToString("x8");
		});

		// NEW shows only while the id is not yet recorded as seen.
		Sprites["NewIcon"].enabled = !MIRORIAApp.LocalData.PictureBookBadgeData.IsAlready(m_id);
	}

	public void DidTapSelect()
	{
		if(MIRORIAApp.LocalData.PictureBookBadgeData.IsAlready(m_id) == false)
		{
			MIRORIAApp.LocalData.PictureBookBadgeData.Already(m_id);
			// Local data is written to file only on the first tap for this id.
			MIRORIAApp.LocalData.WriteToFile();
		}

		Sprites["NewIcon"].enabled = false;

		if (m_didTap != null)
		{
			m_didTap(this);
		}
	}

	public void UpdateDisp(bool bEnabled)
	{
		Sprites["Cursol"].enabled = bEnabled;
	}


	public void SetBadgeNumber(int number)
	{
		BadgeNumber badge = BadgeManager.CreateBadge(BadgeAnchor, BadgeType.Number) as BadgeNumber;
		badge.Number = number;
	}
}
