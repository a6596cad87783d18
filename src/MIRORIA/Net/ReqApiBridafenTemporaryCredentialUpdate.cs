/*
 * Builds a request that carries two strings, open_id and oauth_token, after the base data. All
 * four methods keep the same order: base part, then open_id, then oauth_token. IsValid stops at
 * the first failing check. ToPostData writes the two values as form pairs, and Pack places them in
 * consecutive slots. Unpack reads them back in that order from UTF-8 byte arrays, so swapping the
 * fields in one method alone would swap their values on the other side.
 */
using System.Collections.Generic;
using System.Text;


namespace MIRORIA.Net
{
    /// <summary>
    /// リクエスト / 仮認証情報更新
    /// </summary>
    public class ReqApiBridafenTemporaryCredentialUpdate : ReqApiBase
    {

        #region プロパティ
        public override string ApiName { get { return "bridafen_temporary_credential_update"; } }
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
        /// oAuthコード
        /// </summary>
        public string oauth_token { get; set; }

        #endregion


        #region コンストラクタ
        public ReqApiBridafenTemporaryCredentialUpdate()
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

            // oAuthコード
            if (!IsValid_string(oauth_token, true)) { return false; }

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

            // The & is added only when the base part is non-empty, so open_id= starts the string
            // when the base writes nothing.
            if (sb.Length > 0)
            {
                sb.Append("&");
            }

            sb.Append("open_id=" + open_id);
            // This & is always written because open_id= precedes it in the same string, even when
            // the base part was empty.
            sb.Append("&oauth_token=" + oauth_token);

            return sb.ToString();
        }


        /// <summary>
        /// APIに渡すパラメータを配列化
        /// </summary>
        /// <returns>パラメータ配列</returns>
        public override object[] Pack()
        {
            var l = new System.Collections.Generic.List<object>();
            // Base slots come first, then open_id, then oauth_token, which is the order Unpack
            // reads them.
            l.AddRange(base.Pack());

            // プレイヤーID
            l.Add(open_id);

            // oAuthコード
            l.Add(oauth_token);

            return l.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            // If base.Unpack leaves count at n, open_id comes from obj[n] and oauth_token from
            // obj[n+1], and count ends at n+2.
            base.Unpack(obj, ref count);

            // プレイヤーID
            open_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);

            // oAuthコード
            oauth_token = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
