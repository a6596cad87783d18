// The item list (Scene_ItemList, Screen_ItemList) as a signed-in player sees it: the pager, the
// sort dialog, and a sale's count and its refusal, against a server on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Text;
using MIRORIA;
using MIRORIA.Net;
using UnityEngine;
using Xunit;

public class ItemListTests
{
	const int Ok = 0x1000;
	const int FirstItem = 0x440001;

	static object[] Item( int index, int id, int count )
	{
		return new object[] { (int)ServerClassCode.RocItemInfo, index, id, count };
	}

	/// <summary>
	/// 23 tank foods (sale price 10 to 230, each held as index 100 + n, n + 1 of them) downloaded
	/// with the title, the player signed in and synced, and the item list scene opened.
	/// </summary>
	static Screen_ItemList Open( TestServer server )
	{
		object[][] rows = new object[23][];
		object[] held = new object[23];
		for( int n = 0; n < 23; n++ )
		{
			// item_template_id, category (Food), rarity, item_use_type (tank 1), item_value_0,
			// exp_value, sale_value, use_money_type, view_priority, item_count_max, is_delete
			rows[n] = new object[] { FirstItem + n, 0, 1, 11, 5, 0, 10 * ( n + 1 ), 0, n, 99, 0 };
			held[n] = Item( 100 + n, FirstItem + n, n + 1 );
		}
		server.Table( "Tm_item_info", rows );
		server.Versions[VersionType.localize] = 1;
		server.Set( VersionType.localize )["Japanese.txt"] = Encoding.UTF8.GetBytes( "UNIT_ITEM_COUNT = x{0}\n" );
		int now = (int)ElbeRix.Unity.MCSystem.GetUnixServerTime();
		server.Apis["/dummy_login_player"] = b => Wire.Reply( Ok, server.PlayerId, new object[] { (int)ServerClassCode.RocLoginPlayer, server.PlayerId, 1, now, 0, 1, 0, 0, 0 } );
		// Money 1000, food 3 of 10, full at the sync time, food items up to 50.
		server.Apis["/player_get_sync"] = b => Wire.Reply( Ok, server.PlayerId, new object[] { (int)ServerClassCode.RocPlayerSync, 1000, 3, 10, now, 100, 10, 100, 100, 50, 100, 0, 0, 1, 300 } );
		server.Apis["/item_get_list"] = b => Wire.Reply( Ok, server.PlayerId, new object[] { (int)ServerClassCode.RocItemList, held } );

		Game.Boot( server );
		World.Add<Screen_Dock>();
		Assert.Equal( AbstractAssetManager.ResultCode.Success, Game.Download() );
		ItemList.Init();
		EquipmentList.Init();
		PlayerData.Init();
		UnitList.Init();
		ForestData.Init();
		ReqApiDummyLoginPlayer login = NetCommand.REQ_API_DUMMY_LOGIN_PLAYER.ToRequest() as ReqApiDummyLoginPlayer;
		login.dummy_id = "uuid-1";
		login.language = "Japanese";
		login.device = "device";
		Assert.False( Client.Send( login ).IsError );
		Game.Request( NetCommand.REQ_API_PLAYER_GET_SYNC );
		Game.Request( NetCommand.REQ_API_ITEM_GET_LIST );

		SceneManager.SharedInstance.GoToScene( "Scene_ItemList" );
		Assert.True( World.Until( () => Screen_ItemList.SharedInstance != null && UICamera.allowInput ) );
		Engine.Run( 1 );
		return Screen_ItemList.SharedInstance;
	}

	/// <summary>The sale prices of the rows shown, and the page label.</summary>
	static string Shown( Screen_ItemList screen )
	{
		List<string> shown = new List<string>();
		foreach( UIListItem row in screen.UIListRoot.Items )
		{
			if( row.GetComponents<ListItem_PageSkip>().Length > 0 ) shown.Add( "[" + Label( row.gameObject, "PGM_Page" ) + "]" );
			else shown.Add( Label( row.gameObject, "PGM_SaleValue" ) );
		}
		return string.Join( " ", shown );
	}

	/// <summary>The one T under the screen (looked up without a placeholder's adding it).</summary>
	static T One<T>( Component root ) where T : Component
	{
		return Assert.Single( root.GetComponentsInChildren<T>( true ) );
	}

	static string Label( GameObject go, string path )
	{
		Transform t = go.transform.Find( path );
		UILabel[] label = t.GetComponents<UILabel>();
		return label.Length > 0 ? label[0].text : t.GetComponents<UISysFontLabel>()[0].Text;
	}

	static GameObject Child( Component c, string path )
	{
		return c.transform.Find( path ).gameObject;
	}

	[Fact]
	public void ThePagerSplits23ItemsIntoPagesOfTenAndAPageTurnRefillsTheList()
	{
		World.Begin();
		using( TestServer server = new TestServer() )
		{
			Screen_ItemList screen = Open( server );
			ListItem_PageSkip pager = One<ListItem_PageSkip>( screen );
			Assert.Equal( "10 20 30 40 50 60 70 80 90 100 [1/3]", Shown( screen ) );
			Assert.False( Child( pager, "PrevButton" ).activeSelf );

			Game.Tap( Child( pager, "NextButton" ) );
			Assert.Equal( "110 120 130 140 150 160 170 180 190 200 [2/3]", Shown( screen ) );
			Game.Tap( Child( pager, "NextButton" ) );
			Assert.Equal( "210 220 230 [3/3]", Shown( screen ) );
			Assert.False( Child( pager, "NextButton" ).activeSelf );
			// The rows of the pages left are gone from the scene, not only from the list.
			Assert.Equal( 3, screen.GetComponentsInChildren<ListItem_ItemList>( true ).Length );

			Game.Tap( Child( pager, "PrevButton" ) );
			Assert.Equal( "110 120 130 140 150 160 170 180 190 200 [2/3]", Shown( screen ) );

			// Another tab: the proteins, none held, one empty page and the empty-list background;
			// back on the foods, the first page.
			Game.Tap( Child( One<ItemTab>( screen ), "Tab" + (int)ItemServerData.ItemCategory.Protein ) );
			Assert.Equal( "[1/1]", Shown( screen ) );
			Assert.True( Child( screen, "NoItem_BG" ).activeSelf );
			Assert.False( Child( pager, "NextButton" ).activeSelf );
			Game.Tap( Child( One<ItemTab>( screen ), "Tab" + (int)ItemServerData.ItemCategory.Food ) );
			Assert.Equal( "10 20 30 40 50 60 70 80 90 100 [1/3]", Shown( screen ) );
			Assert.False( Child( screen, "NoItem_BG" ).activeSelf );
			Assert.False( Child( screen, "NoItem_Food" ).activeSelf );
		}
	}

	[Fact]
	public void TheSortDialogHandsBackTheChosenRowOnOkAndNothingOnClose()
	{
		World.Begin();
		using( TestServer server = new TestServer() )
		{
			Screen_ItemList screen = Open( server );
			Game.Tap( Child( screen, "SortButton" ) );
			Dialog_SortList dialog = One<Dialog_SortList>( screen );
			Assert.Equal( Localization.Localize( "ITEM_LIST_SORT_TITLE" ), dialog.SysFontLabels["PGM_Title"].Text );
			List<UIListItem> rows = dialog.UIListRoot.Items;
			Assert.Equal( new[] { Localization.Localize( "ITEM_LIST_SORT_TYPE_SELL_PRICE_UP" ), Localization.Localize( "ITEM_LIST_SORT_TYPE_SELL_PRICE_DW" ) },
				rows.ConvertAll( r => Label( r.gameObject, "PGM_Name" ) ) );
			Assert.Equal( new[] { true, false }, rows.ConvertAll( r => Child( r, "Check" ).activeSelf ) );

			// A row chosen and the dialog closed: -1, the order stays.
			Game.Tap( rows[1].gameObject );
			Assert.Equal( new[] { false, true }, rows.ConvertAll( r => Child( r, "Check" ).activeSelf ) );
			Game.Tap( Child( dialog, "CloseButton" ) );
			Assert.True( dialog == null );
			Assert.Equal( Localization.Localize( "ITEM_LIST_SORT_TYPE_SELL_PRICE_UP" ), screen.SysFontLabels["Label_Sort"].Text );
			Assert.Equal( "10 20 30 40 50 60 70 80 90 100 [1/3]", Shown( screen ) );

			// Chosen and confirmed: the list is sorted by it, from the first page, and the dialog
			// opens on it next time.
			Game.Tap( Child( screen, "SortButton" ) );
			dialog = One<Dialog_SortList>( screen );
			Game.Tap( dialog.UIListRoot.Items[1].gameObject );
			Game.Tap( Child( dialog, "OKButton" ) );
			Assert.True( dialog == null );
			Assert.Equal( Localization.Localize( "ITEM_LIST_SORT_TYPE_SELL_PRICE_DW" ), screen.SysFontLabels["Label_Sort"].Text );
			Assert.Equal( "230 220 210 200 190 180 170 160 150 140 [1/3]", Shown( screen ) );
			Game.Tap( Child( screen, "SortButton" ) );
			dialog = One<Dialog_SortList>( screen );
			Assert.Equal( new[] { false, true }, dialog.UIListRoot.Items.ConvertAll( r => Child( r, "Check" ).activeSelf ) );
		}
	}

	[Fact]
	public void TheSaleCountRunsFromOneToTheNumberHeldAndARefusedSaleChangesNothing()
	{
		World.Begin();
		using( TestServer server = new TestServer() )
		{
			server.Apis["/item_delete"] = b => Wire.Reply( (int)ServerResultCode.ERR_ITEM_DELETE.ToHexCode(), server.PlayerId );
			Screen_ItemList screen = Open( server );

			// The second food: two held.
			ListItem_ItemList second = screen.UIListRoot.Items[1].GetComponents<ListItem_ItemList>()[0];
			Game.Tap( Child( second, "SaleButton" ) );
			Dialog_ItemSaleCheck sale = One<Dialog_ItemSaleCheck>( screen );
			Game.Tap( Child( sale, "MinusButton" ) );
			Assert.Equal( "1/2", sale.SysFontLabels["PGM_SaleNum"].Text );
			Game.Tap( Child( sale, "PlusButton" ) );
			Game.Tap( Child( sale, "PlusButton" ) );
			Assert.Equal( new[] { "2/2", "40", "1000", "1040" }, new[] { sale.SysFontLabels["PGM_SaleNum"].Text,
				sale.SysFontLabels["PGM_SaleMoney"].Text, sale.SysFontLabels["PGM_BeforeMoney"].Text, sale.SysFontLabels["PGM_AfterMoney"].Text } );
			// Refused: the error is shown, and the dialog stays with nothing changed.
			Game.Tap( Child( sale, "Button1" ) );
			Assert.True( World.Until( () => (object)GameObject.Find( "Dialog_Message" ) != null ) );
			Game.Tap( Child( GameObject.Find( "Dialog_Message" ).transform, "Button1" ) );
			Assert.False( sale == null );
			Assert.Equal( 2, ItemList.GetDataFromIndex( 101 ).Count );
			Assert.Equal( 1000, PlayerData.Money );
		}
	}
}
