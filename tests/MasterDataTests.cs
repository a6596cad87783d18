// Master data, asset sets and the localisation as the title downloads them (Scene_Title's
// DownloadVersionFile and DownloadAssets steps through the managers MIRORIAApp holds), from a
// server on 127.0.0.1 in the CDN layout of AbstractAssetManager's and ItemTemplateManager's
// headers. TestServer and Game serve the view tests too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ElbeRix.Unity;
using MIRORIA;
using MIRORIA.Net;
using UnityEngine;
using Xunit;

/// <summary>
/// The version answer pointing every host at itself, the CDN sets (file lists with MD5 hashes) and
/// API replies set per test; an API with no reply set answers success with no records.
/// </summary>
sealed class TestServer : IDisposable
{
	public readonly LocalHttp Http;
	public readonly Dictionary<VersionType, int> Versions = new Dictionary<VersionType, int>();
	public readonly Dictionary<VersionType, Dictionary<string, byte[]>> Sets = new Dictionary<VersionType, Dictionary<string, byte[]>>();
	public readonly Dictionary<string, Func<string, byte[]>> Apis = new Dictionary<string, Func<string, byte[]>>();
	public int PlayerId = 5;
	// Paths it never answers.
	public Func<string, bool> Hold = p => false;

	public TestServer()
	{
		Http = new LocalHttp( Answer );
	}

	/// <summary>A master-data table: its rows packed and framed as the CDN holds them.</summary>
	public void Table( string name, params object[][] rows )
	{
		Set( VersionType.param_other )[name] = Wire.Frame( new MsgPack.BoxingPacker().Pack( rows ), true );
	}

	public Dictionary<string, byte[]> Set( VersionType kind )
	{
		if( !Sets.ContainsKey( kind ) ) Sets[kind] = new Dictionary<string, byte[]>();
		return Sets[kind];
	}

	/// <summary>The CDN paths that were fetched, e.g. "abundle_icon/3/00400010".</summary>
	public List<string> Fetched()
	{
		lock( Http.Paths ) return Http.Paths.FindAll( p => p.StartsWith( "/data/file/" ) ).ConvertAll( p => p.Substring( 11 ) );
	}

	byte[] Answer( string path, byte[] body )
	{
		if( Hold( path ) ) return null;
		if( path.StartsWith( "/data/file/" ) )
		{
			string[] part = path.Substring( 11 ).Split( new[] { '/' }, 3 );
			VersionType kind = (VersionType)Enum.Parse( typeof( VersionType ), part[0] );
			Dictionary<string, byte[]> set = Set( kind );
			if( part[2] != "filelist.json" ) return set[part[2]];
			StringBuilder json = new StringBuilder( "{" );
			foreach( KeyValuePair<string, byte[]> file in set )
			{
				if( json.Length > 1 ) json.Append( "," );
				json.AppendFormat( "\"{0}\":{{\"FileSize\":{1},\"Hash\":\"{2}\"}}", file.Key, file.Value.Length,
					Convert.ToHexString( System.Security.Cryptography.MD5.HashData( file.Value ) ) );
			}
			return Encoding.UTF8.GetBytes( json.Append( "}" ).ToString() );
		}
		if( path == "/system_get_version" )
		{
			return Wire.Reply( 0x1000, 0, new object[] { (int)ServerClassCode.RocVersion, Http.Url, Http.Url, Http.Url, "", "",
				V( VersionType.param_other ), V( VersionType.param_unit ), V( VersionType.param_gacha ), V( VersionType.abundle_unit ),
				V( VersionType.abundle_log ), V( VersionType.abundle_map ), V( VersionType.abundle_icon ), 0, V( VersionType.localize ) } );
		}
		Func<string, byte[]> api;
		return Apis.TryGetValue( path, out api ) ? api( Encoding.UTF8.GetString( body ) ) : Wire.Reply( 0x1000, PlayerId );
	}

	int V( VersionType kind )
	{
		int v;
		return Versions.TryGetValue( kind, out v ) ? v : 0;
	}

	public void Dispose()
	{
		Http.Dispose();
	}
}

/// <summary>The boot scene's objects and the title's steps, as Scene_Boot and Scene_Title run them.</summary>
static class Game
{
	/// <summary>The objects of the boot scene, Scene_Boot's start, and the client pointed at the server (the debug menu's LOCAL host).</summary>
	public static void Boot( TestServer server )
	{
		World.Add<MCNetManager>();
		World.Add<RequestManager>();
		World.Add<View_NowLoading>();
		World.Add<SceneManager>();
		World.Add<AnimationFade>();
		// The BGM player's object carries its AudioSource.
		GameObject bgm = new GameObject( "BGMPlayer" );
		bgm.AddComponent<AudioSource>();
		bgm.AddComponent<BGMPlayer>();
		World.Add<MIRORIAApp>();
		Assert.True( World.Until( () => MIRORIAApp.IsInitialized ) );
		SceneManager.SharedInstance.Init();
		RequestManager.SharedInstance.Init();
		NetCache.SharedInstance.Init();
		Localization.instance.currentLanguage = NCLanguage.Japanese.ToString();
		Array.Find( DebugClientVersion.Datas, d => d.host == DebugHosts.LOCAL ).versionUrl = server.Http.Url;
		MIRORIAApp.VersionManager.SetDebugVersionInfo( DebugHosts.LOCAL );
	}

	/// <summary>
	/// Scene_Title's DownloadVersionFile and DownloadAssets: the version, the master data held, the
	/// lists of the sets whose version changed and of the master data, the files, then the texts and
	/// tables read back. The result of the first set that fails, else Success.
	/// </summary>
	public static AbstractAssetManager.ResultCode Download()
	{
		VersionManager version = MIRORIAApp.VersionManager;
		version.InitRemoteVersion();
		version.LoadLocalVersion();
		BridaFenWrapper.getInstance().Login();	// the title's platform sign-in: the request carries its open id
		version.DownloadVersionFile( null );
		Assert.True( World.Until( () => !version.IsConnecting ) );
		Assert.False( version.IsError );

		ItemTemplateManager master = MIRORIAApp.ItemTemplateManager;
		master.IsForceUpdate = ( master.LoadAll( true ) == false );
		AbstractAssetManager[] sets = { MIRORIAApp.MapAssetManager, MIRORIAApp.PioneerLogAssetManager, MIRORIAApp.IconAssetManager,
			MIRORIAApp.UnitAssetManager, MIRORIAApp.LocalizeManager, master };
		foreach( AbstractAssetManager set in sets )
		{
			bool done = false;
			if( set == master )
			{
				set.PrepareDownload( version.GetCdnServer(), 0, r => done = true );
			}
			else
			{
				set.Init();
				if( !version.IsVersionUp( set.Kind ) ) continue;
				set.PrepareDownload( version.GetCdnServer(), version.GetRemoteVersion( set.Kind ), r => done = true );
			}
			Assert.True( World.Until( () => done ) );
			if( set.Result != AbstractAssetManager.ResultCode.Success && set != master ) return set.Result;
		}
		foreach( AbstractAssetManager set in sets )
		{
			if( set.DownloadFileCount <= 0 ) continue;
			bool done = false;
			set.DownloadAssets( r => done = true );
			Assert.True( World.Until( () => done ) );
			if( set.Result != AbstractAssetManager.ResultCode.Success ) return set.Result;
		}
		version.SaveRemoteVersion();
		MIRORIAApp.LocalizeManager.Load();
		Localization.Reload( Localization.instance.currentLanguage );
		master.LoadAll( false );
		master.Get<Tm_pioneer_chapter>().Init();
		return AbstractAssetManager.ResultCode.Success;
	}

	/// <summary>One request as the title's steps send it: connected, waited for, answered without error.</summary>
	public static NetResponse Request( NetCommand command )
	{
		ReqApiBase req = command.ToRequest();
		req.Connect();
		Assert.True( World.Until( () => !req.IsConnecting ) );
		Assert.False( req.Response.IsError );
		return req.Response;
	}

	/// <summary>A tap on a button, as the start's "tap": only while input is allowed and the object is shown.</summary>
	public static void Tap( GameObject go )
	{
		Assert.True( UICamera.allowInput );
		Assert.True( go.activeInHierarchy );
		go.SendMessage( "OnClick", SendMessageOptions.DontRequireReceiver );
		Engine.Run( 1 );
	}
}

public class MasterDataDownloadTests
{
	[Fact]
	public void TheTitleDownloadServesTheTablesAndTextsThroughTheLookups()
	{
		World.Begin();
		using( TestServer server = new TestServer() )
		{
			string tag = Guid.NewGuid().ToString( "N" );
			server.Versions[VersionType.localize] = 2;
			server.Set( VersionType.localize )["Japanese.txt"] = Encoding.UTF8.GetBytes(
				"SKILL_NAME_00300005 = Fireball " + tag + "\nTITLE_PRESS_START = Touch\\nto start " + tag + "\n" );
			// Columns: unit_status_id, rarity, life, life_max, attack, attack_max, ...
			server.Table( "Tm_unit_status_info",
				new object[] { 0x100010, 0, 10, 20, 3, 6, 4, 8, 5, 10, 6, 12, 100, 1, 5, 10 },
				new object[] { 0x100010, 1, 15, 30, 7, 14, 4, 8, 5, 10, 6, 12, 200, 1, 5, 10 },
				new object[] { 0x100011, 1, 99, 99, 99, 99, 9, 9, 9, 9, 9, 9, 900, 1, 5, 10 } );
			server.Table( "Tm_skill_info", new object[] { 0x300005, 1, 2, 50, 30, 0, 1000, 500, 1000 } );
			ulong day = 86400, t0 = 1700000000;
			server.Table( "Tm_event_list", new object[] { 7, 0, t0, t0 + day, t0 + 3 * day, t0 + 5 * day, 0, 0, "Spring", 0, 0, 0, 0, 0, 0, 0, 0, 0 } );

			Game.Boot( server );
			Assert.Equal( AbstractAssetManager.ResultCode.Success, Game.Download() );

			ItemTemplateManager master = MIRORIAApp.ItemTemplateManager;
			Tm_unit_status_info_list unit = master.Get<Tm_unit_status_info>().GetDataFromStatusIDWithRarity( 0x100010, 1 );
			Assert.Equal( new[] { 15, 30, 7, 14, 200 }, new[] { unit.life, unit.life_max, unit.attack, unit.attack_max, unit.sale_value } );
			Assert.Null( master.Get<Tm_unit_status_info>().GetDataFromStatusIDWithRarity( 0x100011, 0 ) );

			Tm_skill_info_list skill = master.Get<Tm_skill_info>().GetDataFromSkillID( 0x300005 );
			Assert.Equal( "Fireball " + tag, skill.SkillName );
			Assert.Equal( "Fireball " + tag + "Lv2", skill.GetSkillName( 2 ) );
			Assert.Equal( "Touch\nto start " + tag, Localization.Localize( "TITLE_PRESS_START" ) );

			Tm_event_list_list ev = master.Get<Tm_event_list>().GetDataFromID( 7 );
			Assert.Equal( "Spring", ev.name );
			EventState[] seen = new EventState[5];
			ulong[] at = { t0 - 1, t0, t0 + day, t0 + 3 * day, t0 + 5 * day };
			try
			{
				for( int i = 0; i < at.Length; i++ )
				{
					MCSystem.ServerTimeGap = (long)at[i] - MCSystem.GetUnixLocalTime();
					seen[i] = ev.State;
				}
			}
			finally
			{
				MCSystem.ServerTimeGap = 0;
			}
			Assert.Equal( new[] { EventState.NONE, EventState.READY, EventState.OPEN, EventState.CLOSE, EventState.NONE }, seen );

			// A table the server never delivered is served empty.
			Assert.Empty( master.Get<Tm_weapon_info>().items );
		}
	}

	static List<string> FetchedSince( TestServer server, int count, string prefix )
	{
		return server.Fetched().GetRange( count, server.Fetched().Count - count ).FindAll( p => p.StartsWith( prefix ) );
	}

	[Fact]
	public void AnAssetSetIsFetchedOnceAndAtANewVersionOnlyTheFileThatChanged()
	{
		World.Begin();
		using( TestServer server = new TestServer() )
		{
			server.Versions[VersionType.abundle_icon] = 3;
			server.Set( VersionType.abundle_icon )["00400010"] = new byte[] { 1 };
			server.Set( VersionType.abundle_icon )["forest/000000ff"] = new byte[] { 2 };
			server.Table( "Tm_ticket_info", new object[] { 1, 99 } );
			Game.Boot( server );
			Assert.Equal( AbstractAssetManager.ResultCode.Success, Game.Download() );
			Assert.Equal( new[] { "abundle_icon/3/filelist.json", "abundle_icon/3/00400010", "abundle_icon/3/forest/000000ff" },
				FetchedSince( server, 0, "abundle_icon/" ) );
			Assert.Equal( new[] { "param_other/0/filelist.json", "param_other/0/Tm_ticket_info" }, FetchedSince( server, 0, "param_other/" ) );

			// The next start of the app: nothing of the same version is fetched again, the master
			// data list only is read, and what is held is loaded.
			Engine.Reset();
			Game.Boot( server );
			int count = server.Fetched().Count;
			Assert.Equal( AbstractAssetManager.ResultCode.Success, Game.Download() );
			Assert.Equal( new[] { "param_other/0/filelist.json" }, FetchedSince( server, count, "" ) );
			Assert.Equal( 99, MIRORIAApp.ItemTemplateManager.Get<Tm_ticket_info>().items[0].ticket_count_max );
			UnityEngine.Object asset = null, missing = null;
			bool failed = true, missingFailed = false;
			MIRORIAApp.IconAssetManager.Load( "forest/000000ff", ( a, e ) => { asset = a; failed = e; } );
			MIRORIAApp.IconAssetManager.Load( "00400099", ( a, e ) => { missing = a; missingFailed = e; } );
			Assert.False( failed );
			Assert.True( asset is GameObject );
			Assert.True( missingFailed );
			Assert.Null( missing );

			// A new version in which one file changed: only that one is fetched.
			server.Versions[VersionType.abundle_icon] = 4;
			server.Set( VersionType.abundle_icon )["00400010"] = new byte[] { 9 };
			count = server.Fetched().Count;
			Assert.Equal( AbstractAssetManager.ResultCode.Success, Game.Download() );
			Assert.Equal( new[] { "abundle_icon/4/filelist.json", "abundle_icon/4/00400010" }, FetchedSince( server, count, "abundle_icon/" ) );
		}
	}

	[Fact]
	public void AnInterruptedDownloadKeepsWhatArrivedAndFetchesTheRestAtTheNextTitle()
	{
		World.Begin();
		bool hang = true;
		using( TestServer server = new TestServer() )
		{
			server.Versions[VersionType.abundle_map] = 1;
			Dictionary<string, byte[]> map = server.Set( VersionType.abundle_map );
			map["world/World_01"] = new byte[] { 1 };
			map["world/World_02"] = new byte[] { 2 };
			map["world/World_03"] = new byte[] { 3 };
			server.Hold = p => hang && p.EndsWith( "World_02" );
			Game.Boot( server );
			// World_02 is never answered: the connection times out (25 game seconds, run ten
			// times faster).
			Time.timeScale = 10;
			Assert.Equal( AbstractAssetManager.ResultCode.ConnectionError, Game.Download() );
			Time.timeScale = 1;
			Assert.Equal( new[] { "abundle_map/1/filelist.json", "abundle_map/1/world/World_01", "abundle_map/1/world/World_02" },
				FetchedSince( server, 0, "abundle_map/" ) );

			// The version was not kept, so the next title reads the list again and fetches only
			// what did not arrive.
			hang = false;
			int count = server.Fetched().Count;
			Assert.Equal( AbstractAssetManager.ResultCode.Success, Game.Download() );
			Assert.Equal( new[] { "abundle_map/1/filelist.json", "abundle_map/1/world/World_02", "abundle_map/1/world/World_03" },
				FetchedSince( server, count, "abundle_map/" ) );
		}
	}

	[Fact]
	public void AHeldTableThatCannotBeReadMakesTheTitleFetchEveryTableAgain()
	{
		World.Begin();
		using( TestServer server = new TestServer() )
		{
			server.Table( "Tm_ticket_info", new object[] { 1, 99 } );
			server.Table( "Tm_unlock_list", new object[] { 4, 8 } );
			Game.Boot( server );
			Assert.Equal( AbstractAssetManager.ResultCode.Success, Game.Download() );

			// The held copy of one table is damaged.
			string folder = MCSystem.CachesDirectoryPath + "/" + MD5.ComputeHash( "assetbundle" ) + "/param_other/";
			File.WriteAllBytes( folder + MD5.ComputeHash( "Tm_unlock_list" ), new byte[] { 0, 1, 2 } );
			int count = server.Fetched().Count;
			Assert.Equal( AbstractAssetManager.ResultCode.Success, Game.Download() );
			Assert.Equal( new[] { "param_other/0/filelist.json", "param_other/0/Tm_ticket_info", "param_other/0/Tm_unlock_list" },
				FetchedSince( server, count, "" ) );
			Assert.Equal( 8, MIRORIAApp.ItemTemplateManager.Get<Tm_unlock_list>().items[0].unlock_open_id );
			Assert.True( MIRORIAApp.ItemTemplateManager.LoadAll( true ) );
		}
	}
}
