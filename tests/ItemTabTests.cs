// The game's tab bar of the item, event and picture-book lists (ItemTab): its labels as the code
// set them, a tab's click reaching the handler, and the shown tab's disabled button dropping the
// click.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TabBarTests
{
	// As the start's "tap": while input is allowed, to an object that is shown.
	static void Tap( GameObject go )
	{
		Assert.True( UICamera.allowInput && go.activeInHierarchy );
		go.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
	}

	[Fact]
	public void ATabShowsItsLabelATapSelectsItAndTheShownTabTakesNoTap()
	{
		World.Begin();
		// As Screen_ItemList builds its tab bar: its Tab prefab cloned under its anchor.
		Screen_ItemList screen = World.Add<Screen_ItemList>();
		ItemTab tabs = MCUIManager.CreateChild( screen.TabAnchor, screen.Tab ).GetComponent<ItemTab>();
		List<int> selected = new List<int>();
		tabs.Init( id => selected.Add( id ) );
		tabs.AddTab( 0, "Food" );
		tabs.AddTab( 4, "Equipment" );
		tabs.UpdateDisp( 0 );
		GameObject food = tabs.transform.Find( "Tab0" ).gameObject, equipment = tabs.transform.Find( "Tab4" ).gameObject;
		Assert.Equal( "Food", food.transform.Find( "Label" ).GetComponent<UISysFontLabel>().Text );
		Assert.Equal( "Equipment", equipment.transform.Find( "Label" ).GetComponent<UISysFontLabel>().Text );

		Tap( food );
		Assert.Empty( selected );
		Tap( equipment );
		Assert.Equal( new[] { 4 }, selected );
		Tap( equipment );
		Tap( food );
		Assert.Equal( new[] { 4, 0 }, selected );
	}
}
