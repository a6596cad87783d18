// Game-server stand-in: the CDN host (the client's AbstractAssetManager/ItemTemplateManager layout).
//   /data/file/KIND/VERSION/filelist.json  {"KEY":{"FileSize":n,"Hash":"..."}} of the set
//   /data/file/KIND/VERSION/KEY            one file: a master-data table (param_other, always
//                                          version 0), the localisation (localize, Japanese.txt),
//                                          or an asset bundle (abundle_*; blank, the engine
//                                          stand-in makes a blank prefab of any file)
//   /data/file/img_adbanner/V/NAME, /data/common/...  images and movies (any bytes)
//   /site/webview/PAGE.php                 the web pages (plain HTML)
// A Hash is the MD5 of the file and the set's version, so a raised version fetches the set again.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using GameServer.Wire;

namespace GameServer.Data
{
	internal sealed class Cdn
	{
		readonly Server server;
		Dictionary<string, byte[]> tables;
		byte[] localisation;
		readonly Dictionary<string, List<string>> bundleKeys = new Dictionary<string, List<string>>();

		// A 1x1 PNG: banners, shop icons and event banners.
		static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");

		public Cdn(Server server)
		{
			this.server = server;
		}

		public byte[] Get(string path, out string type)
		{
			type = "application/octet-stream";
			string[] parts = path.TrimStart('/').Split('/');
			if (parts.Length >= 4 && parts[0] == "data" && parts[1] == "file") {
				string kind = parts[2];
				string key = string.Join("/", parts, 4, parts.Length - 4);
				if (kind == "img_adbanner") {
					type = "image/png";
					return Png;
				}
				Dictionary<string, byte[]> set = Set(kind);
				if (set == null) {
					return null;
				}
				if (key == "filelist.json") {
					type = "application/json";
					return FileList(set, server.Versions.Of(kind));
				}
				byte[] file;
				return set.TryGetValue(key, out file) ? file : null;
			}
			if (parts.Length >= 3 && parts[0] == "data" && parts[1] == "common") {
				// Any file under /data/common is answered with the 1x1 PNG, movies included; only
				// a path ending in .png gets the image/png type, and all others go out as
				// octet-stream.
				type = path.EndsWith(".png") ? "image/png" : type;
				return Png;
			}
			if (parts.Length >= 3 && parts[0] == "site" && parts[1] == "webview") {
				type = "text/html; charset=utf-8";
				string page = Path.GetFileNameWithoutExtension(parts[parts.Length - 1]);
				return Encoding.UTF8.GetBytes("<html><body><h1>" + page + "</h1><p>This page is served by the game-server stand-in.</p></body></html>");
			}
			return null;
		}

		Dictionary<string, byte[]> Set(string kind)
		{
			lock (this) {
				switch (kind) {
				case "param_other":
					if (tables == null) {
						tables = new Dictionary<string, byte[]>();
						foreach (string table in Layout.Tables.Keys) {
							var rows = new List<object>();
							foreach (Rec row in Master.Rows(table)) {
								rows.Add(row.ToWire());
							}
							tables[table] = MsgPack.Frame(MsgPack.Pack(rows.ToArray()));
						}
					}
					return tables;
				case "localize":
					if (localisation == null) {
						localisation = Encoding.UTF8.GetBytes(Localisation.Text());
					}
					return new Dictionary<string, byte[]> { { "Japanese.txt", localisation } };
				case "abundle_map":
				case "abundle_log":
				case "abundle_icon":
				case "abundle_unit":
					var set = new Dictionary<string, byte[]>();
					foreach (string key in BundleKeys(kind)) {
						// Each bundle file holds only its own key as UTF-8 text, not built bundle
						// data, and the filelist's FileSize and Hash are worked out from these
						// same bytes.
						set[key] = Encoding.UTF8.GetBytes(key);
					}
					return set;
				}
			}
			return null;
		}

		static byte[] FileList(Dictionary<string, byte[]> set, int version)
		{
			var sb = new StringBuilder("{");
			bool first = true;
			foreach (var kv in set) {
				if (!first) {
					sb.Append(',');
				}
				first = false;
				sb.Append('"').Append(kv.Key).Append("\":{\"FileSize\":").Append(kv.Value.Length).Append(",\"Hash\":\"").Append(Hash(kv.Value, version)).Append("\"}");
			}
			sb.Append('}');
			return Encoding.UTF8.GetBytes(sb.ToString());
		}

		static string Hash(byte[] data, int version)
		{
			byte[] md5 = MD5.HashData(data);
			return Convert.ToHexString(md5).ToLowerInvariant() + "-" + version;
		}

		/// <summary>
		/// The bundle names the client loads from the set for the things of the data set.
		/// </summary>
		List<string> BundleKeys(string kind)
		{
			lock (bundleKeys) {
				List<string> ret;
				if (bundleKeys.TryGetValue(kind, out ret)) {
					return ret;
				}
				var keys = new SortedSet<string>();
				switch (kind) {
				case "abundle_map":
					keys.Add("world/World_01");
					for (int i = 0; i <= 8; i++) {
						keys.Add("direction/" + i);
					}
					keys.Add("slate/Dialog_EventMain_" + Ids.EventMap.ToString("x8"));
					keys.Add("slate/Dialog_EventSub_" + Ids.EventMap.ToString("x8"));
					foreach (Rec r in Master.Rows("Tm_item_info")) {
						if (Commands.Shops.IsForestGood(r.Int("item_template_id"))) {
							keys.Add("forest/" + r.Int("item_template_id").ToString("x8"));
						}
					}
					foreach (Rec r in Master.Rows("Tm_pioneer_landmark_info")) {
						keys.Add("landmark/" + r.Int("landmark_asset_id").ToString("x8"));
					}
					break;
				case "abundle_log":
					keys.Add("story/StoryAssets");
					// main screens by log kind (RocPioneerLogInfo.EventId; 11 tank, 37 cave, 38 ark), backgrounds by bg type
					for (int i = 0; i <= 13; i++) {
						keys.Add("main_screen/" + i);
					}
					keys.Add("main_screen/37");
					keys.Add("main_screen/38");
					for (int i = 0; i <= 3; i++) {
						keys.Add("bg/" + i);
					}
					foreach (Rec r in Master.Rows("Tm_pioneer_enemy_info")) {
						keys.Add("monster/" + r.Int("enemy_asset_id").ToString("x8"));
					}
					break;
				case "abundle_icon":
					keys.Add("00c00000");
					keys.Add("00e00000");
					foreach (int id in new[] { Ids.Ticket, Ids.Money, Ids.Food, Ids.Gacha, Ids.GachaEvent }) {
						keys.Add(id.ToString("x8"));
					}
					foreach (Rec r in Master.Rows("Tm_item_info")) {
						keys.Add(r.Int("item_template_id").ToString("x8"));
					}
					foreach (Rec r in Master.Rows("Tm_weapon_info")) {
						keys.Add(r.Int("weapon_looks_id").ToString("x8"));
					}
					foreach (int[] u in Master.UnitSet) {
						keys.Add("unit/" + u[1].ToString("x8"));
					}
					break;
				case "abundle_unit":
					foreach (int[] u in Master.UnitSet) {
						keys.Add(u[1].ToString("x8"));
					}
					break;
				}
				ret = new List<string>(keys);
				bundleKeys[kind] = ret;
				return ret;
			}
		}
	}
}
