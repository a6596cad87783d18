/*
 * One shop entry row. Init fills the labels from a shop info record, sets the sale or new badge,
 * and shows the purchase-count and end-date limits. It then wires the buy button and loads the
 * item icon, either from a local cache file or by downloading it and caching the bytes. Update
 * re-checks the end date and remaining count on every frame and disables buying once either runs
 * out. Purchases go through the shop screen's shared instance.
 */
using MIRORIA.Net;
using ElbeRix.Unity;
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class ListItem_Shop : MCView 
{
	private const string NET_TAG = "ShopIcon";

	public GameObject SaleIcon;
	public GameObject NewIcon;

	public UITexture textureAnchor;

	private RocPaymentShopInfo m_info;

	protected override void OnDestroy() 
	{
		base.OnDestroy();
	}

	public void Init(RocPaymentShopInfo info) 
	{
		m_info = info;

		this.InitInternalSysFontLabel();
		this.InitInternalButton();
		this.InitInternalSprite();
		
		SysFontLabels["PGM_ItemName"].Text = m_info.Title;
		SysFontLabels["PGM_ItemText"].Text = m_info.Message;
		SysFontLabels["PGM_Price"].Text = m_info.NowPrice.ToString();
		
		//販売状態
		if (m_info.SaleFlag != 0) {
			this.SaleIcon.SetActive(true);
		} else if (m_info.IsNew() == true) {
			this.NewIcon.SetActive(true);
		}
		
		//購入制限（購入可能回数）
		if (m_info.RestCount == -1) {
			SysFontLabels["PGM_NumLimit"].Text = "－－－";
		} else {
			SysFontLabels["PGM_NumLimit"].Text = string.Format(Localization.Localize("SHOP_BUY_COUNT_LIMIT"), m_info.RestCount);
		}

		// A count of zero disables the buy button and greys it out, even though the row is still
		// built.
		if (m_info.RestCount == 0) {
			Buttons["BuyButton"].GetComponent<UIButton>().isEnabled = false;
			Buttons["BuyButton"].GetComponent<UIButton>().UpdateColor(false, true);
		}

		//販売終了日
		if (m_info.EndDate != 0) {
			DateTime endDate = MCSystem.GetLocalizedDateTime((ulong)m_info.EndDate);
			SysFontLabels["PGM_TimeLimit"].Text = string.Format(Localization.Localize("SHOP_BUY_TIME_LIMIT"), endDate.ToString("yyyy/MM/dd HH:mm"));
		} else {
			SysFontLabels["PGM_TimeLimit"].Text =  "－－－";
		}


		SysFontLabels["PGM_ItemNews"].Text = m_info.Message2;
		
		//=============================================
		// イベント付与
		//=============================================
		
		Buttons["BuyButton"].target = gameObject;
		Buttons["BuyButton"].functionName = "DidTapBuyButton";
		
		UpdateNumber(1);

		// アイコン貼り付け
		string url = string.Format(MIRORIAApp.VersionManager.GetCdnServer() + "/data/common/shop_icon/{0}.png", m_info.ShopItemId.ToString("x8"));
		string dataPath = GetDataPath(url);
		if (!Directory.Exists (GetLocalDataDirectory ()))
		{
			Directory.CreateDirectory (GetLocalDataDirectory ());
		}
		//サーバーからダウンロード
		if (!File.Exists (dataPath)) {
			MCNetManager.SharedInstance.StartConnectGet (NET_TAG, DownloadDataType.Binary.GetNetPriority(),url,DownloadDataType.Binary.ToString(), (MCNetConnection con) => {
				if(con.IsError){
					return;
				}
				UpdateIconImage(con.WWW.texture);
				//ファイルに書き込む
				try {
					File.WriteAllBytes(dataPath, con.WWW.bytes);
				} catch (Exception) {
				}
				return;
			});

		} else {
			StartCoroutine(LoadFromLocal(dataPath));
		}
	}
	/**
	 * ローカルデータのディレクトリを返す
	 */
	private string GetLocalDataDirectory()
	{
		// Cache directory name is the MD5 hash of a fixed string, under the platform caches path.
		return MCSystem.CachesDirectoryPath + "/" + MD5.ComputeHash("shopicon");
	}
	/**
	 * ローカルデータのファイルパスを返す
	 */
	private string GetDataPath(string path)
	{
		// Each icon is cached under the MD5 hash of its full URL, so a change of server or item id
		// gives a different file.
		return GetLocalDataDirectory() + "/" + MD5.ComputeHash(path);
	}
	/**
	 *  画像更新
	 */
	private void UpdateIconImage(Texture2D data){
		this.textureAnchor.mainTexture = data;
		this.textureAnchor.enabled = true;
	}

	IEnumerator LoadFromLocal(string dataPath) {
		WWW reader = new WWW("file://" + dataPath);
		// The loop polls once per frame until the read finishes or reports an error. On error the
		// reader is disposed and the icon stays unset.
		while (!reader.isDone && reader.error == null) {
			yield return null;
		}
		if (reader.error != null) {
			reader.Dispose ();
			yield break;
		}
		//素材に適用する
		UpdateIconImage(reader.texture);
		reader.Dispose ();
	}

	void Update() 
	{
		bool isClosed = false;

		if (m_info.EndDate == 0) {
			//終了日なし
		} else if (m_info.EndDate <= (long)MCSystem.GetUnixServerTime()) {
			isClosed = true;
		}

		if (m_info.RestCount == 0) {
			isClosed = true;
			Sprites["CloseIcon"].gameObject.SetActive (true);
		}
		if (isClosed) {
			Buttons["BuyButton"].GetComponent<UIButton>().isEnabled = false;
			Buttons["BuyButton"].GetComponent<UIButton>().UpdateColor(false, true);
		}
	}

	/// <summary>
	/// A selection of -1 means the number dialog was cancelled, and the current number is kept.
	/// </summary>
	public void DidTapNumberButton() 
	{
		Screen_Shop.SharedInstance.OpenDialog_Number((index) =>{
			if (index == -1) {
				return;
			}
			UpdateNumber(index);
		});
	}

	public void DidTapBuyButton()
	{
		// Checks the end date again when tapped, because the button may have been tapped between
		// frame checks. An expired item shows an error dialog and the purchase request is not
		// sent.
		if (m_info.EndDate == 0) {
			//終了日なし
		} else if ( ((ulong)m_info.EndDate <= MCSystem.GetUnixServerTime())) {
			MIRORIA.DialogFactory.CreateOk(
				string.Empty,
				Localization.Localize("SHOP_DIALOG_BUY_ITEM_ERROR_TIME"),
				Localization.Localize("DIALOG_BUTTON_002"),
				null
				);
			return;
		}

		Screen_Shop.SharedInstance.DidBuyItem (m_info);
	}

	public void UpdateNumber(int number)
	{
	}
}
