/*
 * Builds a request that carries one string, open_id, after the base data. IsValid, ToPostData,
 * Pack and Unpack each handle the base part first and then open_id. The field therefore sits
 * directly after the base data in the form string and in the packed array.
 */
using System.Collections.Generic;
using System.Text;


namespace MIRORIA.Net
{
    /// <summary>
    /// リクエスト / 仮ログイン
    /// </summary>
    public class ReqApiBridafenTmpLoginPlayer : ReqApiBase
    {

        #region プロパティ
        public override string ApiName { get { return "bridafen_tmp_login_player"; } }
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

        #endregion


        #region コンストラクタ
        public ReqApiBridafenTmpLoginPlayer()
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

            // The separator is written only when the base part produced text, so the output never
            // starts with &.
            if (sb.Length > 0)
            {
                sb.Append("&");
            }

            // A null open_id is concatenated as an empty value, giving open_id= at the end.
            sb.Append("open_id=" + open_id);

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

            // プレイヤーID
            l.Add(open_id);

            return l.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            // Reads open_id as UTF-8 from the slot after the base slots and advances count by one.
            // A slot that is not a byte array becomes null and GetString throws.
            base.Unpack(obj, ref count);

            // プレイヤーID
            open_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
