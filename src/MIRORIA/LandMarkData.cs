/*
 * Wraps one landmark's template row together with the reward items shown for it. The MapTotal
 * overload builds the reward list, and the int overload can then add one ID at a time.
 * RewardItemList and the int overload both need that list to have been built first.
 */
using System;
using System.Collections.Generic;
using MIRORIA;
using MIRORIA.Net;

namespace MIRORIA
{
	public class LandMarkData
	{
		private List<ItemData> m_itemList;
		private Tm_pioneer_landmark_info_list m_info;

		public LandMarkData(int id, Tm_pioneer_landmark_info_list template)
        {
			ID = id;
			m_info = template;
		}

		public int ID{ private set; get; }

		public ItemData[] RewardItemList {
			get {
				// m_itemListを配列にしてリターン
				return m_itemList.ToArray ();
			}
		}

		public int EnemyID{ get{ return m_info.enemy_id; } }
		public int EventBgType {
			get {
				return m_info.event_bg_type;
			}
		}

		// ランドマーク名取得用
		public string AssetName{ get{ return m_info.landmark_asset_id.ToString ("x8"); } }

		public Tm_pioneer_landmark_info_list TmPioneerLandmarkInfo {
			get{ return m_info; }
		}


		// マップ解放時に配置されているアイテムデータを入れる
		public void UpdateRewardItemList(MapTotal[] infos)
		{
			m_itemList = new List<ItemData>();

			foreach (MapTotal info in infos) {
				// Keeps only IDs whose 0x0f00000 bits equal 0x0400000, e.g. 0x0431234 is kept and
				// 0x0201234 is skipped.
				if((info.ItemTemplateId & 0x0f00000) != 0x0400000) {
					// item以外は無視
					continue;
				}
				UpdateRewardItemList(info.ItemTemplateId);
			}
			// ID順に並び変える
			m_itemList.Sort((ItemData i, ItemData j) => (i.ID - j.ID));
		}

		// マップ調査時の、カードで出現したアイテムデータの追加用
		// すでに同じアイテムが入っている場合は追記しない。
		public void UpdateRewardItemList(int id)
		{
			if (id == 0) {
				return;
			}

			// プレイヤーが手に入れていないアイテムの場合は、item_info_listにテンプレートカウント数はいっていないので取得できるアイテムデータは１になってしまう。
			// 同じIDが入っていたら取得できるアイテムデータは変えないように入れたり入れなかったりとする。
			ItemData itemData = m_itemList.Find ( delegate(ItemData i) {
				return(i.ID == id);
			});
			if (itemData != null) {
				// 入っていたら無視
				return;
			}

			// アイテム所持数は関数内で取得するため今はIDと数の０を常時入れておく。
			m_itemList.Add (new ItemData (id, 0));
		}
	}

}
