using System;
using System.Collections.Generic;
using System.Text;
using ElbeRix.Unity;

namespace MIRORIA.Net
{
	/// <summary>
	/// APIリクエストの基底
	/// </summary>
	/// <remarks>
	/// Wire contract (the game server follows it):
	/// - Path: every API is one POST to server + RemotePath, RemotePath = "/" + ApiName + ToURLQuery(),
	///   e.g. "/unit_get_list". ToURLQuery is empty here; a request that builds a query starts it
	///   with "?". The server is VersionUrl for system_get_version, the PioneerApi host for an
	///   ApiName starting with "pioneer_" (IsPioneerApi), the HostApi host for the rest.
	/// - Body: UTF-8 form text "k=v&k=v..." (values are sent as they are; callers escape free
	///   text). The base fields come first, in this order:
	///   player_id (the id of the sign-in reply, 0 before it), debug (0), api_version
	///   (VersionManager.CurrentVersion), os ("android"), then the versions of the data the client
	///   holds, 0 when unknown: abundle_unit, abundle_log, abundle_map, abundle_icon, param_other,
	///   param_unit, param_gacha, localize. The request's own fields follow.
	/// - Hash: ToPostDataWithHash appends "&hash=" + MD5 (lowercase hex) of the UTF-16LE bytes of
	///   the text before it (ElbeRix.Unity.MD5.ComputeHash). Nothing checks it on the client.
	/// - Reply: the bytes NetCache.Update reads (see NetCache). The records of a good reply are
	///   merged into the data holders (UpdateHolders), so a reply that changes what the player
	///   holds carries the changed records (e.g. unit_cheng_weapon: the unit and the weapons).
	/// </remarks>
	public abstract class ReqApiBase
	{
		/// <summary>
		/// 通信終了時のコールバック
		/// </summary>
		private Action<NetResponse> m_callback;

		public ReqApiBase()
		{
			IsDisplayLoading = true;
#if UNITY_ANDROID
			os = "android";
#else
			os = "ios";
#endif
		}

		#region 固有プロパティ
		/// <summary>
		/// API名
		/// </summary>
		public abstract string ApiName { get; }
		public abstract bool IsSync { get; }
		public abstract bool IsSecure { get; }
		#endregion

		#region 共通プロパティ
		public int player_id { get; set; }
		public int debug { get; set; }
		public uint api_version { get; private set; }
		public string os { get; private set; }
		public int abundle_unit { get; private set; }
		public int abundle_log { get; private set; }
		public int abundle_map { get; private set; }
		public int abundle_icon { get; private set; }
		public int param_other { get; private set; }
		public int param_unit { get; private set; }
		public int param_gacha { get; private set; }
		public int localize { get; private set; }

		/// <summary>
		/// 生成したコマンド
		/// </summary>
		public NetCommand Command { get; private set; }

		/// <summary>
		/// 通信中か(Connectからコールバックまで)
		/// </summary>
		public bool IsConnecting { get; private set; }

		/// <summary>
		/// 通信結果。DidLoadまではnull
		/// </summary>
		public NetResponse Response { get; private set; }

		public bool IsError { get { return Response == null || Response.IsError; } }

		/// <summary>
		/// 通信中のローディング表示
		/// </summary>
		public bool IsDisplayLoading { get; set; }

		/// <summary>
		/// パスファインダー用のサーバを使うか
		/// </summary>
		public bool IsPioneerApi { get { return ApiName.StartsWith("pioneer_"); } }

		/// <summary>
		/// APIホスト以下のパス
		/// </summary>
		public string RemotePath { get { return "/" + ApiName + ToURLQuery(); } }
		#endregion

		public void SetCommand(NetCommand cmd)
		{
			Command = cmd;
		}

		/// <summary>
		/// クライアントとデータのバージョンを設定
		/// </summary>
		public void SetVersions()
		{
			VersionManager manager = MIRORIAApp.VersionManager;
			api_version = manager.CurrentVersion;
			// The data in use is that of the last version answer, else of the saved one.
			RocVersion version = manager.RemoteVersion != null ? manager.RemoteVersion : manager.LocalVersion;
			if (version == null) {
				version = new RocVersion();
			}
			abundle_unit = version.GetVersion(VersionType.abundle_unit);
			abundle_log = version.GetVersion(VersionType.abundle_log);
			abundle_map = version.GetVersion(VersionType.abundle_map);
			abundle_icon = version.GetVersion(VersionType.abundle_icon);
			param_other = version.GetVersion(VersionType.param_other);
			param_unit = version.GetVersion(VersionType.param_unit);
			param_gacha = version.GetVersion(VersionType.param_gacha);
			localize = version.GetVersion(VersionType.localize);
		}

		#region 共通処理
		/// <summary>
		/// 値が正常か検査
		/// </summary>
		public virtual bool IsValid()
		{
			if (!IsValid_int(player_id, true, 0, int.MaxValue)) return false;
			if (!IsValid_int(debug, true, 0, 1)) return false;
			if (!IsValid_string(os, true)) return false;
			return true;
		}

		/// <summary>
		/// An int is always present, so only the range counts.
		/// </summary>
		protected bool IsValid_int(int value, bool required, int min, int max)
		{
			return value >= min && value <= max;
		}

		protected bool IsValid_string(string value, bool required)
		{
			if (required && string.IsNullOrEmpty(value)) return false;
			return true;
		}

		/// <summary>
		/// サーバに渡すPOSTデータを生成
		/// </summary>
		public virtual string ToPostData()
		{
			var sb = new StringBuilder();
			sb.Append("player_id=" + player_id);
			sb.Append("&debug=" + debug);
			sb.Append("&api_version=" + api_version);
			sb.Append("&os=" + os);
			sb.Append("&abundle_unit=" + abundle_unit);
			sb.Append("&abundle_log=" + abundle_log);
			sb.Append("&abundle_map=" + abundle_map);
			sb.Append("&abundle_icon=" + abundle_icon);
			sb.Append("&param_other=" + param_other);
			sb.Append("&param_unit=" + param_unit);
			sb.Append("&param_gacha=" + param_gacha);
			sb.Append("&localize=" + localize);
			return sb.ToString();
		}

		/// <summary>
		/// URLに付けるクエリ。基底は空
		/// </summary>
		public virtual string ToURLQuery()
		{
			return string.Empty;
		}

		public string ToPostDataWithHash()
		{
			string post = ToPostData();
			return post + "&hash=" + MD5.ComputeHash(post);
		}

		/// <summary>
		/// APIに渡すパラメータを配列化
		/// </summary>
		public virtual object[] Pack()
		{
			var param = new List<object>();
			param.Add(player_id);
			param.Add(debug);
			param.Add(api_version);
			param.Add(os);
			param.Add(abundle_unit);
			param.Add(abundle_log);
			param.Add(abundle_map);
			param.Add(abundle_icon);
			param.Add(param_other);
			param.Add(param_unit);
			param.Add(param_gacha);
			param.Add(localize);
			return param.ToArray();
		}

		public virtual void Unpack(object[] obj, ref int count)
		{
			player_id = Convert.ToInt32(obj[count++]);
			debug = Convert.ToInt32(obj[count++]);
			api_version = Convert.ToUInt32(obj[count++]);
			os = Encoding.UTF8.GetString(obj[count++] as byte[]);
			abundle_unit = Convert.ToInt32(obj[count++]);
			abundle_log = Convert.ToInt32(obj[count++]);
			abundle_map = Convert.ToInt32(obj[count++]);
			abundle_icon = Convert.ToInt32(obj[count++]);
			param_other = Convert.ToInt32(obj[count++]);
			param_unit = Convert.ToInt32(obj[count++]);
			param_gacha = Convert.ToInt32(obj[count++]);
			localize = Convert.ToInt32(obj[count++]);
		}

		/// <summary>
		/// 通信後処理
		/// </summary>
		public virtual void PostConnectProcess()
		{
		}

		public string GetErrorString(ServerResultCode code)
		{
			return code.ToErrorString();
		}
		#endregion

		#region 通信
		/// <summary>
		/// 通信開始。RequestManagerの待ち行列に入れる
		/// </summary>
		public void Connect(Action<NetResponse> callback = null)
		{
			m_callback = callback;
			Response = null;
			IsConnecting = true;
			// An invalid request is not sent: it ends at once as a failed request.
			if (!IsValid()) {
				DidLoad(null, new NetResponse("invalid request: " + ApiName));
				return;
			}
			RequestManager.SharedInstance.EnqueueConnect(this);
		}

		/// <summary>
		/// 通信終了。結果を保持し、各データに反映し、後処理とコールバックを行う
		/// </summary>
		public void DidLoad(MCNetConnection con, NetResponse response)
		{
			Response = response;
			if (!response.IsError) {
				UpdateHolders(response.ResultFull);
			}
			PostConnectProcess();
			IsConnecting = false;
			if (m_callback != null) {
				m_callback(response);
			}
		}

		/// <summary>
		/// Hands every record of a good reply, in reply order, to the data holder that takes it.
		/// Records that need the request's own fields (a map or team number) are stored by that
		/// request's PostConnectProcess.
		/// </summary>
		private static void UpdateHolders(List<KeyValuePair<ServerClassCode, IMsgPack>> records)
		{
			foreach (var record in records) {
				RocPlayerSync sync = PlayerData.PlayerSync;
				switch (record.Key) {
				// プレイヤー
				case ServerClassCode.RocLoginPlayer: {
					var ro = record.Value as RocLoginPlayer;
					PlayerData.UpdateFrom(ro);
					RequestManager.SharedInstance.CurrentPlayerId = ro.PlayerId;
					break;
				}
				case ServerClassCode.RocPlayerSync: PlayerData.UpdateFrom(record.Value as RocPlayerSync); break;
				case ServerClassCode.RocPlayerAsync: PlayerData.UpdateFrom(record.Value as RocPlayerAsync); break;
				case ServerClassCode.RocLoginBonusInfo: PlayerData.UpdateFrom(record.Value as RocLoginBonusInfo); break;
				case ServerClassCode.RocEventLoginBonusInfo: PlayerData.UpdateFrom(record.Value as RocEventLoginBonusInfo); break;
				case ServerClassCode.RocPresentList: PlayerData.UpdateFrom(record.Value as RocPresentList); break;
				case ServerClassCode.RocMoneyInfo: if (sync != null) sync.SetMoneyInfo(record.Value as RocMoneyInfo); break;
				case ServerClassCode.RocFoodInfo: if (sync != null) sync.SetFoodInfo(record.Value as RocFoodInfo); break;
				case ServerClassCode.RocMaxInfo: if (sync != null) sync.UpdateFrom(record.Value as RocMaxInfo); break;
				case ServerClassCode.RocTutorialStep: {
					var ro = record.Value as RocTutorialStep;
					PlayerData.UpdateFrom(ro);
					if (sync != null) sync.UpdateFrom(ro);
					UnitList.UpdateFrom(ro.UnitList);
					EquipmentList.UpdateFrom(ro.WeaponList);
					ItemList.UpdateFrom(ro.ItemList);
					TicketList.UpdateFrom(ro.TicketList);
					break;
				}
				case ServerClassCode.RocPresentGain: {
					var ro = record.Value as RocPresentGain;
					if (sync != null) sync.UpdateFrom(ro);
					var presents = NetCache.SharedInstance.Get(ServerClassCode.RocPresentList) as RocPresentList;
					if (presents != null) {
						presents.UpdateFrom(ro);
						PlayerData.UpdateFrom(presents);
					}
					UpdateGains(ro.UnitList, ro.WeaponList, ro.ItemList, ro.PioneerMapList, ro.MapQuestList, ro.TicketList, ro.RecipeList);
					foreach (var point in ro.ForestPointInfo) {
						ForestData.Set(point);
					}
					break;
				}
				case ServerClassCode.RocBridafenPaymentEnd: {
					var ro = record.Value as RocBridafenPaymentEnd;
					if (sync != null) {
						sync.UpdateFrom(ro);
						sync.SetFoodInfo(ro.FoodInfo);
					}
					UpdateGains(ro.UnitList, ro.WeaponList, ro.ItemList, ro.PioneerMapList, ro.MapQuestList, ro.TicketList, ro.RecipeList);
					break;
				}
				case ServerClassCode.RocShopBuy: {
					var ro = record.Value as RocShopBuy;
					if (sync != null) {
						sync.SetMoneyInfo(ro.MoneyInfo);
						sync.SetFoodInfo(ro.FoodInfo);
						sync.UpdateFrom(ro.MaxList);
					}
					UpdateGains(ro.UnitList, ro.WeaponList, ro.ItemList, ro.PioneerMapList, ro.MapQuestList, ro.TicketList, ro.RecipeList);
					UpdateTicketShopInfos(ro.TicketShopInfo);
					ForestData.Set(ro);
					break;
				}
				case ServerClassCode.RocItemUse: {
					var ro = record.Value as RocItemUse;
					if (sync != null) sync.SetFoodInfo(ro.FoodInfo);
					ItemList.UpdateFrom(ro.ItemList);
					UnitList.UpdateFrom(ro.UnitList);
					ForestData.Set(ro);
					break;
				}
				case ServerClassCode.RocUnitAcquireSkill: {
					var ro = record.Value as RocUnitAcquireSkill;
					if (sync != null) sync.SetMoneyInfo(ro.MoneyInfo);
					ItemList.UpdateFrom(ro.ItemList);
					UnitList.UpdateFrom(ro.UnitList);
					TicketList.UpdateFrom(ro.TicketList);
					foreach (var team in ro.TeamList) {
						TeamList.SetTeamInfo(team);
					}
					break;
				}
				case ServerClassCode.RocWeaponCreate: {
					var ro = record.Value as RocWeaponCreate;
					EquipmentList.UpdateFrom(ro.WeaponList);
					ItemList.UpdateFrom(ro.ItemList);
					break;
				}
				case ServerClassCode.RocQuestStep: {
					var ro = record.Value as RocQuestStep;
					foreach (var map in ro.PioneerMapList) {
						MapList.SetMapInfo(map);
					}
					MapQuestList.SetMapQuestInfo(ro.MapQuestList);
					RecipeList.SetRecipeInfo(ro.RecipeList);
					break;
				}
				case ServerClassCode.RocQuestClear: {
					var ro = record.Value as RocQuestClear;
					MapQuestList.SetMapQuestInfo(ro.MapQuestList);
					RecipeList.SetRecipeInfo(ro.RecipeList);
					break;
				}
				// 所持データ
				case ServerClassCode.RocUnitList: UnitList.UpdateFrom(record.Value as RocUnitList); break;
				case ServerClassCode.RocUnitInfo: UnitList.UpdateFrom(record.Value as RocUnitInfo); break;
				case ServerClassCode.RocItemList: ItemList.UpdateFrom(record.Value as RocItemList); break;
				case ServerClassCode.RocItemInfo: ItemList.UpdateFrom(record.Value as RocItemInfo); break;
				case ServerClassCode.RocWeaponList: EquipmentList.UpdateFrom(record.Value as RocWeaponList); break;
				case ServerClassCode.RocWeaponInfo: EquipmentList.UpdateFrom(record.Value as RocWeaponInfo); break;
				case ServerClassCode.RocTicketList: TicketList.UpdateFrom(record.Value as RocTicketList); break;
				case ServerClassCode.RocTicketInfo: TicketList.UpdateFrom(record.Value as RocTicketInfo); break;
				case ServerClassCode.RocTeamList: TeamList.SetTeamList(record.Value as RocTeamList); break;
				case ServerClassCode.RocTeamInfo: TeamList.SetTeamInfo(record.Value as RocTeamInfo); break;
				case ServerClassCode.RocRecipeList: RecipeList.SetRecipeList(record.Value as RocRecipeList); break;
				case ServerClassCode.RocRecipeInfo: RecipeList.SetRecipeInfo(record.Value as RocRecipeInfo); break;
				case ServerClassCode.RocMapQuestList: MapQuestList.SetMapQuestList(record.Value as RocMapQuestList); break;
				case ServerClassCode.RocMapQuestInfo: MapQuestList.SetMapQuestInfo(record.Value as RocMapQuestInfo); break;
				case ServerClassCode.RocPioneerMapList: MapList.SetMapList(record.Value as RocPioneerMapList); break;
				case ServerClassCode.RocPioneerMapInfo: MapList.SetMapInfo(record.Value as RocPioneerMapInfo); break;
				case ServerClassCode.RocPictureBookList: PictureBookList.UpdateFrom(record.Value as RocPictureBookList); break;
				case ServerClassCode.RocPictureBookInfo: PictureBookList.UpdateFrom(record.Value as RocPictureBookInfo); break;
				case ServerClassCode.RocEventList: EventList.Set(record.Value as RocEventList); break;
				case ServerClassCode.RocEventInfo: EventList.Set(record.Value as RocEventInfo); break;
				case ServerClassCode.RocClearQuestList: QuestClear.UpdateFrom(record.Value as RocClearQuestList); break;
				// 森
				case ServerClassCode.RocForestAllInfo: ForestData.Set(record.Value as RocForestAllInfo); break;
				case ServerClassCode.RocForestUnitGet: ForestData.Set(record.Value as RocForestUnitGet); break;
				case ServerClassCode.RocForestPointInfo: ForestData.Set(record.Value as RocForestPointInfo); break;
				case ServerClassCode.RocForestTutorialStep: ForestData.Set(record.Value as RocForestTutorialStep); break;
				default: break;
				}
			}
		}

		/// <summary>
		/// Things a reply grants, each merged into its list.
		/// </summary>
		private static void UpdateGains(RocUnitInfo[] units, RocWeaponInfo[] weapons, RocItemInfo[] items, RocPioneerMapInfo[] maps, RocMapQuestInfo[] quests, RocTicketInfo[] tickets, RocRecipeInfo[] recipes)
		{
			UnitList.UpdateFrom(units);
			EquipmentList.UpdateFrom(weapons);
			ItemList.UpdateFrom(items);
			foreach (var map in maps) {
				MapList.SetMapInfo(map);
			}
			MapQuestList.SetMapQuestInfo(quests);
			TicketList.UpdateFrom(tickets);
			RecipeList.SetRecipeInfo(recipes);
		}

		/// <summary>
		/// A purchase answers with the shop entries it changed (buy and rest counts); they replace
		/// the entries of the same shop item in the cached gacha list.
		/// </summary>
		private static void UpdateTicketShopInfos(RocTicketShopInfo[] tickets)
		{
			var gacha = NetCache.SharedInstance.Get(ServerClassCode.RocGachaUnitList) as RocGachaUnitList;
			if (gacha == null) {
				return;
			}
			foreach (var ticket in tickets) {
				RocTicketShopInfo cached = gacha.GetTicketShopInfo(ticket.ShopItemId);
				if (cached != null) {
					cached.UpdateFrom(ticket);
				}
			}
		}
		#endregion
	}
}
