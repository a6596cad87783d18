// The job tests' start: a server stand-in (in-process) whose platform user is created and past both
// tutorials (or at the steps given), and the start signed in as that player, on the scene after the
// title (or in the tutorial). The data folder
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

	/// <summary>
	/// seed (if any) changes the player's server-side state before the sign-in, under the state's lock;
	/// debugMenu boots a debug build (the start's --debug-menu).
	/// </summary>
	public static Server Start( int tutorialCount = 36, int forestTutorialCount = 10, Action<Player> seed = null, bool debugMenu = false )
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
			p.TutorialCount = tutorialCount;
			p.Forest.TutorialCount = forestTutorialCount;
			// the tutorial names the player (player creation, step 15)
			if( tutorialCount > 15 ) p.Name = "Tester";
			if( seed != null ) seed( p );
		}
		if( template != null ) Copy( template, dir );
		// a new process: no login bonus of an earlier test is still waiting to be shown
		MIRORIA.PlayerData.GainLoginBonus();
		Launcher.Boot( server.BaseUrl, debugMenu );
		Do( "wait 5" );
		Do( "tap goStartButton" );
		// the news page the scene after the sign-in opens (unless a login bonus comes first) stays until closed
		if( Screen_WebView.IsOpen ) Do( "tap WebView/Close" );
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

	/// <summary>What read gives of the server-side player, under the state's lock.</summary>
	public static T Locked<T>( Server server, Func<Player, T> read )
	{
		lock( server.State ) return read( Me( server ) );
	}

	/// <summary>
	/// Moves the server's clock on, and the client's measure of it (as its next time check would),
	/// so a team out on a map is back at once.
	/// </summary>
	public static void MoveClock( Server server, int seconds )
	{
		lock( server.State ) server.State.ClockOffset += seconds;
		ElbeRix.Unity.MCSystem.ServerTimeGap += seconds;
	}

	/// <summary>Runs frames until done, for at most that many real seconds (the log asks the server once a second).</summary>
	public static bool RunUntil( Func<bool> done, double seconds )
	{
		System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
		while( !done() )
		{
			if( watch.Elapsed.TotalSeconds > seconds ) return false;
			Engine.Run( 1 );
			System.Threading.Thread.Sleep( 2 );
		}
		Launcher.Settle();
		return true;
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
