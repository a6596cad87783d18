/*
 * Carries a login request with three strings: dummy_id, language and device. IsValid checks them
 * in that order after the base checks and returns false at the first failure. ToPostData writes
 * them as form pairs after the base pairs, and Pack places them in consecutive slots after the
 * base slots. Unpack reads the slots back in the same order as UTF-8 byte arrays. Any new field
 * must be added at the same position in all four methods.
 */
using System.Collections.Generic;
using System.Text;


namespace MIRORIA.Net
{
    /// <summary>
    /// リクエスト / ログインプレイヤー
    /// </summary>
    public class ReqApiDummyLoginPlayer : ReqApiBase
    {

        #region プロパティ
        public override string ApiName { get { return "dummy_login_player"; } }
        public override bool IsSync { get { return false; } }
        
        /// <summary>
        /// 直情報が含まれるか(=true/直情報はsecure系のapi内で参照[key]をキーに参照)
        /// </summary>
        public override bool IsSecure
        {
            get { return false; }
        }

        /// <summary>
        /// ダミーID
        /// </summary>
        public string dummy_id { get; set; }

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
        public ReqApiDummyLoginPlayer()
            : base() { }
        #endregion


        /// <summary>
        /// 値が正常か検査
        /// </summary>
        /// <returns>結果(true..正常/ false..異常)</returns>
        public override bool IsValid()
        {
            // The base checks run first, and any failure there ends validation before the fields
            // are looked at.
            if (!base.IsValid()) { return false; }

            // ダミーID
            if (!IsValid_string(dummy_id, true)) { return false; }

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

            if (sb.Length > 0)
            {
                sb.Append("&");
            }

            // Only dummy_id lacks a leading & because the separator before it comes from the
            // sb.Length test above. With a non-empty base the output reads
            // <base>&dummy_id=...&language=...&device=....
            sb.Append("dummy_id=" + dummy_id);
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
            // The base slots come first so that Unpack can hand them to base.Unpack before reading
            // dummy_id.
            l.AddRange(base.Pack());

            // ダミーID
            l.Add(dummy_id);

            // 言語
            l.Add(language);

            // デバイス
            l.Add(device);

            return l.ToArray();
        }

        public override void Unpack(object[] obj, ref int count)
        {
            // If base.Unpack leaves count at n, dummy_id, language and device come from obj[n],
            // obj[n+1] and obj[n+2], and count ends at n+3. A slot that is not byte[] becomes null
            // and makes GetString throw.
            base.Unpack(obj, ref count);

            // ダミーID
            dummy_id = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);

            // 言語
            language = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);

            // デバイス
            device = System.Text.Encoding.UTF8.GetString(obj[count++] as byte[]);
        }
    }
}
