namespace ElbeRix.Unity.Net
{
	/// <summary>
	/// 通信先と送信データ。PostData が null なら GET
	/// </summary>
	public class MCNetConnectInfo
	{
		public MCNetConnectInfo( string url, byte[] postData )
		{
			Url = url;
			PostData = postData;
		}

		// 通信先
		public string Url { get; private set; }
		// POSTするデータ
		public byte[] PostData { get; private set; }
	}
}
