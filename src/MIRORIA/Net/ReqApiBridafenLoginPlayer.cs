/*
 * Carries a login request with four string fields: open_id, verifier_code, language and device.
 * These fields pass through paths that must stay in step. IsValid checks each one after the base
 * checks, and ToPostData writes them as form pairs after the base pairs. Pack and Unpack lay them
 * out in one positional order after the base slots. Adding or moving a field means changing all
 * four methods in the same order.
 */
using System.Collections.Generic;
using System.Text;


namespace MIRORIA.Net
{
    /// <summary>
    /// リクエスト / ログインプレイヤー
    /// </summary>
    public class ReqApiBridafenLoginPlayer : ReqApiBase
    {

        #region プロパティ
        public override string ApiName { get { return "bridafen_login_player"; } }
        public override bool IsSync { get { return false; } }
        
        /// <summary>
        /// 直情報が含まれるか(=true/直情報はsecure系のapi内で参照[key]をキーに参照)
        /// </summary>
        public override bool IsSecure
        {
            get { return false; }
        }

        /// <summary>
        /// プレイヤーID
        /// </summary>
        public string open_id { get; set; }

        /// <summary>
        /// 認証コード
        /// </summary>
        public string verifier_code { get; set; }

        /// <summary>
        /// 言語
        /// </summary>
        public string language { get; set; }

        /// <summary>
        /// デバイス
        /// </summary>
        public string device { get; set; }

        #endregion


        #region コンストラクタ
        public ReqApiBridafenLoginPlayer()
            : base() { }
        #endregion


        /// <summary>
        /// 値が正常か検査
        /// </summary>
        /// <returns>結果(true..正常/ false..異常)</returns>
        public override bool IsValid()
        {
            if (!base.IsValid()) { return false; }

            // プレイヤーID
            if (!IsValid_string(open_id, true)) { return false; }

            // 認証コード
            if (!IsValid_string(verifier_code, true)) { return false; }

            // 言語
            if (!IsValid_string(language, true)) { return false; }

            // デバイス
            if (!IsValid_string(device, true)) { return false; }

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

            // The separator is added only when the base wrote something. If the base part is
            // empty, the string starts directly with open_id= and has no leading &.
            if (sb.Length > 0)
            {
                sb.Append("&");
            }

            // Concatenation turns a null field into an empty value, so an unset open_id produces
            // open_id= with nothing after it.
            sb.Append("open_id=" + open_id);
            sb.Append("&verifier_code=" + verifier_code);
            sb.Append("&language=" + language);
            sb.Append("&device=" + device);

            return sb.ToString();
        }


        /// <summary>
        /// APIに渡すパラメータを配列化
        /// </summary>
        /// <returns>パラメータ配列</returns>
        public override object[] Pack()
        {
            var l = new System.Collections.Generic.List<object>();
            // The base slots go first because Unpack lets base.Unpack consume its part before
            // reading open_id.
            l.AddRange(base.Pack());

            // プレイヤーID
            l.Add(open_id);

            // 認証コード
            l.Add(verifier_code);

            // 言語
            l.Add(language);

            // デバイス
            l.Add(device);

            return l.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            // Unpack reads the four strings in the order Pack wrote them, each one as a UTF-8 byte
            // array. If base.Unpack leaves count at n, open_id comes from obj[n] and device from
            // obj[n+3], and count ends at n+4. A slot that is not a byte array becomes null
            // through the as-cast, and GetString then throws.
            base.Unpack(obj, ref count);

            // プレイヤーID
            open_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);

            // 認証コード
            verifier_code = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);

            // 言語
            language = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);

            // デバイス
            device = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
