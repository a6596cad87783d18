/*
 * Builds a request that sends one string, player_name, after the base data. IsValid checks it
 * after the base checks, and ToPostData writes it as the first pair after the base pairs. Pack
 * appends it as the slot after the base slots, and Unpack reads it back from that same slot as
 * UTF-8 bytes. All four methods must keep that base-first position if fields are added.
 */
using System.Collections.Generic;
using System.Text;


namespace MIRORIA.Net
{
    /// <summary>
    /// リクエスト / プレイヤー名設定
    /// </summary>
    public class ReqApiBridafenPlayerNameSet : ReqApiBase
    {

        #region プロパティ
        public override string ApiName { get { return "bridafen_player_name_set"; } }
        public override bool IsSync { get { return false; } }
        
        /// <summary>
        /// 直情報が含まれるか(=true/直情報はsecure系のapi内で参照[key]をキーに参照)
        /// </summary>
        public override bool IsSecure
        {
            get { return false; }
        }

        /// <summary>
        /// プレイヤー名
        /// </summary>
        public string player_name { get; set; }

        #endregion


        #region コンストラクタ
        public ReqApiBridafenPlayerNameSet()
            : base() { }
        #endregion


        /// <summary>
        /// 値が正常か検査
        /// </summary>
        /// <returns>結果(true..正常/ false..異常)</returns>
        public override bool IsValid()
        {
            if (!base.IsValid()) { return false; }

            // プレイヤー名
            if (!IsValid_string(player_name, true)) { return false; }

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

            // The & separates the base pairs from player_name only when the base produced text.
            if (sb.Length > 0)
            {
                sb.Append("&");
            }

            // Concatenation places the name's characters directly after the = sign. A null name
            // gives player_name= with nothing after it.
            sb.Append("player_name=" + player_name);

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

            // プレイヤー名
            l.Add(player_name);

            return l.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            // Reads the name from the slot after the base part as UTF-8 bytes, and count ends one
            // past it. A slot that is not byte[] becomes null through the as-cast and GetString
            // throws.
            base.Unpack(obj, ref count);

            // プレイヤー名
            player_name = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
