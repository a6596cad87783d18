/*
 * Encrypts and decrypts byte arrays with DES in CBC mode and PKCS7 padding. Each public method
 * builds a DES instance from the key and passes its encryptor or decryptor to Transform. Transform
 * pushes the whole input through a CryptoStream into memory and returns the bytes, and the DES
 * instance is disposed afterwards.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace ElbeRix.Unity.IO
{
	/// <summary>
	/// DESによる暗号化と復号(CBC, PKCS7)
	/// </summary>
	public static class DesCrypt
	{
		/// <summary>
		/// DESの鍵は8バイト。鍵の先頭8バイトを鍵と初期化ベクタに使い、短い鍵は0で埋める
		/// </summary>
		static readonly int KEY_SIZE = 8;

		/// <summary>
		/// 暗号化
		/// </summary>
		public static byte[] Encrypt( byte[] key, byte[] data )
		{
			using ( DES des = Create( key ) )
			{
				return Transform( des.CreateEncryptor(), data );
			}
		}

		/// <summary>
		/// 復号。鍵が違えば CryptographicException になる
		/// </summary>
		public static byte[] Decrypt( byte[] key, byte[] data )
		{
			using ( DES des = Create( key ) )
			{
				return Transform( des.CreateDecryptor(), data );
			}
		}

		static DES Create( byte[] key )
		{
			byte[] desKey = new byte[KEY_SIZE];
			Array.Copy( key, desKey, Math.Min( key.Length, KEY_SIZE ) );

			DES des = DES.Create();
			des.Mode = CipherMode.CBC;
			des.Padding = PaddingMode.PKCS7;
			des.Key = desKey;
			des.IV = desKey;
			return des;
		}

		static byte[] Transform( ICryptoTransform transform, byte[] data )
		{
			using ( transform )
			using ( MemoryStream stream = new MemoryStream() )
			{
				// Closing this CryptoStream writes the final padded block, so ToArray below must
				// come after the inner using ends.
				using ( CryptoStream crypto = new CryptoStream( stream, transform, CryptoStreamMode.Write ) )
				{
					crypto.Write( data, 0, data.Length );
				}
				return stream.ToArray();
			}
		}
	}
}
