// Jobs 21-26 from the start against the in-process server, as a player taps them: making a weapon,
// putting it on a unit, using and selling items, catching in the forest, the forest's point shop and
// the coin shop (whose purchase the bank stand-in refuses); then the refusals and branches they rest
// on. The players signed in earlier today, so no login bonus stands in the way.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using GameServer.State;
using MIRORIA;
using UnityEngine;
using Xunit;

public class JobsEquipmentTests
{
	/// <summary>
	/// These are the template and weapon ids that the tests seed into the player or look up in its
	/// state afterwards.
	/// </summary>
	const int Stone = 0x410001, Wood = 0x410002, TankOil = 0x440001, WoodBow = 0x200004, SweetDish = 0x490001;

	/// <summary>
	/// Each call sends one command line to the running client and returns its answer; the answer to
	/// "show" is the text that the screen assertions search.
	/// </summary>
	static string Do( string command )
	{
		return Jobs.Do( command );
	}

	/// <summary>
	/// Every test passes this to Jobs.Start as its seed, either alone or inside its own seed
	/// lambda, before any other changes to the player.
	/// </summary>
	static void Today( Player p )
	{
		p.LastLogin = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>
	/// This counts lines whose first non-space text is exactly the name, followed by a space or the
	/// end of the line. Regex.Escape keeps the parentheses literal, so "  grassPrefab(Clone) x"
	/// counts, while "a/grassPrefab(Clone)" or "grassPrefab(Clone)2" do not.
	/// </summary>
	static int Count( string screen, string name )
	{
		return Regex.Matches( screen, "^ *" + Regex.Escape( name ) + "( |$)", RegexOptions.Multiline ).Count;
	}

	#region the jobs

	[Fact]
	public void AWeaponIsMadeFromARecipeForItsMaterialsAndCoins()
	{
		Server server = Jobs.Start( seed: Today );
		// Each test stops its server in finally, so that a failed assertion still shuts it down
		// before the next test starts its own.
		try
		{
			Do( "tap Dock_SubItem(Clone)" );
			Do( "tap Dock_EquipmentCreate(Clone)" );
			string screen = Do( "show" );
			// The seeded player starts with 1000 coins; the craft below leaves 900, so the recipe
			// costs 100.
			Assert.Contains( "PGM_TotalMoney \"1000\"", screen );
			Assert.Contains( "PGM_ItemName \"Stone Axe\"", screen );

			// The check shows the materials held against those needed.
			Do( "tap UIListRoot/ListItem_EquipmentCreate(Clone)" );
			screen = Do( "show" );
			// The held count comes before the needed count: 4 Stone against 2, then 2 Wood against
			// 1, as the counts left after the craft show.
			Assert.Contains( "PGM_LabelCount \"4/2\"", screen );
			Assert.Contains( "PGM_LabelCount \"2/1\"", screen );
			Do( "tap NextButton" );

			// One of the recipe's three weapons, shown in the result.
			Weapon made = Jobs.Locked( server, p => p.Weapons.Single() );
			// Single throws unless the craft added exactly one weapon entry, and the recipe yields
			// one of these three ids.
			Assert.Contains( made.WeaponId, new[] { 0x200001, 0x200002, 0x200003 } );
			Assert.Contains( "PGM_EquipmentName \"" + EquipmentList.GetDataFromID( made.WeaponId ).Name + "\"", Do( "show" ) );
			// The craft takes 1000 - 100 = 900 coins, 4 - 2 = 2 Stone and 2 - 1 = 1 Wood.
			Assert.Equal( new[] { 900, 2, 1 }, Jobs.Locked( server, p => new[] { p.Money, p.Item( Stone ).Count, p.Item( Wood ).Count } ) );

			// "Again" goes back to the list, with the coins left.
			Do( "tap Dialog_EquipmentCreateResult(Clone)/Button1" );
			screen = Do( "show" );
			Assert.Contains( "Screen_EquipmentCreate(Clone)", screen );
			Assert.Contains( "PGM_TotalMoney \"900\"", screen );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void AWeaponFromTheEquipmentListGoesOnTheUnitChosen()
	{
		// Both bows sit in one Weapon entry with Count 2, so equipping one must lower the count
		// rather than remove the entry.
		Server server = Jobs.Start( seed: p => { Today( p ); p.Weapons.Add( new Weapon { Index = p.NewIndex(), WeaponId = WoodBow, Count = 2 } ); } );
		try
		{
			Do( "tap Dock_SubUnit(Clone)" );
			Do( "tap Dock_EquipmentList(Clone)" );
			string screen = Do( "show" );
			Assert.Contains( "PGM_ItemName \"Wood Bow\"", screen );
			Assert.Contains( "PGM_ItemNum \"2\"", screen );

			Do( "tap ListItem_EquipmentList(Clone)" );
			// The unit index is read from the first row before that row is tapped, so the checks
			// below look at the unit that was actually chosen.
			int unit = Launcher.Find( "UIListRoot/ListItem_UnitList(Clone)" ).GetComponent<ListItem_UnitList>().UnitData.UnitIndex;
			Do( "tap UIListRoot/ListItem_UnitList(Clone)" );
			Assert.Contains( "PGM_Body \"Equip this?\"", Do( "show" ) );
			Do( "tap Dialog_Message/Button1" );
			Assert.Contains( "Dialog_Equipment(Clone)", Do( "show" ) );
			// The bow goes into slot 0 of that unit's Weapons.
			Assert.Equal( WoodBow, Jobs.Locked( server, p => p.Unit( unit ).Weapons[0] ) );
			// The count drops from 2 to 1, and Single confirms the entry is kept rather than
			// split.
			Assert.Equal( 1, Jobs.Locked( server, p => p.Weapons.Single().Count ) );

			// Back in the list one bow is left; the unit choice for it shows the other on the unit.
			Do( "tap Dialog_Equipment(Clone)/Button1" );
			Assert.Contains( "PGM_ItemNum \"1\"", Do( "show" ) );
			Do( "tap ListItem_EquipmentList(Clone)" );
			// The row is found by the saved unit index, not by its position in the list.
			ListItem_UnitList row = Array.Find( Launcher.Find( "UIListRoot" ).GetComponentsInChildren<ListItem_UnitList>(), r => r.UnitData.UnitIndex == unit );
			Assert.Equal( "Wood Bow", row.SysFontLabels["Equip_temName"].Text );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TankFoodIsUsedAndThenSoldFromTheItemList()
	{
		// The tank starts at 50, with two oils held.
		Server server = Jobs.Start( seed: p => { Today( p ); p.Food = 50; p.Items.Add( new Item { Index = p.NewIndex(), TemplateId = TankOil, Count = 2 } ); } );
		try
		{
			Do( "tap Dock_SubItem(Clone)" );
			Do( "tap Dock_ItemList(Clone)" );
			string screen = Do( "show" );
			Assert.Contains( "PGM_ItemName \"Tank Oil\"", screen );
			Assert.Contains( "PGM_ItemNum \"x2\"", screen );
			Assert.Contains( "PGM_FlameNum \"1/99\"", screen );

			Do( "tap UseButton" );
			screen = Do( "show" );
			Assert.Contains( "PGM_TankNumBefore \"50\"", screen );
			// One oil takes the tank from 50 to 100, as the state check after confirming shows.
			Assert.Contains( "PGM_TankNumAfter \"100\"", screen );
			Do( "tap Dialog_ItemUse(Clone)/Button1" );
			Assert.Contains( "PGM_Body \"The tank was filled.\"", Do( "show" ) );
			Assert.Equal( new[] { 100, 1 }, Jobs.Locked( server, p => new[] { p.Food, p.Item( TankOil ).Count } ) );
			Do( "tap Dialog_Message/Button1" );
			Assert.Contains( "PGM_ItemNum \"x1\"", Do( "show" ) );

			Do( "tap SaleButton" );
			Do( "tap Dialog_ItemSaleCheck(Clone)/Button1" );
			Assert.Contains( "PGM_Body \"Sold.\"", Do( "show" ) );
			Do( "tap Dialog_Message/Button1" );
			screen = Do( "show" );
			Assert.DoesNotContain( "Tank Oil", screen );
			Assert.Contains( "NoItem_Food", screen );
			// Selling the last oil raises the coins from 1000 to 1010.
			Assert.Equal( 1010, Jobs.Locked( server, p => p.Money ) );
			// Once the count reaches zero the item entry is gone, so the lookup gives null.
			Assert.Null( Jobs.Locked( server, p => p.Item( TankOil ) ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TouchingTheForestsGrassCatchesItsCreaturesForPoints()
	{
		Server server = Jobs.Start( seed: Today );
		try
		{
			string screen = Do( "show" );
			// A fresh forest shows 30 grass rows and no points.
			Assert.Equal( 30, Count( screen, "grassPrefab(Clone)" ) );
			Assert.Contains( "labelMgPoint \"0\"", screen );

			// A touch on the first grass; the grown creatures under it are caught.
			Do( "tap grassPrefab(Clone)" );
			// The points and catches are read only after this wait, so the catch has time to
			// finish.
			Do( "wait 3" );
			int points = Jobs.Locked( server, p => p.Forest.Point );
			Assert.True( points > 0 );
			// Forest.Got is keyed by creature kind, and 0x101000 must be among the kinds caught.
			Assert.Contains( 0x101000, Jobs.Locked( server, p => p.Forest.Got.Keys.ToList() ) );
			screen = Do( "show" );
			Assert.Contains( "labelMgPoint \"" + points + "\"", screen );
			// The first of a kind is shown, then its picture book card.
			Assert.Contains( "dialogGetmogrinNormalPrefab(Clone)", screen );
			Do( "tap spriteUnitAnchor" );
			Assert.Contains( "dialogPictureBookUnitPrefab(Clone)", Do( "show" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ForestGoodsAreBoughtWithPointsAndSet()
	{
		// The player has forest level 2 and 100 points; the dish costs 50, so 100 - 50 = 50 points
		// are left after buying.
		Server server = Jobs.Start( seed: p => { Today( p ); p.Forest.Level = 2; p.Forest.Exp = 100; p.Forest.Point = 100; } );
		try
		{
			Do( "tap ShopButton" );
			Do( "tap imgButtonRyouri" );
			string screen = Do( "show" );
			Assert.Contains( "labelTotalMp \"100\"", screen );
			Assert.Contains( "PGM_ItemName \"Sweet Dish\"", screen );
			Assert.Contains( "PGM_ItemSale \"50\"", screen );

			Do( "tap UseButton" );
			screen = Do( "show" );
			Assert.Contains( "PGM_MpBefore \"100\"", screen );
			Assert.Contains( "PGM_MpAfter \"50\"", screen );
			Do( "tap dialogMpItemSaleCheckPrefab(Clone)/Button1" );
			screen = Do( "show" );
			Assert.Contains( "labelTotalMp \"50\"", screen );
			Assert.Contains( "PGM_Body \"Set it now?\"", screen );
			Assert.Equal( 50, Jobs.Locked( server, p => p.Forest.Point ) );

			Do( "tap Dialog_Message/Button1" );
			screen = Do( "show" );
			Assert.Contains( "PGM_Body \"Set.\"", screen );
			Assert.Contains( "labelEquipName \"Sweet Dish\"", screen );
			Assert.Contains( "Label_Set \"In use\"", screen );
			// The dish is set in slot 1 of Forest.UseItems, and one of it is held.
			Assert.Equal( SweetDish, Jobs.Locked( server, p => p.Forest.UseItems[1] ) );
			Assert.Equal( 1, Jobs.Locked( server, p => p.Item( SweetDish ).Count ) );

			// Back in the forest the dish is out.
			Do( "tap Dialog_Message/Button1" );
			Do( "tap ReturnButton" );
			// The object name matches SweetDish's id written as eight hex digits.
			Assert.Contains( "00490001(Clone)", Do( "show" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheCoinShopListsItsOffersAndTheBankRefusesThePurchase()
	{
		Server server = Jobs.Start( seed: Today );
		try
		{
			Do( "tap Dock_SubShop(Clone)" );
			Do( "tap Dock_Shop(Clone)" );
			string screen = Do( "show" );
			// Five offer rows are listed, and the same five are shown again after a paid purchase
			// in the last test.
			Assert.Equal( 5, Count( screen, "ListItem_Shop(Clone)" ) );
			Assert.Contains( "PGM_ItemName \"Scout (paid)\"", screen );
			Assert.Contains( "PGM_ItemName \"10000 Coins\"", screen );
			int units = Jobs.Locked( server, p => p.Units.Count );

			// The order is opened, the bank doesn't pay: nothing comes, and the shop takes input again.
			Do( "tap BuyButton" );
			Assert.DoesNotContain( "Dialog_Message", Do( "show" ) );
			Assert.True( UICamera.allowInput );
			Assert.Single( Jobs.Locked( server, p => p.Orders.Keys.ToList() ) );
			Assert.Equal( units, Jobs.Locked( server, p => p.Units.Count ) );
		}
		finally
		{
			server.Stop();
		}
	}

	#endregion

	#region what they rest on

	[Fact]
	public void MissingMaterialsHoldTheRecipeBack()
	{
		// With every Stone removed, the recipe's need for 2 Stone cannot be met.
		Server server = Jobs.Start( seed: p => { Today( p ); p.Items.RemoveAll( i => i.TemplateId == Stone ); } );
		try
		{
			Do( "tap Dock_SubItem(Clone)" );
			Do( "tap Dock_EquipmentCreate(Clone)" );
			// Nothing can be made: a tip says so, and the row is dimmed.
			Assert.Contains( "Blackout", Do( "show" ) );
			Assert.NotNull( Launcher.Find( "UIListRoot/ListItem_EquipmentCreate(Clone)/Blackout" ) );
			Do( "tap UIListRoot/ListItem_EquipmentCreate(Clone)" );
			Assert.Contains( "PGM_Type1_00 \"Some materials are missing.\"", Do( "show" ) );
			Assert.False( Launcher.Find( "NextButton" ).GetComponent<UIButton>().isEnabled );
			Do( "tap NextButton" );
			// The tap on the disabled button changes nothing: no weapon is made and the coins stay
			// at 1000.
			Assert.Empty( Jobs.Locked( server, p => p.Weapons.ToList() ) );
			Assert.Equal( 1000, Jobs.Locked( server, p => p.Money ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void AUnitIsNotGivenTheWeaponItAlreadyHolds()
	{
		Server server = Jobs.Start( seed: p =>
		{
			Today( p );
			p.Weapons.Add( new Weapon { Index = p.NewIndex(), WeaponId = WoodBow, Count = 1 } );
			// Every unit already holds WoodBow in slot 0, so whichever row is tapped, the refusal
			// follows.
			foreach( GameServer.State.Unit u in p.Units ) u.Weapons[0] = WoodBow;
		} );
		try
		{
			Do( "tap Dock_SubUnit(Clone)" );
			Do( "tap Dock_EquipmentList(Clone)" );
			Do( "tap ListItem_EquipmentList(Clone)" );
			Do( "tap UIListRoot/ListItem_UnitList(Clone)" );
			Assert.Contains( "PGM_Body \"The unit already has it.\"", Do( "show" ) );
			// Because of the refusal, the one bow is still held.
			Assert.Equal( 1, Jobs.Locked( server, p => p.Weapons.Single().Count ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void TheForestShopRefusesShortPointsAndLockedGoods()
	{
		// The player has 10 points against the dish's price of 50.
		Server server = Jobs.Start( seed: p => { Today( p ); p.Forest.Level = 2; p.Forest.Exp = 100; p.Forest.Point = 10; } );
		try
		{
			Do( "tap ShopButton" );
			Do( "tap imgButtonRyouri" );
			Do( "tap UseButton" );
			Assert.Contains( "PGM_Body \"Not enough points.\"", Do( "show" ) );
			Do( "tap Dialog_Message/Button1" );

			// The lure wants forest level 3: locked, its button off.
			Do( "tap imgButtonOtori" );
			string screen = Do( "show" );
			// Forest level 2 is below the 3 this good needs.
			Assert.Contains( "PGM_ItemCondition \"Forest level 3 or higher. Limit: none\"", screen );
			Assert.Contains( "LockIcon", screen );
			Assert.False( Launcher.Find( "UseButton" ).GetComponent<UIButton>().isEnabled );
			Do( "tap UseButton" );
			Assert.DoesNotContain( "dialogMpItemSaleCheckPrefab", Do( "show" ) );
			// Neither refusal spends points.
			Assert.Equal( 10, Jobs.Locked( server, p => p.Forest.Point ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void OnlyFullyGrownCreaturesAreCaught()
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		Server server = Jobs.Start( seed: p =>
		{
			Today( p );
			foreach( ForestUnit u in p.Forest.Units )
			{
				u.StatusId = 0x101000;
				// Unit 0 was added 60 seconds ago, so its ChangeTime (now - 40) and GetTime (now -
				// 20) have both passed. Every other unit is added 600 seconds in the future, so
				// none of its times has come yet.
				u.AddTime = u.Index == 0 ? now - 60 : now + 600;
				u.ChangeTime = u.AddTime + 20;
				u.GetTime = u.AddTime + 40;
			}
		} );
		try
		{
			// The touch covers several grasses; only the first holds a grown creature.
			Do( "tap grassPrefab(Clone)" );
			Do( "wait 3" );
			// Only unit 0's creature is caught, worth 100 points.
			Assert.Equal( 100, Jobs.Locked( server, p => p.Forest.Point ) );
			Assert.Contains( "labelMgPoint \"100\"", Do( "show" ) );
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void ACoinShopOfferTheBankPaysIsDelivered()
	{
		Server server = Jobs.Start( seed: Today );
		BridaFenBankManager.AnswerPaid = true;
		try
		{
			int units = Jobs.Locked( server, p => p.Units.Count );
			Do( "tap Dock_SubShop(Clone)" );
			Do( "tap Dock_Shop(Clone)" );
			Do( "tap BuyButton" );
			Assert.Contains( "PGM_Body \"Bought.\"", Do( "show" ) );
			// The paid order is closed, and the delivery adds one unit.
			Assert.Empty( Jobs.Locked( server, p => p.Orders.Keys.ToList() ) );
			Assert.Equal( units + 1, Jobs.Locked( server, p => p.Units.Count ) );
			Do( "tap Dialog_Message/Button1" );
			Assert.Equal( 5, Count( Do( "show" ), "ListItem_Shop(Clone)" ) );
		}
		finally
		{
			BridaFenBankManager.AnswerPaid = false;
			server.Stop();
		}
	}

	#endregion
}
