/*
 * Keeps the player's items in one static list, keyed by server item index, and adds, updates or
 * removes entries from server item records. Init must run before any other member, because List is
 * null until then. Each lookup returns the first match or null.
 */
using System;
using System.Collections.Generic;
using MIRORIA.Net;
using ElbeRix.Unity;

namespace MIRORIA
{
	public class ItemList
	{
		public ItemList()
        {
        }

		public static List<ItemData> List {
			get;
			private set;
		}


		// ----------------------------------------

		public static void Init()
		{
			List = new List<ItemData>();
		}

		public static void UpdateFrom(RocItemList ro)
		{
			UpdateFrom(ro.ItemList);
		}

		public static void UpdateFrom(RocItemInfo[] roList)
		{
			foreach (RocItemInfo ro in roList) {
				UpdateFrom(ro);
			}
		}


		// ロケートインフォ(アイテム獲得したとき用)
		public static void UpdateFrom(RocAddItemInfo[] infos)
		{
			foreach (RocAddItemInfo info in infos) {
				UpdateFrom(new RocItemInfo(info));
			}
		}



		public static void UpdateFrom(RocItemInfo ro)
		{
			// Matching uses ItemIndex, not the item ID, so two stacks of the same item remain
			// separate entries.
			ItemData	d = GetDataFromIndex(ro.ItemIndex);
			// A count of zero or less removes an existing entry or skips a new one, so the list
			// never holds an empty stack.
			if (d == null) {
				// レコード無い
				if (ro.ItemCount <= 0) {
					// 個数がゼロ以下なので無視
					return;
				}
				else {
					// 追加
					List.Add(new ItemData(ro));
				}
			}
			else {
				// レコードある
				if (ro.ItemCount <= 0) {
					// 個数がゼロ以下なので削除
					List.Remove(d);
				}
				else {
					// 更新
					d.UpdateFrom(ro);
				}
			}
		}

		public static ItemData GetDataFromID(int id)
		{
			ItemData d = List.Find(delegate(ItemData i) { return (i.ID == id); });
			return (d);
		}

		public static ItemData GetDataFromIndex(int index)
		{
			ItemData d = List.Find(delegate(ItemData i) { return (i.Index == index); });
			return (d);
		}

		public static ItemData GetDataFromCategory(int category)
		{
			ItemData d = List.Find(delegate(ItemData i) { return (i.Category == category); });
			return (d);
		}

		// 換装にて消費される食料の数を返す
		public static int GetFoodItemCount()
		{
			int	n = 0;

			foreach (ItemData d in List) {
				// 戦車換装1,2
				if (d.ItemUseType == 11 || d.ItemUseType == 12) {
					// Counts list entries, not their Count, so a stack of five adds one.
					n ++;
				}
			}
			return (n);
		}
	}
}
