using System;
using UnityEngine;

namespace MIRORIA
{
	public static class Util
	{
		/// <summary>
		/// 秒数を "時:分:秒" にする。例: 3725 は "01:02:05"。負の値は "00:00:00"
		/// </summary>
		public static string TimeSpanToString(long seconds)
		{
			if (seconds < 0) {
				seconds = 0;
			}
			return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
		}

		/// <summary>
		/// 課金通貨の名前(Android)
		/// </summary>
		public static string GetAndroidCurrencyText()
		{
			return Localization.Localize("PAYMENT_CURRENCY_ANDROID");
		}

		/// <summary>
		/// 線分 a0-a1 と b0-b1 の交点。交われば true で crossed に交点を入れる。平行なら交わらない
		/// </summary>
		public static bool CalcCrossedVector(Vector2 a0, Vector2 a1, Vector2 b0, Vector2 b1, out Vector2 crossed)
		{
			crossed = Vector2.zero;

			Vector2 a = a1 - a0;
			Vector2 b = b1 - b0;
			float cross = a.x * b.y - a.y * b.x;
			if (cross == 0f) {
				return false;
			}

			// a0 + a * s = b0 + b * t, with s and t in [0, 1] on both segments.
			Vector2 d = b0 - a0;
			float s = (d.x * b.y - d.y * b.x) / cross;
			float t = (d.x * a.y - d.y * a.x) / cross;
			if (s < 0f || s > 1f || t < 0f || t > 1f) {
				return false;
			}

			crossed = a0 + a * s;
			return true;
		}

		/// <summary>
		/// 使えない言葉を含むか。言葉はテキストの NG_WORD_数字 の値(大文字小文字は区別しない)
		/// </summary>
		public static bool IsNgWord(string text)
		{
			if (string.IsNullOrEmpty(text)) {
				return false;
			}
			foreach (string key in Localization.SearchKeys(@"NG_WORD_\d+")) {
				string word = Localization.Localize(key);
				if (string.IsNullOrEmpty(word)) {
					continue;
				}
				if (text.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0) {
					return true;
				}
			}
			return false;
		}
	}
}
