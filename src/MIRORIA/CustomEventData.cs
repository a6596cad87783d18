/*
 * Saves a CustomEventState for each CustomEventID in an int array indexed by the enum, and packs
 * or restores that array for the save data.
 */
using System;

namespace MIRORIA {
	public class CustomEventData : IMsgPackSerializable { 
		// indexはEnum順
		private int[] m_list;
		public CustomEventData(){
			// Every event starts at the state whose value is 0.
			m_list = new int[Enum.GetNames (typeof(CustomEventID)).Length];
		}

		public CustomEventState GetState(CustomEventID eventID) {
			return (CustomEventState)m_list [(int)eventID];
		}
		public void SetState(CustomEventID eventID, CustomEventState eventState) {
			m_list [(int)eventID] = (int)eventState;
		}

		// -------------------------------------------------
		// encord
		public object[] Pack ()
		{
			return new object[]{ m_list };
		}

		// Decord
		public void Unpack (object[] list)
		{
			object[] vs = list [0] as object[];
			// 取得してきた情報があったらそれを、なかったら0を。
			int i = 0;
			for (; i < vs.Length; i++) {
				// Saved entries beyond the current enum count are dropped, so the array is never
				// overrun when the enum has fewer members than the saved data.
				if(i >= Enum.GetNames (typeof(CustomEventID)).Length) {
					// イベントの要素数がEnumより小さくなったときにはビルドデータのEnumを使う
					break;
				}
				m_list [i] = ((int)Convert.ChangeType (vs [i], typeof(int)));
			}

			// 要素数を超えていた場合は0を格納
			for (; i < m_list.Length; i++) {
				m_list [i] = 0;
			}
		}
	}
}
