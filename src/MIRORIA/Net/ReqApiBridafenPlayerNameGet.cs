/*
 * Builds a request that sends player_id_list as one string after the base data. The value is
 * handled as a single field in every path: one form pair in ToPostData, one slot in Pack, and one
 * UTF-8 byte array in Unpack. The code never splits it, so any list structure is carried inside
 * the string itself. The four methods must keep it in the same base-first position.
 */
using System.Collections.Generic;
using System.Text;


namespace MIRORIA.Net
{
    /// <summary>
    /// リクエスト / プレイヤー名参照
    /// </summary>
    public class ReqApiBridafenPlayerNameGet : ReqApiBase
    {

        #region プロパティ
        public override string ApiName { get { return "bridafen_player_name_get"; } }
        public override bool IsSync { get { return false; } }
        
        /// <summary>
        /// 直情報が含まれるか(=true/直情報はsecure系のapi内で参照[key]をキーに参照)
        /// </summary>
        public override bool IsSecure
        {
            get { return false; }
        }

        /// <summary>
        /// プレイヤーIDリスト
        /// </summary>
        public string player_id_list { get; set; }

        #endregion


        #region コンストラクタ
        public ReqApiBridafenPlayerNameGet()
            : base() { }
        #endregion


        /// <summary>
        /// 値が正常か検査
        /// </summary>
        /// <returns>結果(true..正常/ false..異常)</returns>
        public override bool IsValid()
        {
            if (!base.IsValid()) { return false; }

            // プレイヤーIDリスト
            if (!IsValid_string(player_id_list, true)) { return false; }

            return true;
        }


        /// <summary>
        /// サーバに渡すPOSTデータを生成
        /// </summary>
        /// <returns>POSTデータ</returns>
        public override string ToPostData()
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(base.ToPostData());

            // Only a non-empty base part gets the & separator, which keeps the pairs joined
            // correctly when the base writes nothing.
            if (sb.Length > 0)
            {
                sb.Append("&");
            }

            // A null list is written as player_id_list= with an empty value.
            sb.Append("player_id_list=" + player_id_list);

            return sb.ToString();
        }


        /// <summary>
        /// APIに渡すパラメータを配列化
        /// </summary>
        /// <returns>パラメータ配列</returns>
        public override object[] Pack()
        {
            var l = new System.Collections.Generic.List<object>();
            l.AddRange(base.Pack());

            // プレイヤーIDリスト
            l.Add(player_id_list);

            return l.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            // Reads the slot directly after the base part as UTF-8 bytes and advances count by
            // one, matching the single slot that Pack adds. A non-byte[] slot becomes null and
            // GetString throws.
            base.Unpack(obj, ref count);

            // プレイヤーIDリスト
            player_id_list = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
