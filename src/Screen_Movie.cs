using System;
using UnityEngine;

/// <summary>
/// 動画の再生。
/// The movie plays full screen on the device; the game goes on when it has ended.
/// </summary>
public static class Screen_Movie
{
	/// <summary>
	/// path の動画を再生する。終わったら onFinished を呼ぶ
	/// </summary>
	public static void Play( string path, Action onFinished )
	{
		Handheld.PlayFullScreenMovie( path );

		if ( onFinished != null )
		{
			onFinished();
		}
	}
}
