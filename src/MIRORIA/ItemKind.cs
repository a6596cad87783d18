namespace MIRORIA
{
	public enum ItemKind
	{
		/// <summary>
		/// NONE is 0, so a default-initialized ItemKind reads as none.
		/// </summary>
		NONE,			// なし
		UNIT,			// ユニット
		ITEM,			// アイテム
		MATERIAL,		// 素材
		MATERIAL_STRENGTHEN,	// 素材（強化用）
		MATERIAL_EVOLVE,		// 素材（進化用）
		MONEY,			// お金（ゴールド）
		FOOD,			// 食料
		TANK_HEAL,		// 戦車回復
		TICKET,			// ガチャチケット
		WEAPON,			// 武器（装備）
		RECIPE,			// レシピ
		EVENT_POINT,	// イベントポイント
	}
}
