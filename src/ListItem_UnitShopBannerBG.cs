/*
 * Keeps a banner root and a list of gacha ids that starts with the lineup id given to Init. The
 * private helpers can grow the list. For each gacha in the cached list with a matching lineup id,
 * every nonzero shop item slot is looked up as both a payment offer and a ticket offer. Each
 * reward template id whose upper 16 bits are 0x0090 is appended. The cache path helpers build the
 * same paths as the banner item.
 */
using ElbeRix.Unity;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;
using UnityEngine;

public class ListItem_UnitShopBannerBG : MCView
{
	public ListItem_UnitShopBannerBG()
	{
	}

	private const string	NET_TAG	= "GachaBanner";

	public GameObject	ListItem_Banner;
	public GameObject	ListItem_BannerUnit;

	private GameObject		m_bannerRoot;

	private GameObject		m_screen;

	/// <summary>
	/// The first entry is the id passed to Init; later entries follow lookup order, and duplicates
	/// are kept.
	/// </summary>
	private List<int>		m_gachaID;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(GameObject bannerRoot, int gachaLineupID)
	{
		m_bannerRoot	= bannerRoot;

		// Init creates the list, so it must run before CreateListShopID, which appends to it.
		m_gachaID		= new List<int>();
		m_gachaID.Add(gachaLineupID);
	}

	private void CreateListGachaLineupID(int id)
	{
		RocGachaUnitList	gachaList = NetCache.SharedInstance.Get(ServerClassCode.RocGachaUnitList) as RocGachaUnitList;
		// Only gachas whose GachaLineupId equals the given id are expanded; each one contributes
		// four shop slots.
		RocGachaInfo[]		info	= System.Array.FindAll(gachaList.GachaList, s => s.GachaLineupId == id);

		foreach(RocGachaInfo rocGacha in info)
		{
			CreateListShopID(rocGacha.ShopItemId00);
			CreateListShopID(rocGacha.ShopItemId01);
			CreateListShopID(rocGacha.ShopItemId02);
			CreateListShopID(rocGacha.ShopItemId03);
		}
	}

	private void CreateListShopID(int shopID)
	{
		// A shop id of 0 marks an empty slot and is skipped.
		if(shopID == 0)	{ return ;}

		RocGachaUnitList gachaList = NetCache.SharedInstance.Get(ServerClassCode.RocGachaUnitList) as RocGachaUnitList;
		var paymentInfo = gachaList.GetPaymentShopInfo(shopID);

		if(paymentInfo != null)
		{
			// The mask keeps the upper 16 bits: 0x00900012 matches, while 0x00910012 does not.
			if((paymentInfo.GetItemTemplateId00 & 0xffff0000) == 0x00900000)
			{
				m_gachaID.Add(paymentInfo.GetItemTemplateId00);
			}
			if((paymentInfo.GetItemTemplateId01 & 0xffff0000) == 0x00900000)
			{
				m_gachaID.Add(paymentInfo.GetItemTemplateId01);
			}
			if((paymentInfo.GetItemTemplateId02 & 0xffff0000) == 0x00900000)
			{
				m_gachaID.Add(paymentInfo.GetItemTemplateId02);
			}
		}
		// The same shop id is checked in both the payment and ticket tables, so both can add ids.
		var ticketInfo = gachaList.GetTicketShopInfo(shopID);

		if(ticketInfo != null)
		{
			if((ticketInfo.GetItemTemplateId00 & 0xffff0000) == 0x00900000)
			{
				m_gachaID.Add(ticketInfo.GetItemTemplateId00);
			}
			if((ticketInfo.GetItemTemplateId01 & 0xffff0000) == 0x00900000)
			{
				m_gachaID.Add(ticketInfo.GetItemTemplateId01);
			}
			if((ticketInfo.GetItemTemplateId02 & 0xffff0000) == 0x00900000)
			{
				m_gachaID.Add(ticketInfo.GetItemTemplateId02);
			}
		}
	}

	private string GetLocalDataDirectory()
	{
		return MCSystem.CachesDirectoryPath + "/" + MD5.ComputeHash("gachabanner");
	}

	/// <summary>
	/// Yields the same cache file for a URL as ListItem_UnitShopBanner.
	/// </summary>
	private string GetDataPath(string path)
	{
		return GetLocalDataDirectory() + "/" + MD5.ComputeHash(path.ToString());
	}
}
