/*
 * Shows one usable item in the skill-mix item list. Init resolves the item by id and wires the use
 * button by target object and method name, so a press calls DidTapUse. It then fills the name,
 * detail, rate and stock, and starts an asynchronous atlas load for the icon. InitFree is plain
 * Init. InitPayment also keeps the shop entry, shows its current price and offers the buy button
 * only when none are held. The two Did methods pass presses to their events with the row itself.
 */
using MIRORIA;
using MIRORIA.Net;
using System;
using UnityEngine;

public class ListItem_SkillMixUseItem : MCView
{
	private ItemData m_data;

	private RocPaymentShopInfo m_info;

	public ItemData ItemData
	{
		get
		{
			return this.m_data;
		}
	}

	public RocPaymentShopInfo PaymentShopInfo
	{
		get
		{
			return this.m_info;
		}
	}

	public event Action<ListItem_SkillMixUseItem> DidTapUseEvent;

	public event Action<ListItem_SkillMixUseItem> DidTapBuyEvent;

	protected override void OnDestroy()
	{
		this.DidTapUseEvent = null;
		base.OnDestroy();
	}

	public void Init(int itemID, int rate)
	{
		ItemData dataFromID = ItemList.GetDataFromID(itemID);
		if (dataFromID != null)
		{
			this.m_data = dataFromID;
		}
		else
		{
			// An id missing from ItemList still yields an ItemData, so the labels below always
			// have an object to read.
			this.m_data = new ItemData(itemID, 0);
		}
		base.InitInternalButton();
		base.InitInternalSprite();
		base.InitInternalSysFontLabel();
		base.Buttons["UseButton"].target = base.gameObject;
		base.Buttons["UseButton"].functionName = "DidTapUse";
		base.SysFontLabels["PGM_ItemName"].Text = this.m_data.Name;
		base.SysFontLabels["PGM_ItemDetail"].Text = this.m_data.Detail;
		// The value from UseSuccessRate is divided by ten with integer division, so 755 shows as
		// 75.
		base.SysFontLabels["PGM_Rate"].Text = (this.m_data.UseSuccessRate(rate) / 10).ToString();
		if (this.m_data.IsDelete)
		{
			base.SysFontLabels["PGM_ItemNum"].Text = this.m_data.Count.ToString();
			if (this.m_data.Count == 0)
			{
				base.Buttons["UseButton"].gameObject.SetActive(false);
			}
		}
		else
		{
			base.SysFontLabels["PGM_ItemNum"].Text = "∞";
		}
		MIRORIAApp.IconAssetManager.Load(this.m_data.AtlasName, delegate(UnityEngine.Object bundle, bool isError)
		{
			if (isError || bundle == null)
			{
				return;
			}
			// Unity's overloaded equality makes a destroyed component compare equal to null. A
			// load that finishes after the row is gone stops here, before touching its sprites.
			if (this == null)
			{
				return;
			}
			UIAtlas component = (bundle as GameObject).GetComponent<UIAtlas>();
			base.Sprites["ItemIcon"].atlas = component;
			base.Sprites["ItemIcon"].spriteName = this.m_data.SpriteName;
		});
		base.Sprites["RarityIcon"].spriteName = this.m_data.RaritySpriteName;
	}

	public void InitFree(int itemID, int rate)
	{
		this.Init(itemID, rate);
	}

	public void InitPayment(int itemID, RocPaymentShopInfo info, int rate)
	{
		this.m_info = info;
		this.Init(itemID, rate);
		base.SysFontLabels["PGM_ItemSale"].Text = this.m_info.NowPrice.ToString();
		// The buy button is hidden whenever at least one is held. Only with a count of zero is it
		// shown and routed to DidTapBuy.
		if (this.m_data.Count > 0)
		{
			base.Buttons["BayButton"].gameObject.SetActive(false);
		}
		else
		{
			base.Buttons["BayButton"].gameObject.SetActive(true);
			base.Buttons["BayButton"].target = base.gameObject;
			base.Buttons["BayButton"].functionName = "DidTapBuy";
		}
	}

	public void DidTapUse()
	{
		if (this.DidTapUseEvent != null)
		{
			this.DidTapUseEvent(this);
		}
	}

	public void DidTapBuy()
	{
		if (this.DidTapBuyEvent != null)
		{
			this.DidTapBuyEvent(this);
		}
	}
}
