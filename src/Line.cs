/*
 * Shares text to the LINE app through its URL scheme, and falls back to the web URL when the
 * device reports it cannot open the scheme. In both cases the text is percent-encoded first.
 */
using System.Text;
using UnityEngine;

public static class Line
{
	/// <summary>
	/// lineにテキストをシェアします
	/// </summary>
	public static void SendText(string text)
	{
		if (SysDevice.CanOpenURL("line://msg/text/")) {
			Application.OpenURL("line://msg/text/" + EscapeURL(text));
		}
		else {
			Application.OpenURL("http://line.naver.jp/R/msg/text/?" + EscapeURL(text));
		}
	}

	// 特殊文字のエスケープ
	private static string EscapeURL(string str) {
			StringBuilder url = new StringBuilder();
			
			foreach ( byte b in System.Text.Encoding.UTF8.GetBytes(str) ) {
					if ( (0x30 <= b && b <= 0x39) || (0x41 <= b && b <= 0x5a) || (0x61 <= b && b <= 0x7a) || b == 0x2d || b == 0x2e || b == 0x5f ) {
							// 英数または - . _
							url.Append((char)b);
					} else {
							// Every other byte becomes lowercase hex. For example, a space (0x20)
							// becomes "%20", and each byte of a multi-byte UTF-8 character is
							// escaped on its own.
							url.Append("%" + b.ToString("x2"));
					}
			}
			return url.ToString();
	}
} 
