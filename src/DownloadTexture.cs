using System;
using UnityEngine;

/// <summary>
/// 画像をダウンロードする。付けたオブジェクトが消えていれば結果は渡さない
/// </summary>
public class DownloadTexture : MonoBehaviour
{
	private const string NET_TAG = "DownloadTexture";

	/// <summary>
	/// ダウンロードしたら didLoad に画像を渡す。失敗したら呼ばない
	/// </summary>
	public void Download( string url, Action<Texture2D> didLoad )
	{
		MCNetManager.SharedInstance.StartConnectGet( NET_TAG, DownloadDataType.Binary.GetNetPriority(), url, DownloadDataType.Binary.ToString(),
		( MCNetConnection con ) => {
			if ( con.IsError ) {
				return;
			}
			// The owner may have been destroyed while the image was loading.
			if ( this == null ) {
				return;
			}
			didLoad( con.WWW.texture );
		} );
	}
}
