// Game-server stand-in: the localisation file it serves (localize/VERSION/Japanese.txt, "KEY = value"
// lines, \n for a new line): the texts of Japanese.txt, the names of the data set's things and the
// exploration log lines for each tribe and person.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer.Data
{
	internal static class Localisation
	{
		static SortedDictionary<string, string> texts;

		static SortedDictionary<string, string> Texts {
			get {
				if (texts == null) {
					var t = new SortedDictionary<string, string>(StringComparer.Ordinal);
					using (var reader = new StreamReader(typeof(Localisation).Assembly.GetManifestResourceStream("Japanese.txt"), Encoding.UTF8)) {
						string line;
						while ((line = reader.ReadLine()) != null) {
							int eq = line.IndexOf(" = ");
							if (line.StartsWith("#") || eq <= 0) {
								continue;
							}
							t[line.Substring(0, eq)] = line.Substring(eq + 3);
						}
					}
					foreach (var kv in Master.Names) {
						t[kv.Key] = kv.Value;
					}
					var tribes = new SortedSet<int>();
					foreach (int[] u in Master.UnitSet) {
						tribes.Add((u[1] >> 8) & 0xFF);
					}
					foreach (var kv in Master.LogTexts) {
						string id = "LOG_" + kv.Key.ToString("x8");
						t[id + "_00_00"] = kv.Value;
						foreach (int tribe in tribes) {
							for (int person = 0; person < 5; person++) {
								t[id + "_" + tribe.ToString("x2") + "_" + person.ToString("d2")] = kv.Value;
							}
						}
					}
					texts = t;
				}
				return texts;
			}
		}

		public static string Text()
		{
			var sb = new StringBuilder();
			foreach (var kv in Texts) {
				sb.Append(kv.Key).Append(" = ").Append(kv.Value).Append('\n');
			}
			return sb.ToString();
		}

		/// <summary>
		/// The text of a key (the key itself when there is none, as the client's Localization does).
		/// </summary>
		public static string NameOf(string key)
		{
			string v;
			return Texts.TryGetValue(key, out v) ? v : key;
		}

		/// <summary>
		/// The words a name may not hold (NG_WORD_n).
		/// </summary>
		public static List<string> NgWords {
			get {
				var ret = new List<string>();
				foreach (var kv in Texts) {
					if (kv.Key.StartsWith("NG_WORD_")) {
						ret.Add(kv.Value);
					}
				}
				return ret;
			}
		}
	}
}
