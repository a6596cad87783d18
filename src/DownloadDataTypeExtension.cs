/// <summary>
/// DownloadDataType ごとの通信の優先度
/// </summary>
public static class DownloadDataTypeExtension
{
	/// <summary>
	/// 大きいほど先に通信する。APIコマンドは画面の進行を止めるので最優先、画像は最後
	/// </summary>
	public static int GetNetPriority( this DownloadDataType type )
	{
		// Ranks are 3, 2 and 1 for the three listed types.
		switch ( type )
		{
			case DownloadDataType.NetCommand:	return 3;
			case DownloadDataType.JsonFile:		return 2;
			case DownloadDataType.AssetBundle:	return 1;
		}
		// Every type not matched above lands here, so it ranks below all three listed ones.
		return 0;
	}
}
