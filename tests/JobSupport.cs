// The job tests' start: a server stand-in (in-process) whose platform user is created and past both
// tutorials, and the start signed in as that player, on the scene after the title. The data folder
// of the first such start is copied for the next ones, so the downloads run once per test run.
using System;
using System.IO;
using System.Net.Http;
using GameServer;
using GameServer.State;
using UnityEngine;

static class Jobs
{
	static string template;

	public static Server Start()
	{
		string dir = World.Begin();
		Server server = Server.Start( 0 );
		Player p;
		bool isNew;
		lock( server.State ) p = server.State.SignIn( "open:local-user", out isNew );
		using( HttpClient http = new HttpClient() )
		{
			http.PostAsync( server.BaseUrl + "/player_create", new StringContent( "player_id=" + p.Id + "&type=0" ) ).Result.EnsureSuccessStatusCode();
		}
		lock( server.State )
		{
			p.TutorialCount = 36;
			p.Forest.TutorialCount = 10;
		}
		if( template != null ) Copy( template, dir );
		Launcher.Boot( server.BaseUrl );
		Do( "wait 5" );
		Do( "tap goStartButton" );
		if( template == null )
		{
			template = dir + "-template";
			Copy( dir, template );
		}
		return server;
	}

	public static Player Me( Server server )
	{
		lock( server.State ) return server.State.BySignInId["open:local-user"];
	}

	/// <summary>One command of the start; what it printed.</summary>
	public static string Do( string command )
	{
		StringWriter screen = new StringWriter();
		Launcher.Command( command, screen );
		return screen.ToString();
	}

	static void Copy( string from, string to )
	{
		foreach( string file in Directory.GetFiles( from, "*", SearchOption.AllDirectories ) )
		{
			string target = Path.Combine( to, Path.GetRelativePath( from, file ) );
			Directory.CreateDirectory( Path.GetDirectoryName( target ) );
			File.Copy( file, target, true );
		}
	}
}
