namespace MIRORIA.Net
{
	/// <summary>
	/// イベント表示状態を管理するENUM
	/// </summary>
	public enum EventState
	{
		/// <summary>
		/// NONE is 0, so a default-initialized state reads as NONE.
		/// </summary>
		NONE,
		OPEN,
		CLOSE,
		READY
	}
}
