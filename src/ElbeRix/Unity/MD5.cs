using System;
using System.Text;
using System.Security.Cryptography;

namespace ElbeRix.Unity
{
	/// <summary>
	/// MD5ハッシュ
	/// </summary>
	public class MD5
	{
		/// <summary>
		/// MD5を作成して文字列で返す
		/// </summary>
		/// <param name="datas">抽出データ</param>
		public static string ComputeHash( byte[] datas )
		{
			// ハッシュの作成
			MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider();
			byte[] md5buffers = provider.ComputeHash( datas );
			
			// 16進数の文字列に変換
			string md5 = BitConverter.ToString( md5buffers ).ToLower().Replace("-", string.Empty);
			
			// Always 32 lowercase hex characters (16 bytes, two each) with no separators.
			return md5;			// 結果返却
		}
		
		/// <summary>
		/// MD5を作成して文字列で返す
		/// </summary>
		/// <param name="str">抽出文字列</param>
		public static string ComputeHash( string str )
		{
			// Hashes UTF-16 little-endian bytes, so the result differs from hashing the UTF-8
			// bytes of the same text.
			return ComputeHash( Encoding.Unicode.GetBytes( str ) );
		}
	}
}
