/*
 * Keeps the IDs of badges already marked, with no duplicates, and converts that list to and from a
 * flat object array for the save data.
 */
using System.Collections.Generic;
using System;

namespace MIRORIA {
	// カンたんバッジの保存用クラス
	public class BadgeData : IMsgPackSerializable {
		// バッジをすでに押したかのリスト
		private List<int> m_list;
		public BadgeData() {
			m_list = new List<int> ();
		}

		// m_listをint配列にして返す
		public int[] ToArray() {
			return m_list.ToArray();
		}

		// m_listの中にnがあるかを確認する。押した後かどうか
		public bool IsAlready( int id ) {
			// Copies the list to an array and scans it linearly on each call.
			return (Array.IndexOf (m_list.ToArray (), id) != -1);
		}

		// m_listにnを入れる
		public void Already( int id ) {
			// すでにあったら無視
			if (IsAlready (id)) {
				return;
			}
			m_list.Add (id);
		}

		// Encord用
		public object[] Pack()
		{
			List<object>	list = new List<object>();

			foreach (int _id in m_list) {
				list.Add(_id);
			}
			return (list.ToArray());
		}

		// Decord用
		public void Unpack(object[] list)
		{
			int	i = 0;

			m_list = new List<int>();

			while (i < list.Length){
				// Replaces any current contents; every value becomes an int, whatever numeric type
				// the unpacker returns.
				m_list.Add(Convert.ToInt32(list[i ++]));
			}
		}
	}
}
