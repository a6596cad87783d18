/*
 * Shows a sale total row: Awake fills three fixed titles from localization keys, and Init writes
 * the money amount as plain text.
 */
using UnityEngine;

public class PioneerResultItemSale : MonoBehaviour
{
	public UISysFontLabel labelTitle;
	public UISysFontLabel labelTitle1;
	public UISysFontLabel labelTitle2;
	
	public UISysFontLabel labelMoney;

	private void Awake()
	{
		labelTitle.Text = Localization.Localize("PIONEER_030");
		labelTitle1.Text= Localization.Localize("PIONEER_031");
		labelTitle2.Text = Localization.Localize("PIONEER_032");
	}
	
	public void Init(int money)
	{
		labelMoney.Text = money.ToString();
	}
}
