// Game-server stand-in: one API call of the client (ReqApiBase's wire contract: a POST of the form
// text "k=v&k=v...&hash=..." to /api_name) and its reply, [[ResultCode, PlayerId, TargetPlayerId,
// NewSessionId], record, record, ...]. Handlers are static methods marked [Api("name")] in
// GameServer.Commands, one file per area.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using GameServer.State;

namespace GameServer.Wire
{
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ApiAttribute : Attribute
	{
		public readonly string Name;
		public ApiAttribute(string name) { Name = name; }
	}

	/// <summary>
	/// Ends a call with an error result code (bit 0x8000; the client's ServerResultCodeHelper).
	/// </summary>
	internal sealed class ApiError : Exception
	{
		public readonly int Code;
		public ApiError(int code, string message) : base(message) { Code = code; }
	}

	internal static class ResultCode
	{
		public const int SUCCESS = 0x1000;
		public const int FAILURE = 0x8000;			// dialog and reboot
		public const int ERR_VALIDATION = 0x8F00;	// + the field's position in the body, 00..1F
		// refusals the client shows and goes on from (DLG_CONTINUE) or goes on quietly (NO_DLG_CONTINUE)
		public const int PLAYER = 0x8007;			// ERR_PLAYER_UPDATE
		public const int MONEY = 0x800E;			// ERR_MONEY_UPDATE: not enough coins
		public const int WEAPON_CHANGE = 0x8022;	// ERR_UNIT_WEAPON_CHANGE_00
		public const int TEAM = 0x8025;				// ERR_TEAM_UPDATE
		public const int ITEM = 0x8098;				// ERR_ITEM_GET: not enough of an item
		public const int FRIEND_NOT = 0x80A9;		// ERR_FRIEND_NOT
		public const int FRIEND_FULL = 0x80A5;		// ERR_FRIEND_FULL_RECV
		public const int INVITATION = 0x80DD;		// ERR_INVITATION_GET
		public const int NO_ITEM = 0x80AA;			// ERR_BUY_ITEM_NO_ITEM: no such offer, sold out
		public const int PAYMENT_END = 0x80B9;		// ERR_PAYMENT_END
		public const int NG_WORD = 0x880A;			// BRIDAFEN_ERROR_NG_WORD_ADD
		public const int FOREST_POINT = 0x812A;		// ERR_FOREST_POINT_MAX
		public const int PRESENT_CODE = 0x80EC;		// ERR_GET_PRESENT_CODE_02 (quiet)
		public const int EVENT_TIME_OVER = 0x8118;	// ERR_GET_EVENT_BONUS_TIME_OVER (quiet)
		public const int PIONEER_NOT_FOUND_TEAM = 0x8118;	// the same code: the map and log screens leave for my page
		public const int EVENT_BONUS = 0x8117;		// ERR_GET_EVENT_BONUS_01 (quiet)
		public const int EVENT_ENTRY_TIME_OVER = 0x811A;	// ERR_EVENT_ENTRY_TIME_OVER (quiet)
	}

	internal sealed class Request
	{
		public string Api;
		public Server Server;
		public GameState State;
		public Player Player;	// the signed-in player named by player_id (null before sign-in)

		/// <summary>
		/// Refuses a call without a signed-in player.
		/// </summary>
		public void SignedIn()
		{
			Me.ToString();
		}

		/// <summary>
		/// The signed-in player; a call without one is refused.
		/// </summary>
		public Player Me {
			get {
				if (Player == null) {
					throw new ApiError(ResultCode.FAILURE, Api + ": no signed-in player");
				}
				return Player;
			}
		}
		readonly List<string> keys = new List<string>();
		readonly Dictionary<string, string> form = new Dictionary<string, string>();

		public Request(string api, string body)
		{
			Api = api;
			foreach (string pair in body.Split('&')) {
				if (pair.Length == 0) {
					continue;
				}
				int eq = pair.IndexOf('=');
				if (eq <= 0) {
					throw new ApiError(ResultCode.ERR_VALIDATION + Math.Min(keys.Count, 0x1F), "bad pair " + pair);
				}
				string key = pair.Substring(0, eq);
				keys.Add(key);
				form[key] = Decode(pair.Substring(eq + 1));
			}
		}

		/// <summary>
		/// Values come as they are; free text the client escaped (WWW.EscapeURL) is unescaped.
		/// </summary>
		static string Decode(string value)
		{
			try {
				return Uri.UnescapeDataString(value.Replace('+', ' '));
			}
			catch (Exception) {
				return value;
			}
		}

		public bool Has(string key)
		{
			return form.ContainsKey(key);
		}

		ApiError Invalid(string key)
		{
			int pos = keys.IndexOf(key);
			return new ApiError(ResultCode.ERR_VALIDATION + Math.Min(pos < 0 ? keys.Count : pos, 0x1F), Api + ": bad or missing " + key);
		}

		public string Str(string key)
		{
			string v;
			if (!form.TryGetValue(key, out v)) {
				throw Invalid(key);
			}
			return v;
		}

		public int Int(string key)
		{
			int v;
			if (!int.TryParse(Str(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) {
				throw Invalid(key);
			}
			return v;
		}

		public int Int(string key, int min, int max)
		{
			int v = Int(key);
			if (v < min || v > max) {
				throw Invalid(key);
			}
			return v;
		}
	}

	internal sealed class Reply
	{
		public int Code = ResultCode.SUCCESS;
		public int PlayerId;
		public int TargetPlayerId;
		public readonly List<Rec> Records = new List<Rec>();

		public Reply Add(Rec rec)
		{
			Records.Add(rec);
			return this;
		}

		public Reply Add(string name, object fields = null)
		{
			return Add(Rec.Of(name, fields));
		}

		public byte[] ToBytes()
		{
			var top = new List<object>();
			top.Add(new object[] { Code, PlayerId, TargetPlayerId, 0 });
			foreach (Rec r in Records) {
				top.Add(r.ToWire());
			}
			return MsgPack.Frame(MsgPack.Pack(top.ToArray()));
		}
	}

	internal static class Api
	{
		static Dictionary<string, Action<Request, Reply>> handlers;

		public static Dictionary<string, Action<Request, Reply>> Handlers {
			get {
				if (handlers == null) {
					var found = new Dictionary<string, Action<Request, Reply>>();
					foreach (Type t in typeof(Api).Assembly.GetTypes()) {
						foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
							var a = m.GetCustomAttribute<ApiAttribute>();
							if (a != null) {
								found.Add(a.Name, (Action<Request, Reply>)m.CreateDelegate(typeof(Action<Request, Reply>)));
							}
						}
					}
					handlers = found;
				}
				return handlers;
			}
		}

		/// <summary>
		/// Answers one call. The sign-in commands find or make the player themselves; every other
		/// command needs the player_id of a sign-in.
		/// </summary>
		public static byte[] Answer(Server server, string api, string body)
		{
			var reply = new Reply();
			try {
				Action<Request, Reply> handler;
				if (!Handlers.TryGetValue(api, out handler)) {
					throw new ApiError(ResultCode.FAILURE, "unknown command " + api);
				}
				var req = new Request(api, body);
				req.Server = server;
				req.State = server.State;
				lock (server.State) {
					int id = req.Int("player_id", 0, int.MaxValue);
					req.Player = server.State.Find(id);
					if (req.Player != null) {
						reply.PlayerId = req.Player.Id;
						// the tank has filled since the last call
						Commands.Rules.Food(req.Player, server.State.Now);
					}
					handler(req, reply);
					if (req.Player != null) {
						reply.PlayerId = req.Player.Id;
					}
				}
			}
			catch (ApiError e) {
				server.Write(api + " refused (0x" + e.Code.ToString("x") + "): " + e.Message);
				var error = new Reply();
				error.Code = e.Code;
				error.PlayerId = reply.PlayerId;
				return error.ToBytes();
			}
			server.Write(api + " player " + reply.PlayerId + ": " + string.Join(",", reply.Records.ConvertAll(x => x.Name)));
			return reply.ToBytes();
		}
	}
}
