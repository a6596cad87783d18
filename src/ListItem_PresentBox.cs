/*
 * Fills one present-box row from a RocPresentInfo and lets the player claim it. Init fills the
 * title, message and expiry labels and points the receipt button at DidTapReceiptButton. It then
 * sets the receipt state and draws the reward as a unit or an item, chosen from the template id.
 * Icons load asynchronously, and each callback checks the row still exists. A tap forwards the
 * info to the stored callback unless the time limit has passed.
 */
using System;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;
public class ListItem_PresentBox : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	private RocPresentInfo m_info;
	private System.Action<RocPresentInfo> m_didTap;
	/// <summary>
	/// Must run before any other member, because UpdateDisp, the draw methods and the tap handler
	/// all read m_info.
	/// </summary>
	public void Init( RocPresentInfo info, System.Action<RocPresentInfo> didTap )
	{
		m_info = info;
		m_didTap = didTap;

		// UI要素を取得
		this.InitInternalSysFontLabel();
		// These fill the SysFontLabels, Buttons and Sprites lookups that the code below indexes by
		// name, so they must come first.
		this.InitInternalButton();
		this.InitInternalSprite();
		
		this.SysFontLabels["PGM_Title"].Text		= this.TitleText;
        this.SysFontLabels["PGM_ItemText"].Text		= this.MessageText;
		
		// A DeleteTime of 0 means no expiry, so the label is cleared instead of showing a date.
		if( m_info.DeleteTime != 0 )
		{
	        DateTime delDT 				= MCSystem.GetLocalizedDateTime((ulong)m_info.DeleteTime);
			this.SysFontLabels["PGM_TimeLimit"].Text = String.Format( Localization.Localize("PRESENT_BOX_DELETE_TIME"), delDT.ToString("yyyy/MM/dd HH:mm"));
		}
		else
		{
			this.SysFontLabels["PGM_TimeLimit"].Text = string.Empty;
		}
		
		this.Buttons["ReceiptButton"].target 		= this.gameObject;
		this.Buttons["ReceiptButton"].functionName 	= "DidTapReceiptButton";
		
		this.UpdateDisp();
		
        // Keeps the upper 16 bits: 0x00101234 masks to 0x00100000 and is drawn as a unit, while
        // 0x00200005 masks to 0x00200000 and is drawn as an item.
        long chk = m_info.GetItemTemplateId & 0xFFFF0000L;//ユニットか
        if (chk == 0x100000L)
        {
            this.UpdateDispUnit();
        }
        else
        {
			this.UpdateDispItem();
        }
	}
	
	//########################################################
		
	public void UpdateDispItem()
	{
        ItemData itemData = new ItemData(m_info.GetItemTemplateId, m_info.GetItemCount);
		
		// 名前：
		this.SysFontLabels["PGM_ItemName"].Text		= itemData.NameWithCount;

        MIRORIAApp.IconAssetManager.Load(itemData.AtlasName, (UnityEngine.Object bundle, bool isError) =>
        {
            if (isError || bundle == null) return;
            if (this == null) return; // 既に破棄されてる
            // Assumes the loaded bundle is a GameObject carrying a UIAtlas.
            UIAtlas _atlas = (bundle as GameObject).GetComponent<UIAtlas>();
            Sprites["ItemIcon"].atlas = _atlas;
            Sprites["ItemIcon"].spriteName = itemData.SpriteName;
        });
		
		// レアリティ
		this.Sprites["RarityIcon"].spriteName		= itemData.RaritySpriteName;
	}

	public void UpdateDispUnit()
	{
		OwnUnitData itemData = new OwnUnitData(m_info);

		// 名前：
		this.SysFontLabels["PGM_ItemName"].Text		= itemData.PresentName;
		
		// UnitIcon
		MIRORIAApp.UnitAssetManager.Load( itemData.AtlasName, ( UnityEngine.Object bundle, bool isError ) =>
		{
			//Error check
			if( isError || bundle == null )				return;
			//Already destroyed
			if( this == null )							return; // 既に破棄されてる
			UIAtlas _atlas = (bundle as GameObject).GetComponent<UIAtlas>();
			Sprites["ItemIcon"].atlas = _atlas;
            // Unit icons always use the sprite "avt" from the unit's own atlas.
            Sprites["ItemIcon"].spriteName = "avt";
		});
		// レアリティ
        this.Sprites["RarityIcon"].spriteName = itemData.RaritySpriteName;
	}

	/// <summary>
	/// Can be called again after the receipt state changes. A received present gets label 001 and a
	/// disabled button; otherwise it gets label 000 and an enabled one.
	/// </summary>
	public void UpdateDisp()
	{
		// 受け取り状態
		if(m_info.IsReceipt == true)
		{
            this.SysFontLabels["Label_Receipt"].Text    = Localization.Localize("PRESENT_BOX_BUTTON_001");
            UIButton button = Buttons["ReceiptButton"].gameObject.GetComponent<UIButton>();
            button.isEnabled = false;
            button.UpdateColor(false, true);
		}
		else
		{
            this.SysFontLabels["Label_Receipt"].Text    = Localization.Localize("PRESENT_BOX_BUTTON_000");
			UIButton button = Buttons["ReceiptButton"].gameObject.GetComponent<UIButton>();
			button.isEnabled = true;
			button.UpdateColor(true, true);
		}
	}
	
	public void DidTapReceiptButton()
	{
		// An expired present only shows an OK dialog, and the callback is not invoked.
		if(m_info.IsTimeLimit() == true)
		{
            DialogFactory.CreateOk(string.Empty, Localization.Localize("PRESENT_BOX_GET_ERROR_001"), Localization.Localize("DIALOG_BUTTON_002"), null);
            return;
		}
		
		if(m_didTap != null)
			m_didTap(this.m_info);
	}
	
	#region Accessor
	
	public string SenderName
	{
		get
		{
            // Type is zero-padded to three digits, so Type 7 gives the key
            // "PRESENT_BOX_SENDER_007".
            return Localization.Localize("PRESENT_BOX_SENDER_" + m_info.Type.ToString("D3"));
		}
	}
	
	public string TitleText
	{
		get
		{
            string ret = m_info.CommentTitle;
            // A title sent with the present wins; the per-type localized title is only a fallback.
            if (String.IsNullOrEmpty(ret))
            {
                ret = Localization.Localize("PRESENT_BOX_TITLE_" + m_info.Type.ToString("D3"));
            }
            return ret;
		}
	}
	
	public string MessageText
	{
		get
		{
            string ret = m_info.CommentText;
            if (String.IsNullOrEmpty(ret))
            {
                ret = Localization.Localize("PRESENT_BOX_INFO_" + m_info.Type.ToString("D3"));
            }
            return ret;
		}
	}
	
	#endregion // Accessor	

}
