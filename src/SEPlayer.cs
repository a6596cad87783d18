/// <summary>
/// 効果音。効果音は NGUITools.PlaySound で鳴らすので、その音量でミュートする
/// </summary>
public static class SEPlayer
{
	/// <summary>
	/// ミュート状態の切り替え。
	/// </summary>
	public static void SetMute( bool mute )
	{
		NGUITools.soundVolume = mute ? 0f : 1f;
	}
}
