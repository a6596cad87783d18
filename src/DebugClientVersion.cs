using System;
using System.Collections.Generic;
using MIRORIA;

/// <summary>
/// 開発用の接続先。DebugHosts ごとに1つ。
/// Each host has its own client version, so VersionManager can tell the host in use from the
/// version: PRODUCTION has ClientVersion's, every other host the same with its number + 1 in the
/// last minor digits (e.g. LOCAL gives 1.0.0.1). VersionManager fills in the URLs, except the
/// LOCAL one, which is whatever was set here (the start sets it to its server).
/// </summary>
public static class DebugClientVersion
{
	public class HostData
	{
		public HostData( DebugHosts _host, uint[] _current )
		{
			host = _host;
			current = _current;
			versionUrl = string.Empty;
		}
		public DebugHosts host;
		// このホストで使うクライアントのバージョン(ClientVersion.CurrentVersion と同じ形)
		public uint[] current;
		// バージョン取得API(system_get_version)のあるサーバ
		public string versionUrl;
	}

	public static readonly HostData[] Datas;

	static DebugClientVersion()
	{
		List<HostData> datas = new List<HostData>();
		foreach ( DebugHosts host in Enum.GetValues( typeof( DebugHosts ) ) )
		{
			uint minor = ( host == DebugHosts.PRODUCTION ) ? 0 : (uint)host + 1;
			uint[] current = new uint[ClientVersion.CurrentVersion.Length];
			for ( int i = 0; i < current.Length; i++ )
			{
				// The last minor is the two digits before the OS digit.
				current[i] = ClientVersion.CurrentVersion[i] + minor * 10;
			}
			datas.Add( new HostData( host, current ) );
		}
		Datas = datas.ToArray();
	}
}
