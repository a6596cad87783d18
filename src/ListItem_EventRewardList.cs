/*
 * Fills one row of the cumulative reward list with the required points as "{n}pt", the item name,
 * count and icon, a stamp when the reward has been received, and a dark overlay while it is not
 * yet achieved. StampPlay lets a caller reveal the stamp later with its animation.
 */
using UnityEngine;

using MIRORIA.Net;


public class ListItem_EventRewardList : MCView
{
  Tm_event_bonus_total_list_list		m_info = null;
  public Tm_event_bonus_total_list_list		Info { get { return m_info; } }

  public void Init( Tm_event_bonus_total_list_list info )
  {
    m_info	= info;

    InitInternalSprite();
    InitInternalButton();
    InitInternalSysFontLabel();

    // The stamp starts visible only for a reward already received.
    Sprites[ "Stamp" ].enabled	= info.IsReceipt();
	
	SysFontLabels[ "PGM_APoint" ].Text	= string.Format("{0}pt", m_info.point.ToString());

    MIRORIA.ItemData	item	= new MIRORIA.ItemData( m_info.item_template_id, m_info.item_count, m_info.name, m_info.value00, m_info.value01, m_info.value02, m_info.value03, m_info.value04, m_info.value05, m_info.value06 );

    SysFontLabels[ "PGM_ItemName" ].Text	= item.Name;
    SysFontLabels[ "PGM_ItemNum" ].Text		= item.CountName;

    MIRORIAApp.IconAssetManager.Load(
      item.AtlasName,
      ( bundle, isError ) =>
      {
        if( isError || bundle == null )
        {
          return;
        }
        // すでにシーンから削除されていたら
        if( this == null )
        {
          return;
        }
        UIAtlas  atlas	= (bundle as GameObject).GetComponent<UIAtlas>();

        Sprites[ "ItemIcon" ].atlas			= atlas;
        Sprites[ "ItemIcon" ].spriteName	= item.SpriteName;
      }
    );
    Sprites[ "RarityIcon" ].spriteName	= item.RaritySpriteName;

    // The overlay hides once the reward is achieved.
    Sprites[ "Blackout" ].gameObject.SetActive( !m_info.IsAchievement() );
  }

  /// <summary>
  /// Returns the started animation so the caller can wait on it or check when it finishes.
  /// </summary>
  public Animation StampPlay()
  {
    Sprites[ "Stamp" ].enabled	= true;
    Sprites[ "Stamp" ].animation.Play();

    return Sprites[ "Stamp" ].animation;
  }
}
