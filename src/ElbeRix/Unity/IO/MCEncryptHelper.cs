/*
 * Reads and writes whole files encrypted with DesCrypt, turning the string key into its UTF-8
 * bytes first. A file written by WriteToFile reads back with ReadFromFile only under the same key
 * string.
 */
using System.IO;
using System.Text;

namespace ElbeRix.Unity.IO
{
	/// <summary>
	/// 暗号化したファイルの読み書き。鍵は文字列(UTF-8)で、DesCryptで暗号化する
	/// </summary>
	public static class MCEncryptHelper
	{
		/// <summary>
		/// ファイルを読んで復号する
		/// </summary>
		public static byte[] ReadFromFile( string key, string path )
		{
			byte[] data = File.ReadAllBytes( path );
			return DesCrypt.Decrypt( Encoding.UTF8.GetBytes( key ), data );
		}

		/// <summary>
		/// 暗号化してファイルに書く(上書き)
		/// </summary>
		public static void WriteToFile( byte[] data, string key, string path )
		{
			byte[] encrypted = DesCrypt.Encrypt( Encoding.UTF8.GetBytes( key ), data );
			File.WriteAllBytes( path, encrypted );
		}
	}
}
