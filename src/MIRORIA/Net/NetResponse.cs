/*
 * Wraps either one server reply or one connection failure. The success constructor first passes
 * the raw bytes to the shared NetCache. It then reads the result base, the per-class result map
 * and the ordered result list back from that cache. The error constructor leaves all three null.
 * The derived properties treat a null ResultBase as a fatal server error, so a connection-error
 * instance also reports IsErrorResultCode and IsError as true.
 */
using System.Collections.Generic;

namespace MIRORIA.Net {
    public class NetResponse {

        public NetResponse(NetCommand cmd, byte[] responseData) {
            IsConnectionError     = false;
            ConnectionErrorString = string.Empty;
            // update check
            NetCache.SharedInstance.Update(cmd, responseData);

            // These values are read back from the shared cache only after Update has consumed
            // responseData, not parsed here.
            this.ResultBase = NetCache.SharedInstance.ResultBase;
            this.Result     = NetCache.SharedInstance.Get(cmd);
            this.ResultFull = NetCache.SharedInstance.GetFull(cmd);
        }
        public NetResponse(string errorString) {
            IsConnectionError     = true;
            ConnectionErrorString = errorString;
            // All three stay null for connection errors, so ResultCode and IsErrorResultCode fall
            // into their null branches.
            this.ResultBase = null;
            this.Result     = null;
            this.ResultFull = null;
        }

        /// <summary>
        /// 処理結果
        /// </summary>
        public RocResultCode ResultBase { get; private set; }

        /// <summary>
        /// キャッシュは前にある物を優先して格納する
        /// </summary>
        public Dictionary<ServerClassCode, IMsgPack> Result { get; private set; }

        /// <summary>
        /// キャッシュ保存と同じ順番
        /// </summary>
        public List<KeyValuePair<ServerClassCode, IMsgPack>> ResultFull { get; private set; }

        public ServerResultCode ResultCode {
            get {
                // A null ResultBase maps to ERR_FATAL instead of throwing when no response was
                // parsed.
                if (ResultBase == null)
                    return ServerResultCode.ERR_FATAL;
                return ServerResultCodeHelper.ToResult(ResultBase.ResultCode);
            }
        }

        /// <summary>
        /// サーバーが返したエラーコード
        /// 通信エラーではない
        /// </summary>
        public bool IsErrorResultCode {
            get {
                if (ResultBase == null)
                    return true;
                uint code = ServerResultCodeHelper.ToHexCode(ServerResultCode.FAILURE);
                // Bit-mask test: this is true only when every bit of the FAILURE hex code is also
                // set in the server's code, so codes with extra bits set still count as errors.
                return (ResultBase.ResultCode & code) == code;
            }
        }

        /// <summary>
        /// コネクションエラー
        /// http resonse が得られなかった状態
        /// </summary>
        public bool IsConnectionError { get; private set; }

        public string ConnectionErrorString { get; private set; }

        public bool IsError {
            get {
                // This covers both failure kinds, transport and server result code.
                return     IsConnectionError || IsErrorResultCode;
            }
        }

    }

}
