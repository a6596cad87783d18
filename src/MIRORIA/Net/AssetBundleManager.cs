using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace MIRORIA.Net
{
	/// <summary>
	/// One downloaded set of asset bundles (map, log, icon or unit; the layout is in
	/// AbstractAssetManager). Load hands over a bundle's main asset and keeps the bundle open
	/// until ClearCache.
	/// </summary>
	public class AssetBundleManager : AbstractAssetManager
	{
		public AssetBundleManager(VersionType kind) : base(kind)
		{
		}

		/// <summary>
		/// Calls didLoad with the main asset of the bundle name and false, or with null and true
		/// when the set holds no such bundle or it cannot be opened.
		/// </summary>
		public void Load(string name, Action<UnityEngine.Object, bool> didLoad)
		{
			AssetBundle bundle;
			if (!m_bundles.TryGetValue(name, out bundle) || bundle == null)
			{
				string path = GetLocalPath(name);
				bundle = File.Exists(path) ? AssetBundle.CreateFromFile(path) : null;
				if (bundle == null)
				{
					didLoad(null, true);
					return;
				}
				m_bundles[name] = bundle;
			}
			didLoad(bundle.mainAsset, false);
		}

		/// <summary>
		/// Closes the bundles opened so far, so the next Load reads the files again.
		/// </summary>
		public void ClearCache()
		{
			foreach (AssetBundle bundle in m_bundles.Values)
			{
				if (bundle != null)
				{
					bundle.Unload(false);
				}
			}
			m_bundles.Clear();
		}

		protected override DownloadDataType DownloadType
		{
			get { return DownloadDataType.AssetBundle; }
		}

		Dictionary<string, AssetBundle> m_bundles = new Dictionary<string, AssetBundle>();
	}
}
