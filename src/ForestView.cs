/*
 * Builds the forest shop screens: a dialog confirming a forest point purchase, one list row per
 * shop entry, and the scene that loads the shop list from the server. The scene coroutine requests
 * the list, creates a ScreenMgShop once and picks its opening tab. Each row keeps its shop record
 * in Ro and derives price, balance, ownership and use state from it and from the shared
 * ForestData. Rows report taps through OnBuy and OnSet. The dialog reads a row's record and price
 * to show the balance before and after paying.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using MIRORIA;
using MIRORIA.Net;


public class DialogMpItemSaleCheck : MCView
{
	public Action OnYes;
	public Action OnNo;

	public DialogMpItemSaleCheck()
    {
		
	}

	public void Init(ListItemMpItemList item)
    {
		// Both lookups must be filled before the label and sprite helpers run, because those
		// helpers silently skip keys the dictionaries lack.
		InitInternalSprite();
		InitInternalSysFontLabel();
		LoadAtlas(item.Ro.ItemTemplateId);

		SetSysLabelText("PGM_ItemName", item.Ro.ItemName);
		SetSysLabelText("PGM_MpBefore", ForestData.Info.Point.ToString());
		// Shows the balance left after paying the row's current price: 500 points and a price of
		// 120 show 380. The result is not clamped, so a price above the balance shows a negative
		// number.
		SetSysLabelText("PGM_MpAfter", (ForestData.Info.Point - item.GetPrice()).ToString());

		SetSysLabelText("PGM_Title", Localization.Localize("FOREST_022"));
		SetSysLabelText("PGM_txt3", Localization.Localize("FOREST_023"));
		SetSysLabelText("PGM_txt2", Localization.Localize("FOREST_024"));
		SetSysLabelText("PGM_Txt", Localization.Localize("FOREST_025"));

		SetSysLabelText("PGM_Button1", Localization.Localize("FOREST_026"));
		SetSysLabelText("PGM_Button2", Localization.Localize("FOREST_027"));
    }

	private void LoadAtlas(int itemTemplateId)
	{
		// The rarity frame stays hidden unless the icon bundle loads. A template id of 0 returns
		// here with the frame still hidden and no icon requested.
		SetSpriteEnabled("RarityIcon", false);
		
		if (itemTemplateId == 0)
		{
			return;
		}
		
		Tm_item_info_list itemInfo = MIRORIAApp.ItemTemplateManager.Get<Tm_item_info>().Get(itemTemplateId);
		
		// Eight-digit lowercase hex of the id, so 255 becomes 000000ff. It is both the asset key
		// and the sprite name inside the loaded atlas.
		string strId = itemTemplateId.ToString("x8");
		
		// The callback runs when loading completes. On a null bundle or an error, the icon is left
		// as it was and the rarity frame stays disabled.
		MIRORIAApp.IconAssetManager.Load(strId, (UnityEngine.Object bundle, bool isError) => {
			
			if (bundle == null || isError)
			{
				return;
			}
			
			SetSpriteAtlas("ItemIcon", (bundle as GameObject).GetComponent<UIAtlas>());
			SetSpriteName("ItemIcon", strId);
			SetSpriteEnabled("RarityIcon", true);
			
			if (itemInfo != null)
			{
				SetSpriteName("RarityIcon", "ItemIcon_" + itemInfo.rarity.ToString());
			}
		});
	}

	private void OnClickYes()
	{
		if (OnYes != null)
        {
			OnYes();
        }
	}
	private void OnClickNo()
	{
		if (OnNo != null)
        {
			OnNo();
        }
	}

	// 便利メソッド群
	private void SetSysLabelText(string key, string text)
	{
		// Missing keys are ignored, so a prefab without a given label or sprite just shows nothing
		// for it. The sprite helpers below follow the same rule.
		if (SysFontLabels.ContainsKey(key) == false)
		{
			return;
		}
		
		SysFontLabels[key].Text = text;
	}
	
	private void SetSpriteEnabled(string key, bool flag)
	{
		if (Sprites.ContainsKey(key) == false)
		{
			return;
		}
		
		Sprites[key].enabled = flag;
	}
	
	private void SetSpriteAtlas(string key, UIAtlas atlas)
	{
		if (Sprites.ContainsKey(key) == false)
		{
			return;
		}
		
		Sprites[key].atlas = atlas;
	}
	
	private void SetSpriteName(string key, string name)
	{
		if (Sprites.ContainsKey(key) == false)
		{
			return;
		}
		
		Sprites[key].spriteName = name;
	}
}

public class ListItemMpItemList : MCView
{
	/// <summary>
	/// Raised by OnClickSet and OnClickUse with this row as argument, so a listener can read Ro and
	/// GetPrice from it.
	/// </summary>
	public Action<ListItemMpItemList> OnSet;
	public Action<ListItemMpItemList> OnBuy;

	/// <summary>
	/// Keihin rows show remaining stock and always show a price. Rows on other tabs switch between
	/// buying and setting depending on ownership.
	/// </summary>
	private ScreenMgShop.Tab tab;

	public ListItemMpItemList()
    {
		
	}
	
	public RocForestItemInfo Ro
	{
		get;
		private set;
	}

	public Tm_item_info_list TmItemInfo
	{
		get;
		private set;
	}

	public Dictionary<string, UIButton> UIButtons
	{
		get;
		private set;
	}

	public void Init(RocForestItemInfo ro, ScreenMgShop.Tab _tab)
    {
		InitInternalSprite();
		InitInternalSysFontLabel();
		InitUIButton();

		Ro = ro;
		tab = _tab;

		TmItemInfo = Ro.Template;

		// デフォルト設定
		SetSysLabelText("PGM_ItemName", Ro.ItemName);
		SetSysLabelText("PGM_ItemDetail", (tab == ScreenMgShop.Tab.Keihin && Ro.ShopType != ForestShopType.Price ? Ro.Message : Ro.ItemDetail));
		// The Plane sprite shows only when all four hold: the level requirement is met, the shop
		// item id is nonzero, its shop badge is not yet recorded, and the item is not in use.
		SetSpriteEnabled("Plane", (ForestData.Info.Level >= Ro.LimitLevel && Ro.ShopItemId != 0 && MIRORIAApp.LocalData.ShopBadgeData.IsAlready(Ro.ShopItemId) == false && ForestData.IsUseItem(Ro.ItemTemplateId) == false));
		SetSysLabelText("Label_Use", Localization.Localize("FOREST_021"));
		SetSpriteActive("LockIcon", ForestData.Info.Level < Ro.LimitLevel);
		LoadAtlas();
		UpdateItem();
    }

	private void InitUIButton()
	{
		// Repeated Init calls keep the first lookup. When several child buttons share a name, the
		// first one found wins.
		if (UIButtons != null)
			return;

		UIButtons = new Dictionary<string, UIButton>();
		
		foreach (UIButton button in GetComponentsInChildren<UIButton>(true))
		{
			if (UIButtons.ContainsKey(button.gameObject.name))
				continue;
			
			UIButtons.Add(button.gameObject.name, button);
		}
	}

	public void UpdateItem()
    {
		SetConditionText();
		SetPriceText();
		SetButtons();
		// The row is dimmed when three things hold: it is not a Price entry, it is on the Keihin
		// tab or not yet owned, and it is below the level limit or unaffordable. For example, a
		// Ticket entry costing 3 with 2 tickets held is dimmed.
		SetSpriteEnabled("Blackout", (Ro.ShopType != ForestShopType.Price && (tab == ScreenMgShop.Tab.Keihin || !IsHave()) && (ForestData.Info.Level < Ro.LimitLevel || GetCurrentPoint() < GetPrice())));
	}

	private void SetConditionText()
	{
		string rest = String.Empty;
		// A negative RestCount, or any tab other than Keihin, uses the FOREST_003 text. Otherwise
		// FOREST_002 is filled with the remaining count.
		if (tab != ScreenMgShop.Tab.Keihin || Ro.RestCount < 0)
        {
			rest = Localization.Localize("FOREST_003");
        }
		else
        {
			rest = String.Format(Localization.Localize("FOREST_002"), Ro.RestCount);
        }

		if (Ro.ShopType == ForestShopType.Price)
        {
			SetSysLabelText("PGM_ItemCondition", String.Format(Localization.Localize("FOREST_032"), rest));
        }
		else
		{
			SetSysLabelText("PGM_ItemCondition", String.Format(Localization.Localize("FOREST_000"), Ro.LimitLevel, rest));
		}
    }

	private void SetPriceText()
	{
		if (tab == ScreenMgShop.Tab.Keihin)
		{
			SetSysLabelText("PGM_ItemSale", GetPrice().ToString());
		}
		else
		{
			SetSysLabelText("PGM_ItemSale", (!IsHave() ? GetPrice().ToString() : Localization.Localize("FOREST_004")));
		}
	}

	private void SetButtons()
    {
	 // ボタンの表示切り替え
		if (tab == ScreenMgShop.Tab.Keihin)
		{
			// けいひんボタン
			SetButtonActive("SetButton", false);
			SetButtonActive("UseButton", true);
			// The check is RestCount != 0, so negative counts pass and only an exact zero blocks
			// use once the level is reached.
			SetButtonEnabled("UseButton", ForestData.Info.Level >= Ro.LimitLevel && Ro.RestCount != 0);
		}
		else if (IsHave())
		{
			// 場所と武将 セットのみ
			SetButtonActive("SetButton", true);
			// An owned item can be set only while it is in none of the three use slots. The label
			// switches between FOREST_010 and FOREST_009 to match.
			SetButtonEnabled("SetButton", !IsUse());
			SetSysLabelText("Label_Set", Localization.Localize(IsUse() ? "FOREST_010" : "FOREST_009"));
			SetButtonActive("UseButton", false);
		}
		else
		{
			// 場所と武将 購入
			SetButtonActive("SetButton", false);
			SetButtonActive("UseButton", true);
			SetButtonEnabled("UseButton", ForestData.Info.Level >= Ro.LimitLevel && Ro.RestCount != 0);
		}
	}

	private void OnClickUse()
	{
		if (OnBuy != null) OnBuy(this);
	}
	private void OnClickSet()
	{
		if (OnSet != null) OnSet(this);
	}

	public int GetPrice()
	{
		// The first FirstCount purchases cost FirstPoint and later ones cost Point. With
		// FirstCount 1, BuyCount 0 gives FirstPoint and BuyCount 1 gives Point.
		return Ro.BuyCount < Ro.FirstCount ? Ro.FirstPoint : Ro.Point;
	}

	public int GetCurrentPoint()
	{
		// Returns the balance compared against GetPrice. Price entries use money, or 0 without a
		// player sync. Ticket entries use the held ticket count. Payment entries return
		// int.MaxValue, so they never count as unaffordable. Any other type, or a null Ro, uses
		// forest points.
		if (Ro != null)
		{
			switch (Ro.ShopType)
			{
				case ForestShopType.Price:		return (PlayerData.PlayerSync != null ? PlayerData.Money : 0);
				case ForestShopType.Ticket:
					var ticket = TicketList.GetDataFromID(Ro.TicketShopInfo.TicketId);
					return ticket.Count;
				case ForestShopType.Payment:	return int.MaxValue;
			}
		}
		return ForestData.Info.Point;
	}

	public bool IsValidDate(ulong time)
	{
		if (Ro == null)
		{
			return true;
		}
		return Ro.IsValidDate(time);
	}

	private bool IsHave()
    {
		// An item counts as owned when the item list has an entry for its template with a count
		// above zero. A null Ro or a missing entry counts as not owned.
		if (Ro == null)
        {
			return false;
        }
		var item = ItemList.GetDataFromID(Ro.ItemTemplateId);
		if (item == null)
        {
			return false;
        }
		return item.Count > 0;
	}

	private bool IsUse()
	{
		return ((ForestData.Info.UseItemTemplateId0 == Ro.ItemTemplateId) || (ForestData.Info.UseItemTemplateId1 == Ro.ItemTemplateId) || (ForestData.Info.UseItemTemplateId2 == Ro.ItemTemplateId));
	}

	private void LoadAtlas()
	{
		SetSpriteEnabled("RarityIcon", false);
		
		string strId = Ro.ItemTemplateId.ToString("x8");
		
		// TmItemInfo is read when the callback runs, so the rarity frame uses whatever template is
		// held at that time.
		MIRORIAApp.IconAssetManager.Load(strId, (UnityEngine.Object bundle, bool isError) => {
			
			if (bundle == null || isError)
			{
				return;
			}
			
			SetSpriteAtlas("ItemIcon", (bundle as GameObject).GetComponent<UIAtlas>());
			SetSpriteName("ItemIcon", strId);
			SetSpriteEnabled("RarityIcon", true);
			
			if (TmItemInfo != null)
			{
				SetSpriteName("RarityIcon", "ItemIcon_" + TmItemInfo.rarity.ToString());
			}
		});
	}
	
	// 便利メソッド
	
	/// <summary>
	/// システムフォントのラベルにテキストを設定する
	/// </summary>
	private void SetSysLabelText(string key, string text)
	{
		if (SysFontLabels.ContainsKey(key) == false)
		{
			return;
		}
		
		SysFontLabels[key].Text = text;
	}
	
	/// <summary>
	/// システムフォントのラベル表示切り替え
	/// </summary>
	private void SetSysLabelEnabled(string key, bool flag)
	{
		if (SysFontLabels.ContainsKey(key) == false)
		{
			return;
		}
		
		SysFontLabels[key].enabled = flag;
	}
	
	/// <summary>
	/// スプライトのオブジェクト表示切り替え
	/// </summary>
	private void SetSpriteActive(string key, bool flag)
	{
		if (Sprites.ContainsKey(key) == false)
		{
			return;
		}
		
		Sprites[key].gameObject.SetActive(flag);
	}
	
	/// <summary>
	/// スプライトの表示切り替え
	/// </summary>
	private void SetSpriteEnabled(string key, bool flag)
	{
		if (Sprites.ContainsKey(key) == false)
		{
			return;
		}
		
		Sprites[key].enabled = flag;
	}
	
	/// <summary>
	/// スプライトのアトラスを設定する
	/// </summary>
	private void SetSpriteAtlas(string key, UIAtlas atlas)
	{
		if (Sprites.ContainsKey(key) == false)
		{
			return;
		}
		
		Sprites[key].atlas = atlas;
	}
	
	/// <summary>
	/// スプライトの画像を変更する
	/// </summary>
	private void SetSpriteName(string key, string name)
	{
		if (Sprites.ContainsKey(key) == false)
		{
			return;
		}
		
		Sprites[key].spriteName = name;
	}
	
	/// <summary>
	/// ボタンのオブジェクト表示切り替え
	/// </summary>
	private void SetButtonActive(string key, bool flag)
	{
		if (UIButtons.ContainsKey(key) == false)
		{
			return;
		}
		
		UIButtons[key].gameObject.SetActive(flag);
	}
	
	/// <summary>
	/// ボタンの押下タッチ検知切り替え
	/// </summary>
	private void SetButtonEnabled(string key, bool flag)
	{
		if (UIButtons.ContainsKey(key) == false)
		{
			return;
		}
		
		// UpdateColor also switches the button tint to match the new state.
		UIButtons[key].isEnabled = flag;
		UIButtons[key].UpdateColor(flag, false);
	}
}



public class Scene_ForestShop : IScene
{
	// fields
	public GameObject screenMgShopPrefab;
	public GameObject tipsSellerPrefab;

	/// <summary>
	/// Created on the first successful activation and kept afterwards. Later activations only
	/// change its tab and do not pass it the newly fetched list.
	/// </summary>
	private ScreenMgShop mgShop;
	
	/**
	 *  IScene overrides  *
	 **/
	public override void OnActiveScene(Hashtable option, Action didFinished)
	{
		StartCoroutine(_OnActiveScene(option, didFinished));
	}
	
	private IEnumerator _OnActiveScene(Hashtable option, Action didFinished)
	{
		#region server
		ReqApiForestItemGetList req = NetCommand.REQ_API_FOREST_ITEM_GET_LIST.ToRequest() as ReqApiForestItemGetList;
		req.Connect(null);
		while (req.IsConnecting)
		{
			yield return null;
		}

		// A failed request, or a response without the item list, cancels the scene load but still
		// calls didFinished before stopping.
		if (req.IsError || !req.Response.Result.ContainsKey(ServerClassCode.RocForestItemList))
		{
			SceneManager.SharedInstance.IsLoadCanceled = true;
			if (didFinished != null) didFinished();
			yield break;
		}
		else if (mgShop == null)
        {
			mgShop = MCUIManager.CreateChildWithComponent<ScreenMgShop>(gameObject, screenMgShopPrefab);
			mgShop.Init(req.Response.Result[ServerClassCode.RocForestItemList] as RocForestItemList);
			// Input is switched off for the transition. This class turns it back on in
			// DidLoadScene.
			mgShop.OnBack = () =>
			{
				UICamera.allowInput = false;
				GoToScene("Scene_Forest");
			};
        }
		#endregion

		// 起動時に開くタブを変える
		if (option != null && option.ContainsKey(IScene.OptionKey_SelectForestShopTab))
		{
			mgShop.ChangeTab((ScreenMgShop.Tab)option[IScene.OptionKey_SelectForestShopTab]);
		}
		else
		{
			mgShop.ChangeTab(ScreenMgShop.Tab.Uchiwa);
		}

		if (didFinished != null) didFinished();

		AnimationFade.SharedInstance.In();
	}
	
	public override void OnDeactiveScene(Action didFinished)
	{
		if (didFinished != null) didFinished();
	}
	
	public override void DidLoadScene(Hashtable option)
	{
		UICamera.allowInput = true;

		// Each load adds a new tips view under this scene object, filled with the FOREST_014 text.
		TipsViewController tipsController = MCUIManager.CreateChildWithComponent<TipsViewController>(gameObject, tipsSellerPrefab);
		tipsController.Init(Localization.Localize("FOREST_014"));
	}
}
