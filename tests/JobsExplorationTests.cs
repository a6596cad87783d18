// Jobs 10-13 through the start against the in-process server: the area and map select, a team sent
// out on a map and its finish sequence, the results and the scout of a unit met, the exploration
// log with a question answered; and the rules they rest on (the route's stamina limit, the
// withdrawal and its daily limit, a log whose team is no longer out).
using System;
using System.Collections;
using System.IO;
using GameServer;
using GameServer.State;
using UnityEngine;
using MIRORIA;
using Xunit;

public class JobsExplorationTests
{
	const int Hill = 0x500004;

	// Dice that always roll the same number (the question chapter of a map rolls 60-99).
	sealed class Loaded : System.Random
	{
		readonly int roll;
		public Loaded( int roll ) { this.roll = roll; }
		public override int Next( int max ) { return roll % max; }
	}

	/// <summary>A tap once the screen takes taps (the log turns them off while it asks the server).</summary>
	static string Tap( string path )
	{
		Jobs.RunUntil( () => UICamera.allowInput, 5 );
		string said = Jobs.Do( "tap " + path );
		Assert.True( said == "", path + ": " + said );
		return Jobs.Do( "show" );
	}

	/// <summary>Taps through a story and the slate it may open.</summary>
	static void Story()
	{
		string screen;
		for( int i = 0; i < 30 && ( ( screen = Jobs.Do( "show" ) ).Contains( " TapScreen" ) || screen.Contains( " goButton1" ) ); i++ )
			Tap( screen.Contains( " goButton1" ) ? "goButton1" : "TapScreen" );
	}

	/// <summary>What the server answers from now on, one line a call.</summary>
	static Func<string> Calls( Server server )
	{
		StringWriter calls = new StringWriter();
		TextWriter log = TextWriter.Synchronized( calls );
		server.Log = log;
		return () => { lock( log ) return calls.ToString(); };
	}

	/// <summary>Until the run's log has come home and takes taps again.</summary>
	static void Home()
	{
		Assert.True( Jobs.RunUntil( () => UICamera.allowInput && Jobs.Do( "show" ).Contains( "label \"We are back at the base.\"" ), 15 ) );
	}

	/// <summary>Signed in and on Windy Hill's map, its opening story read.</summary>
	static Server OnTheMap()
	{
		Server server = Jobs.Start();
		Hashtable option = new Hashtable();
		option[IScene.OptionKey_MapId] = Hill;
		SceneManager.SharedInstance.GoToScene( "Scene_PioneerMap", option );
		Launcher.Settle();
		Story();
		return server;
	}

	/// <summary>Team 0 chosen in the side menu, the landmarks tapped, the start button: on to the log.</summary>
	static string SendOut( params string[] landmarks )
	{
		Tap( "teamSelectPrefab(Clone)/goStartButton" );
		foreach( string landmark in landmarks ) Tap( "Landmark/" + landmark );
		return Tap( "StartButton" );
	}

	/// <summary>Withdrawals the client counts as made today.</summary>
	static void Withdrawn( int more )
	{
		MIRORIA.Net.RocPlayerAsync async = MIRORIA.Net.NetCache.SharedInstance.Get( MIRORIA.Net.ServerClassCode.RocPlayerAsync ) as MIRORIA.Net.RocPlayerAsync;
		for( int i = 0; i < more; i++ ) async.AddPioneerEndCount();
	}

	[Fact]
	public void AnAreaListsItsMapsAndAMapOpensItsMapScreen()
	{
		Server server = Jobs.Start();
		try
		{
			Func<string> calls = Calls( server );
			SceneManager.SharedInstance.GoToScene( "Scene_Pioneer" );
			Launcher.Settle();
			string screen = Jobs.Do( "show" );
			Assert.Contains( "labelAreaName \"Windy Hill\"", screen );
			Assert.Contains( "labelAreaName \"???\"", screen );	// the quarry's area: no map of it open yet
			Assert.Contains( "nothing there takes the tap", Jobs.Do( "tap Map00ButtonB" ) );

			screen = Tap( "Map00ButtonA" );
			Assert.Contains( "labelMapName \"Windy Hill\"", screen );
			Assert.Contains( "labelMapNum \"10\"", screen );
			Assert.Contains( "labelMainSlateNum \"0/2\"", screen );
			Assert.Contains( "pioneer_map_total_get_list", calls() );
			Assert.NotNull( MapList.Get( Hill ).TotalInfo );

			Tap( "goList/0/ExplorerButton" );
			Story();
			Assert.Equal( "Scene_PioneerMap", SceneManager.SharedInstance.CurrentScene.name );
			screen = Jobs.Do( "show" );
			Assert.Contains( "Label_MapName \"Windy Hill\"", screen );
			Assert.Contains( "00600207", screen );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ATeamSentOutGoesOnItsRouteAndItsFinishReachesTheEnd()
	{
		Server server = OnTheMap();
		try
		{
			Player me = Jobs.Me( server );
			int food, stone;
			lock( server.State ) { food = me.Food; stone = me.Item( 0x410001 ).Count; }
			Func<string> calls = Calls( server );

			// PIONEER_START with the team and its route: the map's entry point, then the village's
			// event area; the team's log opens on its setting out.
			string screen = SendOut( "00600201" );
			lock( server.State )
			{
				Team team = me.Teams[0];
				Assert.Equal( 2, team.State );
				Assert.Equal( Hill, team.MapTemplateId );
				Assert.Equal( new[] { "320,480", "100,100" }, team.Route.ConvertAll( p => p[0] + "," + p[1] ).ToArray() );
				Assert.Equal( food - 1, me.Food );
			}
			Assert.Equal( "Scene_Log", SceneManager.SharedInstance.CurrentScene.name );
			Assert.True( Jobs.RunUntil( () => Jobs.Do( "show" ).Contains( "label \"We set out from the base.\"" ), 5 ) );

			// The run is over: its log ends, and the end button leads to the finish on the map.
			Jobs.MoveClock( server, 40 );
			Home();
			// The server's clock trails: PIONEER_WAIT is refused, and the map, taking taps again,
			// asks once more; finishing then goes on to the results.
			lock( server.State ) server.State.ClockOffset -= 40;
			Tap( "goEndButton" );
			Assert.True( Jobs.RunUntil( () => Launcher.Find( "Button1" ) != null, 10 ) );
			Assert.Contains( "PGM_Body \"The team can't be changed now. (8025)\"", Jobs.Do( "show" ) );
			lock( server.State ) server.State.ClockOffset += 40;
			Assert.Contains( "PGM_Body \"The team is back. View the log?\"", Tap( "Button1" ) );
			screen = Tap( "Button2" );
			Assert.Contains( "pioneer_wait", calls() );
			Assert.Contains( "spriteTotalRank [Evaluate_Rank", screen );
			screen = Tap( "dialogEvaluatePrefab(Clone)/ReturnButton" );
			Assert.Contains( "labelTitle \"Success!\"", screen );
			Assert.Contains( "labelItemName \"Stone\"", screen );

			// Closing the results: the slate's goals reached on the way, then PIONEER_END and my page.
			Tap( "dialogMapResultPrefab(Clone)/NextButton" );
			Story();
			Assert.Contains( "pioneer_end ", calls() );
			Assert.Equal( "Scene_MyPage", SceneManager.SharedInstance.CurrentScene.name );
			lock( server.State )
			{
				Assert.Equal( 1, me.Teams[0].State );
				Assert.True( me.Item( 0x410001 ).Count > stone );
			}
			Assert.Equal( 1, TeamList.Get( 0 ).Info.State );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheFindsAreShownAndTheUnitMetIsScouted()
	{
		Server server = OnTheMap();
		try
		{
			Player me = Jobs.Me( server );
			int units;
			lock( server.State ) units = me.Units.Count;
			Func<string> calls = Calls( server );

			// The hunting ground: a stray unit is met there, and a scout horn found.
			SendOut( "00600207" );
			Jobs.MoveClock( server, 40 );
			Home();
			string screen = Tap( "goEndButton" );
			Assert.Contains( "shop_get_list", calls() );
			Assert.Contains( "labelSerif \"Met 1 units on the way!\"", screen );
			lock( server.State ) me.Teams[0].Scouts[0].Probability = 1000;

			screen = Tap( "tipsGPrefab(Clone)" );
			Assert.Contains( "labelSerif \"A stray unit wants to join you!\"", screen );
			screen = Tap( "tipsGPrefab(Clone)" );
			Assert.Contains( "labelItemName \"Scout Horn\"", screen );
			screen = Tap( "goUseButton" );
			Assert.Contains( "PGM_ItemName \"Scout Horn\"", screen );
			Tap( "dialogExpScoutPrefab(Clone)/Button1" );
			Assert.Contains( "pioneer_gacha_catch", calls() );
			screen = Tap( "SkipButton" );
			Assert.Contains( "labelTitle \"Scouted!\"", screen );
			lock( server.State )
			{
				Assert.Equal( 2, me.Teams[0].Scouts[0].State );
				Assert.Equal( units + 1, me.Units.Count );
				Assert.Equal( 0, me.Item( 0x400020 ) == null ? 0 : me.Item( 0x400020 ).Count );
			}

			// Then the finds: the hunting ground's meat, herb and coins.
			Tap( "screenExpScoutResultPrefab(Clone)/NextButton" );
			screen = Tap( "dialogEvaluatePrefab(Clone)/ReturnButton" );
			Assert.Contains( "labelItemName \"Meat\"", screen );
			Assert.Contains( "labelItemName \"Herb\"", screen );
			Assert.Contains( "labelItemName \"Coins\"", screen );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheLogShowsTheRunAndTakesAnAnswer()
	{
		Server server = OnTheMap();
		try
		{
			Player me = Jobs.Me( server );
			lock( server.State ) server.State.Dice = new Loaded( 99 );
			Func<string> calls = Calls( server );
			SendOut( "00600201" );

			// On the way the team comes to a sign, and the log asks.
			Jobs.MoveClock( server, 2 );
			LogListItem question = null;
			Assert.True( Jobs.RunUntil( () => ( question = Array.Find( SceneManager.SharedInstance.CurrentScene.GetComponentsInChildren<LogListItem>(),
				i => i.goYesButton.activeSelf ) ) != null, 10 ) );
			Assert.Equal( "A strange sign. Shall we follow it?", question.label.Text );
			Assert.True( question.goNoButton.activeSelf );

			Tap( question.name + "/goYesButton" );
			Assert.Contains( "pioneer_select", calls() );
			Assert.True( question.goYesButton.activeSelf );
			Assert.False( question.goNoButton.activeSelf );
			// Answered: it takes no second tap.
			Assert.Contains( "(nothing there takes the tap)", Jobs.Do( "tap " + question.name + "/goYesButton" ) );
			Assert.Equal( calls().IndexOf( "pioneer_select" ), calls().LastIndexOf( "pioneer_select" ) );
			lock( server.State ) Assert.Equal( 2, me.Teams[0].Logs.Find( l => l.IsSelect != 0 ).SelectType );

			// Following the sign finds what its chapter holds, in the log.
			Assert.True( Jobs.RunUntil( () => Jobs.Do( "show" ).Contains( "label \"Found Herb.\"" ), 10 ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ASignInWithATeamOutOpensItsLogAndTheRunEndsThroughIt()
	{
		// The tutorial's first run: the team out from the tutorial map.
		Server server = Jobs.Start( 1, 10 );
		try
		{
			JobsTutorialTests.TapNavigator();
			Jobs.Do( "tap 00600003" );
			Jobs.Do( "tap StartButton" );
			// The game starts again on the same data folder, the team still out: the title clears
			// its battle result, and the tutorial opens its log.
			lock( server.State ) server.State.ClockOffset -= 60;
			Func<string> calls = Calls( server );
			Engine.Reset();
			Launcher.Boot( server.BaseUrl );
			Jobs.Do( "wait 5" );
			Jobs.Do( "tap goStartButton" );
			Assert.Equal( "Scene_Log", SceneManager.SharedInstance.CurrentScene.name );

			// Once the team is back, the log's end button brings its result.
			Jobs.MoveClock( server, 80 );
			Assert.True( Jobs.RunUntil( () => Launcher.Find( "NaviExp" ) != null, 10 ) );
			for( int i = 0; i < 3; i++ ) JobsTutorialTests.TapNavigator();
			Tap( "goEndButton" );
			Assert.True( Jobs.RunUntil( () => Launcher.Find( "dialogMapResultPrefab(Clone)/NextButton" ) != null, 10 ) );
			Assert.Contains( "pioneer_wait", calls() );
			Assert.Contains( "labelTitle \"Success!\"", Jobs.Do( "show" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheRouteGrowsOnlyAsFarAsTheTeamsStaminaReaches()
	{
		Server server = OnTheMap();
		try
		{
			// 216 to the hunting ground, then 640 more to the village: past the team's 800.
			SendOut( "00600207", "00600201" );
			lock( server.State )
			{
				Assert.Equal( new[] { "320,480", "500,600" }, Jobs.Me( server ).Teams[0].Route.ConvertAll( p => p[0] + "," + p[1] ).ToArray() );
			}
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void AWithdrawalEndsTheRunAsAFailureAndFiveADayAreAllowed()
	{
		Server server = OnTheMap();
		try
		{
			Player me = Jobs.Me( server );
			Func<string> calls = Calls( server );
			SendOut( "00600201" );
			Tap( "goBackButton" );

			string screen = Tap( "WithdrawButton" );
			Assert.Contains( "PGM_Body \"Withdraw the team? (5 left today)\"", screen );
			screen = Tap( "Dialog_Message/Button1" );
			Assert.Contains( "pioneer_end_failed", calls() );
			Assert.Contains( "labelTitle \"Failed...\"", screen );
			lock( server.State )
			{
				Assert.Equal( 1, me.PioneerEndCount );
				Assert.Equal( 3, me.Teams[0].State );
			}

			// Four more today as the client counts them: the next is refused before it is sent.
			Tap( "dialogMapResultPrefab(Clone)/NextButton" );
			Story();
			Withdrawn( 4 );
			SceneManager.SharedInstance.GoToScene( "Scene_PioneerMap", new Hashtable { { IScene.OptionKey_MapId, Hill } } );
			Launcher.Settle();
			Story();
			SendOut( "00600201" );
			Tap( "goBackButton" );
			screen = Tap( "WithdrawButton" );
			Assert.Contains( "PGM_Body \"No withdrawals left today (max 5).\"", screen );
			Tap( "Dialog_Message/Button1" );
			lock( server.State )
			{
				Assert.Equal( 1, me.PioneerEndCount );
				Assert.Equal( 2, me.Teams[0].State );
			}
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ALogWhoseTeamIsNoLongerOutLeavesForMyPage()
	{
		Server server = OnTheMap();
		try
		{
			SendOut( "00600201" );
			lock( server.State ) Jobs.Me( server ).Teams[0].State = 1;
			Jobs.MoveClock( server, 2 );
			Assert.True( Jobs.RunUntil( () => Jobs.Do( "show" ).Contains( "PGM_Body \"The exploration is no longer available.\"" ), 10 ) );
			Tap( "Dialog_Message/Button1" );
			Assert.Equal( "Scene_MyPage", SceneManager.SharedInstance.CurrentScene.name );
		}
		finally
		{
			server.Stop();
		}
	}
}
