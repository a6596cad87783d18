using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ElbeRix.Unity;

namespace MIRORIA.Net
{
	/// <summary>
	/// A set of files kept on the CDN (asset bundles, the localisation, the master data), copied to
	/// the caches folder and brought up to date at the title: PrepareDownload reads the set's file
	/// list and picks the files whose hash changed, DownloadAssets fetches them one by one.
	///
	/// CDN layout (cdn = VersionManager.GetCdnServer()):
	///   cdn/data/file/KIND/VERSION/filelist.json  the files of the set, in the form of AssetFileList:
	///                                             {"KEY": {"FileSize": bytes, "Hash": "text"}, ...}
	///   cdn/data/file/KIND/VERSION/KEY            one file of the set
	/// KIND is the name of the set's VersionType and VERSION its number in the version answer
	/// (RocVersion; VersionManager.GetRemoteVersion):
	///   abundle_map, abundle_log, abundle_icon, abundle_unit (AssetBundleManager): KEY is the name
	///     Load() is given, e.g. "forest/000000ff", "story/StoryAssets", "main_screen/3", "00400010";
	///     the file is an asset bundle whose main asset is the prefab (an atlas or a view).
	///   localize (LocalizeManager): KEY is "LANGUAGE.txt" (Localization's currentLanguage, e.g.
	///     "Japanese.txt"), UTF-8 lines "KEY = value".
	///   param_other (ItemTemplateManager): VERSION is always 0; see there.
	/// A file is fetched when the list's Hash differs from the one of the copy held, or nothing is
	/// held. The Hash is compared only (e.g. the MD5 of the file). Copies are kept in
	/// caches/MD5("assetbundle")/KIND/MD5(KEY), with the list of what is held in
	/// caches/MD5("assetbundle")/KIND/MD5("filelist"); the title's cache clear deletes that folder.
	/// </summary>
	public abstract class AbstractAssetManager
	{
		public enum ResultCode
		{
			Success,
			ConnectionError,	// 通信エラー
			FileListError,		// ファイルリストが読めない
			WriteError,			// 保存できない
		}

		const string NET_TAG = "AssetManager";
		const string FILE_LIST_NAME = "filelist.json";

		public AbstractAssetManager(VersionType kind)
		{
			Kind = kind;
			LocalFileList = new AssetFileList();
		}

		public VersionType Kind { get; private set; }

		public ResultCode Result { get; protected set; }

		// ダウンロードするファイル数
		public int DownloadFileCount { get { return m_downloadKeys.Count; } }

		// ダウンロードを終えたファイル数
		public float DownloadedProgress { get; private set; }

		// The files held, as the list said when they were fetched.
		protected AssetFileList LocalFileList { get; private set; }

		protected string LocalDirectory
		{
			get { return MCSystem.CachesDirectoryPath + "/" + MD5.ComputeHash("assetbundle") + "/" + Kind.ToString(); }
		}

		protected string GetLocalPath(string key)
		{
			return LocalDirectory + "/" + MD5.ComputeHash(key);
		}

		/// <summary>
		/// Forgets the last preparation and reads the list of the files held again.
		/// </summary>
		public virtual void Init()
		{
			Result = ResultCode.Success;
			m_downloadKeys.Clear();
			DownloadedProgress = 0;
			ReadLocalFileList();
		}

		/// <summary>
		/// Reads the set's file list of that version and counts the files to fetch.
		/// </summary>
		public void PrepareDownload(string cdnServer, int version, Action<ResultCode> didFinish)
		{
			Init();
			m_baseUrl = cdnServer + "/data/file/" + Kind.ToString() + "/" + version.ToString();

			MCNetManager.SharedInstance.StartConnectGet(NET_TAG, DownloadDataType.JsonFile.GetNetPriority(), m_baseUrl + "/" + FILE_LIST_NAME, DownloadDataType.JsonFile.ToString(),
				(MCNetConnection con) => {
					if (con.IsError || con.ResponseData == null) {
						Finish(ResultCode.ConnectionError, didFinish);
						return;
					}
					AssetFileList remoteList = new AssetFileList();
					try {
						if (!remoteList.Load(con.ResponseData)) {
							Finish(ResultCode.FileListError, didFinish);
							return;
						}
					} catch (Exception) {
						Finish(ResultCode.FileListError, didFinish);
						return;
					}
					m_remoteFileList = remoteList;
					foreach (KeyValuePair<string, AssetFileList.Data> pair in remoteList.datas) {
						if (IsNeedDownload(pair.Key, pair.Value.Hash)) {
							m_downloadKeys.Add(pair.Key);
						}
					}
					Finish(ResultCode.Success, didFinish);
				});
		}

		/// <summary>
		/// Fetches the files PrepareDownload picked, one after the other; each one is kept as soon
		/// as it arrives, so an interrupted download goes on where it stopped next time.
		/// </summary>
		public void DownloadAssets(Action<ResultCode> didFinish)
		{
			DownloadedProgress = 0;
			DownloadNext(0, didFinish);
		}

		void DownloadNext(int index, Action<ResultCode> didFinish)
		{
			if (index >= m_downloadKeys.Count) {
				Finish(ResultCode.Success, didFinish);
				return;
			}

			string key = m_downloadKeys[index];
			DownloadDataType type = DownloadType;
			MCNetManager.SharedInstance.StartConnectGet(NET_TAG, type.GetNetPriority(), m_baseUrl + "/" + key, type.ToString(),
				(MCNetConnection con) => {
					if (con.IsError || con.ResponseData == null) {
						Finish(ResultCode.ConnectionError, didFinish);
						return;
					}
					try {
						Directory.CreateDirectory(LocalDirectory);
						File.WriteAllBytes(GetLocalPath(key), con.ResponseData);
						LocalFileList.datas[key] = m_remoteFileList.datas[key];
						WriteLocalFileList();
					} catch (IOException) {
						Finish(ResultCode.WriteError, didFinish);
						return;
					}
					OnDownloaded(key);
					DownloadedProgress = index + 1;
					DownloadNext(index + 1, didFinish);
				});
		}

		// The kind of file the set holds, for the download queue.
		protected virtual DownloadDataType DownloadType
		{
			get { return DownloadDataType.Binary; }
		}

		protected virtual bool IsNeedDownload(string key, string hash)
		{
			return LocalFileList.GetHash(key) != hash || !File.Exists(GetLocalPath(key));
		}

		// Called for each file as it is stored.
		protected virtual void OnDownloaded(string key)
		{
		}

		/// <summary>
		/// The held copy of a file of the set, or null.
		/// </summary>
		protected byte[] ReadFile(string key)
		{
			string path = GetLocalPath(key);
			if (!File.Exists(path)) {
				return null;
			}
			return File.ReadAllBytes(path);
		}

		protected void ReadLocalFileList()
		{
			LocalFileList = new AssetFileList();
			string path = GetLocalPath(FILE_LIST_KEY);
			if (!File.Exists(path)) {
				return;
			}
			try {
				LocalFileList.Load(File.ReadAllBytes(path));
			} catch (Exception) {
				// 壊れていたら全部取り直す
				LocalFileList = new AssetFileList();
			}
		}

		void WriteLocalFileList()
		{
			Dictionary<string, object> json = new Dictionary<string, object>();
			foreach (KeyValuePair<string, AssetFileList.Data> pair in LocalFileList.datas) {
				json[pair.Key] = pair.Value.ToJsonObj();
			}
			File.WriteAllBytes(GetLocalPath(FILE_LIST_KEY), Encoding.UTF8.GetBytes(MiniJSON.Json.Serialize(json)));
		}

		void Finish(ResultCode result, Action<ResultCode> didFinish)
		{
			Result = result;
			if (didFinish != null) {
				didFinish(result);
			}
		}

		const string FILE_LIST_KEY = "filelist";

		string m_baseUrl;
		AssetFileList m_remoteFileList;
		List<string> m_downloadKeys = new List<string>();
	}
}
