// Test helpers: a fresh engine and data folder per test, a local HTTP listener, and the reply
// framing the client reads (MsgPackHelper.Uncompress's form).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior( DisableTestParallelization = true )]

static class World
{
	/// <summary>Destroys everything the last test left and points the data folder at a new one.</summary>
	public static string Begin()
	{
		// A web page a test left open is closed as its player would, so it is open no more.
		GameObject page = GameObject.Find( "WebView/Close" );
		if( page != null ) page.SendMessage( "OnClick" );
		Engine.Reset();
		Time.timeScale = 1;
		// Statics a test may have left: the input gate and the server clock's gap.
		UICamera.allowInput = true;
		ElbeRix.Unity.MCSystem.ServerTimeGap = 0;
		string dir = Path.Combine( Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString( "N" ) );
		Environment.SetEnvironmentVariable( "GAME_DATA_DIR", dir );
		return dir;
	}

	/// <summary>A scene object, as the boot scene would hold it.</summary>
	public static T Add<T>( string name = null ) where T : Component
	{
		GameObject go = new GameObject( name ?? typeof( T ).Name );
		return go.AddComponent<T>();
	}

	public static bool Until( Func<bool> done, float seconds = 60 )
	{
		return Engine.RunUntil( done, seconds );
	}
}

/// <summary>An HTTP listener on 127.0.0.1 that answers each request with what the handler returns.</summary>
sealed class LocalHttp : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly Func<string, byte[], byte[]> handler;
	public readonly List<string> Paths = new List<string>();
	public readonly List<string> Bodies = new List<string>();
	public string Url { get; private set; }

	/// <summary>handler(path, body) gives the reply; null holds the request open (never answers).</summary>
	public LocalHttp( Func<string, byte[], byte[]> handler )
	{
		this.handler = handler;
		TcpListener probe = new TcpListener( IPAddress.Loopback, 0 );
		probe.Start();
		int port = ( (IPEndPoint)probe.LocalEndpoint ).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port;
		listener.Prefixes.Add( Url + "/" );
		listener.Start();
		new Thread( Serve ) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while( listener.IsListening )
		{
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); } catch { return; }
			MemoryStream ms = new MemoryStream();
			ctx.Request.InputStream.CopyTo( ms );
			byte[] reply;
			lock( Paths )
			{
				Paths.Add( ctx.Request.Url.AbsolutePath );
				Bodies.Add( System.Text.Encoding.UTF8.GetString( ms.ToArray() ) );
				reply = handler( ctx.Request.Url.AbsolutePath, ms.ToArray() );
			}
			if( reply == null ) continue;
			ctx.Response.OutputStream.Write( reply, 0, reply.Length );
			ctx.Response.Close();
		}
	}

	public void Dispose()
	{
		try { listener.Stop(); listener.Close(); } catch { }
	}
}

static class Wire
{
	/// <summary>A reply as the server frames it: [[code, playerId, 0, 0], records...], packed, zlib, XOR 0x9A.</summary>
	public static byte[] Reply( int code, int playerId, params object[][] records )
	{
		object[] top = new object[ records.Length + 1 ];
		top[0] = new object[] { code, playerId, 0, 0 };
		for( int i = 0; i < records.Length; i++ ) top[ i + 1 ] = records[i];
		return Frame( new MsgPack.BoxingPacker().Pack( top ), true );
	}

	public static byte[] Frame( byte[] packed, bool compress )
	{
		byte[] body = compress ? Ionic.Zlib.ZlibStream.CompressBuffer( packed ) : packed;
		byte[] framed = new byte[ body.Length + 1 ];
		framed[0] = compress ? (byte)0 : (byte)0x9A;
		for( int i = 0; i < body.Length; i++ ) framed[ i + 1 ] = (byte)( body[i] ^ 0x9A );
		return framed;
	}
}
