/*
 * Stores strings in PlayerPrefs in encrypted form. Each value is UTF-8 encoded, encrypted by
 * DesCrypt with the key given to Init, and saved as Base64. Init must run first: until it does,
 * GetItem returns null and SetItem and DeleteItem return false without touching PlayerPrefs.
 */
using System;
using System.Text;
using UnityEngine;
using ElbeRix.Unity.IO;

namespace ElbeRix.Unity
{
	public static class KeyChainBinding
	{

		static byte[] desKey;
		static bool bInit; 

		static KeyChainBinding()
		{
			bInit = false;
		}
		/// <summary>
		/// Only the first call has any effect, and later calls keep the first key.
		/// </summary>
		public static void Init(string _path, string _desKey)
		{
			if (bInit == true)
			{
				return;
			}
			bInit = true;
			desKey = Encoding.UTF8.GetBytes(_desKey);
		}
		
		public static string GetItem(string key) 
		{	
			if (desKey == null)
			{
				return null;
			}

			if( PlayerPrefs.HasKey(key) == false )
			{
				return null;
			}

			string str = PlayerPrefs.GetString(key);

			if( String.IsNullOrEmpty( str ) )
			{
				return null;
			}
			// Undoes SetItem step by step: Base64 is decoded, the bytes are decrypted with the
			// same key, and the result is read back as UTF-8.
			return Encoding.UTF8.GetString( DesCrypt.Decrypt( desKey, Convert.FromBase64String(str)));
		}
			
		
		public static bool SetItem(string key, string item)
		{
			if (desKey == null)
			{
				return false;
			}
		
			byte[] data = DesCrypt.Encrypt( desKey, Encoding.UTF8.GetBytes(item));
		
			PlayerPrefs.SetString(key, Convert.ToBase64String(data));
			// Save is called after each write, so every change is flushed straight away rather
			// than held in memory.
			PlayerPrefs.Save();
		
			return true;
		}
	
		
		public static bool DeleteItem(string key)
		{
			if (desKey == null)
			{
				return false;
			}
		
			if (PlayerPrefs.HasKey(key) == false)
			{
				return false;
			}
		
			PlayerPrefs.DeleteKey(key);
			PlayerPrefs.Save();
		
			return true;
		}
	
	}
}
