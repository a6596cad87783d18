// Jobs 6-9, 35 and 39 from the start against the in-process server: my page (the village), the team
// tents and team skills, the daily and guerrilla remains, the slates, the banners and the tank; and
// the dock that leads to them.
using System;
using System.IO;
using System.Text.RegularExpressions;
using GameServer;
using GameServer.State;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the client from the scene after the title through my page, the dock and the village
/// buildings against an in-process server. It checks the screen dump and, where it matters, the
/// server's state or its call log. Tests that count calls swap server.Log for a synchronized
/// StringWriter before acting, then search it for method names with spaces on both sides. Times of
/// day are taken in JST by adding 32400 seconds to UTC and taking the remainder by 86400, and one
/// test moves the server's clock through State.ClockOffset under the state's lock. Each test stops
/// its server in a finally block.
/// </summary>
public class JobsVillageTests
{
	/// <summary>From the scene after the title to my page, through the dock.</summary>
	static string ToMyPage()
	{
		// Taps the dock's my page icon, asserts the scene, and returns the dump for the caller to
		// check.
		Jobs.Do( "tap Dock_Mypage(Clone)" );
		Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_MyPage" ) );
		return Jobs.Do( "show" );
	}

	/// <summary>Taps through a story (and the slate it shows) until done holds.</summary>
	static void ReadStory( Func<bool> done )
	{
		// Taps goButton1 when the screen offers it and the screen itself otherwise, at most 20
		// times. If done never holds, the loop simply ends, so callers assert the outcome
		// themselves.
		for( int i = 0; i < 20 && !done(); i++ ) Jobs.Do( Jobs.Do( "show" ).Contains( "goButton1" ) ? "tap goButton1" : "tap TapScreen" );
	}

	static int Count( string text, string part )
	{
		// Counts non-overlapping occurrences of the literal text. The text is escaped so that
		// parentheses in object names aren't read as regex.
		return Regex.Matches( text, Regex.Escape( part ) ).Count;
	}

	[Fact]
	public void MyPageShowsThePlayerAndItsBuildingsOpenTheirScenes()
	{
		Server server = Jobs.Start( seed: p => p.Money = 1234 );
		try
		{
			string screen = ToMyPage();
			Assert.Contains( "labelUserName \"Tester\"", screen );
			Assert.Contains( "labelCoin \"1234\"", screen );
			// the present box's badge counts what waits in the box on the server
			int presents;
			// The badge must equal the server's present count, and requiring a nonzero count keeps
			// the check from passing on an empty box.
			lock( server.State ) presents = Jobs.Me( server ).Presents.Count;
			Assert.True( presents > 0 );
			Assert.Contains( "labelNumber \"" + presents + "\"", screen );
			foreach( string building in new[] { "Tank", "Lithograph", "LithographSub", "Gacha", "StrengtheningUnit", "Alchemy(Clone)", "SkillMix(Clone)", "Forest", "Tent1(Clone)" } )
			{
				// Carriage returns are dropped so the line end matches on any platform. The eight
				// spaces and the newline tie each name to one depth of the dump and to a line with
				// nothing after the name.
				Assert.Contains( "        " + building + "\n", screen.Replace( "\r", "" ) );
			}
			Jobs.Do( "tap StrengtheningUnit" );
			// A building tap changes the scene directly.
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_LevelUpUnit" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void MyPageFetchesNewsAndBannersOnlyWhenTheyChanged()
	{
		Server server = Jobs.Start();
		StringWriter calls = new StringWriter();
		// The log goes to a synchronized writer so the server's writes and the test's read of the
		// text don't interleave.
		server.Log = TextWriter.Synchronized( calls );
		try
		{
			ToMyPage();
			Jobs.Do( "tap Dock_Tank(Clone)" );
			ToMyPage();
			string log = calls.ToString();
			// There are two visits to my page with the tank in between. The player and the shop
			// list are fetched on each visit, but news and banners only on the first, since
			// nothing changed.
			Assert.Equal( 2, Count( log, " player_get_async " ) );
			Assert.Equal( 2, Count( log, " payment_shop_get_list " ) );
			Assert.Equal( 1, Count( log, " stream_news_get_list " ) );
			Assert.Equal( 1, Count( log, " ad_banner_get_list " ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ATentOpensItsTeamAndTheTeamsSkills()
	{
		Server server = Jobs.Start();
		try
		{
			ToMyPage();
			Jobs.Do( "tap Tent1(Clone)" );
			string dialog = Jobs.Do( "show" );
			Assert.Contains( "dialogTeamPrefab(Clone)", dialog );
			Assert.Contains( "labelMap \"Not on a map\"", dialog );
			Jobs.Do( "tap TeamSkillButton" );
			string skills = Jobs.Do( "show" );
			// The team skill screen takes the village view's place.
			Assert.DoesNotContain( "villageControllerPrefab(Clone)", skills );
			// a row for each skill of each member of the server's first team
			int rows = 0;
			lock( server.State )
			{
				// Expected rows come from the server's first team. Empty slots find no unit, zero
				// skill ids are skipped, and each name is localized from the skill id written as
				// eight hex digits.
				foreach( int index in Jobs.Me( server ).Teams[0].Members )
				{
					Unit unit = Jobs.Me( server ).Units.Find( u => u.Index == index );
					if( unit == null ) continue;
					foreach( int skill in unit.Skills )
					{
						if( skill == 0 ) continue;
						rows++;
						Assert.Contains( "PGM_DefaultSkillDetail \"" + Localization.Localize( "SKILL_NAME_" + skill.ToString( "x8" ) ) + "\"", skills );
					}
				}
			}
			// Requiring at least one row keeps the count check from passing on a team without
			// skills.
			Assert.True( rows > 0 );
			Assert.Equal( rows, Count( skills, "ListItem_SkillList(Clone)" ) );
			Jobs.Do( "tap BackButton" );
			Assert.Contains( "villageControllerPrefab(Clone)", Jobs.Do( "show" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheTeamDialogSendsATeamOnAMapToItsMapAndOthersToTheMapSelection()
	{
		// The second team is placed on a map, and the first stays off any map.
		Server server = Jobs.Start( seed: p => p.Teams[1].MapTemplateId = 0x500004 );
		try
		{
			ToMyPage();
			Jobs.Do( "tap Tent1(Clone)" );
			Jobs.Do( "tap PioneerButton" );
			// Tent1's team has no map, so its pioneer button goes to map selection. Tent2's team
			// goes to its own map after the story.
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_Pioneer" ) );
			ToMyPage();
			Jobs.Do( "tap Tent2(Clone)" );
			Assert.Contains( "labelMap \"Windy Hill\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap PioneerButton" );
			// (the map's slate story first)
			ReadStory( () => SceneManager.SharedInstance.IsCurrentScene( "Scene_PioneerMap" ) );
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_PioneerMap" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheTeamDialogShowsTheEventButtonOnceTheEventsStoryWasSeen()
	{
		Server server = Jobs.Start();
		StringWriter calls = new StringWriter();
		server.Log = TextWriter.Synchronized( calls );
		try
		{
			ToMyPage();
			Jobs.Do( "tap Tent1(Clone)" );
			Assert.DoesNotContain( "goIventButton", Jobs.Do( "show" ) );
			// the exploration event's opening story seen (as the event screen plays it)
			MIRORIAApp.LocalData.StoryPlayFlagData.On( "Event00e00001_Start" );
			// The button may appear only after the wait, so the dump from the short wait and a
			// fresh show are joined before searching.
			Assert.Contains( "goIventButton", Jobs.Do( "wait 0.1" ) + Jobs.Do( "show" ) );
			Jobs.Do( "tap goIventButton" );
			Assert.Contains( " event_get_list ", calls.ToString() );
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_Event" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheDailyRemainsAlertOpensTheRemainsAndTheirMaps()
	{
		Server server = Jobs.Start();
		try
		{
			string screen = ToMyPage();
			Assert.Contains( "SpotAlert []", screen );
			// The alert is present, and its timer has an hh:mm:ss shape.
			Assert.Matches( "PGM_Timer \"\\d\\d:\\d\\d:\\d\\d\"", screen );
			Jobs.Do( "tap SpotAlert" );
			string dialog = Jobs.Do( "show" ).Replace( "\r", "" );
			Assert.Contains( "labelMapName \"Old Ruins 9\"", dialog );
			// its two times of the day, the one now lit; and what it may bring
			bool morning = ( DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 32400 ) % 86400 < 43200;
			Assert.Contains( morning ? "goPop\n            labelTime \"00:00 - 12:00\"" : "goPop\n            labelTime \"12:00 - 24:00\"", dialog );
			// Only one of the two times is lit.
			Assert.Equal( 1, Count( dialog, "goPop" ) );
			Assert.Contains( "labelItemName \"Meat\"", dialog );
			Jobs.Do( "tap goButton1" );
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_Pioneer" ) );
			string maps = Jobs.Do( "show" );
			Assert.Contains( "labelMapName \"Windy Hill\"", maps );
			// The map selection lists Windy Hill alone.
			Assert.Equal( 1, Count( maps, "labelMapName" ) );
			Assert.DoesNotContain( "PGM_Timer", maps );	// the timer goes with its alert
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheGuerrillaRemainsShowOnlyInTheirHour()
	{
		Server server = Jobs.Start();
		try
		{
			ToMyPage();
			// the server's clock at 06:00 and then 12:30 (JST; the remains are out 12:00-13:00); the
			// client follows it at its next time check
			foreach( int second in new[] { 21600, 45000 } )
			{
				// The offset moves the server's JST time of day onto the target. At 10:00 JST
				// (36000) with a target of 21600, (21600 - 36000 + 86400) % 86400 = 72000, which
				// is twenty hours ahead and lands on 06:00. The added 86400 keeps the remainder
				// positive.
				lock( server.State ) server.State.ClockOffset = ( ( second - ( DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 32400 ) % 86400 ) + 86400 ) % 86400;
				Jobs.Do( "wait 61" );
				// The guerrilla alert shows at 12:30 but not at 06:00. The loop ends on 12:30, so
				// the alert can be tapped afterwards.
				Assert.Equal( second == 45000, Jobs.Do( "show" ).Contains( "SpotAlert2 []" ) );
			}
			Jobs.Do( "tap SpotAlert2" );
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_Pioneer" ) );
			Assert.Contains( "labelMapName \"Windy Hill\"", Jobs.Do( "show" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheSlateLeadsToItsMapWhereItIsReadAndThenShowsItsGoalsAndRewards()
	{
		Server server = Jobs.Start();
		try
		{
			// Reads, under the state's lock and on every call, the step of the quest in group
			// 0x880000.
			Func<int> step = () => { lock( server.State ) return Jobs.Me( server ).Quests.Find( q => q.GroupId == 0x880000 ).Step; };
			Assert.Equal( 0, step() );
			ToMyPage();
			// not read yet: the slate's map in the map selection, and the map's story reads it
			Jobs.Do( "tap Lithograph" );
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_Pioneer" ) );
			Jobs.Do( "tap ExplorerButton" );
			// Taps until the story reads the slate (the step turns nonzero), then keeps going
			// until the map scene opens.
			ReadStory( () => step() != 0 );
			Assert.Equal( 1, step() );
			ReadStory( () => SceneManager.SharedInstance.IsCurrentScene( "Scene_PioneerMap" ) );
			ToMyPage();
			Jobs.Do( "tap Lithograph" );
			string slate = Jobs.Do( "show" );
			Assert.Contains( "PGM_Title \"Main slate\"", slate );
			Assert.Contains( "label \"Goals\"", slate );
			Assert.Contains( "labelTitle \"Stone\"", slate );
			Assert.Contains( "labelGaugNum \"0/2\"", slate );
			Assert.Contains( "labelName \"Scout Ticket\"", slate );
			// Once read, the slate shows its goals and rewards. It offers no goButton1, and
			// goButton3 leads to the map.
			Assert.DoesNotContain( "goButton1", slate );
			Jobs.Do( "tap goButton3" );
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_PioneerMap" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheBannersOfMyPageOpenTheirTargets()
	{
		Server server = Jobs.Start();
		StringWriter calls = new StringWriter();
		server.Log = TextWriter.Synchronized( calls );
		try
		{
			string screen = ToMyPage();
			// Two banners, each with its own tab.
			Assert.Equal( 2, Count( screen, "ListItem_Banner(Clone)" ) );
			Assert.Equal( 2, Count( screen, "bannerTabPrefab(Clone)" ) );
			// the first is the gacha's
			Jobs.Do( "tap ListItem_Banner(Clone)" );
			// The first banner fetches the gacha list before opening the unit shop.
			Assert.Contains( " gacha_unit_get_list ", calls.ToString() );
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_UnitShop" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheDockOpensTheTankAndItsCloseButtonComesBack()
	{
		// Food is 40, counted from now, so the tank reads 40 of 100, padded in width, and the
		// selection reads 0 of 10.
		Server server = Jobs.Start( seed: p => { p.Food = 40; p.FoodSince = DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } );
		try
		{
			ToMyPage();
			Jobs.Do( "tap Dock_Tank(Clone)" );
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_Tank" ) );
			string tank = Jobs.Do( "show" );
			Assert.Contains( "Screen_Tank(Clone)", tank );
			Assert.Contains( "PGM_Tanknum \"  40/ 100\"", tank );
			Assert.Contains( "PGM_SerectNum \"0/10\"", tank );
			// The tank's close button returns to my page.
			Jobs.Do( "tap CloseButton" );
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_MyPage" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ADockSubMenuOpensItsIconsAndClosesOnASecondTap()
	{
		Server server = Jobs.Start();
		try
		{
			// From the scene after the title, the first tap opens the unit sub-menu's four icons
			// and the second closes it. A third tap reopens it so Dismiss can be tapped.
			Jobs.Do( "tap Dock_SubUnit(Clone)" );
			string sub = Jobs.Do( "show" );
			foreach( string icon in new[] { "Dock_LevelUpUnit(Clone)", "Dock_SkillMix(Clone)", "Dock_DismissUnit(Clone)", "Dock_EquipmentList(Clone)" } ) Assert.Contains( icon, sub );
			Jobs.Do( "tap Dock_SubUnit(Clone)" );
			Assert.DoesNotContain( "Dock_LevelUpUnit(Clone)", Jobs.Do( "show" ) );
			Jobs.Do( "tap Dock_SubUnit(Clone)" );
			Jobs.Do( "tap Dock_DismissUnit(Clone)" );
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_DismissUnit" ) );
		}
		finally
		{
			server.Stop();
		}
	}
}
