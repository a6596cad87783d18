namespace MIRORIA.Net
{
	/// <summary>
	/// Values of Tm_pioneer_landmark_info_list.draw_type for the landmarks that come and go, as
	/// ServerDefine.PIONEER_LANDMARK_DRAW_TYPE_* numbers them.
	/// </summary>
	public static class Tm_landmark_info
	{
		public enum DrawType
		{
			ConditionMapClear = 4,	// PIONEER_LANDMARK_DRAW_TYPE_REACH_LANDMARK (MapConst.DrawType.NEED_CLEAR)
			PeriodRestricted = 5,	// PIONEER_LANDMARK_DRAW_TYPE_DIVISION: Tm_pioneer_division_info times
			ConditionRevival = 7,	// PIONEER_LANDMARK_DRAW_TYPE_ENEMY_WIN
			ConditionRecovery = 8,	// PIONEER_LANDMARK_DRAW_TYPE_LINK
		}
	}
}
