namespace MIRORIA.MyPage.CharaAI
{
	public enum AIKind
	{
		/// <summary>
		/// Base is 0, so a default-initialized AIKind reads as Base.
		/// </summary>
		Base,	// 基本
		Wait,	// 待機
	}
}
