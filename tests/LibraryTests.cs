// The outside libraries and the platform stand-ins as the game's own code uses them: the saved
// version (MiniJSON, zlib) and the master data read through MsgPackHelper (BoxingPacker, zlib).
// Client boots and serves the client for the other tests too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MIRORIA;
using MIRORIA.Net;
using UnityEngine;
using Xunit;

/// <summary>
/// The boot scene's objects that requests need, pointed at a local server the way the debug menu's
/// "Edit IP" does (the LOCAL host's version URL, then SetDebugVersionInfo).
/// </summary>
static class Client
{
	public const int Ok = 0x1000;
	const string TablePath = "/data/file/param_other/0/";

	/// <summary>
	/// A server that names itself every host in its version answer, serves the master-data tables
	/// at the CDN layout of ItemTemplateManager, and hands every other path to answer.
	/// </summary>
	public static LocalHttp Serve( Func<string, byte[]> answer, Dictionary<string, byte[]> tables = null )
	{
		LocalHttp http = null;
		http = new LocalHttp( ( path, body ) => {
			if( path == "/system_get_version" ) return Reply( Ok, Version( http.Url ) );
			if( tables != null && path == TablePath + "filelist.json" ) return FileList( tables );
			if( tables != null && path.StartsWith( TablePath ) ) return tables[ path.Substring( TablePath.Length ) ];
			return answer( path );
		} );
		return http;
	}

	/// <summary>A reply to player 1.</summary>
	public static byte[] Reply( int code, params object[][] records )
	{
		return Wire.Reply( code, 1, records );
	}

	static object[] Version( string url )
	{
		return new object[] { 110, url, url, url, "ios-store", "android-store", 1, 2, 3, 4, 5, 6, 7, 8, 9 };
	}

	static byte[] FileList( Dictionary<string, byte[]> tables )
	{
		var json = new Dictionary<string, object>();
		foreach( var t in tables ) json[t.Key] = new Dictionary<string, object> { { "FileSize", t.Value.Length }, { "Hash", "h" + t.Value.Length } };
		return Encoding.UTF8.GetBytes( MiniJSON.Json.Serialize( json ) );
	}

	/// <summary>A table file as the CDN serves it: rows packed, then framed as MsgPackHelper.Uncompress reads it.</summary>
	public static byte[] Table( bool compress, params object[][] rows )
	{
		return Wire.Frame( new MsgPack.BoxingPacker().Pack( rows ), compress );
	}

	/// <summary>Starts the app as the boot scene does; the BGM player is there before the saved options are read.</summary>
	public static BGMPlayer StartApp()
	{
		GameObject go = new GameObject( "BGMPlayer" );
		go.AddComponent<AudioSource>();
		BGMPlayer bgm = go.AddComponent<BGMPlayer>();
		World.Add<MIRORIAApp>();
		Assert.True( World.Until( () => MIRORIAApp.IsInitialized ) );
		return bgm;
	}

	public static void Boot( LocalHttp http )
	{
		World.Add<SceneManager>();
		World.Add<MCNetManager>();
		World.Add<RequestManager>();
		World.Add<View_NowLoading>();
		StartApp();
		NetCache.SharedInstance.Init();
		PlayerData.Init();
		TeamList.Init();
		UnitList.Init();

		Array.Find( DebugClientVersion.Datas, d => d.host == DebugHosts.LOCAL ).versionUrl = http.Url;
		MIRORIAApp.VersionManager.SetDebugVersionInfo( DebugHosts.LOCAL );
		bool done = false;
		BridaFenWrapper.getInstance().Login();
		MIRORIAApp.VersionManager.DownloadVersionFile( ( isError, text ) => done = true );
		Assert.True( World.Until( () => done ) );
		Assert.False( MIRORIAApp.VersionManager.IsError );
	}

	public static NetResponse Send( ReqApiBase req )
	{
		NetResponse res = null;
		req.Connect( r => res = r );
		Assert.True( World.Until( () => res != null ) );
		return res;
	}

	/// <summary>Downloads the served tables and reads them, as the title does; LoadAll's answer.</summary>
	public static bool LoadMasterData()
	{
		ItemTemplateManager m = MIRORIAApp.ItemTemplateManager;
		AbstractAssetManager.ResultCode? prepared = null, loaded = null;
		m.PrepareDownload( MIRORIAApp.VersionManager.GetCdnServer(), 0, r => prepared = r );
		Assert.True( World.Until( () => prepared != null ) );
		Assert.Equal( AbstractAssetManager.ResultCode.Success, prepared );
		m.DownloadAssets( r => loaded = r );
		Assert.True( World.Until( () => loaded != null ) );
		Assert.Equal( AbstractAssetManager.ResultCode.Success, loaded );
		return m.LoadAll( false );
	}
}

public class VersionTests
{
	[Fact]
	public void TheVersionAnswerIsSavedAndTheSavedCopyHoldsEveryHostAndVersion()
	{
		World.Begin();
		using( LocalHttp http = Client.Serve( p => null ) )
		{
			Client.Boot( http );
			VersionManager vm = MIRORIAApp.VersionManager;
			Assert.Equal( http.Url, vm.GetApiServer() );
			Assert.True( vm.IsVersionUp( VersionType.param_other ) );

			Assert.True( vm.SaveRemoteVersion() );
			RocVersion local = new VersionManager().LocalVersion;
			Assert.NotNull( local );
			Assert.Equal( new[] { http.Url, http.Url, http.Url, "ios-store", "android-store" },
				new[] { local.HostApi, local.HostCdn, local.PioneerApi, local.IosStoreUrl, local.AndroidStoreUrl } );
			VersionType[] types = { VersionType.param_other, VersionType.param_unit, VersionType.param_gacha, VersionType.abundle_unit,
				VersionType.abundle_log, VersionType.abundle_map, VersionType.abundle_icon, VersionType.img_adbanner, VersionType.localize };
			Assert.Equal( new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, types.Select( t => local.GetVersion( t ) ).ToArray() );
		}
	}
}

public class TableFramingTests
{
	[Fact]
	public void TablesFramedCompressedOrPlainAreBothRead()
	{
		World.Begin();
		var tables = new Dictionary<string, byte[]> {
			{ "Tm_ticket_info", Client.Table( true, new object[] { 1, 99 }, new object[] { 2, 5 } ) },
			{ "Tm_unit_status_type_info", Client.Table( false, new object[] { 7, 1, 2, 3, 4, 5 } ) },
		};
		using( LocalHttp http = Client.Serve( p => null, tables ) )
		{
			Client.Boot( http );
			Assert.True( Client.LoadMasterData() );
			ItemTemplateManager m = MIRORIAApp.ItemTemplateManager;
			Assert.Equal( new[] { 99, 5 }, m.Get<Tm_ticket_info>().items.Select( i => i.ticket_count_max ).ToArray() );
			Tm_unit_status_type_info_list row = m.Get<Tm_unit_status_type_info>().GetDataFromStatusType( 7 );
			Assert.Equal( new[] { 1, 2, 3, 4, 5 }, new[] { row.life_form, row.attack_form, row.defense_form, row.search_form, row.move_form } );
		}
	}
}
