/*
 * Holds a table from string keys to a file size and a hash, filled by parsing UTF-8 JSON text
 * whose top level is an object of objects with optional FileSize and Hash fields. Load merges into
 * the same dictionary, so a later load overwrites matching keys and keeps the rest, while lookups
 * answer 0 or an empty string for keys that are absent.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElbeRix.Unity
{
	public class AssetFileList
	{
		//コンストラクタ
		public AssetFileList()
		{
			datas = new Dictionary<string, Data>();
		}
		
		//コンストラクタ
		public AssetFileList( byte[] bytes )
		{
			datas = new Dictionary<string, Data>();
			// The bool from Load is dropped here, so null bytes or text that is not a JSON object
			// leave the list empty.
			Load( bytes );
		}
		
		//リストデータ
		public Dictionary<string, Data> datas { get; private set; }

		/// <summary>
		/// リストデータを読み込みます。
		/// </summary>
		/// <param name="bytes">リストデータ</param>
		public bool Load( byte[] bytes )
		{
			if ( bytes == null ) {
                return false;
            }
			
			string jsonStr = System.Text.Encoding.UTF8.GetString( bytes );
			
			var jsonObj = MiniJSON.Json.Deserialize( jsonStr ) as Dictionary<string, object>;
			if ( jsonObj == null )
			{
				return false;
			}
			
			foreach ( var pair in jsonObj )
			{
				// Indexer assignment replaces an entry with the same key instead of throwing.
				datas[pair.Key] = new Data( pair.Value as Dictionary<string, object> );
			}

			return true;
		}

		/// <summary>
		/// ファイルサイズを取得します。
		/// </summary>
		/// <param name="key">データキー</param>
		public int GetFileSize( string key )
		{
			if ( !datas.ContainsKey( key ) )
			{
				return 0;
			}

			return datas[key].FileSize;
		}

		/// <summary>
		/// 全ファイルの合計サイズを取得します。
		/// </summary>
		public int GetAllFileSize()
		{
			int ret = 0;

			foreach ( var pair in datas )
			{
				// Plain int sum over every entry, e.g. sizes 100 and 250 give 350.
				ret += pair.Value.FileSize;
			}

			return ret;
		}

		/// <summary>
		/// ハッシュを取得します。
		/// </summary>
		/// <param name="key">データキー</param>
		public string GetHash( string key )
		{
			if ( !datas.ContainsKey( key ) )
			{
				return string.Empty;
			}

			return datas[key].Hash;
		}

		/// <summary>
		/// AssetFileListに登録するデータ
		/// </summary>
		public class Data
		{
			public Data( int fileSize, string hash )
			{
				FileSize = fileSize;
				Hash = hash;
			}
			
			public Data( Dictionary<string, object> jsonObj )
			{
				if (jsonObj.ContainsKey("FileSize"))
				{
					// Reading through ToString accepts whatever numeric object the JSON parser
					// produced; a missing field leaves FileSize at 0 and Hash at null.
					FileSize = int.Parse( jsonObj["FileSize"].ToString() );
				}
				if (jsonObj.ContainsKey("Hash"))
				{
					Hash = jsonObj["Hash"].ToString();
				}
			}
			
			public int FileSize { get; private set; }
			
			public string Hash { get; private set; }
			
			public Dictionary<string, object> ToJsonObj()
			{
				Dictionary<string, object> result = new Dictionary<string, object>();
				
				result["FileSize"] = FileSize;
				result["Hash"] = Hash;
				
				return result;
			}
		}
	}
}
