// Jobs 14-20 from the start against the in-process server: the unit gacha, team edit, the unit list
// and detail, level up, evolution, skill mix and dismissal; and the rules they rest on (the bank's
// unpaid answer, a full roster, the promised draw, unsaved teams, the recommended team, a leader
// that can't go, units in a team that can't be sold, coins short for a level up).
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GameServer;
using GameServer.State;
using MIRORIA;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the client through the unit screens against an in-process server that each test starts
/// for itself, and checks both the screen dump and the server's player state afterwards. Each test
/// seeds the player through Jobs.Start, moves through the dock or a scene with scripted taps via
/// Jobs.Do, pulls texts out of the dump with Texts, and reads the player only while holding the
/// lock on server.State. Every test stops its server in a finally block, so a failed assertion
/// still shuts it down. The sums below show a starting player with four units (Pip, Moss, Fennel,
/// Rook) and 1000 coins.
/// </summary>
public class JobsUnitTests
{
	/// <summary>
	/// Template ids used for seeding and for lookups. Give sends Ticket to the ticket list and the
	/// other two to items, by masking the id.
	/// </summary>
	const int Ticket = 0xA00001, SkillBook = 0x400010, Berry = 0x420001;

	/// <summary>The texts of that label, in the order the screen shows them.</summary>
	static List<string> Texts( string screen, string label )
	{
		List<string> texts = new List<string>();
		// The pattern needs a space, the label name, a space, then a quoted text, so a label never
		// matches as the head or tail of a longer name. Each text runs to the next quote, and a
		// screen without the label yields an empty list.
		foreach( Match m in Regex.Matches( screen, " " + Regex.Escape( label ) + " \"([^\"]*)\"" ) ) texts.Add( m.Groups[1].Value );
		return texts;
	}

	/// <summary>A tap on an object the start can't name apart (rows of one prefab): what "tap" does.</summary>
	static void Tap( GameObject go )
	{
		// Presses first, then sends OnClick straight to the object. DontRequireReceiver lets an
		// object with no handler pass without an error. One frame is run and the launcher settles
		// before the next step.
		Engine.Press();
		go.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
		Engine.Run( 1 );
		Launcher.Settle();
	}

	/// <summary>Picks the row of that text in the open sort/filter dialog and confirms it.</summary>
	static void Choose( string row )
	{
		// Rows share one prefab name, so they are found by their label's text and the label's
		// parent is tapped. Every matching row is tapped, and the dialog is confirmed even when no
		// row matched.
		foreach( UISysFontLabel label in Launcher.Find( "Dialog_SortList(Clone)" ).GetComponentsInChildren<UISysFontLabel>() )
		{
			if( label.Text == row ) Tap( label.transform.parent.gameObject );
		}
		Jobs.Do( "tap Dialog_SortList(Clone)/OKButton" );
	}

	static void Give( Player p, int templateId, int count )
	{
		// Ids whose bits under 0xFF0000 equal 0xA00000 are tickets. Ticket 0xA00001 masks to
		// 0xA00000 and goes to Tickets, while Berry 0x420001 masks to 0x420000 and goes to Items.
		// Each entry gets a fresh index from the player.
		if( ( templateId & 0xFF0000 ) == 0xA00000 ) p.Tickets.Add( new Ticket { Index = p.NewIndex(), TicketId = templateId, Count = count } );
		else p.Items.Add( new Item { Index = p.NewIndex(), TemplateId = templateId, Count = count } );
	}

	static void ToShop()
	{
		// Opens the dock, then the unit shop icon, and asserts the shop scene is current so the
		// later taps start from a known screen.
		Jobs.Do( "tap DockButton" );
		Jobs.Do( "tap Dock_UnitShop(Clone)" );
		Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_UnitShop" ) );
	}

	[Fact]
	public void ATicketDrawRevealsTheDrawnUnit()
	{
		// Ten tickets are seeded so the festival draw can be paid.
		Server server = Jobs.Start( seed: p => Give( p, Ticket, 10 ) );
		try
		{
			ToShop();
			// the festival's tab comes first: its first draw costs 1 ticket instead of 3
			string screen = Jobs.Do( "show" );
			Assert.Contains( "PGM_Comment \"Festival Scout\\nGives a festival unit x1.\"", screen );
			Assert.Contains( "PGM_PriceDiscount \"1\"", screen );
			// PGM_Total is the 10 tickets held. After the buy tap, the use dialog shows 9 left: 10
			// minus the festival's discounted price of 1.
			Assert.Contains( "PGM_Total \"10\"", screen );
			Jobs.Do( "tap ListItem_UnitShopTicket(Clone)/BuyButton" );
			Assert.Contains( "PGM_AfterCoin \"9\"", Jobs.Do( "show" ) );
			// Button1 confirms spending the ticket.
			Jobs.Do( "tap Dialog_UnitShopUse(Clone)/Button1" );
			// start, skip, next: the reveal ends on the unit's card
			for( int i = 0; i < 3; i++ ) Jobs.Do( "tap Screen_UnitShopEvent(Clone)/SkipButton" );
			screen = Jobs.Do( "show" );
			Assert.Contains( "Screen_UnitShopResult(Clone)", screen );
			Player me = Jobs.Me( server );
			lock( server.State )
			{
				// Four starting units plus the drawn one make five, and the draw took one ticket
				// of the ten.
				Assert.Equal( 5, me.Units.Count );
				Assert.Equal( 9, me.Ticket( Ticket ).Count );
				// The drawn unit is last in the list, and the draw may give either of two units,
				// so the expected name follows its StatusId.
				Assert.Contains( "PGM_UnitName \"" + ( me.Units[4].StatusId == 0x100005 ? "Sable" : "Aurora" ) + "\"", screen );
			}
			// The client's own unit list also counts five, so the client took in the new unit as
			// well as the server.
			Assert.Equal( 5, UnitList.List.Count );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void APaidDrawEndsUnpaidBackAtTheTop()
	{
		Server server = Jobs.Start();
		try
		{
			ToShop();
			// the main scout's paid row goes to the bank, which answers unpaid
			Jobs.Do( "tap TopButton" );
			Assert.Contains( "PGM_Comment \"Scout (paid)\\nGives a scouted unit x1.\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap ListItem_UnitShopMobacoin(Clone)/BuyButton" );
			// After the unpaid answer the client lands on Scene_Forest instead of a reveal.
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_Forest" ) );
			Player me = Jobs.Me( server );
			lock( server.State )
			{
				// One order is recorded on the server, yet no unit is added: the four starting
				// units remain.
				Assert.Single( me.Orders );
				Assert.Equal( 4, me.Units.Count );
			}
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void AFullRosterAsksForRoomInsteadOfDrawing()
	{
		// A UnitMax of 4 with the four starting units leaves no room.
		Server server = Jobs.Start( seed: p => { Give( p, Ticket, 10 ); p.UnitMax = 4; } );
		try
		{
			ToShop();
			Jobs.Do( "tap ListItem_UnitShopTicket(Clone)/BuyButton" );
			string screen = Jobs.Do( "show" );
			// The roster reads 4/4, the use dialog never opens, and all ten tickets stay on the
			// server.
			Assert.Contains( "PGM_UnitNum \"4/4\"", screen );
			Assert.DoesNotContain( "Dialog_UnitShopUse", screen );
			lock( server.State ) Assert.Equal( 10, Jobs.Me( server ).Ticket( Ticket ).Count );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheTenthMainDrawIsTheOnePromisedARareUnit()
	{
		// Nine earlier buys counted under that shop id make the next main draw the tenth.
		Server server = Jobs.Start( seed: p => { Give( p, Ticket, 10 ); p.ShopBuyCounts[0xB20016] = 9; } );
		try
		{
			ToShop();
			Jobs.Do( "tap TopButton" );
			string screen = Jobs.Do( "show" );
			// SerifNum 1 counts the draws left until the promised one.
			Assert.Contains( "PGM_SerifNum \"1\"", screen );
			Assert.Contains( "PGM_Serif \"Promised on this draw:\\na rare unit\"", screen );
			Jobs.Do( "tap ListItem_UnitShopTicket(Clone)/BuyButton" );
			Jobs.Do( "tap Dialog_UnitShopUse(Clone)/Button1" );
			// Index 4 is the drawn unit, and the promise is checked as a rarity of at least 2.
			lock( server.State ) Assert.True( Jobs.Me( server ).Units[4].Rarity >= 2 );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ATeamEditIsKeptByTheServer()
	{
		Server server = Jobs.Start();
		try
		{
			Jobs.Do( "tap DockButton" );
			Jobs.Do( "tap Dock_TeamEdit(Clone)" );
			// The first team starts with two of its five slots filled.
			Assert.Contains( "PGM_MemberCount \"編成人数2/5\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap Listitem_TeamSelect1(Clone)" );
			// the third slot (the first empty one): the units in no team, rarest first
			Jobs.Do( "tap ListItem_UnitList_NoUnit(Clone)" );
			Assert.Equal( new List<string> { "Fennel", "Rook" }, Texts( Jobs.Do( "show" ), "Common_UnitName" ) );
			// Taps the first row, Fennel, and confirms the dialog. The team then lists Fennel
			// after Pip and Moss.
			Jobs.Do( "tap UIListRoot/ListItem_UnitList(Clone)" );
			Jobs.Do( "tap Dialog_Message/Button1" );
			Assert.Equal( new List<string> { "Pip", "Moss", "Fennel" }, Texts( Jobs.Do( "show" ), "Common_UnitName" ) );
			Jobs.Do( "tap OKButton" );
			Assert.Contains( "PGM_MemberCount \"編成人数3/5\"", Jobs.Do( "show" ) );
			// The server keeps one unit index per slot, with -1 for an empty slot. Indices 0 and 1
			// were already there, and Fennel's index 2 fills the third slot.
			lock( server.State ) Assert.Equal( new[] { 0, 1, 2, -1, -1 }, Jobs.Me( server ).Teams[0].Members );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TeamEditRulesRecommendationUnsavedChangesAndTheLeader()
	{
		Server server = Jobs.Start();
		try
		{
			Jobs.Do( "tap DockButton" );
			Jobs.Do( "tap Dock_TeamEdit(Clone)" );
			Jobs.Do( "tap Listitem_TeamSelect1(Clone)" );
			// the recommended battle team: every free unit, strongest first
			Jobs.Do( "tap RecommendButton" );
			// The sort dialog is confirmed as it opens, and all four units fill the team in that
			// order.
			Jobs.Do( "tap Dialog_SortList(Clone)/OKButton" );
			Assert.Equal( new List<string> { "Fennel", "Rook", "Pip", "Moss" }, Texts( Jobs.Do( "show" ), "Common_UnitName" ) );
			// leaving asks first; yes drops the change
			Jobs.Do( "tap Screen_TeamEditMain(Clone)/CloseButton" );
			Assert.Contains( "PGM_Body \"Leave without saving the team?\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap Dialog_Message/Button1" );
			// Yes drops the recommendation: the count is back to 2/5 and the client reports no
			// team change.
			Assert.Contains( "PGM_MemberCount \"編成人数2/5\"", Jobs.Do( "show" ) );
			Assert.False( UnitList.IsChangeTeam() );

			// team 0 can't be left without its leader: no request is sent
			Jobs.Do( "tap Listitem_TeamSelect1(Clone)" );
			// Breaks up the team and confirms the dialog, then OK tries to save the empty team.
			Jobs.Do( "tap BreakButton" );
			Jobs.Do( "tap Dialog_Message/Button1" );
			Jobs.Do( "tap OKButton" );
			Assert.Contains( "PGM_Body \"The team needs a leader.\"", Jobs.Do( "show" ) );
			// The server's first team still holds 0 and 1 only, so the refusal came before any
			// save reached it.
			lock( server.State ) Assert.Equal( new[] { 0, 1, -1, -1, -1 }, Jobs.Me( server ).Teams[0].Members );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheUnitListSortsFiltersShowsADetailAndSells()
	{
		// Units[1], Moss, is raised to level 5 so the level sort puts it first.
		Server server = Jobs.Start( seed: p => { p.Units[1].Level = 5; p.Units[1].Exp = 1000; } );
		try
		{
			Jobs.Do( "tap DockButton" );
			Jobs.Do( "tap Dock_UnitList(Clone)" );
			string screen = Jobs.Do( "show" );
			// Four units out of a limit of 50, with Fennel first in the default order.
			Assert.Contains( "PGM_UnitNum \"4/50\"", screen );
			Assert.Equal( new List<string> { "Fennel", "Rook", "Pip", "Moss" }, Texts( screen, "Common_UnitName" ) );
			Jobs.Do( "tap SortButton" );
			Choose( "Level (high first)" );
			screen = Jobs.Do( "show" );
			Assert.Contains( "Label_Sort \"Level (high first)\"", screen );
			Assert.Equal( "Moss", Texts( screen, "Common_UnitName" )[0] );
			Jobs.Do( "tap FilterButton" );
			Choose( "Team 1" );
			// Team 1 is the server's first team, holding Pip and Moss, and the level sort still
			// puts Moss ahead.
			Assert.Equal( new List<string> { "Moss", "Pip" }, Texts( Jobs.Do( "show" ), "Common_UnitName" ) );
			Jobs.Do( "tap FilterButton" );
			// The filter goes back to all units, so the detail and the sale below start from the
			// full list.
			Choose( "All" );

			// the detail of the first row, and back
			Jobs.Do( "tap RarityIcon" );
			screen = Jobs.Do( "show" );
			Assert.Contains( "Screen_UnitDetail(Clone)", screen );
			Assert.Contains( "PGM_UnitName \"Moss\"", screen );
			// The level shows current over maximum: 5 of 20.
			Assert.Contains( "PGM_Level \"5/20\"", screen );
			Jobs.Do( "tap Screen_UnitDetail(Clone)/CloseButton" );

			// Fennel (no team) is sold for its coins and tickets
			Jobs.Do( "tap SortButton" );
			// The rarity sort brings Fennel to the first row, whose sub-menu Button2 opens the
			// sale check.
			Choose( "Rarity (high first)" );
			Jobs.Do( "tap ListItem_UnitListSubMenu(Clone)/Button2" );
			screen = Jobs.Do( "show" );
			Assert.Contains( "PGM_UnitName \"Fennel\"", screen );
			Assert.Contains( "PGM_Ticket \"Scout Ticket x2\"", screen );
			Jobs.Do( "tap Dialog_UnitDismissCheck(Clone)/Button1" );
			Jobs.Do( "tap Dialog_Message/Button1" );
			screen = Jobs.Do( "show" );
			Assert.Contains( "PGM_UnitNum \"3/50\"", screen );
			Assert.DoesNotContain( "Fennel", screen );
			Player me = Jobs.Me( server );
			lock( server.State )
			{
				// Fennel is gone. The 1000 starting coins plus the 200 it sells for make 1200, and
				// its two Scout Tickets are the only tickets held.
				Assert.Equal( 3, me.Units.Count );
				Assert.Equal( 1200, me.Money );
				Assert.Equal( 2, me.Ticket( Ticket ).Count );
			}
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void AUnitInATeamCantBeSoldFromTheListOrItsDetail()
	{
		Server server = Jobs.Start();
		try
		{
			Jobs.Do( "tap DockButton" );
			Jobs.Do( "tap Dock_UnitList(Clone)" );
			Jobs.Do( "tap FilterButton" );
			// With the Team 1 filter the first row is a team member, so its dismiss is refused by
			// a message and the check dialog never opens.
			Choose( "Team 1" );
			Jobs.Do( "tap ListItem_UnitListSubMenu(Clone)/Button2" );
			string screen = Jobs.Do( "show" );
			Assert.Contains( "PGM_Body \"This unit can't be dismissed.\"", screen );
			Assert.DoesNotContain( "Dialog_UnitDismissCheck", screen );
			Jobs.Do( "tap Dialog_Message/Button1" );
			// The detail's shortcut Button2 gives the same refusal, and the scene stays on the
			// unit list with four units on the server.
			Jobs.Do( "tap RarityIcon" );
			Jobs.Do( "tap ListItem_UnitListShortCutButton(Clone)/Button2" );
			Assert.Contains( "PGM_Body \"This unit can't be dismissed.\"", Jobs.Do( "show" ) );
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_UnitList" ) );
			lock( server.State ) Assert.Equal( 4, Jobs.Me( server ).Units.Count );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void FeedingItemsRaisesTheLevelAndStats()
	{
		Server server = Jobs.Start();
		try
		{
			Jobs.Do( "tap DockButton" );
			Jobs.Do( "tap Dock_SubUnit(Clone)" );
			Jobs.Do( "tap Dock_LevelUpUnit(Clone)" );
			// The first row of the level-up list is Fennel, which the server knows as unit index
			// 2.
			Jobs.Do( "tap UIListRoot/ListItem_UnitList(Clone)" );
			string screen = Jobs.Do( "show" );
			Assert.Contains( "PGM_ItemName \"Growth Berry\"", screen );
			Assert.Contains( "PGM_ItemNum \"x5\"", screen );
			// ItemBG picks one berry and each PlusButton adds one more, so three berries give the
			// 450 exp shown.
			Jobs.Do( "tap ItemBG" );
			Jobs.Do( "tap PlusButton" );
			Jobs.Do( "tap PlusButton" );
			Assert.Contains( "PGM_Exp \"450\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap Dialog_LevelUpItemUse(Clone)/Button1" );
			Jobs.Do( "tap View_LevelUpEvent(Clone)/SkipButton" );
			screen = Jobs.Do( "show" );
			Assert.Contains( "PGM_UnitName \"Fennel\"", screen );
			Assert.Contains( "PGM_LevelBefore \"1\"", screen );
			// Fennel goes from level 1 to 3 and from attack 36 to 44, and two of the five berries
			// are left.
			Assert.Contains( "PGM_LevelAfter \"3\"", screen );
			Assert.Contains( "PGM_AttackBefore \"36\"", screen );
			Assert.Contains( "PGM_AttackAfter \"44\"", screen );
			Assert.Contains( "PGM_ItemNum \"x2\"", screen );
			Player me = Jobs.Me( server );
			lock( server.State )
			{
				Assert.Equal( 3, me.Unit( 2 ).Level );
				Assert.Equal( 44, me.Unit( 2 ).Attack );
				Assert.Equal( 2, me.Item( Berry ).Count );
				// 1000 coins less the 30 the feeding cost leaves 970.
				Assert.Equal( 970, me.Money );
			}
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void WithoutTheCoinsNoItemIsFed()
	{
		Server server = Jobs.Start( seed: p => p.Money = 5 );
		try
		{
			// Goes straight to the level-up scene instead of through the dock.
			SceneManager.SharedInstance.GoToScene( "Scene_LevelUpUnit" );
			Launcher.Settle();
			Jobs.Do( "tap UIListRoot/ListItem_UnitList(Clone)" );
			Jobs.Do( "tap ItemBG" );
			string screen = Jobs.Do( "show" );
			// With only 5 coins, the first item tap stops at the coin message and the use dialog
			// never opens.
			Assert.Contains( "PGM_Body \"Not enough coins.\"", screen );
			Assert.DoesNotContain( "Dialog_LevelUpItemUse", screen );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheEvolutionScreenListsTheUnitsCandidates()
	{
		Server server = Jobs.Start();
		try
		{
			Jobs.Do( "tap DockButton" );
			Jobs.Do( "tap Dock_UnitList(Clone)" );
			// the list's sub-menu no longer offers it: the scene's own entry opens it for Pip
			Scene_UnitList.SharedInstance.UpdateScreenEvolution( UnitList.List.Find( u => u.Name == "Pip" ) );
			Launcher.Settle();
			string screen = Jobs.Do( "show" );
			Assert.Contains( "Screen_Evolution(Clone)", screen );
			// Aurora is the only candidate listed for Pip, and BackButton returns to the unit
			// list.
			Assert.Equal( new List<string> { "Aurora" }, Texts( screen, "PGM_UnitName" ) );
			Jobs.Do( "tap Screen_Evolution(Clone)/BackButton" );
			Assert.Contains( "Screen_UnitList(Clone)", Jobs.Do( "show" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ASkillMixTeachesTheSacrificesSkill()
	{
		// One skill book is seeded for the mix.
		Server server = Jobs.Start( seed: p => Give( p, SkillBook, 1 ) );
		try
		{
			Jobs.Do( "tap DockButton" );
			Jobs.Do( "tap Dock_SubUnit(Clone)" );
			Jobs.Do( "tap Dock_SkillMix(Clone)" );
			// the sacrifice (Fennel) and its skill, the base (Rook) and the slot, the item, go
			Jobs.Do( "tap UIListRoot/Listitem_UnitList(Clone)" );
			Jobs.Do( "tap Listitem_SkillMixList(Clone)" );
			Jobs.Do( "tap UIListRoot/Listitem_UnitList(Clone)" );
			Jobs.Do( "tap Listitem_SkillMixList(Clone)" );
			Jobs.Do( "tap UseButton" );
			string screen = Jobs.Do( "show" );
			// The rate shown is 100 and the cost is 300 coins, which the money check below takes
			// out of the 1000.
			Assert.Contains( "PGM_Rate \"100\"", screen );
			Assert.Contains( "PGM_ExpenseMoney \"300\"", screen );
			Jobs.Do( "tap NextButton" );
			Jobs.Do( "tap Screen_SkillMixEvent(Clone)/SkipButton" );
			screen = Jobs.Do( "show" );
			Assert.Contains( "PGM_Arert \"The skill was learnt!\"", screen );
			Assert.Contains( "PGM_DefaultSkillDetail \"Keen Eye\"", screen );
			// the sacrifice's rarity leaves a bonus item
			Assert.Contains( "PGM_Txt \"A bonus item!\"", screen );
			Player me = Jobs.Me( server );
			lock( server.State )
			{
				// Fennel (index 2) is gone, and Rook (index 3) holds the learnt skill in its first
				// slot. 1000 less 300 leaves 700, and the skill book count still reads 1.
				Assert.Null( me.Unit( 2 ) );
				Assert.Equal( 0x300003, me.Unit( 3 ).Skills[0] );
				Assert.Equal( 700, me.Money );
				Assert.Equal( 1, me.Item( SkillBook ).Count );
			}
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void DismissingAUnitRemovesItFromTheList()
	{
		Server server = Jobs.Start();
		try
		{
			Jobs.Do( "tap DockButton" );
			Jobs.Do( "tap Dock_SubUnit(Clone)" );
			Jobs.Do( "tap Dock_DismissUnit(Clone)" );
			// only units in no team are offered
			Assert.Equal( new List<string> { "Fennel", "Rook" }, Texts( Jobs.Do( "show" ), "Common_UnitName" ) );
			Jobs.Do( "tap UIListRoot/ListItem_UnitList(Clone)" );
			// Fennel, the first row, sells for 200 coins.
			Assert.Contains( "PGM_Money \"200\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap Dialog_UnitDismissCheck(Clone)/Button1" );
			Assert.Contains( "PGM_Body \"The unit was dismissed.\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap Dialog_Message/Button1" );
			string screen = Jobs.Do( "show" );
			Assert.Contains( "PGM_UnitNum \"3/50\"", screen );
			// Three units are left, and only Rook remains free of a team.
			Assert.Equal( new List<string> { "Rook" }, Texts( screen, "Common_UnitName" ) );
			lock( server.State ) Assert.Null( Jobs.Me( server ).Unit( 2 ) );
		}
		finally
		{
			server.Stop();
		}
	}
}
