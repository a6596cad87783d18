/*
 * Stores skill-mix screen sort and filter choices as ints in an array indexed by ConfigType, for
 * both the base unit list and the sacrifice unit list. Each sort keeps a two-step history, the
 * latest choice and the one before it, while each filter keeps one value. Pack and Unpack move the
 * array to and from the save data.
 */
using System;

namespace MIRORIA{
	// コンフィグの保存用クラス
	public class ConfigData : IMsgPackSerializable {
		public enum ConfigType{
			SkillMixBaseSortType1,		// スキルじごくの進化合成元の並び替え：最後に押したソート
			SkillMixBaseSortType2,		// スキルじごくの進化合成元の並び替え：最後から二番目に押したソート
			SkillMixBaseFilterType,		// スキルじごくの進化合成元のソート
			SkillMixSacriSortType1,		// スキルじごくのきせいユニットの並び替え：最後に押したソート
			SkillMixSacriSortType2,		// スキルじごくのきせいユニットの並び替え：最後から二番目に押したソート
			SkillMixSacriFilterType,	// スキルじごくのきせいユニットのソート
		}

		// indexはEnum順
		private int[] m_list;
		public ConfigData(){
			// One slot per ConfigType member, and every value starts at 0.
			m_list = new int[Enum.GetNames (typeof(ConfigType)).Length];
		}

		public int SkillMixBaseSortType1{ get{ return m_list [(int)ConfigType.SkillMixBaseSortType1]; } }
		public int SkillMixBaseSortType2{ get{ return m_list [(int)ConfigType.SkillMixBaseSortType2]; } }
		public int SkillMixBaseFilterType{ get{ return m_list [(int)ConfigType.SkillMixBaseFilterType]; } }
		public int SkillMixSacriSortType1{ get{ return m_list [(int)ConfigType.SkillMixSacriSortType1]; } }
		public int SkillMixSacriSortType2{ get{ return m_list [(int)ConfigType.SkillMixSacriSortType2]; } }
		public int SkillMixSacriFilterType{ get{ return m_list [(int)ConfigType.SkillMixSacriFilterType]; } }

		// m_listの更新
		public void UpdateBaseSortType (int type){
			// Moves the previous latest sort into the second slot before storing the new one, e.g.
			// with Type1=1 and Type2=0, calling with 3 leaves Type1=3 and Type2=1. If the two
			// assignments were swapped, both slots would end up holding the new value.
			m_list [(int)ConfigType.SkillMixBaseSortType2] = m_list [(int)ConfigType.SkillMixBaseSortType1];
			m_list [(int)ConfigType.SkillMixBaseSortType1] = type; 
		}
		public void UpdateBaseFilterType (int type){
			m_list [(int)ConfigType.SkillMixBaseFilterType] = type;
		}
		public void UpdateSacriSortType (int type){
			// Same two-step history as the base list, applied to the sacrifice list.
			m_list [(int)ConfigType.SkillMixSacriSortType2] = m_list [(int)ConfigType.SkillMixSacriSortType1];
			m_list [(int)ConfigType.SkillMixSacriSortType1] = type;
		}
		public void UpdateSacriFilterType (int type){
			m_list [(int)ConfigType.SkillMixSacriFilterType] = type;
		}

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
				// Saved values are copied in enum order and converted to int from whatever numeric
				// type the unpacker returns.
				m_list [i] = ((int)Convert.ChangeType (vs [i], typeof(int)));
			}

			// 要素数を超えていた場合は0を格納
			for (; i < m_list.Length; i++) {
				// Slots that older save data lacks fall back to 0.
				m_list [i] = 0;
			}
		}


	}
}
