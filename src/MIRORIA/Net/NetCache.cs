using System;
using System.Collections.Generic;

namespace MIRORIA.Net
{
	/// <summary>
	/// サーバーから受け取ったデータのキャッシュ
	/// </summary>
	/// <remarks>
	/// Reply framing: MsgPackHelper.Uncompress (flag byte, XOR 0x9A, zlib unless the flag is 0x9A),
	/// then one MessagePack array (old spec, strings as raw bytes):
	/// [[ResultCode, PlayerId, TargetPlayerId, NewSessionId], rec1, rec2, ...], where each record is
	/// [ServerClassCode, fields...] in the Parse order of its Roc class. Records of a code the
	/// client does not know are skipped. A reply that can't be read leaves ResultBase null (an
	/// error reply) and empty results for its command; it never throws.
	/// </remarks>
	public class NetCache
	{
		static readonly NetCache _instance = new NetCache();

		public static NetCache SharedInstance { get { return _instance; } }

		/// <summary>
		/// コマンド毎の最後の結果(同じクラスは前にある物を優先)
		/// </summary>
		Dictionary<NetCommand, Dictionary<ServerClassCode, IMsgPack>> results = new Dictionary<NetCommand, Dictionary<ServerClassCode, IMsgPack>>();

		/// <summary>
		/// コマンド毎の最後の結果(受信順にすべて)
		/// </summary>
		Dictionary<NetCommand, List<KeyValuePair<ServerClassCode, IMsgPack>>> resultFulls = new Dictionary<NetCommand, List<KeyValuePair<ServerClassCode, IMsgPack>>>();

		/// <summary>
		/// クラス毎の最新データ(コマンドを問わない)
		/// </summary>
		Dictionary<ServerClassCode, IMsgPack> latest = new Dictionary<ServerClassCode, IMsgPack>();

		/// <summary>
		/// 最後に受け取った処理結果
		/// </summary>
		public RocResultCode ResultBase { get; private set; }

		public void Init()
		{
			results.Clear();
			resultFulls.Clear();
			latest.Clear();
			ResultBase = null;
		}

		/// <summary>
		/// 受信データでキャッシュを更新
		/// </summary>
		public void Update(NetCommand cmd, byte[] responseData)
		{
			RocResultCode resultBase = null;
			var full = new List<KeyValuePair<ServerClassCode, IMsgPack>>();
			try {
				var packer = new MsgPack.BoxingPacker();
				object[] obj = (object[])packer.Unpack(MsgPackHelper.Uncompress(responseData));
				resultBase = new RocResultCode();
				resultBase.Parse(obj[0] as object[]);
				for (int i = 1; i < obj.Length; i++) {
					object[] rec = obj[i] as object[];
					ServerClassCode code = ServerClassCodeHelper.Parse(Convert.ToInt32(rec[0]));
					IMsgPack data = code.CreateInstance();
					if (data == null) {
						continue;
					}
					data.Parse(rec);
					full.Add(new KeyValuePair<ServerClassCode, IMsgPack>(code, data));
				}
			}
			catch (Exception e) {
				UnityEngine.Debug.LogWarning("NetCache: bad reply to " + cmd + ": " + e.Message);
				resultBase = null;
				full.Clear();
			}

			var result = new Dictionary<ServerClassCode, IMsgPack>();
			foreach (var kv in full) {
				if (!result.ContainsKey(kv.Key)) {
					result.Add(kv.Key, kv.Value);
				}
			}
			foreach (var kv in result) {
				latest[kv.Key] = kv.Value;
			}
			ResultBase = resultBase;
			results[cmd] = result;
			resultFulls[cmd] = full;
		}

		/// <summary>
		/// コマンドの最後の結果。まだ無ければnull
		/// </summary>
		public Dictionary<ServerClassCode, IMsgPack> Get(NetCommand cmd)
		{
			Dictionary<ServerClassCode, IMsgPack> ret;
			return results.TryGetValue(cmd, out ret) ? ret : null;
		}

		public List<KeyValuePair<ServerClassCode, IMsgPack>> GetFull(NetCommand cmd)
		{
			List<KeyValuePair<ServerClassCode, IMsgPack>> ret;
			return resultFulls.TryGetValue(cmd, out ret) ? ret : null;
		}

		/// <summary>
		/// クラスの最新データ。まだ無ければnull
		/// </summary>
		public IMsgPack Get(ServerClassCode code)
		{
			IMsgPack ret;
			return latest.TryGetValue(code, out ret) ? ret : null;
		}
	}
}
