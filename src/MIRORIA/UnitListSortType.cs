namespace MIRORIA
{
	public enum UnitListSortType
	{
		/// <summary>
		/// RARITY_DW is 0 and is the default. Pair order varies: LEVEL lists UP first, while the
		/// others list DW first.
		/// </summary>
		RARITY_DW,			// レアリティ：降順
		RARITY_UP,			// レアリティ：昇順
		LEVEL_UP,			// レベル：昇順
		LEVEL_DW,			// レベル：降順
		BP_DW,				// 戦車攻撃力：降順
		BP_UP,				// 戦車攻撃力：昇順
		SP_DW,				// 戦車防御力：降順
		SP_UP,				// 戦車防御力：昇順
		MP_DW,				// 徒歩攻撃力：降順
		MP_UP,				// 徒歩攻撃力：昇順
		LIFE_DW,			// HP：降順
		LIFE_UP,			// HP：昇順
		STAMINA_DW,			// 徒歩防御力：降順
		STAMINA_UP,			// 徒歩防御力：昇順
		GET_DW,				// 獲得日時：降順
		GET_UP,				// 獲得日時：昇順
		SKILL_MIX_DEFAULT,	// スキル：デフォルト
		SUPPORT_RARITY_MIN,	// サポート：RARITY_DW と同じ並び
	}
}
