/*
 * Holds one bool per OptionFlagType. After every change or load it sets the mute state of the
 * sound effect and music players from the matching flags.
 */
using System;
using ElbeRix.Unity;

namespace MIRORIA{
	// オプションデータ格納
	public class OptionData : IMsgPackSerializable {
		private bool[] m_flags;
		public OptionData() {
			m_flags = new bool[Enum.GetNames(typeof(OptionFlagType)).Length];
		}

		// m_flagsの値が返される
		public bool IsFlag(OptionFlagType type) {
			return m_flags[(int)type];
		}

		// データの上書き
		public void SetFlag(OptionFlagType type, bool flag) {
			m_flags[(int)type] = flag;
			UpdateSound ();
		}

		// encord
		public object[] Pack() {
			return new object[] { m_flags };
		}


		// Decord
		public void Unpack(object[] list) {
			object[] vs = list[0] as object[];
			int i = 0;
			for (; i < vs.Length; i++) {
				// Flags are restored in order; any the saved data lacks are set to false below.
				m_flags[i] = ((bool)Convert.ChangeType(vs[i], typeof(bool)));
			}
			for (; i < m_flags.Length; i++) {
				m_flags[i] = false;
			}
			// Reapplies the mute state so that loaded settings take effect immediately.
			UpdateSound ();
		}

		public void UpdateSound() {
			SEPlayer.SetMute(m_flags[(int)OptionFlagType.SoundSE]);
			BGMPlayer.SetMute(m_flags[(int)OptionFlagType.SoundBGM]);
		}
	}

}
