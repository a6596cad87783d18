/*
 * Keeps one bool flag per FirstTimeExpType, indexed by the enum, and saves or restores the flags
 * as a single array.
 */
using System;


namespace MIRORIA{
	// ユニット強化とかの内側で押されたやつを保存しておく
	// スキル進化の最初だけチェックするよう。

	// 出てきて１回しか出てこないようにするフラグ


	public class FirstTimeExpData : IMsgPackSerializable {
		private bool[] m_flags; 
		public FirstTimeExpData() {
			m_flags = new bool[Enum.GetNames(typeof(FirstTimeExpType)).Length];		
		}

		public bool IsFlag(FirstTimeExpType type) {
			return m_flags[(int)type];
		}
		public void SetFlag(FirstTimeExpType type, bool flag) {
			m_flags[(int)type] = flag;
		}

		// encord
		public object[] Pack() {
			return new object[] { m_flags };
		}


		// Decord
		public void Unpack(object[] list) {
			object[] vs = list[0] as object[];
			// 取得してきた情報があったらそれを、なかったら0を。
			int i = 0;
			for (; i < vs.Length; i++) {
				// Stops at the current enum count, so any extra saved flags are ignored.
				if (i >= Enum.GetNames (typeof(FirstTimeExpType)).Length) {
					// イベントの要素数がEnumより小さくなったときにはビルドデータのEnumを使う
					break;
				}
				m_flags[i] = ((bool)Convert.ChangeType(vs[i], typeof(bool)));
			}

			// 要素数を超えていた場合は0を格納
			for (; i < m_flags.Length; i++) {
				// Flags the saved data lacks start out false.
				m_flags[i] = false;
			}
		}

	}
}
