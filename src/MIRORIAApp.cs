using System;
using UnityEngine;
using ElbeRix.Unity;
using MIRORIA.Net;

/// <summary>
/// アプリのルート。起動シーンに置かれ、保存データ、バージョン、アセットとマスタの管理を持つ。
/// The managers are made in Start, after every object of the boot scene has run Awake (reading the
/// saved options sets the BGM player's mute). Scene_Boot waits for IsInitialized.
/// </summary>
public class MIRORIAApp : MonoBehaviour
{
	/// <summary>
	/// Seconds between two server time requests while IsEnableGetServerTime is set.
	/// </summary>
	static readonly float SERVER_TIME_INTERVAL = 60f;	// サーバ時刻を取りに行く間隔

	#region properties
	public static bool IsInitialized { get; private set; }

	// 保存データ
	public static LocalData LocalData { get; private set; }
	// バージョン
	public static VersionManager VersionManager { get; private set; }
	// アセット
	public static AssetBundleManager MapAssetManager { get; private set; }
	public static AssetBundleManager PioneerLogAssetManager { get; private set; }
	public static AssetBundleManager IconAssetManager { get; private set; }
	public static AssetBundleManager UnitAssetManager { get; private set; }
	// 言語
	public static LocalizeManager LocalizeManager { get; private set; }
	// マスタ
	public static ItemTemplateManager ItemTemplateManager { get; private set; }

	/// <summary>
	/// While set, the server time is fetched now and then, and MCSystem.ServerTimeGap follows it.
	/// Turning it off forgets the request in flight (a request queue being stopped never answers
	/// it) and the wait, so the next time it is set the time is fetched at once.
	/// </summary>
	public static bool IsEnableGetServerTime
	{
		get { return _isEnableGetServerTime; }
		set
		{
			_isEnableGetServerTime = value;
			if ( !value )
			{
				_serverTimeRequest = null;
				_nextServerTime = 0f;
			}
		}
	}
	#endregion properties

	static bool _isEnableGetServerTime = false;
	// 次にサーバ時刻を取りに行く時刻(realtimeSinceStartup)
	static float _nextServerTime = 0f;
	static ReqApiSystemGetServerTime _serverTimeRequest = null;

	void Awake()
	{
		DontDestroyOnLoad( gameObject );
	}

	void Start()
	{
		MapAssetManager = new AssetBundleManager( VersionType.abundle_map );
		PioneerLogAssetManager = new AssetBundleManager( VersionType.abundle_log );
		IconAssetManager = new AssetBundleManager( VersionType.abundle_icon );
		UnitAssetManager = new AssetBundleManager( VersionType.abundle_unit );
		LocalizeManager = new LocalizeManager();
		ItemTemplateManager = new ItemTemplateManager();

		MapAssetManager.Init();
		PioneerLogAssetManager.Init();
		IconAssetManager.Init();
		UnitAssetManager.Init();
		LocalizeManager.Init();
		ItemTemplateManager.Init();

		LocalData = new LocalData();
		LocalData.ReadFromFile();

		VersionManager = new VersionManager();

		IsInitialized = true;
	}

	void OnDestroy()
	{
		IsInitialized = false;
		IsEnableGetServerTime = false;
	}

	void Update()
	{
		UpdateServerTime();
	}

	// サーバ時刻の取得
	void UpdateServerTime()
	{
		if ( !IsEnableGetServerTime )
		{
			return;
		}
		if ( _serverTimeRequest != null && _serverTimeRequest.IsConnecting )
		{
			return;
		}
		if ( Time.realtimeSinceStartup < _nextServerTime )
		{
			return;
		}
		_nextServerTime = Time.realtimeSinceStartup + SERVER_TIME_INTERVAL;

		ReqApiSystemGetServerTime req = NetCommand.REQ_API_SYSTEM_GET_SERVER_TIME.ToRequest() as ReqApiSystemGetServerTime;
		// A background request: no loading view.
		req.IsDisplayLoading = false;
		_serverTimeRequest = req;
		req.Connect( ( response ) => {
			if ( response.IsError || response.Result == null || !response.Result.ContainsKey( ServerClassCode.RocServerTime ) )
			{
				return;
			}
			RocServerTime ro = response.Result[ServerClassCode.RocServerTime] as RocServerTime;
			MCSystem.ServerTimeGap = ro.ServerTime - MCSystem.GetUnixLocalTime();
		} );
	}
}
