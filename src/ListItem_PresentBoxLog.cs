/*
 * Fills one read-only row of the present-box history from a RocPresentLogInfo. Unlike the present
 * row, it wires no button. It shows the title and the formatted time the present was received. It
 * then draws the reward as a unit or an item, using the same template-id mask. Icon atlases load
 * asynchronously, and the callbacks stop if the row has already been destroyed.
 */
using System;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;
using ElbeRix.Unity;
public class ListItem_PresentBoxLog : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	private RocPresentLogInfo m_info;
	public void Init(RocPresentLogInfo info)
	{
		m_info = info;
		
		// UI要素を取得
		this.InitInternalSysFontLabel();
		this.InitInternalButton();
		this.InitInternalSprite();
		
		this.SysFontLabels["PGM_Title"].Text        = this.TitleText;
		
        // LogTime is cast to ulong and localized, then formatted as yyyy/MM/dd HH:mm into the
        // PRESENT_BOX_GET_DAYS template.
        DateTime recvDT 				= MCSystem.GetLocalizedDateTime((ulong)m_info.LogTime);
		this.SysFontLabels["PGM_Days"].Text			= String.Format( Localization.Localize("PRESENT_BOX_GET_DAYS"), recvDT.ToString("yyyy/MM/dd HH:mm"));
		
        // Only ids whose upper 16 bits equal 0x0010 are drawn as units, for example 0x00100003;
        // anything else goes through the item path.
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

        // The row may be destroyed before the atlas arrives; the null check on this covers that
        // case.
        MIRORIAApp.IconAssetManager.Load(itemData.AtlasName, (UnityEngine.Object bundle, bool isError) =>
        {
            if (isError || bundle == null) return;
            if (this == null) return; // 既に破棄されてる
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
            // Unit rows use the fixed sprite "avt" inside the unit's atlas.
            Sprites["ItemIcon"].spriteName = "avt";
		});
		// レアリティ
        this.Sprites["RarityIcon"].spriteName = itemData.RaritySpriteName;
	}
	
	#region Accessor
	
	public string SenderName
	{
		get
		{
            // Produces a key such as "PRESENT_BOX_SENDER_012" for Type 12.
            return Localization.Localize("PRESENT_BOX_SENDER_" + m_info.Type.ToString("D3"));
		}
	}
	
	public string TitleText
	{
		get
		{
            // A non-empty CommentTitle overrides the localized per-type title.
            string ret = m_info.CommentTitle;
            if (String.IsNullOrEmpty(ret))
            {
                ret = Localization.Localize("PRESENT_BOX_TITLE_" + m_info.Type.ToString("D3"));
            }
            return ret;
		}
	}
	
	#endregion // Accessor

}
