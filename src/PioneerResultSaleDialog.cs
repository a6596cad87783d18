/*
 * Lists what was sold after a run and waits for the next button. Init puts a total row first,
 * summing SaleMoney over every entry, then one item row per distinct template id with its
 * SaleCount summed, so two entries of one id selling 2 and 3 give a row of 5. OnClickNext runs
 * OnReturn at most once, then destroys the dialog.
 */
using UnityEngine;

public class PioneerResultSaleDialog : MonoBehaviour
{
	
	public GameObject listItemResultSalePrefab;
	/// <summary>
	/// Rows use the result list's PioneerResultItem and are filled with no skill bonus.
	/// </summary>
	public GameObject listItemDialogMapResultPrefab;	// リストアイテムを再利用
	
	// レイアウト：ボタンやラベル
	public UISysFontLabel labelTitle;
	public UISysFontLabel labelNext;
	
	public UIList list;
	
	public System.Action OnReturn;
	
	bool bFinished = false;
	
	void Awake()
	{
		labelTitle.Text = Localization.Localize("PIONEER_029");
		labelNext.Text = Localization.Localize("DIALOG_BUTTON_003");

		bFinished = false;
	}
	
	public void Init(MIRORIA.Net.RocAddItemInfo[] items)
	{
		UIListItem li = null;
		
		// 金の合計
		int totalMoney = 0;
		foreach (var i in items)
		{
			totalMoney += i.SaleMoney;
		}

		// 合計
		li = list.CreateItem(this.listItemResultSalePrefab); 
		var itemSale = li.GetComponent<PioneerResultItemSale>();
		if (itemSale != null)
		{
			itemSale.Init(totalMoney);
		}
		
		// アイテムまとめ
		var tmp = new System.Collections.Generic.Dictionary<int, int>();

		foreach (var i in items)
		{
			if (!tmp.ContainsKey(i.ItemTemplateId)) { tmp[i.ItemTemplateId] = 0; }
			tmp[i.ItemTemplateId] += i.SaleCount;
		}
		
		// 以下、数分繰り返し
		foreach (var i in tmp)
		{
			li = list.CreateItem(this.listItemDialogMapResultPrefab);
			var item = li.GetComponent<PioneerResultItem>();
			if (item != null)
			{
				item.Init(i.Key, i.Value, 0);
			}
		}
		
		this.list.Reposition();
	}
	
	void OnClickNext()
	{
		if (bFinished) { return; }
		
		bFinished = true;
		
		if (this.OnReturn != null)
		{
			OnReturn();
		}
		Destroy(this.gameObject);
	}
}
