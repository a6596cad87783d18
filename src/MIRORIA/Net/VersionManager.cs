/*
 * Manages version information for the client. It compares the version record that the server
 * reports with a compressed copy cached on disk to decide what needs updating. It also exposes the
 * server and store addresses carried in that record. The constructor fills in version URLs on the
 * shared DebugClientVersion host table and then loads the cached record. The usual order is
 * DownloadVersionFile, then IsVersionUp and the Get methods, then SaveRemoteVersion once the
 * update is applied, so the next LoadLocalVersion sees it.
 */
using ElbeRix.Unity;
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace MIRORIA.Net
{
	public class VersionManager
	{
		public VersionManager()
		{
			// The cache file name is a hash of a fixed word, so every instance reads and writes
			// the same file.
			this.VersionPath = MCSystem.CachesDirectoryPath + "/" + MD5.ComputeHash("version");
			this.CurrentVersions = ClientVersion.CurrentVersion;
			this._versionUrl = null;
			// Each entry in the static DebugClientVersion.Datas gets its versionUrl overwritten
			// here, so every later reader of that table sees these values. LOCAL entries are
			// skipped and keep whatever URL they already had.
			foreach (DebugClientVersion.HostData hostData in DebugClientVersion.Datas)
			{
                if (hostData.host == DebugHosts.JOG)
                {
                    hostData.versionUrl = "http://dev1.example/dev1/miroria";
                }
                else if (hostData.host == DebugHosts.DIO)
				{
					hostData.versionUrl = "http://dev2.example/client/miroria";
				}
				else if (hostData.host == DebugHosts.LOCAL)
				{
					continue;
				}
                else if (hostData.host == DebugHosts.TODAY)
                {
                    hostData.versionUrl = "http://dev3.example/dev3/miroria";
                }
                else if (hostData.host == DebugHosts.TREVOR)
                {
                    hostData.versionUrl = "http://dev4.example/dev4/miroria";
                }
				else if (hostData.host == DebugHosts.nc750x)
				{
					hostData.versionUrl = "http://dev5.example/dev5/miroria";
				}
				else if (hostData.host == DebugHosts.IOS_REVIEW)
				{
					hostData.versionUrl = "http://api.example";
				}
				else if (hostData.host == DebugHosts.STAGING)
				{
					hostData.versionUrl = "http://203.0.113.6";
				}
				else if (hostData.host == DebugHosts.PRODUCTION)
				{
					hostData.versionUrl = "http://api.example";
				}
				else if (hostData.host == DebugHosts.HAYATA)
				{
					hostData.versionUrl = "http://172.16.5.255";
				}
				else if (hostData.host == DebugHosts.OGA)
				{
                    hostData.versionUrl = "http://172.16.10.189/pcx/miroria";
				}
				else if (hostData.host == DebugHosts.SADATO)
				{
					hostData.versionUrl = "http://172.16.7.210";
				}
				else if (hostData.host == DebugHosts.BRIDAFEN_DEBUG_0)
				{
					hostData.versionUrl = "http://203.0.113.35";
				}
				else if (hostData.host == DebugHosts.BRIDAFEN_DEBUG_1)
				{
					hostData.versionUrl = "http://203.0.113.235";
				}
				else if (hostData.host == DebugHosts.BRIDAFEN_DEBUG_2)
				{
					hostData.versionUrl = "http://203.0.113.57";
				}
				else if (hostData.host == DebugHosts.BRIDAFEN_DEBUG_3)
				{
					hostData.versionUrl = "http://203.0.113.54";
				}
				else if (hostData.host == DebugHosts.LOCAL_0)
				{
					hostData.versionUrl = "http://172.16.4.203";
				}
				else if (hostData.host == DebugHosts.LOCAL_1)
				{
					hostData.versionUrl = "http://172.16.6.208";
				}
				else if (hostData.host == DebugHosts.LOCAL_2)
				{
					hostData.versionUrl = "http://172.16.2.68";
				}
				else if (hostData.host == DebugHosts.LOCAL_3)
				{
					hostData.versionUrl = "http://172.16.3.204";
				}
			}
			// Runs last so that VersionPath is already set when the cache is read.
			this.LoadLocalVersion();
		}

		public RocVersion LocalVersion { get; private set; }

		public RocVersion RemoteVersion { get; private set; }

		public bool IsError { get; private set; }

		public bool IsConnectionError { get; private set; }

		public bool IsConnecting { get; private set; }

		public string VersionPath { get; private set; }

		public uint[] CurrentVersions { get; private set; }

		/// <summary>
		/// Uses element 1 of CurrentVersions. _currentDebugHosts compares against the same index.
		/// </summary>
		public uint CurrentVersion
		{
			get
			{
				return this.CurrentVersions[1];
			}
		}

		public string CurrentVersionString
		{
			get
			{
				// Splits the decimal digits greedily into fields of 1, 2, 2, 2 and 1 digits. For
				// example, 10203041 gives 1, 02, 03, 04 and 1, which Convert.ToInt32 turns into
				// "1.2.3.4.1".
				Regex regex = new Regex("(?<mejor>\\w?)(?<minor0>\\w?\\w?)(?<minor1>\\w?\\w?)(?<minor2>\\w?\\w?)(?<os>\\w?)");
				string value = this.CurrentVersion.ToString();
				if (!regex.IsMatch(value))
				{
					return value;
				}
				Match match = regex.Match(value);
				return Convert.ToInt32(match.Groups["mejor"].Value).ToString() + "." + Convert.ToInt32(match.Groups["minor0"].Value).ToString() + "." + Convert.ToInt32(match.Groups["minor1"].Value).ToString() + "." + Convert.ToInt32(match.Groups["minor2"].Value).ToString() + "." + Convert.ToInt32(match.Groups["os"].Value).ToString();
			}
		}

		/// <summary>
		/// Returns the URL chosen by SetDebugVersionInfo, or the built-in default while that URL is
		/// null or empty.
		/// </summary>
		public string VersionUrl
		{
			get
			{
				if (!string.IsNullOrEmpty(this._versionUrl))
				{
					return this._versionUrl;
				}
				return "http://api.example";
			}
		}

		public void InitRemoteVersion()
		{
			this.RemoteVersion = null;
		}

		/// <summary>
		/// Clears RemoteVersion and the error flags before sending, so callers polling IsConnecting
		/// never see a stale result. The callback receives IsError and an always-empty message.
		/// </summary>
		public void DownloadVersionFile(Action<bool, string> _didLoad = null)
		{
			this.IsError = false;
			this.IsConnectionError = false;
			this.IsConnecting = true;
			this.RemoteVersion = null;
			ReqApiSystemGetVersion reqApiSystemGetVersion = NetCommand.REQ_API_SYSTEM_GET_VERSION.ToRequest() as ReqApiSystemGetVersion;
			reqApiSystemGetVersion.open_id = BridaFenWrapper.OpenID;
			reqApiSystemGetVersion.language = NCLanguageHelper.GetApplicationSystemLanguage().ToString();
			reqApiSystemGetVersion.device = SystemInfo.deviceModel;
			reqApiSystemGetVersion.bundle_id = SysDevice.GetBundleIdentifier();
			reqApiSystemGetVersion.Connect(delegate(NetResponse response)
			{
				this.IsConnecting = false;
				this.IsError = response.IsError;
				this.IsConnectionError = response.IsError;
				// A response without an error can still be marked as an error when it carries no
				// RocVersion entry.
				if (response.Result != null && response.Result.ContainsKey(ServerClassCode.RocVersion))
				{
					this.RemoteVersion = (response.Result[ServerClassCode.RocVersion] as RocVersion);
				}
				else
				{
					this.IsError = true;
				}
				if (_didLoad != null)
				{
					_didLoad(this.IsError, string.Empty);
				}
			});
		}

		/// <summary>
		/// Returns true whenever the file exists, even if decompressing or unpacking it fails. In
		/// that case LocalVersion is left null, so callers should check LocalVersion rather than
		/// the return value.
		/// </summary>
		public bool LoadLocalVersion()
		{
			if (!File.Exists(this.VersionPath))
			{
				this.LocalVersion = null;
				return false;
			}
			byte[] buffer = File.ReadAllBytes(this.VersionPath);
			try
			{
				this.LocalVersion = new RocVersion();
				this.LocalVersion.Unpack(Ionic.Zlib.ZlibStream.UncompressBuffer(buffer));
			}
			catch (Exception)
			{
				this.LocalVersion = null;
			}
			return true;
		}

		/// <summary>
		/// Writes the record in the same zlib format that LoadLocalVersion reads. It does not
		/// update LocalVersion, so a reload is needed for IsVersionUp to see the saved record.
		/// </summary>
		public bool SaveRemoteVersion()
		{
			if (this.RemoteVersion == null)
			{
				return false;
			}
			RocVersion rocVersion = this.RemoteVersion;
			File.WriteAllBytes(this.VersionPath, Ionic.Zlib.ZlibStream.CompressBuffer(rocVersion.Pack()));
			return true;
		}

		/// <summary>
		/// Returns false when there is nothing remote to compare, and true when there is no usable
		/// cached record. Any difference counts, so a lower remote number also reports an update.
		/// </summary>
		public bool IsVersionUp(VersionType type)
		{
			if (this.RemoteVersion == null)
			{
				return false;
			}
			if (this.LocalVersion == null)
			{
				return true;
			}
			int version = this.RemoteVersion.GetVersion(type);
			int version2 = this.LocalVersion.GetVersion(type);
			return version != version2;
		}

		public int GetRemoteVersion(VersionType type)
		{
			if (this.RemoteVersion == null)
			{
				return 0;
			}
			return this.RemoteVersion.GetVersion(type);
		}

		public string GetApiServer()
		{
			if (this.RemoteVersion == null)
			{
				return null;
			}
			RocVersion rocVersion = this.RemoteVersion;
			if (rocVersion == null)
			{
				return null;
			}
			string hostApi = rocVersion.HostApi;
			// Only the last character is removed, so "host//" becomes "host/". GetPioneerApiServer
			// and GetCdnServer trim their values the same way.
			if (Regex.IsMatch(hostApi, "/$"))
			{
				hostApi = hostApi.Substring(0, hostApi.Length - 1);
			}
			return hostApi;
		}

		public string GetPioneerApiServer()
		{
			if (this.RemoteVersion == null)
			{
				return null;
			}
			RocVersion rocVersion = this.RemoteVersion;
			if (rocVersion == null)
			{
				return null;
			}
			string pioneerApi = rocVersion.PioneerApi;
			if (Regex.IsMatch(pioneerApi, "/$"))
			{
				pioneerApi = pioneerApi.Substring(0, pioneerApi.Length - 1);
			}
			return pioneerApi;
		}

		public string GetCdnServer()
		{
			if (this.RemoteVersion == null)
			{
				return null;
			}
			RocVersion rocVersion = this.RemoteVersion;
			if (rocVersion == null)
			{
				return null;
			}
			string hostCdn = rocVersion.HostCdn;
			if (Regex.IsMatch(hostCdn, "/$"))
			{
				hostCdn = hostCdn.Substring(0, hostCdn.Length - 1);
			}
			return hostCdn;
		}

		/// <summary>
		/// Unlike the server getters, this falls back to the cached record when no download has
		/// succeeded yet.
		/// </summary>
		public string GetStore()
		{
			RocVersion rocVersion = null;
			if (this.RemoteVersion != null)
			{
				rocVersion = this.RemoteVersion;
			}
			else
			{
				rocVersion = this.LocalVersion;
			}
			if (rocVersion == null)
			{
				return null;
			}
			return rocVersion.AndroidStoreUrl;
		}

		/// <summary>
		/// Every matching entry is applied in turn, so the last match wins. A host whose versionUrl
		/// is null makes VersionUrl fall back to its default.
		/// </summary>
		public void SetDebugVersionInfo(DebugHosts hosts)
		{
			foreach (DebugClientVersion.HostData hostData in DebugClientVersion.Datas)
			{
				if (hostData.host == hosts)
				{
					this.CurrentVersions = hostData.current;
					this._versionUrl = hostData.versionUrl;
				}
			}
		}

		/// <summary>
		/// Returns the first host whose second version number equals CurrentVersion. LOCAL is
		/// returned when none match.
		/// </summary>
		public DebugHosts _currentDebugHosts()
		{
			foreach (DebugClientVersion.HostData hostData in DebugClientVersion.Datas)
			{
                if (this.CurrentVersion == hostData.current[1])
				{
					return hostData.host;
				}
			}
			return DebugHosts.LOCAL;
		}

		/// <summary>
		/// Deleting the cache makes the next LoadLocalVersion leave LocalVersion null, so
		/// IsVersionUp reports true once a remote record exists.
		/// </summary>
		public void RemoveLocal()
		{
			if (File.Exists(this.VersionPath))
			{
				File.Delete(this.VersionPath);
			}
		}

		private string _versionUrl;
	}
}
