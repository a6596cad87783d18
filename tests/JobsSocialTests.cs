// Jobs 27-32, 34, 36 and 38 from the start against the in-process server: the present box, friends,
// invitations, SNS posts, events, the picture book, the options (settings, present code), the story
// viewer's own start and the debug menu of a debug build.
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using GameServer;
using GameServer.State;
using MIRORIA;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the client through the social and option screens against an in-process server. Each fact
/// starts a server with Jobs.Start, optionally seeding the player first, then taps and reads
/// screens through Jobs.Do text commands. It checks both the text dump of the screen and the
/// server's own player state, which it reads and writes only under lock(server.State) because the
/// server runs beside the client. Calls swaps the server log for a StringWriter so a test can count
/// request names with Count. Every fact stops its server in finally, so a failed assertion does not
/// leave it running into the next test.
/// </summary>
public class JobsSocialTests
{
	/// <summary>
	/// Whole seconds since the Unix epoch in UTC, the unit the GetTime and DeleteTime of seeded
	/// presents are compared in.
	/// </summary>
	static long Now()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>
	/// Counts non-overlapping matches; callers pad request names with spaces, so " present_gain "
	/// cannot match inside a longer name that contains it.
	/// </summary>
	static int Count( string text, string part )
	{
		// Regex.Escape keeps the parentheses of "(Clone)" literal; for example Count("a(b)xa(b)",
		// "a(b)") gives 2, where the unescaped pattern would match "ab" and give 0.
		return Regex.Matches( text, Regex.Escape( part ) ).Count;
	}

	/// <summary>An icon of the dock's "other" sub-menu (present box, friends, invite, options).</summary>
	static string Dock( string icon )
	{
		// The sub-menu has to be opened first, since the icon named Dock_<icon>(Clone) is tapped
		// right after it; the dump of the screen that results is returned.
		Jobs.Do( "tap Dock_SubOther(Clone)" );
		Jobs.Do( "tap Dock_" + icon + "(Clone)" );
		return Jobs.Do( "show" );
	}

	/// <summary>A row of the option menu (1 picture book, 2 settings, 4 SNS, 5 present code, 6 invite code).</summary>
	static string Option( int row )
	{
		// The option menu is reached through the dock each time, so Option works from any screen
		// the dock is on.
		Dock( "Option" );
		// The "#" suffix picks one of several list items with the same name, so the row numbers in
		// the summary go straight into the tap.
		Jobs.Do( "tap ListItem_OptionTopButton(Clone)#" + row );
		return Jobs.Do( "show" );
	}

	static StringWriter Calls( Server server )
	{
		// Only requests logged after this call end up in the writer, so a test that counts calls
		// has to call it before the taps it checks.
		StringWriter calls = new StringWriter();
		// Synchronized because the server writes to the log from its own side while the test reads
		// it with ToString.
		server.Log = TextWriter.Synchronized( calls );
		return calls;
	}

	static Present Gift( Player p, int templateId, int count, long getTime, long deleteTime )
	{
		// NewIndex supplies the index, and the present goes straight into Presents; it is returned
		// so tests can compare the instance by reference with Presents and PresentLog.
		Present pr = new Present { Index = p.NewIndex(), Type = 1, TemplateId = templateId, Count = count, GetTime = getTime, DeleteTime = deleteTime };
		p.Presents.Add( pr );
		return pr;
	}

	// --- 27 present box -----------------------------------------------------------------------

	[Fact]
	public void ThePresentBoxReceivesOnePresentThenAllAndLogsThem()
	{
		Present meat = null;
		// The present becomes receivable 60 s after now and is deleted a day later, so it is still
		// unexpired during the test.
		Server server = Jobs.Start( seed: p => meat = Gift( p, 0x400001, 3, Now() + 60, Now() + 86400 ) );
		try
		{
			Player me = Jobs.Me( server );
			int had;
			// The count held before the tap is kept, so the +3 check below does not depend on the
			// starting inventory.
			lock( server.State ) had = me.Item( 0x400001 ).Count;
			string screen = Dock( "PresentBox" );
			Assert.Contains( "PGM_ItemName \"Meat x3\"", screen );
			// the newest first: the seeded present heads the list
			Jobs.Do( "tap ListItem_PresentBox(Clone)/ReceiptButton" );
			Assert.Contains( "PGM_Body \"Received Meat x3.\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap Dialog_Message/Button1" );
			Assert.DoesNotContain( "Meat x3", Jobs.Do( "show" ) );
			lock( server.State )
			{
				Assert.Equal( had + 3, me.Item( 0x400001 ).Count );
				Assert.Contains( meat, me.PresentLog );
				// Other presents still wait after the single receipt, so the receive-all step that
				// follows has something to take.
				Assert.NotEmpty( me.Presents );
			}

			Jobs.Do( "tap ReceiptAllButton" );
			Assert.Contains( "PGM_Body \"Received all presents.\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap Dialog_Message/Button1" );
			screen = Jobs.Do( "show" );
			// Once everything is taken, the empty-list background shows and no rows are left.
			Assert.Contains( "NoItem_BG", screen );
			Assert.DoesNotContain( "ListItem_PresentBox(Clone)", screen );
			lock( server.State ) Assert.Empty( me.Presents );

			Jobs.Do( "tap LogButton" );
			screen = Jobs.Do( "show" );
			Assert.Contains( "Screen_PresentBoxLog(Clone)", screen );
			Assert.Contains( "PGM_ItemName \"Meat x3\"", screen );
			// The log screen has one row for each entry of PresentLog on the server.
			lock( server.State ) Assert.Equal( me.PresentLog.Count, Count( screen, "ListItem_PresentBoxLog(Clone)" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void PresentsOverTheUnitCapOrExpiredAreNotRequested()
	{
		// Both presents are captured by the seed so their order in Presents can be checked by
		// reference later.
		Present unit = null, old = null;
		Server server = Jobs.Start( seed: p =>
		{
			// Setting UnitMax to the current unit count makes the unit list exactly full, so a
			// unit present cannot be taken.
			p.UnitMax = p.Units.Count;
			unit = Gift( p, 0x100005, 1, Now() + 60, Now() + 86400 );
			// Its DeleteTime lies 10 s in the past, so it has expired; its GetTime of now+30 is
			// earlier than the unit's now+60, which puts it second in the list.
			old = Gift( p, 0x400001, 1, Now() + 30, Now() - 10 );
		} );
		StringWriter calls = Calls( server );
		try
		{
			Player me = Jobs.Me( server );
			Dock( "PresentBox" );
			// the unit heads the list: the unit list is full, so the release dialog opens instead
			Jobs.Do( "tap ListItem_PresentBox(Clone)/ReceiptButton" );
			Assert.Contains( "Dialog_UnitRelease(Clone)", Jobs.Do( "show" ) );
			// Button2 closes the release dialog; the zero present_gain count below shows that
			// nothing was received.
			Jobs.Do( "tap Dialog_UnitRelease(Clone)/Button2" );
			// the expired one comes next
			Jobs.Do( "tap ReceiptButton#2" );
			Assert.Contains( "PGM_Body \"This present can't be received now.\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap Dialog_Message/Button1" );
			// Neither single receipt reached the server: both refusals are made on the client.
			Assert.Equal( 0, Count( calls.ToString(), " present_gain " ) );

			// receiving all leaves both out; a second time there is nothing to receive and nothing is sent
			Jobs.Do( "tap ReceiptAllButton" );
			Jobs.Do( "tap Dialog_Message/Button1" );
			// Receive-all took neither present: both are still there, unit first, then the expired
			// one.
			lock( server.State ) Assert.Equal( new[] { unit, old }, me.Presents.ToArray() );
			Jobs.Do( "tap ReceiptAllButton" );
			Assert.Contains( "PGM_Body \"There is nothing to receive.\"", Jobs.Do( "show" ) );
			// Still one request in total: the first receive-all sent it, and the second was
			// answered on the client with nothing sent.
			Assert.Equal( 1, Count( calls.ToString(), " present_gain " ) );
		}
		finally
		{
			server.Stop();
		}
	}

	// --- 28 friends ---------------------------------------------------------------------------

	[Fact]
	public void TheFriendListIsFetchedAndPaged()
	{
		Server server = Jobs.Start();
		StringWriter calls = Calls( server );
		try
		{
			string screen = Dock( "Friend" );
			// The list is fetched exactly once when the friend screen opens.
			Assert.Equal( 1, Count( calls.ToString(), " friend_get_list " ) );
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_Friend" ) );
			// the list is the first commit's placeholder: 32 rows, 10 a page
			Assert.Equal( 10, Count( screen, "ListItem_FriendList(Clone)" ) );
			// With 32 rows at 10 a page there are ceil(32 / 10) = 4 pages.
			Assert.Contains( "PGM_Page \"1/4\"", screen );
			// Three NextButton taps move from page 1 to page 4, which holds 32 - 30 = 2 rows.
			for( int i = 0; i < 3; i++ ) Jobs.Do( "tap NextButton" );
			screen = Jobs.Do( "show" );
			Assert.Contains( "PGM_Page \"4/4\"", screen );
			Assert.Equal( 2, Count( screen, "ListItem_FriendList(Clone)" ) );
			// The sort button opens the sort choices, two of which are checked by name.
			Jobs.Do( "tap SortButton" );
			screen = Jobs.Do( "show" );
			Assert.Contains( "PGM_Name \"Recently active\"", screen );
			Assert.Contains( "PGM_Name \"Least active\"", screen );
		}
		finally
		{
			server.Stop();
		}
	}

	// --- 29 invite ----------------------------------------------------------------------------

	[Fact]
	public void TheInviteScreenShowsTheCodeAndBonusesAndSendsInvitations()
	{
		Server server = Jobs.Start();
		try
		{
			Player me = Jobs.Me( server );
			string screen = Dock( "Invite" );
			// The code shown is the one PlayerIDToInviteID derives from the player's id.
			Assert.Contains( "PGM_InviteCode \"" + PlayerData.PlayerIDToInviteID( me.Id ) + "\"", screen );
			// being invited and the review bring a ticket; the first invitation brings coins
			Assert.Contains( "PGM_ItemNameInvite \"Scout Ticket\"", screen );
			Assert.Contains( "PGM_ItemNameReview \"Scout Ticket\"", screen );
			Assert.Contains( "PGM_ItemNameNext \"Coins\"", screen );
			Assert.Contains( "PGM_ItemNumNext \"x500\"", screen );
			// Nothing is marked as acquired before any button is tapped.
			Assert.DoesNotContain( "PGM_AcquiredIcon ", screen );

			// The LINE and mail buttons, then the review button, whose message dialog is closed
			// before the screen is read again.
			Jobs.Do( "tap LINEButton" );
			Jobs.Do( "tap MailButton" );
			Jobs.Do( "tap ReviewButton" );
			Jobs.Do( "tap Dialog_Message/Button1" );
			Assert.Contains( "PGM_AcquiredIcon ", Jobs.Do( "show" ) );
			lock( server.State )
			{
				Assert.Equal( 1, me.Review );
				// Between them the three taps must have left at least one present of each of types
				// 13, 18 and 10.
				foreach( int type in new[] { 13, 18, 10 } ) Assert.Contains( me.Presents, pr => pr.Type == type );
			}

			// Back by my page with tier 1 reached: the next reward is the one of 3 invitations, two away.
			lock( server.State ) me.Count( "InvitationTotalCount", 1 );
			// Leaving for my page and opening the invite screen again rebuilds it, so it reads the
			// invitation count just set.
			Jobs.Do( "tap Dock_Mypage(Clone)" );
			screen = Dock( "Invite" );
			Assert.Contains( "PGM_ItemNumNext \"x1000\"", screen );
			// Tier 1 reached against a next tier of 3 leaves 3 - 1 = 2 invitations to go, which is
			// the 2 in the label.
			Assert.Contains( "PGM_NextInviteCount \"もう2人招待でもらえる！\"", screen );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void AnInviteCodeIsCheckedBeforeItIsSentAndThenTakenOnce()
	{
		Server server = Jobs.Start();
		StringWriter calls = Calls( server );
		try
		{
			Player me = Jobs.Me( server ), friend;
			bool isNew;
			// A second player signs in under its own id so that its invite code can be entered;
			// isNew is not checked.
			lock( server.State ) friend = server.State.SignIn( "dummy:friend", out isNew );
			Dock( "Invite" );
			Jobs.Do( "tap RegisterButton" );
			Jobs.Do( "type SysFontInput 12xy" );
			Jobs.Do( "tap Screen_CodeInput(Clone)/Button1" );
			// A malformed code is refused with a message, and no invite_bonus_gain request is
			// sent.
			Assert.Contains( "PGM_Body \"That code is not valid.\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap Dialog_Message/Button1" );
			Assert.Equal( 0, Count( calls.ToString(), " invite_bonus_gain " ) );

			// The field is typed again with the friend's real code.
			Jobs.Do( "type SysFontInput " + PlayerData.PlayerIDToInviteID( friend.Id ) );
			Jobs.Do( "tap Screen_CodeInput(Clone)/Button1" );
			Jobs.Do( "tap Dialog_Message/Button1" );
			string screen = Jobs.Do( "show" );
			Assert.Contains( "Screen_Invite(Clone)", screen );
			Assert.Contains( "PGM_AcquiredIconInvite ", screen );
			lock( server.State )
			{
				// Both sides are rewarded: a type 3 present for the player who was invited and a
				// type 2 present for the friend who invited.
				Assert.Equal( friend.Id, me.InvitePlayerId );
				Assert.Contains( me.Presents, pr => pr.Type == 3 );
				Assert.Contains( friend.Presents, pr => pr.Type == 2 );
			}
			// the register button is off once an inviter is kept
			Jobs.Do( "tap RegisterButton" );
			Assert.DoesNotContain( "Screen_CodeInput(Clone)", Jobs.Do( "show" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	// --- 30 SNS -------------------------------------------------------------------------------

	[Fact]
	public void APostGoesToTwitterOnceSignedInAndToLine()
	{
		// Signing out first makes the first tap below a sign-in; finally signs out again so the
		// session does not carry into other tests.
		jp.co.meldavel.twitterplugin.TwitterPlugin.logout();
		Server server = Jobs.Start();
		StringWriter calls = Calls( server );
		try
		{
			Player me = Jobs.Me( server );
			string screen = Option( 4 );
			Assert.Contains( "ListItem_SNS(Clone)", screen );
			Assert.Contains( "PGM_ItemNameTwitter \"Coins x100\"", screen );
			// the first tap signs in, the second opens the post with the default message
			Jobs.Do( "tap TwitterButton" );
			Assert.DoesNotContain( "Dialog_SNS(Clone)", Jobs.Do( "show" ) );
			Jobs.Do( "tap TwitterButton" );
			screen = Jobs.Do( "show" );
			// The default message ends with the player's own invite code.
			Assert.Contains( "SysFontInput <Exploring with my team! " + PlayerData.InviteCode + ">", screen );
			Jobs.Do( "tap Dialog_SNS(Clone)/Button1" );
			Assert.DoesNotContain( "Dialog_SNS(Clone)", Jobs.Do( "show" ) );
			// One post request for the one dialog sent.
			Assert.Equal( 1, Count( calls.ToString(), " sns_post_message " ) );
			Jobs.Do( "tap LineButton" );
			// The LINE button sends its own request at once, with no dialog.
			Assert.Equal( 1, Count( calls.ToString(), " sns_write_line " ) );
			lock( server.State )
			{
				// A type 11 present with template 0xF00000 and a type 13 present must both have
				// been added.
				Assert.Contains( me.Presents, pr => pr.Type == 11 && pr.TemplateId == 0xF00000 );
				Assert.Contains( me.Presents, pr => pr.Type == 13 );
			}
		}
		finally
		{
			jp.co.meldavel.twitterplugin.TwitterPlugin.logout();
			server.Stop();
		}
	}

	// --- 31 events ----------------------------------------------------------------------------

	/// <summary>My page's event button, then the first banner (the map event).</summary>
	static string ToEvent()
	{
		// Starting from my page lets ToEvent be called from any screen, including the event
		// screens themselves.
		Jobs.Do( "tap Dock_Mypage(Clone)" );
		Jobs.Do( "tap EventButton" );
		Jobs.Do( "tap ListItem_EventBanner(Clone)" );
		return Jobs.Do( "show" );
	}

	/// <summary>Moves the server clock; the client takes it up at its next time check (every 60 s).</summary>
	static void Clock( Server server, long offset )
	{
		// The offset is set under the state lock, and a wait of 61 s goes past the client's 60 s
		// check, so the next screen sees the new time.
		lock( server.State ) server.State.ClockOffset = offset;
		Jobs.Do( "wait 61" );
	}

	[Fact]
	public void AnEventIsEnteredOnItsReadyDayAndPaysItsRewardsWhenOpen()
	{
		Server server = Jobs.Start();
		try
		{
			Player me = Jobs.Me( server );
			int meat;
			// The count held before entering is kept, because entering costs 3 of this item.
			lock( server.State ) meat = me.Item( 0x400001 ).Count;
			// the day before the map event opens
			Clock( server, -36 * 3600 );
			string screen = ToEvent();
			Assert.Contains( "ScreenEventReady(Clone)", screen );
			Assert.Contains( "PGM_ItemNum \"x3\"", screen );
			Jobs.Do( "tap RegisterButton" );
			Assert.Contains( "PGM_Body \"You joined the event!\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap Dialog_Message/Button1" );
			lock( server.State )
			{
				Assert.Equal( 1, me.Events[0xE00001].EntryFlag );
				Assert.Equal( meat - 3, me.Item( 0x400001 ).Count );
				// Entering also opens map 0x510001 to the player.
				Assert.True( me.Maps.ContainsKey( 0x510001 ) );
			}

			// open: points of the first day reach two of its total rewards
			Clock( server, 0 );
			lock( server.State ) me.Events[0xE00001].PointsByDay[1] = 350;
			// Leaving the event screen makes ToEvent build it again at the new time.
			Jobs.Do( "tap BackButton" );
			screen = ToEvent();
			Assert.False( SceneManager.SharedInstance.IsCurrentScene( "Scene_MyPage" ) );
			// Everything before the main event screen is cut off so the assertions only see that
			// screen; if the name is missing, IndexOf gives -1 and Substring throws, which fails
			// the test.
			screen = screen.Substring( screen.IndexOf( "ScreenEventMain(Clone)" ) );
			Assert.Contains( "PGM_TotalPoint \"350\"", screen );
			// two total rewards are reached
			Assert.Contains( "labelNumber \"2\"", screen );
			Jobs.Do( "tap DataButton" );
			screen = Jobs.Do( "show" );
			Assert.Contains( "PGM_Arert \"Rewards are ready!\"", screen );
			Assert.Contains( "PGM_APoint \"600pt\"", screen );
			// One GetButton claims every reward that has been reached.
			Jobs.Do( "tap ScreenEventRewardList(Clone)/GetButton" );
			Assert.Contains( "PGM_Body \"The rewards went to the present box.\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap Dialog_Message/Button1" );
			// With nothing left to claim, the reward list goes back to its plain hint.
			Assert.Contains( "PGM_Arert \"Collect points for rewards.\"", Jobs.Do( "show" ) );
			lock( server.State )
			{
				Assert.Equal( 2, me.Events[0xE00001].Claimed.Count );
				// One claim, and one present of type 23, for each of the two rewards.
				Assert.Equal( 2, me.Presents.FindAll( pr => pr.Type == 23 ).Count );
			}
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheDailyTabClaimsTheDaysRewardAndStampsIt()
	{
		Server server = Jobs.Start( seed: p =>
		{
			// The player is seeded as already entered, with 60 points on day 1, so the daily tab
			// has a reward to claim at once.
			p.Events[0xE00001] = new EventState { EventId = 0xE00001, EntryFlag = 1 };
			p.Events[0xE00001].PointsByDay[1] = 60;
		} );
		try
		{
			Player me = Jobs.Me( server );
			string screen = ToEvent();
			// the daily tab counts the day's reward waiting
			Assert.Contains( "Number \"1\"", screen );
			Jobs.Do( "tap Tab1" );
			screen = Jobs.Do( "show" );
			Assert.Contains( "ListItemDailyToolSetPrefab(Clone)", screen );
			Assert.Contains( "PGM_ItemName \"Feast\"", screen );
			// Only one reward of the day can be claimed.
			Assert.Equal( 1, Count( screen, "GetButton" ) );
			Jobs.Do( "tap GetButton" );
			Jobs.Do( "tap Dialog_Message/Button1" );
			// the claimed reward is stamped
			Assert.True( SceneManager.SharedInstance.CurrentScene.GetComponentInChildren<ListItem_EventDailyRewardList>().Sprites["Stamp"].enabled );
			// The server keeps the claim as an entry whose first two values are 2 and 1.
			lock( server.State ) Assert.Contains( me.Events[0xE00001].Claimed, c => c[0] == 2 && c[1] == 1 );
		}
		finally
		{
			server.Stop();
		}
	}

	// --- 32 picture book ----------------------------------------------------------------------

	[Fact]
	public void ThePictureBookShowsFoundTribesUnitsAndItems()
	{
		Server server = Jobs.Start();
		StringWriter calls = Calls( server );
		try
		{
			Option( 1 );
			// Opening the picture book fetches its list once.
			Assert.Equal( 1, Count( calls.ToString(), " picture_book_get_list " ) );
			Jobs.Do( "tap Top/UnitButton" );
			string screen = Jobs.Do( "show" );
			// the four first units, one of each of the first tribes
			Assert.Contains( "PGM_UnitTotal \"4/", screen );
			Assert.Contains( "PGM_TribeName \"Pebble\"", screen );
			Assert.Contains( "PGM_UnitNum \"1/1\"", screen );
			Assert.Contains( "PGM_UnitNum \"0/1\"", screen );
			// The tribe card opens its unit detail; the two CloseButton taps then return to the
			// picture book top.
			Jobs.Do( "tap TribeBG" );
			Assert.Contains( "PGM_UnitName \"Pip\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap CloseButton" );
			Jobs.Do( "tap CloseButton" );
			Jobs.Do( "tap Top/ItemButton" );
			screen = Jobs.Do( "show" );
			Assert.Contains( "Label_Sort \"By number\"", screen );
			// a material held is named, with how many were got
			Jobs.Do( "tap Tab1" );
			screen = Jobs.Do( "show" );
			Assert.Contains( "PGM_ItemName \"Stone\"", screen );
			// Materials not yet held show as "???" rather than by name.
			Assert.Contains( "PGM_ItemName \"???\"", screen );
			Jobs.Do( "tap Tab4" );
			// The count on this tab is shown as three digits.
			Assert.Contains( "PGM_ItemNum \"001\"", Jobs.Do( "show" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheForestOpensItsTribesUnitsAndClosingGoesBack()
	{
		Server server = Jobs.Start();
		try
		{
			// the forest's picture book button (its handler only the prefab sets)
			SceneManager.SharedInstance.CurrentScene.GetComponentInChildren<ForestHUD>().SendMessage( "OnClickPicturebook" );
			Launcher.Settle();
			string screen = Jobs.Do( "show" );
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_PictureBook" ) );
			Assert.Contains( "Screen_PictureBookUnit(Clone)", screen );
			Assert.Equal( 4, Count( screen, "PGM_UnitName" ) );	// the forest's four units, one tribe
			// The picture book opens straight on the forest's units, without the unit button of
			// its top screen.
			Assert.DoesNotContain( "UnitButton", screen );
			Jobs.Do( "tap Screen_PictureBookUnit(Clone)/CloseButton" );
			// Closing returns to the forest instead of the picture book top.
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_Forest" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	// --- 34 options ---------------------------------------------------------------------------

	[Fact]
	public void SettingsAreKeptAndAPresentCodeIsTakenOnce()
	{
		Server server = Jobs.Start();
		StringWriter calls = Calls( server );
		try
		{
			Player me = Jobs.Me( server );
			string screen = Option( 2 );
			Assert.Contains( "Screen_Option(Clone)", screen );
			// The name field starts with the current name.
			Assert.Contains( "SysFontInput <Tester>", screen );
			Jobs.Do( "type SysFontInput Robin" );
			Jobs.Do( "tap ChangeNameButton" );
			// The BGM flag is read before its toggle is tapped, so the check below can expect the
			// opposite value.
			bool bgm = MIRORIAApp.LocalData.OptionData.IsFlag( OptionFlagType.SoundBGM );
			Jobs.Do( "tap SoundCheckButton1" );
			Jobs.Do( "tap CloseButton" );
			lock( server.State ) Assert.Equal( "Robin", me.Name );
			// The new name is held on the server and on the client alike.
			Assert.Equal( "Robin", PlayerData.Name );
			// kept in the saved data, and shown so the next time
			Assert.Equal( !bgm, MIRORIAApp.LocalData.OptionData.IsFlag( OptionFlagType.SoundBGM ) );
			Jobs.Do( "tap ListItem_OptionTopButton(Clone)#2" );
			// The reopened settings screen shows the toggle with the saved value.
			Assert.Equal( !bgm, Screen_Option.SharedInstance.Toggles["SoundCheckButton1"].value );
			Jobs.Do( "tap CloseButton" );

			Jobs.Do( "tap ListItem_OptionTopButton(Clone)#5" );
			// nothing typed yet: nothing is sent
			Jobs.Do( "tap Dialog_PresentCode(Clone)/Button1" );
			Assert.Equal( 0, Count( calls.ToString(), " present_code_check " ) );
			Jobs.Do( "type SysFontInput welcome" );
			Jobs.Do( "tap Dialog_PresentCode(Clone)/Button1" );
			Assert.Contains( "PGM_Body \"The present went to your present box.\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap Dialog_Message/Button1" );
			Assert.DoesNotContain( "Dialog_PresentCode(Clone)", Jobs.Do( "show" ) );
			// The code "welcome" adds a type 14 present with template 0xA00001.
			lock( server.State ) Assert.Contains( me.Presents, pr => pr.Type == 14 && pr.TemplateId == 0xA00001 );

			Jobs.Do( "tap ListItem_OptionTopButton(Clone)#5" );
			Jobs.Do( "type SysFontInput welcome" );
			Jobs.Do( "tap Dialog_PresentCode(Clone)/Button1" );
			// The same code a second time is refused.
			Assert.Contains( "PGM_Body \"That code is not valid or was already used.\"", Jobs.Do( "show" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ANameWithAnNgWordIsRefusedWithoutARequest()
	{
		Server server = Jobs.Start();
		StringWriter calls = Calls( server );
		try
		{
			Option( 2 );
			// The typed name contains a word the client refuses.
			Jobs.Do( "type SysFontInput mycheatname" );
			Jobs.Do( "tap ChangeNameButton" );
			string screen = Jobs.Do( "show" );
			Assert.Contains( "PGM_Body \"That name can't be used. Please choose another.\"", screen );
			Assert.Contains( "SysFontInput <Tester>", screen );
			// The name stays as it was, and the request that sets a name is never sent.
			Assert.Equal( 0, Count( calls.ToString(), " bridafen_player_name_set " ) );
		}
		finally
		{
			server.Stop();
		}
	}

	// --- 36 story viewer ----------------------------------------------------------------------

	[Fact]
	public void TheStoryViewerSignsInOnItsOwnAndReplaysItsStory()
	{
		// the viewer runs where the game ran (its downloads are kept): the game first, then the viewer
		Server server = Jobs.Start();
		StringWriter calls = Calls( server );
		try
		{
			// the device's key chain holds the uuid the dummy sign-in sends (the debug menu's "Delete Player" writes one)
			ElbeRix.Unity.KeyChainBinding.SetItem( MIRORIA.ClientDefine.UuidKey, "0123456789abcdef0123456789abcdef" );
			// The client is reset and booted again into the story viewer with the story
			// Tutorial000, against the same server.
			Engine.Reset();
			Launcher.Boot( server.BaseUrl, false, "Tutorial000" );
			Jobs.Do( "wait 3" );
			// The viewer signs in by itself: one sign-in and one sync.
			Assert.Equal( 1, Count( calls.ToString(), " dummy_login_player " ) );
			Assert.Equal( 1, Count( calls.ToString(), " player_get_sync " ) );
			lock( server.State ) Assert.Contains( server.State.BySignInId.Keys, k => k.StartsWith( "dummy:" ) );
			string screen = Jobs.Do( "show" );
			Assert.Contains( "Screen_Story(Clone)", screen );
			// The story opens with exactly one label on the screen, whose text is kept for the
			// comparison at the end.
			Assert.Equal( 1, Count( screen, "Label \"" ) );
			string first = Regex.Match( screen, "Label \"[^\"]*\"" ).Value;
			// tapped through to its end, the story starts again
			int most = 1;
			// Taps go on while no second label has yet been seen, or while more than one is still
			// showing, and stop after at most 20; for example counts 1, 2, 3, 1 stop at the last
			// 1.
			for( int i = 0; i < 20 && ( most == 1 || Count( screen, "Label \"" ) > 1 ); i++ )
			{
				Jobs.Do( "tap TapScreen" );
				screen = Jobs.Do( "show" );
				most = Math.Max( most, Count( screen, "Label \"" ) );
			}
			// More than one label has to have shown at some point, and the run has to end back at
			// one label with the opening text.
			Assert.True( most > 1 );
			Assert.Equal( 1, Count( screen, "Label \"" ) );
			Assert.Contains( first, screen );
		}
		finally
		{
			server.Stop();
		}
	}

	// --- 38 debug menu ------------------------------------------------------------------------

	[Fact]
	public void TheDebugMenuRefreshesTeamsSkipsTheTutorialAndChangesTheServer()
	{
		// team 0 is out on the hill
		Server server = Jobs.Start( seed: p =>
		{
			// The seed puts team 0 in state 2 on map 0x500004.
			p.Teams[0].State = 2;
			p.Teams[0].MapTemplateId = 0x500004;
		}, debugMenu: true );
		StringWriter calls = Calls( server );
		try
		{
			Assert.Contains( "Label \"Debug Menu >\"", Jobs.Do( "show" ) );
			// The top entry opens the debug menu; the ninth entry (#8) opens the sub-menu whose
			// label is checked next.
			Jobs.Do( "tap itemPrefab(Clone)" );
			Jobs.Do( "tap itemPrefab(Clone)#8" );
			Assert.Contains( "Label \"チーム情報更新 \"", Jobs.Do( "show" ) );
			// Tapping the first entry of the sub-menu refreshes the teams: one team list, one
			// chapter list and at least one queue update.
			Jobs.Do( "tap itemPrefab(Clone)" );
			string log = calls.ToString();
			Assert.Equal( 1, Count( log, " team_get_list " ) );
			Assert.Equal( 1, Count( log, " pioneer_get_chapter_list " ) );
			Assert.True( Count( log, " pioneer_update_queue " ) >= 1 );

			// The flag is cleared first so that the assertion proves the eleventh entry set it;
			// finally clears it again for later tests.
			PlayerData.TutorialSkip = false;
			Jobs.Do( "tap itemPrefab(Clone)#10" );
			Assert.True( PlayerData.TutorialSkip );

			// (back at the top) the server list marks the one in use; choosing it reboots to the title
			// against it
			Assert.Contains( "Label \"Debug Menu >\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap itemPrefab(Clone)" );
			Jobs.Do( "tap itemPrefab(Clone)" );
			Assert.Contains( "Label \"> LOCAL\"", Jobs.Do( "show" ) );
			Jobs.Do( "tap itemPrefab(Clone)" );
			// Choosing the marked server reboots the client; the 5 s wait lets the title scene
			// load.
			Jobs.Do( "wait 5" );
			Assert.True( SceneManager.SharedInstance.IsCurrentScene( "Scene_Title" ) );
			Jobs.Do( "tap goStartButton" );
			// Starting from the title sends a version request, which shows the rebooted client
			// talks to this server.
			Assert.Contains( " system_get_version ", calls.ToString() );
		}
		finally
		{
			// The static flag is cleared even when an assertion fails, so it does not carry into
			// other tests.
			PlayerData.TutorialSkip = false;
			server.Stop();
		}
	}
}
