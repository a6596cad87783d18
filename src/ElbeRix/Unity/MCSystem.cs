/*
 * Keeps the device's Unix time, a server time offset and the cache folder path. Server time is the
 * device's UTC seconds since the epoch plus ServerTimeGap, so it is only as accurate as the last
 * stored gap. GetLocalizedDateTime turns such a seconds count back into a device-local DateTime.
 */
using System;
using System.IO;
using UnityEngine;

namespace ElbeRix.Unity
{
	/// <summary>
	/// 端末とサーバの時刻、キャッシュディレクトリ
	/// </summary>
	public static class MCSystem
	{
		/// <summary>
		/// Unix時間の基準(UTC)
		/// </summary>
		public static readonly DateTime UnixEpoch = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );

		/// <summary>
		/// サーバ時刻 - 端末時刻(秒)。サーバ時刻を取得するたびに更新する
		/// </summary>
		public static long ServerTimeGap { get; set; }

		/// <summary>
		/// ダウンロードしたファイルを置くディレクトリ。無ければ作る
		/// </summary>
		public static string CachesDirectoryPath
		{
			get
			{
				string path = Application.temporaryCachePath;
				// The folder is checked, and created if absent, on every read of this property.
				if ( !Directory.Exists( path ) )
				{
					Directory.CreateDirectory( path );
				}
				return path;
			}
		}

		/// <summary>
		/// 端末の現在時刻(Unix時間)
		/// </summary>
		public static long GetUnixLocalTime()
		{
			// The cast drops the fractional second, so 1.9 seconds past the epoch gives 1.
			return (long)( DateTime.UtcNow - UnixEpoch ).TotalSeconds;
		}

		/// <summary>
		/// サーバの現在時刻(Unix時間)。端末時刻にずれを足したもの
		/// </summary>
		public static ulong GetUnixServerTime()
		{
			return (ulong)( GetUnixLocalTime() + ServerTimeGap );
		}

		/// <summary>
		/// Unix時間を端末のタイムゾーンの日時にする
		/// </summary>
		public static DateTime GetLocalizedDateTime( ulong unixTime )
		{
			return UnixEpoch.AddSeconds( unixTime ).ToLocalTime();
		}
	}
}
