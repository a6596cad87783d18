/*
 * Row for one daily reward. It shows a stamp when the reward has been received, the required
 * points, the reward item's name, count, rarity and icon, and a blackout while IsAchievement is
 * false. StampPlay lets the caller animate the stamp.
 */
using UnityEngine;

public class ListItem_EventDailyRewardList : MCView {
	
	private MIRORIA.Net.Tm_event_bonus_daily_list_list m_info;

	public void Init( MIRORIA.Net.Tm_event_bonus_daily_list_list info ){
		m_info = info;
		
		InitInternalSprite();
		InitInternalButton();
		InitInternalSysFontLabel ();

		Sprites["Stamp"].enabled = info.IsReceipt();
		SysFontLabels["PGM_APoint"].Text = string.Format("{0}pt",m_info.point.ToString());

		// ItemData derives the display name, count text, atlas and sprite names from the raw
		// template fields.
		MIRORIA.ItemData item = new MIRORIA.ItemData (m_info.item_template_id, m_info.item_count, m_info.name, m_info.value00, m_info.value01, m_info.value02, m_info.value03, m_info.value04, m_info.value05, m_info.value06);
		SysFontLabels["PGM_ItemName"].Text = item.Name;
		SysFontLabels["PGM_ItemNum"].Text = item.CountName;

		MIRORIAApp.IconAssetManager.Load (item.AtlasName, delegate(UnityEngine.Object bundle, bool isError) {
			if (isError || bundle == null)return;
			// A destroyed Unity object compares equal to null, so an icon load that finishes after
			// this row is gone does nothing.
			if (this == null)return;
			UIAtlas atlas = (bundle as GameObject).GetComponent<UIAtlas> ();
			Sprites["ItemIcon"].atlas = atlas;
			Sprites["ItemIcon"].spriteName = item.SpriteName;
		});

		Sprites["RarityIcon"].spriteName = item.RaritySpriteName;

		// ポイントが足りたらBlackoutを外す
		Sprites["Blackout"].gameObject.SetActive(!m_info.IsAchievement());
	}

	/// <summary>
	/// スタンプを表示する
	/// </summary>
	public Animation StampPlay(){
		// アニメーション終了時に表示してる判定を行っているから再生前に表示するように
		Sprites["Stamp"].enabled = true;
		Sprites["Stamp"].animation.Play ();
		return Sprites["Stamp"].animation;
	}

	public MIRORIA.Net.Tm_event_bonus_daily_list_list Info{
		get{
			return m_info;
		}
	}
}
