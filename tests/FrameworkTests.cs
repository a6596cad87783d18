// The maker's framework classes as the game uses them: the saved data, the request queue, the
// message dialog and the server clock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ElbeRix.Unity;
using MIRORIA;
using MIRORIA.Net;
using UnityEngine;
using Xunit;

/// <summary>A tap as the start makes it: "OnClick" to the active object at that path while the UI takes input.</summary>
static class Touch
{
	public static bool Tap( string path )
	{
		GameObject go = GameObject.Find( path );
		if( go == null || !UICamera.allowInput ) return false;
		go.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
		return true;
	}
}

public class SaveFileTests
{
	[Fact]
	public void TheSaveFileIsNotPlainTextAndIsReadBack()
	{
		World.Begin();
		Client.StartApp();
		MIRORIAApp.LocalData.StoryPlayFlagData.On( "story_0102" );
		MIRORIAApp.LocalData.WriteToFile();
		byte[] file = File.ReadAllBytes( MIRORIAApp.LocalData.GetLocalDataPath() );
		Assert.DoesNotContain( "story_0102", Encoding.ASCII.GetString( file ) );
		LocalData read = new LocalData();
		read.ReadFromFile();
		Assert.True( read.StoryPlayFlagData.IsOn( "story_0102" ) );
	}
}

public class MCNetManagerTests
{
	[Fact]
	public void WaitingRequestsStartHighestPriorityFirstWhenASlotFreesAndStopForTagDropsATagsRequests()
	{
		World.Begin();
		using( LocalHttp http = new LocalHttp( ( p, b ) => p == "/hold" ? null : new byte[] { 1 } ) )
		{
			MCNetManager net = World.Add<MCNetManager>();
			List<string> done = new List<string>();
			Action<string, string, DownloadDataType> start = ( tag, name, type ) =>
				net.StartConnect( tag, type.GetNetPriority(), http.Url + "/" + name, new byte[] { 1 }, type.ToString(), c => done.Add( name ) );

			// Four requests the server holds fill every slot.
			start( "first", "hold", DownloadDataType.NetCommand );
			for( int i = 0; i < 3; i++ ) start( "rest", "hold", DownloadDataType.NetCommand );
			Assert.True( World.Until( () => http.Paths.Count == 4 ) );

			start( "wait", "low", DownloadDataType.Binary );
			start( "drop", "dropped", DownloadDataType.NetCommand );
			start( "wait", "high", DownloadDataType.JsonFile );
			Engine.Run( 10 );
			Assert.Equal( 4, http.Paths.Count );

			// One slot frees: the higher one runs to its end before the lower one starts.
			net.StopForTag( "drop" );
			net.StopForTag( "first" );
			Assert.True( World.Until( () => done.Count == 2 ) );
			Assert.Equal( new[] { "high", "low" }, done );
			Assert.Equal( new[] { "/high", "/low" }, http.Paths.GetRange( 4, 2 ) );
			Engine.Run( 10 );
			Assert.Equal( 6, http.Paths.Count );
		}
	}
}

public class DialogTests
{
	[Fact]
	public void TheSecondButtonRunsItsActionOnceAndOnlyACancelableDialogTakesABackgroundTap()
	{
		World.Begin();
		UICamera.allowInput = true;
		List<string> ran = new List<string>();

		DialogFactory.Create2Button( "Title", "Body", "Yes", () => ran.Add( "yes" ), "No", () => ran.Add( "no" ) );
		Assert.True( Touch.Tap( "Dialog_Message/Background" ) );
		Assert.Empty( ran );
		Assert.True( Touch.Tap( "Dialog_Message/Button2" ) );
		// Closed: a tap before it is gone does nothing.
		Touch.Tap( "Dialog_Message/Button1" );
		Assert.Equal( new[] { "no" }, ran );
		Engine.Run( 1 );

		// Cancelable: the background runs the last button's action, with two buttons or one.
		DialogFactory.Create2ButtonLocalize( "T", "B", "Y", () => ran.Add( "yes" ), "N", () => ran.Add( "cancel2" ), true );
		Assert.True( Touch.Tap( "Dialog_Message/Background" ) );
		Engine.Run( 1 );
		DialogFactory.CreateOk( "Title", "Body", "OK", () => ran.Add( "cancel1" ), true );
		Assert.True( Touch.Tap( "Dialog_Message/Background" ) );
		Assert.Equal( new[] { "no", "cancel2", "cancel1" }, ran );
	}
}

public class ServerTimeTests
{
	[Fact]
	public void WhileEnabledTheAppKeepsTheServerClockAndServerTimeFollowsTheGap()
	{
		World.Begin();
		long offset = 3600;
		using( LocalHttp http = Client.Serve( path => Client.Reply( Client.Ok, new object[] { 81, (int)( MCSystem.GetUnixLocalTime() + offset ) } ) ) )
		{
			Client.Boot( http );
			MCSystem.ServerTimeGap = 0;
			MIRORIAApp.IsEnableGetServerTime = true;
			Assert.True( World.Until( () => Math.Abs( MCSystem.ServerTimeGap - 3600 ) <= 2 ) );
			Assert.InRange( (long)MCSystem.GetUnixServerTime() - MCSystem.GetUnixLocalTime(), 3598, 3602 );
			Assert.Equal( "/system_get_server_time", http.Paths[1] );

			// Asked again a minute later, it follows the server.
			offset = -600;
			Assert.True( World.Until( () => Math.Abs( MCSystem.ServerTimeGap + 600 ) <= 2, 90 ) );
			Assert.Equal( 3, http.Paths.Count );
		}
	}
}
