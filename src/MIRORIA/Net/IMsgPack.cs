namespace MIRORIA.Net
{
	/// <summary>
	/// MsgPackの代わりにJSONを使ってる時はインタフェースで。。。
	/// </summary>
	public interface IMsgPack
	{
		/// <summary>
		/// Receives the values as one object array, just as Unpack does.
		/// </summary>
		void Parse( object[] obj );
	}
}
