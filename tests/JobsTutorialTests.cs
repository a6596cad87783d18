// Jobs 3 (player creation), 4 (the tutorial), 5 (story playback), 33 (login bonus) and 37 (local
// notifications), driven through the start against the in-process server as a player would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GameServer;
using GameServer.State;
using UnityEngine;
using MIRORIA;
using MIRORIA.Net;
using Xunit;
using Device = jp.co.nc.localnotificationplugin.LocalNotificationPlugin;

public class JobsTutorialTests
{
	static string Do( string command ) { return Jobs.Do( command ); }

	/// <summary>A tap on the navigator's message, once it takes taps (a second after it opens).</summary>
	internal static void TapNavigator()
	{
		Do( "wait 1" );
		Do( "tap NaviExp" );
	}

	static string Scene { get { return SceneManager.SharedInstance.CurrentScene.name; } }

	/// <summary>
	/// The story's lines as they show, one tap each, until the story screen closes or shows a slate.
	/// The scripts join words with no-break spaces (the interpreter splits on blanks); read as blanks.
	/// </summary>
	static List<string> TapThroughStory()
	{
		List<string> lines = new List<string>();
		for( int i = 0; i < 20 && Launcher.Find( "Screen_Story(Clone)" ) != null; i++ )
		{
			Transform log = Launcher.Find( "Screen_Story(Clone)/UIGridRoot" ).transform;
			if( log.childCount > 0 )
			{
				string line = log.GetChild( log.childCount - 1 ).GetComponentInChildren<UISysFontLabel>().Text.Replace( '\u00a0', ' ' );
				if( !lines.Contains( line ) ) lines.Add( line );
			}
			if( Launcher.Find( "slateViewControllerPrefab(Clone)" ) != null ) return lines;
			Do( "tap TapScreen" );
		}
		return lines;
	}

	static void GoTo( string scene, Hashtable options = null )
	{
		SceneManager.SharedInstance.GoToScene( scene, options );
		Launcher.Settle();
	}

	/// <summary>Taps through the login bonus the start shows, and closes it.</summary>
	static void CloseLoginBonus()
	{
		for( int i = 0; i < 10 && Launcher.Find( "NaviChara(Clone)" ) != null; i++ ) Do( "tap NaviChara(Clone)" );
		Do( "tap CloseButton" );
	}

	#region job 3: player creation

	[Fact]
	public void TheTutorialsNameStepKeepsTheChosenNameAndGoesOnToMyPage()
	{
		Server server = Jobs.Start( 15, 10 );
		try
		{
			// Step 15 tells the village wants the leader's name, then opens the name screen with a
			// surname drawn from the texts.
			Assert.Contains( "That's you! What shall we call you?", TapThroughStory() );
			Assert.Equal( "Scene_PlayerCreate", Scene );
			List<string> surnames = Localization.SearchKeys( @"LASTNAME_\d+" ).ConvertAll( Localization.Localize );
			Assert.Contains( Launcher.Find( "labelPlayerName" ).GetComponent<UISysFontLabel>().Text, surnames );

			Do( "tap RandomButton" );
			string name = Launcher.Find( "labelPlayerName" ).GetComponent<UISysFontLabel>().Text;
			Assert.Contains( name, surnames );
			Do( "tap SubmitButton" );

			Assert.Equal( name, Jobs.Locked( server, p => p.Name ) );
			Assert.Equal( "Scene_MyPage", Scene );
			Assert.Contains( "labelUserName \"" + name + "\"", Do( "show" ) );
			// Counted once My Page is reached; 16 has nothing to do and is counted at once.
			Assert.Equal( 17, Jobs.Locked( server, p => p.TutorialCount ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ARefusedNameKeepsThePlayerOnTheNameScreenAndAnEscapedNameArrivesWhole()
	{
		Hashtable options = new Hashtable();
		Server server = Jobs.Start();
		try
		{
			// As the title sends a player whose name the platform refused, to come back to the title.
			string before = Jobs.Locked( server, p => p.Name );
			options[IScene.OptionKey_PlayerId] = PlayerData.PlayerID;
			options[IScene.OptionKey_NextScene] = "Scene_Title";
			GoTo( "Scene_PlayerCreate", options );

			// A word of the NG list is refused before anything is sent.
			Do( "type labelPlayerName Cheater" );
			Do( "tap SubmitButton" );
			Assert.Contains( "PGM_Body \"That name can't be used. Please choose another.\"", Do( "show" ) );
			Do( "tap Dialog_Message/Button1" );
			Assert.Equal( before, Jobs.Locked( server, p => p.Name ) );
			Assert.Equal( "Scene_PlayerCreate", Scene );

			// A name with a blank is escaped on the way and kept as typed.
			Do( "type labelPlayerName Oak Hill" );
			Do( "tap SubmitButton" );
			Assert.Equal( "Oak Hill", Jobs.Locked( server, p => p.Name ) );
			Assert.Equal( "Oak Hill", PlayerData.Name );
			Assert.Equal( "Scene_Title", Scene );
		}
		finally
		{
			server.Stop();
		}
	}

	#endregion

	#region job 4: the tutorial

	[Fact]
	public void ANewPlayersTutorialPlaysTheOpeningTheForestStoryAndTheFirstCatchAndCountsEachStep()
	{
		Server server = Jobs.Start( 0, 0 );
		try
		{
			// After downloading, the title waits for one more tap before a new player's tutorial.
			if( Launcher.Find( "goStartButton" ) != null ) Do( "tap goStartButton" );
			Jobs.RunUntil( () => Launcher.Find( "Screen_Story(Clone)" ) != null, 10 );
			// Step 0: the opening movie, then the first story; step 1 first runs the forest tutorial:
			// its story, then the first catch in the forest.
			List<string> lines = TapThroughStory();
			Assert.Equal( "For a hundred years the land beyond the village has been hidden under the clouds.", lines[0] );
			Assert.Equal( "Yes! Let's explore together.", lines[3] );
			Assert.Equal( "Deep in the forest little creatures hide in the grass.", lines[4] );
			Assert.Equal( 7, lines.Count );
			Assert.Equal( 1, Jobs.Locked( server, p => p.TutorialCount ) );
			Assert.Equal( 1, Jobs.Locked( server, p => p.Forest.TutorialCount ) );
			Assert.Equal( "Scene_Forest", Scene );
			Assert.Contains( "PGM_Serif \"" + Localization.Localize( "TUTORIAL_FOREST_CATCH1_00" ) + "\"", Do( "show" ) );
			Assert.True( TutorialController.IsPlayingTutorial );

			// The first catch: the lesson's grass (13) ripens, the player taps it, the catch is sent
			// and its popups closed; the lesson's last message counts the step.
			TapNavigator();
			TapNavigator();
			ForestGrass[] grass = Launcher.Find( "mapRoot" ).GetComponentsInChildren<ForestGrass>();
			Do( "tap grassPrefab(Clone)#" + ( Array.FindIndex( grass, g => g.ForestUnitIndex == 13 ) + 1 ) );
			for( int i = 0; i < 10 && Launcher.Find( "NaviExp" ) == null; i++ )
			{
				foreach( string popup in new[] { "dialogGetmogrinNormalPrefab(Clone)", "dialogPictureBookUnitPrefab(Clone)/CloseButton", "mgLevelUpPrefab(Clone)", "Dialog_Message/Button1" } )
				{
					if( Launcher.Find( popup ) != null ) Do( "tap " + popup );
				}
				Do( "wait 1" );
			}
			Assert.Contains( "PGM_Serif \"" + Localization.Localize( "TUTORIAL_FOREST_CATCH1_02" ) + "\"", Do( "show" ) );
			Assert.Equal( 2, Jobs.Locked( server, p => p.Forest.Level ) );
			TapNavigator();
			Assert.Equal( 2, Jobs.Locked( server, p => p.Forest.TutorialCount ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheFirstExplorationStepsSendTheTeamOutFromTheTutorialMapAndShowWhatItBroughtBack()
	{
		Server server = Jobs.Start( 1, 10 );
		try
		{
			// Step 1: the tutorial map, its message, then the landmark the arrow points at and go.
			Assert.Equal( "Scene_PioneerMap", Scene );
			Assert.Contains( "PGM_Serif \"" + Localization.Localize( "TUTORIAL_PIONEER00_START_00" ) + "\"", Do( "show" ) );
			TapNavigator();
			Do( "tap 00600003" );
			Do( "tap StartButton" );
			Assert.Equal( 2, Jobs.Locked( server, p => p.TutorialCount ) );
			Assert.Equal( 0x500002, Jobs.Locked( server, p => p.Teams[0].MapTemplateId ) );
			Assert.Equal( 2, Jobs.Locked( server, p => p.Teams[0].State ) );
			// Step 2: the team's log while it is out; once it is back, the messages, the log's end
			// button, and the map shows what it found.
			Assert.Equal( "Scene_Log", Scene );
			Jobs.RunUntil( () => Do( "show" ).Contains( "label \"We set out from the base.\"" ), 10 );
			Assert.Contains( "label \"We set out from the base.\"", Do( "show" ) );
			// The tutorial has locked the log's buttons, and the end button shows only once the run is over.
			Assert.Contains( "(nothing there takes the tap)", Do( "tap goBackButton" ) );
			Assert.Equal( "Scene_Log", Scene );
			Assert.Null( Launcher.Find( "goEndButton" ) );
			Jobs.MoveClock( server, 20 );
			Jobs.RunUntil( () => Launcher.Find( "NaviExp" ) != null, 10 );
			Assert.Contains( "PGM_Serif \"" + Localization.Localize( "TUTORIAL_PIONEER00_END_00" ) + "\"", Do( "show" ) );
			for( int i = 0; i < 3; i++ ) TapNavigator();
			Do( "tap goEndButton" );
			Jobs.RunUntil( () => Launcher.Find( "dialogMapResultPrefab(Clone)/NextButton" ) != null, 10 );
			string screen = Do( "show" );
			Assert.Contains( "labelTitle \"Success!\"", screen );
			Assert.Contains( "labelItemName \"Scout Horn\"", screen );
			Assert.DoesNotContain( Localization.Localize( "PIONEER_006" ), screen );	// the map's own notice of the return
			// Counted only once the player closes the result and the team is home (pioneer_end).
			Assert.Equal( 2, Jobs.Locked( server, p => p.TutorialCount ) );
			Do( "tap NextButton" );
			Assert.Equal( 1, Jobs.Locked( server, p => p.Teams[0].State ) );
			Assert.Equal( 3, Jobs.Locked( server, p => p.TutorialCount ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheLifeLessonPointsAtTheHpOfTheTeamsResultRowAndTheNextButtonEndsIt()
	{
		Server server = Jobs.Start( 9, 10 );
		try
		{
			// Step 9 (the map opens ready to plan, from the base), then 10: back, the result, and
			// the two messages about life while the arrow points at the status row's HP icon.
			TapNavigator();
			Do( "tap 00600105" );
			Do( "tap StartButton" );
			Assert.Equal( 10, Jobs.Locked( server, p => p.TutorialCount ) );
			Jobs.MoveClock( server, 40 );
			Jobs.RunUntil( () => Launcher.Find( "NaviExp" ) != null, 10 );
			TapNavigator();
			Jobs.RunUntil( () => Launcher.Find( "HpIcon/ArrowList[4](Clone)" ) != null, 10 );
			string screen = Do( "show" );
			Assert.Contains( "PGM_Serif \"" + Localization.Localize( "TUTORIAL_PIONEER03_END_01" ) + "\"", screen );
			Assert.NotNull( Launcher.Find( "Listitem_UnitStartus(Clone)/HpIcon/ArrowList[4](Clone)" ) );
			TapNavigator();
			Assert.Contains( "PGM_Serif \"" + Localization.Localize( "TUTORIAL_PIONEER03_END_02" ) + "\"", Do( "show" ) );
			TapNavigator();
			Do( "tap NextButton" );
			Assert.Equal( 11, Jobs.Locked( server, p => p.TutorialCount ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheTeamStepSendsTheNewTeamAndTheNextStepOpensTheMap()
	{
		Server server = Jobs.Start( 6, 10 );
		try
		{
			Assert.Contains( "Two new friends joined the team.", TapThroughStory() );
			// Units 0 to 3 make the first team; then step 7 opens the second tutorial map.
			Assert.Equal( new[] { 0, 1, 2, 3, -1 }, Jobs.Locked( server, p => p.Teams[0].Members ) );
			Assert.Equal( 7, Jobs.Locked( server, p => p.TutorialCount ) );
			Assert.Equal( "Scene_PioneerMap", Scene );
			Assert.Contains( "PGM_Serif \"" + Localization.Localize( "TUTORIAL_PIONEER02_START_00" ) + "\"", Do( "show" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheEquipmentStepIsCountedWhenTheWeaponIsMadeAndEndsOnMyPage()
	{
		Server server = Jobs.Start( 20, 10 );
		try
		{
			Assert.Equal( "Scene_EquipmentCreate", Scene );
			TapNavigator();
			Do( "tap ListItem_EquipmentCreate(Clone)" );
			TapNavigator();
			Do( "tap NextButton" );
			Do( "wait 3" );
			// The recipe makes a stone axe, sometimes a fine one.
			string screen = Do( "show" );
			Assert.Contains( "Dialog_EquipmentCreateResult(Clone)", screen );
			Assert.Contains( "Stone Axe\"", screen );
			Assert.Equal( 21, Jobs.Locked( server, p => p.TutorialCount ) );
			Assert.Equal( 1, Jobs.Locked( server, p => p.Weapons.Count ) );

			// Equipping is shown next; its message closes the step and My Page opens.
			Do( "tap Button2" );
			Assert.Equal( "Scene_EquipmentList", Scene );
			TapNavigator();
			Assert.Equal( "Scene_MyPage", Scene );
			Assert.Equal( 22, Jobs.Locked( server, p => p.TutorialCount ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void AUsedRecipeSkipsTheEquipmentLessonAndTheClearedSlateUnlocksSkillMixAndItsLesson()
	{
		// The recipe was used already, so 20 skips its lesson (21 has none); the second slate is
		// cleared, so 22 unlocks skill mix at once and hands over the lesson's two units.
		Server server = Jobs.Start( 20, 10, p =>
		{
			p.Recipes.Find( r => r.RecipeId == 0xC00000 ).ResultCounts[0] = 1;
			p.Quests.Find( q => q.GroupId == 0x880001 ).Step = 20;
		} );
		try
		{
			// The building's unlock plays, then the message about it.
			Do( "wait 3" );
			Assert.Equal( "Scene_MyPage", Scene );
			Assert.Contains( "PGM_Serif \"" + Localization.Localize( "TUTORIAL_SKILL_MIX_UNLOCK_00" ) + "\"", Do( "show" ) );
			Assert.Equal( 23, Jobs.Locked( server, p => p.TutorialCount ) );
			Assert.Equal( 0, Jobs.Locked( server, p => p.Weapons.Count ) );
			Assert.True( Launcher.Find( "SkillMix(Clone)/Nomal" ) != null );

			TapNavigator();
			Assert.Equal( "Scene_SkillMix", Scene );
			Assert.Contains( "PGM_Serif \"" + Localization.Localize( "TUTORIAL_SKILL_MIX_00" ) + "\"", Do( "show" ) );
			// 23: the lesson's unit as material, its skill, the base unit, its skill to replace, use, go;
			// the mix plays and its result counts the step.
			foreach( string tap in new[] { "Listitem_UnitList(Clone)", "Listitem_SkillMixList(Clone)", "Listitem_UnitList(Clone)", "Listitem_SkillMixList(Clone)", "UseButton", "NextButton" } )
			{
				TapNavigator();
				Assert.Equal( "", Do( "tap " + tap ) );
			}
			Do( "tap SkipButton" );
			Assert.Contains( "PGM_Arert \"The skill was learnt!\"", Do( "show" ) );
			Assert.Equal( 24, Jobs.Locked( server, p => p.TutorialCount ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void StepsWithNothingToDoAreCountedAtOnceAndTheTutorialEndsOnMyPage()
	{
		// At 23 the skill-mix lesson needs the tutorial's unit, which this player lacks; 24 to 35
		// have no lesson at all.
		Server server = Jobs.Start( 23, 10 );
		try
		{
			Assert.Equal( 36, Jobs.Locked( server, p => p.TutorialCount ) );
			Assert.False( TutorialController.IsPlayingTutorial );
			Assert.Equal( "Scene_MyPage", Scene );
		}
		finally
		{
			server.Stop();
		}
	}

	#endregion

	#region job 5: story playback

	[Fact]
	public void AMapsOpeningStoryShowsItsLinesAndItsSlateAndStepsTheQuest()
	{
		StringWriter calls = new StringWriter();
		Server server = Jobs.Start();
		try
		{
			server.Log = calls;
			Hashtable options = new Hashtable();
			options[IScene.OptionKey_MapId] = 0x500004;
			options[IScene.OptionKey_TeamNumber] = 0;
			GoTo( "Scene_PioneerMap", options );

			List<string> lines = TapThroughStory();
			Assert.Equal( new[] { "An old slate stands on the hill. Something is written on it.", "It lists tasks. If we do them the way onward may open." }, lines.ToArray() );
			// The slate's goals and rewards, then the quest is stepped once it is closed.
			string screen = Do( "show" );
			Assert.Contains( "labelTitle \"Stone\"", screen );
			Assert.Contains( "labelGaugNum \"0/2\"", screen );
			Assert.DoesNotContain( "quest_step", calls.ToString() );
			Do( "tap goButton1" );
			Assert.Equal( 1, Jobs.Locked( server, p => p.Quests.Find( q => q.GroupId == 0x880000 ).Step ) );
			Assert.Contains( "The slate's goals were accepted.", TapThroughStory() );
			Assert.Null( Launcher.Find( "Screen_Story(Clone)" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ASlateClearStoryShowsTheRewardsTheServerGave()
	{
		StringWriter calls = new StringWriter();
		Server server = Jobs.Start();
		try
		{
			lock( server.State )
			{
				// The hill's slate asks for two stones and a wood.
				MapState hill = Jobs.Me( server ).Maps[0x500004];
				hill.Totals[0x410001] = new[] { 2, 0, 0, 0, 0 };
				hill.Totals[0x410002] = new[] { 1, 0, 0, 0, 0 };
			}
			int presents = Jobs.Locked( server, p => p.Presents.Count );
			server.Log = calls;
			bool? error = null;
			StoryController.Play( "Quest00880000_Finish", e => error = e, false, 0 );
			Launcher.Settle();

			Assert.Contains( "Every task on the slate is done!", TapThroughStory() );
			string screen = Do( "show" );
			Assert.Contains( "labelName \"Scout Ticket\"", screen );
			Assert.Contains( "labelNum \"x1\"", screen );
			string log = calls.ToString();
			Assert.True( log.IndexOf( "quest_step" ) >= 0 && log.IndexOf( "quest_step" ) < log.IndexOf( "pioneer_map_total_get_list" )
				&& log.IndexOf( "pioneer_map_total_get_list" ) < log.IndexOf( "pioneer_landmarks_get_list" ) );

			Do( "tap goButton1" );
			Assert.Contains( "The slate is glowing. A new road leads to the quarry.", TapThroughStory() );
			Assert.False( error );
			Assert.Equal( 20, Jobs.Locked( server, p => p.Quests.Find( q => q.GroupId == 0x880000 ).Step ) );
			Assert.True( Jobs.Locked( server, p => p.Presents.Count ) > presents );
			Assert.True( Jobs.Locked( server, p => p.Maps.ContainsKey( 0x500005 ) ) );
			Assert.NotNull( MapList.Get( 0x500005 ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void AReplayShowsTheLinesWithoutTheSlateAndAnUnknownStoryEndsAtOnce()
	{
		Server server = Jobs.Start();
		try
		{
			bool? error = null;
			StoryController.Replay( "Quest00880000_Start", e => error = e );
			Launcher.Settle();
			List<string> lines = TapThroughStory();
			Assert.Equal( "The slate's goals were accepted.", lines[lines.Count - 1] );
			Assert.Null( Launcher.Find( "slateViewControllerPrefab(Clone)" ) );
			Assert.False( error );
			Assert.Equal( 0, Jobs.Locked( server, p => p.Quests.Find( q => q.GroupId == 0x880000 ).Step ) );

			error = null;
			Assert.False( StoryController.IsExistStory( "Quest00999999_Start" ) );
			StoryController.Play( "Quest00999999_Start", e => error = e );
			Assert.True( error );
			Assert.Null( Launcher.Find( "Screen_Story(Clone)" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	#endregion

	#region job 33: login bonus

	[Fact]
	public void TheLoginBonusShowsTodaysCardsOnceAndClosesToTheForest()
	{
		Server server = Jobs.Start();
		try
		{
			// The first days' (beginner) card, then the daily table's.
			Assert.Equal( "Scene_Forest", Scene );
			string screen = Do( "show" );
			Assert.Contains( "Dialog_LoginBonusBeginner(Clone)", screen );
			Assert.Contains( "PGM_Serif \"Today's bonus: Meat\"", screen );
			Dialog_LoginBonus dialog = Launcher.Find( "Dialog_LoginBonusBeginner(Clone)" ).GetComponent<Dialog_LoginBonus>();
			Assert.True( dialog.transform.Find( "Front/BonusAnchor1" ).GetComponentInChildren<MCSimpleView>().Sprites["Stamp"].enabled );
			Assert.False( dialog.transform.Find( "Front/BonusAnchor2" ).GetComponentInChildren<MCSimpleView>().Sprites["Stamp"].enabled );

			Do( "tap NaviChara(Clone)" );
			int index = PlayerData.LoginBonusInfo.LoginBonusIndex;
			screen = Do( "show" );
			Assert.Contains( "Dialog_LoginBonusNormal(Clone)", screen );
			Assert.Contains( "PGM_Serif \"Today's bonus: Coins x100\"", screen );
			dialog = Launcher.Find( "Dialog_LoginBonusNormal(Clone)" ).GetComponent<Dialog_LoginBonus>();
			Assert.True( dialog.transform.Find( "Front/BonusAnchor" + ( index + 1 ) ).GetComponentInChildren<MCSimpleView>().Sprites["Stamp"].enabled );
			Do( "tap NaviChara(Clone)" );
			Assert.Contains( "PGM_Serif \"Tomorrow: Meat\"", Do( "show" ) );
			CloseLoginBonus();

			Assert.Null( Launcher.Find( "screenLoginBonusPrefab(Clone)" ) );
			Assert.Null( PlayerData.LoginBonusInfo );
			// The server put the day's bonuses in the present box at sign-in (beginner 7, daily 8).
			Assert.Contains( 7, Jobs.Locked( server, p => p.Presents.ConvertAll( x => x.Type ) ) );
			Assert.Contains( 8, Jobs.Locked( server, p => p.Presents.ConvertAll( x => x.Type ) ) );
			// My Page shows it no more.
			GoTo( "Scene_MyPage" );
			Assert.Null( Launcher.Find( "Screen_LoginBonus(Clone)" ) );
			Assert.DoesNotContain( "LoginBonus", Do( "show" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void AfterTheLoginBonusTheNewsPageStaysOpenUntilClosedAndThenTheForestTakesTouches()
	{
		Server server = Jobs.Start();
		try
		{
			CloseLoginBonus();
			Assert.True( Screen_WebView.IsOpen );
			Assert.Contains( "WebView\n  Close\n", Do( "show" ).Replace( "\r", "" ) );
			Do( "tap grassPrefab(Clone)" );
			Do( "wait 3" );
			Assert.Equal( 0, Jobs.Locked( server, p => p.Forest.Point ) );

			Do( "tap WebView/Close" );
			Assert.False( Screen_WebView.IsOpen );
			Assert.DoesNotContain( "WebView", Do( "show" ) );
			Do( "tap grassPrefab(Clone)" );
			Do( "wait 3" );
			Assert.True( Jobs.Locked( server, p => p.Forest.Point ) > 0 );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void LeavingTheForestWhileItsNewsPageIsOpenEndsOnMyPageWithInputBackOnceBothPagesAreClosed()
	{
		Server server = Jobs.Start();
		try
		{
			CloseLoginBonus();
			Do( "tap Dock_Mypage(Clone)" );
			Assert.Equal( "Scene_MyPage", Scene );
			// The forest's page closes last of its scene and turns the game's input off; the device's
			// close button of my page's own page still takes the tap.
			Do( "tap WebView/Close" );
			Assert.NotNull( Launcher.Find( "WebView/Close" ) );
			Assert.False( UICamera.allowInput );
			Assert.Equal( "", Do( "tap WebView/Close" ) );
			Assert.Null( Launcher.Find( "WebView/Close" ) );
			Assert.True( UICamera.allowInput );
		}
		finally
		{
			server.Stop();
		}
	}

	#endregion

	#region job 37: notifications

	[Fact]
	public void PausingSchedulesTheNotificationsAndATeamsOneOpensItsLogOnResume()
	{
		Server server = Jobs.Start();
		try
		{
			Device.Scheduled.Clear();
			Device.Received.Clear();
			CloseLoginBonus();
			GoTo( "Scene_MyPage" );

			// A team goes out (as the map's start sends it); the server's clock runs 8 seconds behind
			// the one the client measured, so its 12-second run is back in about 4 seconds on the
			// device's clock.
			lock( server.State ) server.State.ClockOffset = -8;
			ReqApiPioneerStart start = NetCommand.REQ_API_PIONEER_START.ToRequest() as ReqApiPioneerStart;
			start.team_no = 0;
			start.map_template_id = 0x500004;
			start.vector_x = "0,2";
			start.vector_y = "0,2";
			start.Connect( null );
			Launcher.Settle();

			// Into the background: the team's return (it opens the log) and the forest's message.
			Do( "pause" );
			Device.Notification team = Device.Scheduled.Find( n => n.UserInfo.Contains( "\"goLog\":true" ) );
			Assert.Equal( "Your team is back from exploring.", team.Text );
			Assert.Contains( Device.Scheduled, n => n.UserInfo == "{}" && n.Text.Contains( "forest" ) );
			while( DateTimeOffset.UtcNow.ToUnixTimeSeconds() < team.FireTime ) System.Threading.Thread.Sleep( 100 );

			// The player opens the game from it: the team's log.
			Do( "resume" );
			Jobs.RunUntil( () => Scene == "Scene_Log", 10 );
			Assert.Equal( "Scene_Log", Scene );
			Assert.Contains( "label \"We set out from the base.\"", Do( "show" ) );
			Assert.Empty( Device.Received );
			Assert.Null( NotificationManager.LastReceivedNotification );

			// Back before anything is due: the scene stays, and what was scheduled is cancelled.
			Do( "pause" );
			Assert.NotEmpty( Device.Scheduled );
			Do( "resume" );
			Assert.Equal( "Scene_Log", Scene );
			Assert.Empty( Device.Scheduled );
		}
		finally
		{
			server.Stop();
		}
	}

	#endregion
}
