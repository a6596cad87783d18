using System;
using UnityEngine;

/// <summary>
/// 動画の再生。
/// There is no movie player here: the movie starts and ends at once, printing the file it would
/// play.
/// </summary>
public static class Screen_Movie
{
	/// <summary>
	/// path の動画を再生する。終わったら onFinished を呼ぶ
	/// </summary>
	public static void Play( string path, Action onFinished )
	{
		Debug.Log( "[Movie] " + path );

		if ( onFinished != null )
		{
			onFinished();
		}
	}
}
