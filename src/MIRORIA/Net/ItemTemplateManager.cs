using System;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	/// <summary>
	/// The master data: every Tm_* table, downloaded from the CDN into the caches folder, read
	/// into its class and served by type with Get&lt;T&gt;().
	///
	/// CDN layout (cdn = VersionManager.GetCdnServer(); the common rules are in
	/// AbstractAssetManager):
	///   cdn/data/file/param_other/0/filelist.json  the tables, KEY = the class name of the table,
	///                                              e.g. "Tm_item_info", "Tm_pioneer_chapter"
	///   cdn/data/file/param_other/0/KEY            one table
	/// A table file is framed as MsgPackHelper.Uncompress reads it: byte 0 a flag, every later
	/// byte XOR 0x9A, the result zlib (RFC 1950) compressed unless the flag byte is 0x9A. Inside
	/// is a MessagePack array of rows (old spec: strings as raw bytes), each row an array of the
	/// columns in the order of its row class's Parse (Tm_X_list for table Tm_X).
	/// The list is read at every title (version 0); tables whose Hash changed are fetched again,
	/// all of them when IsForceUpdate is set.
	/// </summary>
	public class ItemTemplateManager : AbstractAssetManager
	{
		public ItemTemplateManager() : base(VersionType.param_other)
		{
		}

		// Set when the tables held could not all be read: every table is fetched again.
		public bool IsForceUpdate { get; set; }

		/// <summary>
		/// The table of that class. A table that was never delivered is served empty.
		/// </summary>
		public T Get<T>() where T : IMsgPack, new()
		{
			IMsgPack table;
			if (!m_tables.TryGetValue(typeof(T), out table))
			{
				table = new T();
				table.Parse(new object[0]);
				m_tables[typeof(T)] = table;
			}
			return (T)table;
		}

		/// <summary>
		/// Reads the tables held. With isReload every table is read again; without, only the
		/// tables not read yet and those downloaded since. True when tables are held and every one
		/// of them could be read.
		/// </summary>
		public bool LoadAll(bool isReload)
		{
			ReadLocalFileList();
			if (isReload)
			{
				m_tables.Clear();
				m_loaded.Clear();
			}

			bool result = LocalFileList.datas.Count > 0;
			foreach (string key in LocalFileList.datas.Keys)
			{
				Type type = Type.GetType(typeof(ItemTemplateManager).Namespace + "." + key);
				if (type == null || !typeof(IMsgPack).IsAssignableFrom(type))
				{
					// このクライアントにないテーブル
					continue;
				}
				if (m_loaded.Contains(key) && !m_downloaded.Contains(key))
				{
					continue;
				}

				byte[] data = ReadFile(key);
				if (data == null)
				{
					result = false;
					continue;
				}
				try
				{
					m_tables[type] = MsgPackHelper.UncompressAndParse(data, type);
					m_loaded.Add(key);
					m_downloaded.Remove(key);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogError("ItemTemplateManager: " + key + " " + e.Message);
					result = false;
				}
			}
			return result;
		}

		protected override bool IsNeedDownload(string key, string hash)
		{
			return IsForceUpdate || base.IsNeedDownload(key, hash);
		}

		protected override void OnDownloaded(string key)
		{
			m_downloaded.Add(key);
		}

		Dictionary<Type, IMsgPack> m_tables = new Dictionary<Type, IMsgPack>();
		HashSet<string> m_loaded = new HashSet<string>();
		HashSet<string> m_downloaded = new HashSet<string>();
	}
}
