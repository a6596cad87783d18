// Rules of the game's own code that build on the engine: scene changes, one HTTP connection.
using System.Collections;
using ElbeRix.Unity;
using ElbeRix.Unity.Net;
using UnityEngine;
using Xunit;

public class SceneManagerTests
{
	static SceneManager Boot()
	{
		World.Begin();
		SceneManager sm = World.Add<SceneManager>();
		// The boot scene's fade, which the scenes' screens open with.
		World.Add<AnimationFade>();
		Engine.Run( 1 );
		return sm;
	}

	[Fact]
	public void GoToSceneLoadsByNameRefusesTheCurrentAndCachesOrDestroysThePrevious()
	{
		SceneManager sm = Boot();
		sm.GoToScene( "Scene_Tank" );
		Assert.True( World.Until( () => sm.CurrentScene != null ) );
		IScene tank = sm.CurrentScene;
		Assert.Equal( "Scene_Tank", tank.name );

		// The scene that is current is not loaded again.
		sm.GoToScene( "Scene_Tank" );
		Engine.Run( 5 );
		Assert.Same( tank, sm.CurrentScene );
		Assert.Equal( string.Empty, sm.NextSceneName );

		// Cached: kept, inactive, and found again by name.
		sm.GoToScene( "Scene_Quest", null, true );
		Assert.True( World.Until( () => sm.IsCurrentScene( "Scene_Quest" ) ) );
		Assert.True( sm.IsCachedScene( "Scene_Tank" ) );
		Assert.False( tank.gameObject.activeInHierarchy );

		// Not cached: destroyed.
		IScene quest = sm.CurrentScene;
		sm.GoToScene( "Scene_Tank" );
		Assert.True( World.Until( () => sm.IsCurrentScene( "Scene_Tank" ) ) );
		Assert.Same( tank, sm.CurrentScene );
		Engine.Run( 1 );
		Assert.True( quest == null );
		Assert.False( sm.IsCachedScene( "Scene_Quest" ) );
	}
}

public class MCNetConnectionTests
{
	static MCNetConnection Connect( string url, System.Action<MCNetConnection> done )
	{
		MCNetConnection con = new GameObject( "con" ).AddComponent<MCNetConnection>();
		con.DidLoadEvent += done;
		con.StartConnectPost( new MCNetConnectInfo( url, new byte[] { 1 } ) );
		return con;
	}

	[Fact]
	public void AServerThatNeverAnswersTimesOutAndTheConnectionDestroysItself()
	{
		World.Begin();
		using( LocalHttp http = new LocalHttp( ( p, b ) => null ) )
		{
			MCNetConnection seen = null;
			MCNetConnection con = Connect( http.Url + "/x", c => seen = c );
			// Time.timeScale shortens the 25 timeout seconds of game time to 2.5 real ones.
			Time.timeScale = 10;
			// The connection destroys itself after the callback, and a destroyed object equals null.
			Assert.True( World.Until( () => (object)seen != null, 120 ) );
			Assert.True( seen.IsTimeout );
			Assert.True( seen.IsError );
			Assert.Equal( "Time out", seen.ErrorString );
			Assert.Null( seen.ResponseData );
			Engine.Run( 1 );
			Assert.True( con == null );
		}
	}

	[Fact]
	public void AnHttpErrorIsReportedWithItsTextAndAReplyIsHandedOn()
	{
		World.Begin();
		using( LocalHttp http = new LocalHttp( ( p, b ) => p == "/ok" ? new byte[] { 7, 8 } : null ) )
		{
			MCNetConnection ok = null, bad = null;
			Connect( http.Url + "/ok", c => ok = c );
			Connect( "http://127.0.0.1:1/refused", c => bad = c );
			Assert.True( World.Until( () => (object)ok != null && (object)bad != null ) );
			Assert.False( ok.IsError );
			Assert.Equal( new byte[] { 7, 8 }, ok.ResponseData );
			Assert.True( bad.IsError );
			Assert.False( bad.IsTimeout );
			Assert.False( string.IsNullOrEmpty( bad.ErrorString ) );
		}
	}
}
