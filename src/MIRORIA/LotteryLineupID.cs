namespace MIRORIA
{
	/// <summary>
	/// ガチャのラインナップ(RocGachaInfo.GachaLineupId)。
	/// 0 is no lineup: Screen_UnitShop tells a missing lineup by List.Find returning 0.
	/// </summary>
	public enum LotteryLineupID
	{
		TYPE_A = 1,		// メインガチャ
		TYPE_B = 2,		// イベントガチャ
	}
}
