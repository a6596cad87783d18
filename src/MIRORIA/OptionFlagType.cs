namespace MIRORIA
{
	// Enumの数増やすときは気を付ける
	public enum OptionFlagType 
	{
		// 通知設定：オン/オフ
		NotificationSelect,
		// 通知設定：開拓終了時
		NotificationPioneerFinish,
		// 通知設定：バトル開始時
		NotificationBattleStart,
		// 通知設定：移動完了時
		NotificationLandMarkArrival,
		// ミュート設定：BGM
		SoundBGM,
		// ミュート設定：SE
		SoundSE,
		// 通知設定：森からのお知らせ
		NotificationForest,
	}
}
