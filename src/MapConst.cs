/// <summary>
/// マップの定数。Tm_pioneer_landmark_info_list や MapQuestInfo の int と直接比べるので定数で持つ
/// </summary>
public static class MapConst
{
	/// <summary>
	/// ランドマークの表示種別(draw_type)。ServerDefine.PIONEER_LANDMARK_DRAW_TYPE_*
	/// </summary>
	public static class DrawType
	{
		public const int NONE			= 0;	// 非表示
		public const int ALWAYS_DISPLAY	= 1;	// 常に表示(NORMAL)
		public const int WITH_PIONEER	= 2;	// 開拓ユニットが踏んだら表示、ヒントあり(OFF_FIRST)
		public const int NEED_CLEAR		= 4;	// 指定ランドマークのクリアで表示(REACH_LANDMARK)
		public const int TIME_LIMIT		= 5;	// 期間限定(DIVISION)
		public const int NEED_SUMMON	= 6;	// 魔女の隻眼、ヒントなし(OFF_FIRST_NO_HINT)
		public const int ENEMY_CLEAR	= 7;	// 敵の撃破で表示(ENEMY_WIN)
		public const int LINK			= 8;	// リンクランドマーク(LINK)
	}

	/// <summary>
	/// ランドマークの敵の表示種別(enemy_draw_type)。ServerDefine.PIONEER_LANDMARK_ENEMY_DRAW_TYPE_*
	/// </summary>
	public static class EnemyDrawType
	{
		public const int ALWAYS		= 2;	// 撃破後も表示(ON_ALWAYS)
		public const int ONE_EVENT	= 3;	// イベントの敵、撃破で消える(ON_AFTER_WIN)
		public const int TWO_EVENT	= 4;	// イベントの敵、撃破後も表示(ON_ALWAYS_AFTER_WIN)
	}

	/// <summary>
	/// ランドマークの種類(type)。ServerDefine.LANDMARK_*
	/// </summary>
	public static class LandmarkType
	{
		public const int BASECAMP			= 1;	// 基地(VILLAGE)
		public const int BASECAMP_OCCUPIED	= 2;	// 基地の占有地(RUINS)
		public const int CAVE				= 4;	// 洞窟
		public const int ARK				= 5;	// 箱舟
	}

	/// <summary>
	/// マップクエスト(スレート)の段階(Step)。ServerDefine の *_SLATE_STEP_*
	/// </summary>
	public static class MapQuestType
	{
		public const int AVAILABLE			= 1;	// サブスレートのマップ全クリア、箱舟が出る(SUB_SLATE_STEP_ALL_CLEAR)
		public const int FULL_EVENT_CLEAR	= 5;	// メインスレートのマップ全クリア、洞窟の霧が晴れる(MAIN_SLATE_STEP_ALL_CLEAR)
	}
}
