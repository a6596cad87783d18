// The start (host/) against the server stand-in run in-process: boot, the title's sign-in chain up
// to the tutorial for a new player and again for a returning one (jobs 1 and 2), and a failed
// request's error dialog and reboot back to the title.
using System.IO;
using GameServer;
using GameServer.State;
using UnityEngine;
using Xunit;

public class StartTests
{
	static string Do( string command )
	{
		StringWriter screen = new StringWriter();
		Launcher.Command( command, screen );
		return screen.ToString();
	}

	[Fact]
	public void ANewPlayerGoesFromTheTitleToTheTutorialAndComesBackWithoutCreation()
	{
		World.Begin();
		Server server = Server.Start( 0 );
		try
		{
			Launcher.Boot( server.BaseUrl );
			Do( "wait 5" );
			Assert.Contains( "goStartButton", Do( "show" ) );
			Do( "tap goStartButton" );
			// The loading view counted the sets it fetched (maps, logs, icons, units, texts, master
			// data); after showing them the title waits for one more tap before the tutorial.
			TitleLoadingViewController loading = SceneManager.SharedInstance.CurrentScene.GetComponentsInChildren<TitleLoadingViewController>( true )[0];
			Assert.Equal( "6/6", loading.labelCategory.Text );
			Assert.Contains( "goStartButton", Do( "show" ) );
			Do( "tap goStartButton" );
			Player player = Assert.Single( server.State.ById ).Value;
			Assert.True( player.IsCreated );
			// The tutorial's first step (the opening movie and story, a tap a line) ends by asking for
			// the next.
			Do( "wait 3" );
			for( int i = 0; i < 4; i++ ) Do( "tap TapScreen" );
			Assert.True( player.TutorialCount >= 1 );
			Assert.True( MIRORIAApp.IsEnableGetServerTime );

			// A second start with the same data folder: nothing to download, and no PLAYER_CREATE
			// (the server refuses a second one with an error dialog).
			int count = player.TutorialCount;
			Engine.Reset();
			Launcher.Boot( server.BaseUrl );
			Do( "wait 5" );
			Do( "tap goStartButton" );
			Assert.DoesNotContain( "Dialog_Message", Do( "show" ) );
			Assert.Single( server.State.ById );
			Assert.True( MIRORIAApp.IsEnableGetServerTime );
			Assert.True( TutorialController.IsPlayingTutorial );
			Assert.True( player.TutorialCount >= count );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void AFailedRequestShowsTheErrorDialogAndRebootsToTheTitle()
	{
		World.Begin();
		Server server = Server.Start( 0 );
		Launcher.Boot( server.BaseUrl );
		Do( "wait 5" );
		IScene title = SceneManager.SharedInstance.CurrentScene;
		server.Stop();

		Do( "tap goStartButton" );
		string screen = Do( "show" );
		Assert.Contains( "Dialog_Message", screen );
		Assert.DoesNotContain( "goStartButton", screen );

		// Its button goes through Scene_Reboot to a new title, which takes input again.
		Do( "tap Dialog_Message/Button1" );
		Assert.Equal( "Scene_Title", SceneManager.SharedInstance.CurrentScene.name );
		Assert.True( title == null );
		screen = Do( "show" );
		Assert.DoesNotContain( "Dialog_Message", screen );
		Assert.Contains( "goStartButton", screen );
		Assert.True( UICamera.allowInput );
	}
}
